namespace SELRIRA
{
    /// <summary>
    /// Device IDs compared with BoardInfo.deviceID. The tree fixes no number for C7; 0xC7 is
    /// apart from every device ID of DeviceModelCode.
    /// </summary>
    public enum DEVICE_ID : uint
    {
        C7 = 0xC7
    }
}
