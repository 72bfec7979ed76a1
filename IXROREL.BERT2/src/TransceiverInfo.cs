namespace IXROREL.BERT2
{
    /// <summary>
    /// Identification fields of a transceiver, filled by ReadTransceiverInfo.
    /// </summary>
    public struct Trans_Info
    {
        public IDENTIFIER identifier;
        public string vendorName;
        public string OUI;
        public string partNumber;
        public string revision;
        public string serialNumber;
        public string dateCode;
        public string LotCode;
        public string CLEIcode;
        public string vendorSpecific;
        public POWER_CLASS powerClass;
        public ushort maxCasePower;
        public ushort lengthCopper;
        public CONNECTOR_TYPE connectorType;
        public DEVICE_TECHNOLOGY deviceTech;
        public int singleModeFiber;
        public int lengthOM5;
        public int lengthOM4;
        public int lengthOM3_50um;
        public ushort lengthOM2_50um;
        public int wavelength;
        public int wavelengthTol;
        public bool cooling;
        public bool wavelengthControl;
        public bool tunable;
    }

    /// <summary>
    /// Serial number, MSA revision and auxiliary monitor types of a transceiver, filled by
    /// ReadTransceiverBasicInfo.
    /// </summary>
    public struct TransBasicInfo
    {
        public bool isPresent;
        public string SN;
        public byte MSArev;
        public bool AUX1_isTEC;
        public bool AUX2_isTEC;
        public bool AUX3_isVCC;
    }
}
