/*
 * Wraps a native BERT acquisition library in one managed class. The constructor creates a native
 * instance and keeps its handle in mlbertmgr, and nearly every public method passes that handle
 * and its own arguments to one StdCall entry point. Most wrappers make the native call while
 * holding syncLock, then turn a false result into an exception whose type follows the area
 * involved: connection, board, RX/TX enable and histogram calls, settings, monitors, BER capture,
 * error insertion and calibration, or TX emulation. Connect opens the link and caches the board ID
 * in bid, which SingleRead, MultiRead and ReadFWoption read to size buffers and to pick DSP modes.
 * Output buffers are allocated here at fixed sizes, filled in place by the native side, and for
 * the count-returning calls trimmed with Array.Resize, while ReadFWoption unpacks a 62-word option
 * table into typed lists and flags.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace IXROREL.BERT2
{
    /// <summary>
    ///     BERT Acquisition Manager class file.
    /// </summary>
    public partial class BertAcquisitionManager : IBERT, IConfigurator, IMonitor, ITransceiver
    {
        /// <summary>
        /// SingleRead and MultiRead use this as the number of FFE tap words per channel on boards
        /// other than the four listed IDs. Changing it changes their buffer sizes and slice widths,
        /// and the native side must then write the same number of words.
        /// </summary>
        public const int MAXCHANNELS = 16;

        /// <summary>
        /// Every entry point in this class is resolved by name from this one library. It is loaded
        /// on the first P/Invoke call, which is createSelriRaManager in the constructor, so a
        /// missing library surfaces as DllNotFoundException from the constructor.
        /// </summary>
        public const String DLLPATH = "BertAcquisitionManagerLib.dll";


        /// <summary>
        /// Board ID cached by ReadBoardID, which Connect calls after opening the link. It starts at
        /// 0, which matches none of the IDs tested in SingleRead, MultiRead and ReadFWoption, so
        /// those methods take their default branch until a read has stored a real ID.
        /// </summary>
        private ushort bid;
        /// <summary>
        /// Handle returned by createSelriRaManager and passed as the first argument of every native
        /// call. It is public and writable, so assigning it redirects all later wrapper calls to
        /// another native instance.
        /// </summary>
        public IntPtr mlbertmgr;


        /// <summary>
        /// The lock object is created before the native instance, so syncLock is set by the time
        /// the constructor returns and any wrapper can lock on it. The handle from
        /// createSelriRaManager is stored as returned.
        /// </summary>
        public BertAcquisitionManager()
        {
            syncLock = new object();
            // If the library or this entry point cannot be resolved, the P/Invoke call throws here
            // (DllNotFoundException or EntryPointNotFoundException) and no object is produced, so
            // a caller never holds a half-built manager.
            mlbertmgr = createSelriRaManager();
        }

        ~BertAcquisitionManager()
        {
        }


        public string rootPath;

        /// <summary>
        /// Shared monitor that serializes native calls made through this object. Because it is
        /// public, a caller can lock it around several wrapper calls to keep another thread from
        /// interleaving with them; C# locks are reentrant, so the wrappers' own lock statements
        /// still enter on the thread that already holds it.
        /// </summary>
        public object syncLock;

        /// <summary>
        /// Returns the handle that the constructor stores in mlbertmgr. All declarations below bind
        /// through an explicit EntryPoint name, so the C# method name can differ from the exported
        /// symbol, and all use the StdCall convention.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_createInstance",
            CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr createSelriRaManager();

        /// <summary>
        /// Takes a handle produced by createSelriRaManager as its only argument. It is public and
        /// static, so code holding the mlbertmgr value can pass it here directly.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_destroyInstance",
            CallingConvention = CallingConvention.StdCall)]
        public static extern void destroySelriRaManagery(IntPtr mem);

        /// <summary>
        /// The address string is marshalled with the default DllImport character set, ANSI, and the
        /// I1 attribute reads the native result as a single byte, zero for false and anything else
        /// for true. Connect is the wrapper that calls this.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_openConnection",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool openConnection(IntPtr instance, string address);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_closeConnection",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool closeConnection(IntPtr instance);

        /// <summary>
        /// InstanceParams is passed by value as declared, so InitializeInstance forwards its
        /// argument to the native side without reading or changing it.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_initializeInstance",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool initializeInstance(IntPtr instance, InstanceParams m_params);

        /// <summary>
        /// The board ID comes back through the ref ushort; the caller's variable must be
        /// initialized before the call and holds whatever the native side wrote afterwards.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_boardIdReader",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiReadBoardID(IntPtr instance, ref ushort bid);

        /// <summary>
        /// RX and TX enable take the channel as a plain int and the state as a bool with default
        /// marshalling; neither value is checked on the managed side.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_RxEnable", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiRxEnable(IntPtr instance, int channel, bool Status);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_TxEnable", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiTxEnable(IntPtr instance, int channel, bool Status);


        /// <summary>
        /// ConfigurationSettings travels by ref so the native side can fill the caller's instance
        /// in place; GetActiveConfiguration builds a fresh one before calling.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_GetActiveConfig",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiGetActiveConfig(IntPtr instance, ref ConfigurationSettings configSetting);


        /// <summary>
        /// Takes the settings by value together with a flag that SetActiveConfiguration fills from
        /// its applyConfig argument, which there defaults to true rather than false.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetActiveConfig",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetActiveConfig(IntPtr instance, ConfigurationSettings configSetting,
            bool forceUpdate);


        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_applyConfiguration",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiApplyConfiguration(IntPtr instance);

        /// <summary>
        /// The line rate array is passed as a pointer to its first element with no length argument,
        /// so the element count is whatever the caller built; setLineRate forwards the array
        /// untouched.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setLinerate", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetLineRate(IntPtr instance, double[] linerate, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setEyeMode", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetEyeMode(IntPtr instance, SIGMODULATION eyeMode, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_commitConfig", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiCommitConfig(IntPtr instance);

        /// <summary>
        /// TX and RX pattern setters share the PatternConfig type and signature; only setTXPattern
        /// adds a managed check on the pattern, and it does so after this call returns.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setTxPattern",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetTXPattern(IntPtr instance, int channel, PatternConfig TXPattern,
            bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setRxPattern",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetRXPattern(IntPtr instance, int channel, PatternConfig RXPattern,
            bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setClockSource",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetClockSource(IntPtr instance, CLOCKSOURCE source, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setClockMode",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetClockMode(IntPtr instance, CLOCKMODE clockMode, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setDivider",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetDivider(IntPtr instance, int divider, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_getClockOut",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiGetClockOut(IntPtr instance, ref double freq);

        /// <summary>
        /// MONITORFLAGS is marshalled as its underlying integer, the same value that EnableMonitor
        /// and MultiRead combine with bitwise OR for their own entry points.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_assertMonitorFlag",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiEnableFlag(IntPtr instance, MONITORFLAGS monitor, bool flag);


        /// <summary>
        /// The ushort array is blittable, so it is pinned for the call and the native side writes
        /// straight into the managed buffer. No length goes with it; SingleRead chooses its size.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_singleReadMonitor",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSingleRead(IntPtr instance, MONITORFLAGS monitor, ushort[] value);

        /// <summary>
        /// monitorVal is the bitwise OR of the requested MONITORFLAGS, and value must be large
        /// enough for the words of every requested monitor laid out back to back, as MultiRead
        /// sizes it.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_multiReadMonitor",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiMultiRead(IntPtr instance, int monitorVal, ushort[] value);

        /// <summary>
        /// FlagValue is built the same way as in MultiRead, by OR-ing MONITORFLAGS values in
        /// EnableMonitor; an empty flag list arrives here as 0.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_enableMonitor",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiEnableMonitor(IntPtr instance, int FlagValue);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_readLOS",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiReadLOS(IntPtr instance, ref ushort value);

        /// <summary>
        /// BoardInfo is filled through ref; GetBoardInformation passes a newly constructed instance
        /// and returns it after the call.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_getInfo",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiGetInfo(IntPtr instance, ref BoardInfo board);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setAmplitude",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetAmplitude(IntPtr instance, int channel, int amplitude, bool applyConfig);

        /// <summary>
        /// Besides the status, the amplitude value comes back through ref int amp, and
        /// setAdvancedAmplitude returns that number instead of the status.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setAdvancedAmplitude",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetAdvancedAmplitude(IntPtr instance, int channel, AdvancedAmplitude amplitude,
            ref int amp, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setMainTap",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetMainTap(IntPtr instance, int channel, int mainTap, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setPreEmphasis",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetPreEmphasis(IntPtr instance, int channel, int preEmphasis, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setPostEmphasis",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetPostEmphasis(IntPtr instance, int channel, int postEmphasis, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setInnerEyeLevel",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetInnerEyeLevel(IntPtr instance, int channel, int innerEye, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setOutterEyeLevel",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetOutterEyeValue(IntPtr instance, int channel, int outterEye, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setScalingLevel",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetScalingLevel(IntPtr instance, int channel, int scaling, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setGrayCoding",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetGrayCoding(IntPtr instance, bool enable, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_getGrayCoding",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiGetGrayCoding(IntPtr instance, ref bool isEnabled);

        /// <summary>
        /// This declaration has no [return: MarshalAs(UnmanagedType.I1)], so its bool result uses
        /// the default four-byte BOOL marshalling, unlike the I1 returns around it. apiSetTapsMode,
        /// apiReadFWoption and apiConfigureFECLinks are declared the same way.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setFECMode",
            CallingConvention = CallingConvention.StdCall)]
        public static extern bool apiSetFECMode(IntPtr inst, FECMODE mode, FECPATTERN pattern, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_getTxStatus",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiGetTxStatus(IntPtr instance, int channel, ref bool isEnabled);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_getRxStatus",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiGetRxStatus(IntPtr instance, int channel, ref bool isEnabled);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_StartBERCaptureLoop",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiStartBERCaptureLoop(IntPtr inst, ushort channels);

        /// <summary>
        /// Returns a count rather than a status, marshalled as a four-byte int. [Out] makes the
        /// marshaller copy the native results back into the MeasurementsData array after the call,
        /// which GetAvailableBERData then trims to that count.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_GetAvailableBERData",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern int apiGetAvailableBERData(IntPtr inst, [Out] MeasurementsData[] data);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_stopBER",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiStopBER(IntPtr inst);

        /// <summary>
        /// rate is the requested error rate and actual receives the value the native side reports
        /// back; SetErrorRate returns actual, not rate.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setErrorRate",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetErrorRate(IntPtr inst, int channel, double rate, ref double actual,
            bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setErrorPattern",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetErrorPattern(IntPtr inst, int channel, ErrorStruct error, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_StopErrorInsertion",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiStopErrorInsertion(IntPtr inst, int channel, bool applyConfig);

        /// <summary>
        /// taps must already have room for every tap the native side writes; both
        /// GetTXEmulationTaps overloads pass a 21-element array. lossDb is the Nyquist value given
        /// to the double overload.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_GetTxEmulationTapsFromLossAtNyquist",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiGetTxEmulationTapsFromLossAtNyquist(IntPtr inst, int[] taps, double lossDb);

        /// <summary>
        /// s2pFilePath is marshalled as an ANSI string and taps is filled in place, the same way as
        /// in the loss-based variant above.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_GetTxEmulationTapsFromSParams",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiGetTxEmulationTapsFromSParams(IntPtr inst, int[] taps, string s2pFilePath);


        /// <summary>
        /// Data and length travel as a pair; SaveCalibrationValues and SaveOptimalSettings pass
        /// Data.Length, so the count always matches the array they send.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SaveCalibrationValues",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSaveCalibrationValues(IntPtr inst, int channel, int mode, double[] Data,
            int length, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SaveOptimalSettings",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSaveOptimalSettings(IntPtr inst, int channel, int mode, int[] Data, int length,
            bool applyConfig);

        /// <summary>
        /// len is an output here: the load wrappers start it at 0 and resize their fixed buffers to
        /// the value written back, so it must not exceed the buffer they pass.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_LoadCalibrationValues",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiLoadCalibrationValues(IntPtr inst, int channel, int mode, double[] Data,
            ref int len, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_LoadOptimalSettings",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiLoadOptimalSettings(IntPtr inst, int channel, int mode, int[] Data, ref int len,
            bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setTapsMode",
            CallingConvention = CallingConvention.StdCall)]
        public static extern bool apiSetTapsMode(IntPtr inst, TAPSMODE mode, bool applyConfig);

        /// <summary>
        /// length is a separate argument from data; WriteAddress forwards the caller's value as
        /// given, so the two are only as consistent as the caller makes them.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_WriteAddress",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiWriteAddress(IntPtr inst, int address, ushort[] data, int length);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setDSPmode", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apisetDSPmode(IntPtr inst, int channel, DSPMODE DSPmode, bool applyConfig);


        /// <summary>
        /// enabledChannels is a 16-bit value and output a caller-sized array with no length;
        /// GetHistogramData passes eight entries.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_GetHistogramData",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiGetHistogramData(IntPtr inst, ushort enabledChannels, HistogramData[] output);

        /// <summary>
        /// actualEnabled receives a ushort that CaptureHistogramData returns to its caller in place
        /// of the requested channels value.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_CaptureHistogramData",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiCaptureHistogramData(IntPtr inst, ushort enabledChannels,
            ref ushort actualEnabled);

        /// <summary>
        /// HistogramData is passed by ref; ReadHistogramData gives it a 256-entry values array
        /// before the call.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_ReadHistogramData",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiReadHistogramData(IntPtr inst, int channel, ref HistogramData output);


        /// <summary>
        /// Options must have room for every word the native side writes; ReadFWoption allocates 62
        /// and reads indexes 0 to 61 afterwards.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_ReadFWOptions",
            CallingConvention = CallingConvention.StdCall)]
        public static extern bool apiReadFWoption(IntPtr inst, ulong[] Options, bool applyConfig);


        /// <summary>
        /// Same shape as apiSetLineRate, a pointer to the first element of a double array with no
        /// length, forwarded by SetNoiseLinerate.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetNoiseLinerate",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetNoiseLinerate(IntPtr inst, double[] linerate, bool applyConfig);


        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_EnableNoise",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiEnableNoise(IntPtr inst, int channel, bool enable, bool applyConfig);


        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetNoiseLevel",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetNoiseLevel(IntPtr inst, int channel, int NoiseLevel, bool applyConfig);


        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetNoiseTxPattern",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetNoiseTxPattern(IntPtr inst, int channel, PatternConfig txPattern,
            bool applyConfig);


        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetShallowLoopback",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetShallowLoopback(IntPtr inst, bool enable, bool applyConfig);


        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetNoiseStatus",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetNoiseStatus(IntPtr inst, bool enable, bool applyConfig);


        /// <summary>
        /// burstRate is the request and actual receives the value the native side reports back,
        /// which SetNoiseBurstRate returns.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetNoiseBurstRate",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetNoiseBurstrate(IntPtr inst, int channel, double burstRate, ref double actual,
            bool applyConfig);


        /// <summary>
        /// channels, skipReset and applyConfig are forwarded unchanged by ConfigureFECLinks, which
        /// throws while still inside the lock when this returns false.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_ConfigureFECLinks",
            CallingConvention = CallingConvention.StdCall)]
        public static extern bool apiConfigureFECLinks(IntPtr inst, ushort channels, bool skipReset, bool applyConfig);


        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetUserDefinedPattern",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetUserDefinedPattern(IntPtr inst, int channel,
            UserDefinedPatternDefinition userDefinedPattern, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetUserDefinedDoublePattern",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetUserDefinedDoublePattern(IntPtr inst, int channel,
            UserDefinedPatternDoubleDefinition userDefinedPattern, bool applyConfig);
        
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetAFETrim",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetAFETrim(IntPtr inst, AFETRIM_OPT val, bool applyConfig);
        /// <summary>
        /// This entry point returns nothing, so the only result is what the native side writes into
        /// the state byte array, which UpdateLicenseKey sizes to 16.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_UpdateLicenseKey",
            CallingConvention = CallingConvention.StdCall)]
        public static extern void apiUpdateLicenseKey(IntPtr inst, string key, byte[] state);

        /// <summary>
        /// data is a byte array and macAddress an ANSI string; ApplyLicense hands the bool straight
        /// back to its caller without turning false into an exception.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_ApplyLicense",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiApplyLicense(IntPtr inst, byte[] data, string macAddress);

        /// <summary>
        /// The two CDR entry points take no applyConfig flag, unlike most setters declared here.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetCDRChannelSource",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetCDRChannelSource(IntPtr inst, int option);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetCDRDivider",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetCDRDivider(IntPtr inst, int divider);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setCTLE",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetCTLE(IntPtr instance, int channel, int CTLE, bool applyConfig);

        /// <summary>
        /// channel and applyConfig are forwarded unchanged by setMonitorChannel, which reports
        /// failure as ConfigurationException.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_setMonitorChannel",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetMonitorChannel(IntPtr instance, int channel, bool applyConfig);



        /// <summary>
        ///     Open connection to the board.
        /// </summary>
        /// <param name="address">IP address of the board.</param>
        /// <returns></returns>
        public bool Connect(string address)
        {
            // retVal starts false, so only a true native result lets the method continue; a normal
            // return therefore always returns true.
            var retVal = false;
            lock (syncLock)
            {
                retVal = openConnection(mlbertmgr, address);
            }
            if (!retVal)
                throw new BertAcquisitionManagerException();

            // The board ID read runs after the lock above is released and takes the lock again
            // itself. If it fails, ReadBoardID throws and Connect throws with the connection
            // already open. The assignment repeats what ReadBoardID has already stored in the
            // field.
            bid = ReadBoardID();
            return retVal;
        }

        /// <summary>
        /// Sets which channel the monitor reads from; it returns nothing and raises
        /// ConfigurationException on a false native result, like the other settings wrappers.
        /// </summary>
        public void setMonitorChannel(int channel, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetMonitorChannel(mlbertmgr, channel, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        /// <summary>
        ///     Close connection to the board.
        /// </summary>
        /// <returns></returns>
        public bool Disconnect()
        {
            // Returns true or throws; after a failed close mlbertmgr still holds the same handle,
            // which later wrappers keep using.
            var retVal = false;
            lock (syncLock)
            {
                retVal = closeConnection(mlbertmgr);
            }
            if (!retVal)
                throw new BertAcquisitionManagerException();
            return retVal;
        }

        /// <summary>
        ///     Initializes the instance with the required configuration.
        /// </summary>
        /// <returns></returns>
        public bool InitializeInstance(InstanceParams m_params)
        {
            // m_params reaches the native side unchanged; a false result becomes
            // BertAcquisitionManagerException, and a normal return is always true.
            var retVal = false;
            lock (syncLock)
            {
                retVal = initializeInstance(mlbertmgr, m_params);
            }
            if (!retVal)
                throw new BertAcquisitionManagerException();
            return retVal;
        }

        /// <summary>
        /// Read Board ID.
        /// </summary>
        /// <returns></returns>
        public ushort ReadBoardID()
        {
            // This local shadows the bid field; the native call writes into the local, and the
            // next statement copies it into the field.
            ushort bid = 0;

            var retVal = false;
            lock (syncLock)
            {
                retVal = apiReadBoardID(mlbertmgr, ref bid); 
                // The copy happens inside the lock and before the success check, so a failed read
                // still overwrites the cached field with the local, which is 0 unless the native
                // side wrote to it.
                this.bid = bid;
            }

            if (!retVal)
                throw new BertAcquisitionManagerException();
            return bid;
        }

        /// <summary>
        /// Rx Enable
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="Status"></param>
        /// <returns></returns>
        public bool RXEnable(int channel, bool Status)
        {
            // channel is not range-checked here; Status is the requested enable state. The method
            // returns true or throws BertAcquisitionManagerException.
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiRxEnable(mlbertmgr, channel, Status);
            }
            if (!retVal)
                throw new BertAcquisitionManagerException();
            return retVal;
        }
        /// <summary>
        /// TX Enable
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="Status"></param>
        /// <returns></returns>
        public bool TXEnable(int channel, bool Status)
        {
            // Same shape as RXEnable for the transmitter side, with the same exception type on a
            // false result.
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiTxEnable(mlbertmgr, channel, Status);
            }
            if (!retVal)
                throw new BertAcquisitionManagerException();
            return retVal;
        }

        /// <summary>
        ///     Gets the TX emulation taps from the loss at Nyquist.
        /// </summary>
        /// <returns></returns>
        public int[] GetTXEmulationTaps(double NyquistValue)
        {
            var retVal = false;
            // Room for 21 taps; the int array is blittable, so the native routine writes into it
            // in place, and slots it leaves untouched stay 0 from the allocation.
            var taps = new int[21];
            lock (syncLock)
            {
                retVal = apiGetTxEmulationTapsFromLossAtNyquist(mlbertmgr, taps, NyquistValue);
            }

            if (!retVal)
                throw new TXEmulationException();

            return taps;
        }

        /// <summary>
        ///     Gets the TX emulation taps from an S-parameter file.
        /// </summary>
        /// <param name="filepath">Full path of the file inluding the file name.</param>
        /// <returns></returns>
        public int[] GetTXEmulationTaps(string filepath)
        {
            var retVal = false;
            // Same 21-tap buffer as the loss-based overload; the file path string is forwarded as
            // given, with no existence check on the managed side.
            var taps = new int[21];
            lock (syncLock)
            {
                retVal = apiGetTxEmulationTapsFromSParams(mlbertmgr, taps, filepath);
            }

            if (!retVal)
                throw new TXEmulationException();

            return taps;
        }

        /// <summary>
        ///     Gets all the configuration settings.
        /// </summary>
        /// <returns></returns>
        public ConfigurationSettings GetActiveConfiguration()
        {
            var retVal = false;
            // The struct is created here and handed over by ref so the native side can fill it; on
            // failure the throw discards whatever was written.
            ConfigurationSettings activeConfig = new ConfigurationSettings();
            lock (syncLock)
            {
                retVal = apiGetActiveConfig(mlbertmgr, ref activeConfig);
            }
            if (!retVal)
                throw new ConfigurationException();
            return activeConfig;
        }

        /// <summary>
        ///     Gets all the transceiver configuration settings.
        /// </summary>
        /// <returns></returns>
        public TransceiverConfigurationSettings GetActiveTransceiverConfig()
        {
            var retVal = false;
            // Same pattern as GetActiveConfiguration, but for the transceiver settings type;
            // failure raises ConfigurationException.
            TransceiverConfigurationSettings activeConfig = new TransceiverConfigurationSettings();
            lock (syncLock)
            {
                retVal = apiGetActiveTransceiverConfig(mlbertmgr, ref activeConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
            return activeConfig;
        }

        /// <summary>
        ///     Disable Transceiver RX Output
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="Status"></param>
        /// <returns></returns>
        public bool SetRX_OutputDisable(int channel, bool Status)
        {
            // The transceiver RX setters that follow share one shape: one native call under the
            // lock, ConfigurationException on a false result, and true returned otherwise, so the
            // bool return carries no extra information.
            var retval = false;
            lock (syncLock)
            {
                retval = apiSetRX_OutputDisable(mlbertmgr, channel, Status);
            }

            if (!retval)
                throw new ConfigurationException();

            return retval;
        }

        /// <summary>
        ///     Disable Transceiver RX Output squelch
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="Status"></param>
        /// <returns></returns>
        public bool SetRX_SquelchDisable(int channel, bool Status)
        {
            // Status is forwarded as the requested squelch-disable state for the channel, with no
            // managed-side check on either value.
            var retval = false;
            lock (syncLock)
            {
                retval = apiSetRX_SquelchDisable(mlbertmgr, channel, Status);
            }

            if (!retval)
                throw new ConfigurationException();

            return retval;
        }

        /// <summary>
        ///     Configured Transceiver RX Output Polarity
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="Status"></param>
        /// <returns></returns>
        public bool SetRX_PolarityFlip(int channel, bool Status)
        {
            // Status selects the polarity flip for the channel; the native result decides between
            // returning true and throwing.
            var retval = false;
            lock (syncLock)
            {
                retval = apiSetRX_PolarityFlip(mlbertmgr, channel, Status);
            }

            if (!retval)
                throw new ConfigurationException();

            return retval;
        }


        /// <summary>
        ///     Configured Transceiver RX Output Pre-Cursor value
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetRX_OutputPreCursor(int channel, int value)
        {
            var retval = false;
            lock (syncLock)
            {
                // The public name says OutputPreCursor while the native wrapper called is
                // apiSetRX_PreCursor; value is forwarded unchanged and not range-checked here.
                retval = apiSetRX_PreCursor(mlbertmgr, channel, value);
            }

            if (!retval)
                throw new ConfigurationException();

            return retval;
        }

        /// <summary>
        ///     Configured Transceiver RX Output Post-Cursor value.
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetRX_OutputPostCursor(int channel, int value)
        {
            var retval = false;
            lock (syncLock)
            {
                // Post-cursor counterpart of the call above, with the same forwarding and
                // exception behavior.
                retval = apiSetRX_PostCursor(mlbertmgr, channel, value);
            }

            if (!retval)
                throw new ConfigurationException();

            return retval;
        }

        /// <summary>
        ///     Configured Transceiver RX Output Amplitude.
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="amplitude"></param>
        /// <returns></returns>
        public bool SetRX_Amplitude(int channel, RX_AMPLITUDE amplitude)
        {
            var retval = false;
            lock (syncLock)
            {
                // amplitude is an RX_AMPLITUDE value, forwarded as its underlying integer.
                retval = apiSetRX_Amplitude(mlbertmgr, channel, amplitude);
            }

            if (!retval)
                throw new ConfigurationException();

            return retval;
        }

        /// <summary>
        ///     Sets a hardware control pin.
        /// </summary>
        /// <param name="cntrl"></param>
        /// <param name="Status"></param>
        /// <returns></returns>
        public bool SetControlPin(HWSIGNAL_CNTRL cntrl, bool Status)
        {
            var retval = false;
            lock (syncLock)
            {
                // cntrl selects the hardware signal and Status its new level; a failure here
                // raises the same ConfigurationException as the RX setters.
                retval = apiSetControlPin(mlbertmgr, cntrl, Status);
            }

            if (!retval)
                throw new ConfigurationException();

            return retval;
        }


        /// <param name="config"></param>
        /// <param name="applyConfig"></param>
        public void SetActiveConfiguration(ConfigurationSettings config, bool applyConfig = true)
        {
            // applyConfig defaults to true here, while the single-setting setters below default to
            // false or take it explicitly, so calling this with only a config forwards true.
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetActiveConfig(mlbertmgr, config, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        public void applyConfiguration()
        {
            // Takes only the handle and passes no applyConfig flag of its own; a false result
            // raises ConfigurationException.
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiApplyConfiguration(mlbertmgr);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        /// <summary>
        ///     Method to set modulation rate on the board.
        /// </summary>
        /// <returns></returns>
        public void setLineRate(double[] linerate, bool applyConfig = false)
        {
            // The array is forwarded without a null or length check; with applyConfig left at its
            // default, false reaches the native side.
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetLineRate(mlbertmgr, linerate, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        /// <summary>
        ///     Method to set modulation mode on the board.
        /// </summary>
        /// <returns></returns>
        public void setEyeMode(SIGMODULATION eyeMode, bool applyConfig = false)
        {
            // SIGMODULATION is forwarded as its underlying integer; applyConfig defaults to false
            // as in setLineRate.
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetEyeMode(mlbertmgr, eyeMode, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        public void setClockSource(CLOCKSOURCE source, bool applyConfig = false)
        {
            var retVal = false;
            lock (syncLock)
            {
                // CLOCKSOURCE is forwarded as its underlying integer; a false result raises
                // ConfigurationException.
                retVal = apiSetClockSource(mlbertmgr, source, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        public void commitConfig()
        {
            // Like applyConfiguration, this passes only the handle; both report failure as
            // ConfigurationException.
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiCommitConfig(mlbertmgr);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        /// <summary>
        ///     Sets TX test pattern
        /// </summary>
        /// <param name="TXPattern"></param>
        /// <returns></returns>
        public void setTXPattern(int channel, PatternConfig TXPattern, bool applyConfig = false)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetTXPattern(mlbertmgr, channel, TXPattern, applyConfig);
            }

            // AUTO is not accepted as a TX pattern. The method throws for it even when the
            // native call has already reported success.
            if (!retVal || TXPattern.pattern.Equals(PATTERN.AUTO))
                throw new ConfigurationException();
        }

        /// <summary>
        ///     Sets RX test pattern
        /// </summary>
        /// <param name="RXPattern"></param>
        /// <returns></returns>
        public void setRXPattern(int channel, PatternConfig RXPattern, bool applyConfig = false)
        {
            // No AUTO check here, so PATTERN.AUTO is accepted for RX as long as the native call
            // reports success.
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetRXPattern(mlbertmgr, channel, RXPattern, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        /// <summary>
        ///     Sets TX amplitude
        /// </summary>
        /// <param name="amplitude"></param>
        /// <returns></returns>
        public void setAmplitude(int channel, int amplitude, bool applyConfig)
        {
            // amplitude is a plain int forwarded without a range check, and applyConfig has no
            // default here, so callers must choose it.
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetAmplitude(mlbertmgr, channel, amplitude, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        /// <summary>
        ///     Sets TX Advanced amplitude
        /// </summary>
        /// <param name="amplitude"></param>
        /// <returns></returns>
        public int setAdvancedAmplitude(int channel, AdvancedAmplitude amplitude, bool applyConfig)
        {
            var retVal = false;
            // amp starts at 0 and receives the amplitude value from the native call; it is
            // returned only when the call reports success.
            int amp = 0;
            lock (syncLock)
            {
                retVal = apiSetAdvancedAmplitude(mlbertmgr, channel, amplitude, ref amp, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
            return amp;
        }

        /// <param name="clockMode"></param>
        /// <returns></returns>
        public void SetClockMode(CLOCKMODE clockMode, bool applyConfig = false)
        {
            // CLOCKMODE is forwarded as its underlying integer; the values ReadFWoption lists in
            // ClockModes are the ones the firmware reports.
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetClockMode(mlbertmgr, clockMode, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }


        /// <summary>
        ///     Sets TX Divider
        /// </summary>
        /// <param name="divider"></param>
        /// <returns></returns>
        public void SetDivider(int divider, bool applyConfig = false)
        {
            var retVal = false;
            lock (syncLock)
            {
                // divider is forwarded as an int; HighRateDividers and LowRateDividers from
                // ReadFWoption list values from 1, 4, 8, 16, 32, 64 and 128.
                retVal = apiSetDivider(mlbertmgr, divider, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        /// <summary>
        /// This setter and the five below it each take a channel, an int value and an explicit
        /// applyConfig with no default, forward them unchanged, and raise ConfigurationException on
        /// a false result.
        /// </summary>
        public void setMainTap(int channel, int mainTap, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetMainTap(mlbertmgr, channel, mainTap, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        public void setPreEmphasis(int channel, int preEmphasis, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetPreEmphasis(mlbertmgr, channel, preEmphasis, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        public void setPostEmphasis(int channel, int postEmphasis, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetPostEmphasis(mlbertmgr, channel, postEmphasis, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        public void setInnerEyeLevel(int channel, int innerEye, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetInnerEyeLevel(mlbertmgr, channel, innerEye, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        public void setOutterEyeValue(int channel, int outterEye, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetOutterEyeValue(mlbertmgr, channel, outterEye, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        public void setScalingLevel(int channel, int scaling, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetScalingLevel(mlbertmgr, channel, scaling, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        /// <summary>
        /// Applies to the board as a whole, with no channel argument; ReadFWoption reports support
        /// through its GrayCoding flag.
        /// </summary>
        public void setGrayCoding(bool enable, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetGrayCoding(mlbertmgr, enable, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        public bool GetGrayCoding()
        {
            var retVal = false;
            // isEnabled starts false and is returned only after a successful call, so a false
            // return means the native side reported the feature off.
            var isEnabled = false;
            lock (syncLock)
            {
                retVal = apiGetGrayCoding(mlbertmgr, ref isEnabled);
            }

            if (!retVal)
                throw new ConfigurationException();

            return isEnabled;
        }

        /// <summary>
        /// mode and pattern are set together in one call; the bool result is read with default
        /// four-byte marshalling as declared above.
        /// </summary>
        public void setFECMode(FECMODE mode, FECPATTERN pattern, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetFECMode(mlbertmgr, mode, pattern, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        public bool GetTxStatus(int channel)
        {
            var retVal = false;
            // isEnabled starts false and holds the TX state for the channel as the native side
            // wrote it; failure raises ConfigurationException.
            var isEnabled = false;
            lock (syncLock)
            {
                retVal = apiGetTxStatus(mlbertmgr, channel, ref isEnabled);
            }

            if (!retVal)
                throw new ConfigurationException();

            return isEnabled;
        }

        public bool GetRxStatus(int channel)
        {
            var retVal = false;
            // RX counterpart of GetTxStatus, with the same initial value and exception type.
            var isEnabled = false;
            lock (syncLock)
            {
                retVal = apiGetRxStatus(mlbertmgr, channel, ref isEnabled);
            }

            if (!retVal)
                throw new ConfigurationException();

            return isEnabled;
        }

        public double GetClockOut()
        {
            // freq starts at 0 and is overwritten through ref; it is returned as the native side
            // wrote it.
            double freq = 0;
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiGetClockOut(mlbertmgr, ref freq);
            }

            if (!retVal)
                throw new ConfigurationException();

            return freq;
        }


        /// <summary>
        ///     Method to set the hardware monitor flag state.
        /// </summary>
        /// <param name="monitor"></param>
        /// <param name="flag"></param>
        public void EnableFlag(MONITORFLAGS monitor, bool flag)
        {
            // monitor is one MONITORFLAGS value and flag its new state; a false result raises
            // MonitorException rather than ConfigurationException.
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiEnableFlag(mlbertmgr, monitor, flag);
            }

            if (!retVal)
                throw new MonitorException();
        }

        /// <summary>
        ///     Method to return the hardware monitor stamps.
        /// </summary>
        /// <param name="nChannels"></param>
        /// <param name="monitor"></param>
        /// <returns></returns>
        public ushort[] SingleRead(int nChannels, MONITORFLAGS monitor)
        {
            // MONITOR_FFETAPS gets the words per channel that MultiRead gives it (MAXCHANNELS, or
            // 27 on the four listed board IDs) and every other monitor gets one per channel. For
            // example, 8 channels give 128 words for FFE taps and 8 for anything else.
            var ffeWords = (bid != 4749 && bid != 5749 && bid != 1749 && bid != 6749) ? MAXCHANNELS : 27;
            // Example: with bid 4749 and 4 channels, MONITOR_FFETAPS gets 27 * 4 = 108 words and
            // any other monitor gets 4; a negative nChannels makes the allocation throw
            // OverflowException.
            var monitorVal = new ushort[monitor.Equals(MONITORFLAGS.MONITOR_FFETAPS) ? ffeWords * nChannels : nChannels];
            var retVal = false;
            lock (syncLock)
            {
                // The array length is not passed, so the native side must write no more words than
                // the size chosen above.
                retVal = apiSingleRead(mlbertmgr, monitor, monitorVal);
            }

            if (!retVal)
                throw new MonitorException();

            return monitorVal;
        }

        /// <summary>
        ///     Method to return the hardware monitor stamps.
        /// </summary>
        /// <param name="nChannels"></param>
        /// <param name="monitor"></param>
        /// <returns></returns>
        public Dictionary<MONITORFLAGS, ushort[]> MultiRead(int nChannels, params MONITORFLAGS[] monitor)
        {
            // val collects the OR of the requested flags for the native call, and totalFlags the
            // length of the shared result buffer.
            var val = 0;
            var totalFlags = 0;
            foreach (var m in monitor)
            {
                if (m.Equals(MONITORFLAGS.MONITOR_ADAPTER))
                {
                    // MONITOR_ADAPTER takes a fixed 26 words and MONITOR_TRANSCEIVER a fixed 80,
                    // whatever nChannels is.
                    totalFlags += 26;
                }
                else if (m.Equals(MONITORFLAGS.MONITOR_TRANSCEIVER))
                {
                    totalFlags += 80;
                }
                else
                {
                    // Other monitors take one word per channel, except MONITOR_FFETAPS with
                    // MAXCHANNELS or 27 per channel depending on bid. Example: nChannels 8 with
                    // FFETAPS and ADAPTER on bid 0 gives 16 * 8 + 26 = 154 words.
                    if (bid != 4749 && bid != 5749 && bid != 1749 && bid != 6749)
                        totalFlags += m.Equals(MONITORFLAGS.MONITOR_FFETAPS) ? MAXCHANNELS * nChannels : nChannels;
                    else
                        totalFlags += m.Equals(MONITORFLAGS.MONITOR_FFETAPS) ? 27 * nChannels : nChannels;
                }
                // A flag listed twice is counted twice in totalFlags but sets the same bit, and
                // the slicing loop below takes it once, so its extra words stay out of the result.
                val |= (int)m;
            }
            var retData = new Dictionary<MONITORFLAGS, ushort[]>();

            // With no flags passed, totalFlags is 0, the buffer is empty, 0 goes to the native
            // side and, on success, an empty dictionary is returned.
            var monitorVal = new ushort[totalFlags];
            Console.WriteLine(totalFlags);
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiMultiRead(mlbertmgr, val, monitorVal);
            }

            if (!retVal)
                throw new MonitorException();

            var index = 0;
            // Slices are cut in the order Enum.GetValues returns MONITORFLAGS, sorted by
            // underlying value, not in the caller's order. With ADAPTER and FFETAPS requested,
            // whichever has the smaller value takes the first words of monitorVal.
            foreach (MONITORFLAGS monEnumVal in Enum.GetValues(typeof(MONITORFLAGS)))
                if (Array.IndexOf(monitor, monEnumVal) != -1)
                {
                    int size;
                    if (bid != 4749 && bid != 5749 && bid != 1749 && bid != 6749)
                        size = monEnumVal.Equals(MONITORFLAGS.MONITOR_FFETAPS) ? MAXCHANNELS * nChannels : nChannels;
                    else
                        size = monEnumVal.Equals(MONITORFLAGS.MONITOR_FFETAPS) ? 27 * nChannels : nChannels;
                    // The fixed ADAPTER and TRANSCEIVER sizes replace the per-channel size
                    // computed just above, matching the counts used when sizing the buffer, so the
                    // slices add up to totalFlags when no flag repeats.
                    if (monEnumVal.Equals(MONITORFLAGS.MONITOR_ADAPTER))
                        size = 26;
                    else if (monEnumVal.Equals(MONITORFLAGS.MONITOR_TRANSCEIVER))
                    {
                        size = 80;
                    }
                    else
                    {
                        if (bid != 4749 && bid != 5749 && bid != 1749 && bid != 6749)
                            size = monEnumVal.Equals(MONITORFLAGS.MONITOR_FFETAPS) ? MAXCHANNELS * nChannels : nChannels;
                        else
                            size = monEnumVal.Equals(MONITORFLAGS.MONITOR_FFETAPS) ? 27 * nChannels : nChannels;
                    }
                    Console.WriteLine(size);
                    var tempVal = new ushort[size];
                    // index carries over between flags, so each slice starts where the previous
                    // one ended in the shared buffer.
                    for (var i = 0; i < size; i++) tempVal[i] = monitorVal[index++];
                    retData.Add(monEnumVal, tempVal);
                }

            return retData;
        }


        /// <summary>
        ///     Enable sticky and clear mode for all the monitors.
        /// </summary>
        /// <param name="monitor"></param>
        /// <returns></returns>
        public void EnableMonitor(params MONITORFLAGS[] monitor)
        {
            var retVal = false;
            lock (syncLock)
            {
                // The OR is built inside the lock; with no flags the native call receives 0.
                var val = 0;
                foreach (var m in monitor) val |= (int)m;
                retVal = apiEnableMonitor(mlbertmgr, val);
            }

            if (!retVal)
                throw new MonitorException();
        }


        /// <summary>
        ///     Method to return the hardware monitor loss of signal.
        /// </summary>
        /// <returns></returns>
        public ushort ReadLOS()
        {
            // The LOS status comes back as one ushort through ref; it starts at 0 and is returned
            // only on success.
            ushort retVal1 = 0;

            var retVal = false;
            lock (syncLock)
            {
                retVal = apiReadLOS(mlbertmgr, ref retVal1);
            }

            if (!retVal)
                throw new MonitorException();
            return retVal1;
        }

        /// <summary>
        ///     Returns the type of API available in the host and the target.
        /// </summary>
        /// <returns></returns>
        public BoardInfo GetBoardInformation()
        {
            var retVal = new BoardInfo();

            lock (syncLock)
            {
                // The exception is thrown inside the lock statement; the lock is still released as
                // the exception leaves the block.
                if (!apiGetInfo(mlbertmgr, ref retVal))
                    throw new BertAcquisitionManagerException();
            }
            return retVal;
        }


        /// <summary>
        ///     Start capturing the data from deserializer.
        /// </summary>
        /// <param name="channels"></param>
        public void StartBERCaptureLoop(ushort channels)
        {
            // This native call is made without taking syncLock, unlike the wrappers around it; a
            // false result raises BERException.
            if (!apiStartBERCaptureLoop(mlbertmgr, channels))
                throw new BERException();
        }


        /// <summary>
        ///     Read the captured data.
        /// </summary>
        /// <returns></returns>
        public MeasurementsData[] GetAvailableBERData()
        {
            // Up to 1024 records are offered to the native side per call; its return value is used
            // as the number of valid records.
            var retVal = new MeasurementsData[1024];
            lock (syncLock)
            {
                var len = apiGetAvailableBERData(mlbertmgr, retVal);
                // Array.Resize trims the array to that count: 0 yields an empty array and a
                // negative count makes Array.Resize throw ArgumentOutOfRangeException. No
                // exception type of this class is raised here.
                Array.Resize(ref retVal, len);
            }

            return retVal;
        }


        /// <summary>
        ///     Method to stop BER acquisition.
        /// </summary>
        /// <returns></returns>
        public void StopBER()
        {
            var retVal = false;
            lock (syncLock)
            {
                // A false result raises BERException, the same type StartBERCaptureLoop uses.
                retVal = apiStopBER(mlbertmgr);
            }

            if (!retVal)
                throw new BERException();
        }



        /// <summary>
        ///     Modifies the pseudo random errors in the stream.
        /// </summary>
        /// <param name="rate"></param>
        public double SetErrorRate(int channel, double rate, bool applyConfig)
        {
            var retVal = false;

            // actual starts at 0 and takes the rate the native side reports after applying the
            // request; the caller receives that value, not rate.
            double actual = 0;

            lock (syncLock)
            {
                retVal = apiSetErrorRate(mlbertmgr, channel, rate, ref actual, applyConfig);
            }

            if (!retVal)
                throw new ErrorInsertionException();

            return actual;
        }


        /// <summary>
        ///     Modifies the pseudo random errors in the stream.
        /// </summary>
        /// <param name="error"></param>
        public void SetErrorPattern(int channel, ErrorStruct error, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                // ErrorStruct is passed by value; a false result raises ErrorInsertionException.
                retVal = apiSetErrorPattern(mlbertmgr, channel, error, applyConfig);
            }

            if (!retVal)
                throw new ErrorInsertionException();
        }


        /// <summary>
        ///     Stops the error insertion on the given channel.
        /// </summary>
        /// <param name="channel"></param>
        public void StopErrorInsertion(int channel, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                // Stops insertion on one channel only; the other channels are not addressed by
                // this call.
                retVal = apiStopErrorInsertion(mlbertmgr, channel, applyConfig);
            }

            if (!retVal)
                throw new ErrorInsertionException();
        }


        /// <summary>
        ///     Configures calibration parameters.
        /// </summary>
        /// <param name="mode"></param>
        public void SaveCalibrationValues(int channel, int mode, double[] Data, bool applyConfig)
        {
            var retVal = false;

            lock (syncLock)
            {
                // Data.Length supplies the count, so a null Data throws NullReferenceException
                // here, inside the lock, before the native call is made.
                retVal = apiSaveCalibrationValues(mlbertmgr, channel, mode, Data, Data.Length, applyConfig);
            }

            // Failure raises ErrorInsertionException, the same type as the error insertion
            // wrappers, even though this saves calibration values.
            if (!retVal)
                throw new ErrorInsertionException();
        }

        /// <summary>
        ///     Configures calibration parameters.
        /// </summary>
        /// <param name="mode"></param>
        public void SaveOptimalSettings(int channel, int mode, int[] Data, bool applyConfig)
        {
            var retVal = false;

            lock (syncLock)
            {
                // Same shape as SaveCalibrationValues with an int array; a null Data also throws
                // before the native call.
                retVal = apiSaveOptimalSettings(mlbertmgr, channel, mode, Data, Data.Length, applyConfig);
            }

            if (!retVal)
                throw new ErrorInsertionException();
        }

        /// <summary>
        ///     Configures calibration parameters.
        /// </summary>
        /// <param name="mode"></param>
        public double[] LoadCalibrationValues(int channel, int mode, bool applyConfig)
        {
            var retVal = false;
            // Room for nine doubles; len starts at 0 and receives the number of valid values.
            var Data = new double[9];
            var len = 0;
            lock (syncLock)
            {
                retVal = apiLoadCalibrationValues(mlbertmgr, channel, mode, Data, ref len, applyConfig);
            }

            if (!retVal)
                throw new ErrorInsertionException();

            // The array is cut to len. Example: len 5 keeps Data[0] to Data[4] and len 0 gives an
            // empty array.
            Array.Resize(ref Data, len);

            return Data;
        }

        /// <summary>
        ///     Configures calibration parameters.
        /// </summary>
        /// <param name="mode"></param>
        public int[] LoadOptimalSettings(int channel, int mode, bool applyConfig)
        {
            var retVal = false;
            // Room for twelve ints, trimmed to len after a successful call just as in
            // LoadCalibrationValues.
            var Data = new int[12];
            var len = 0;
            lock (syncLock)
            {
                retVal = apiLoadOptimalSettings(mlbertmgr, channel, mode, Data, ref len, applyConfig);
            }

            if (!retVal)
                throw new ErrorInsertionException();

            Array.Resize(ref Data, len);

            return Data;
        }

        /// <summary>
        ///     Sets the taps mode.
        /// </summary>
        /// <returns></returns>
        public void setTapsMode(TAPSMODE mode, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                // TAPSMODE is forwarded as its underlying integer; the bool result uses default
                // four-byte marshalling as declared.
                retVal = apiSetTapsMode(mlbertmgr, mode, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        /// <summary>
        ///     Writes the given data into the address of the FPGA.
        /// </summary>
        /// <returns></returns>
        public void WriteAddress(int address, ushort[] data, int length)
        {
            var retVal = false;
            lock (syncLock)
            {
                // data and length go through unchanged; length is not compared with data.Length
                // here.
                retVal = apiWriteAddress(mlbertmgr, address, data, length);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        /// <summary>
        ///     Sets the DSP mode of the given channel.
        /// </summary>
        /// <returns></returns>
        public void setDSPMode(int channel, DSPMODE DSPmode, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                // DSPMODE is forwarded as its underlying integer; ReadFWoption's DSPmodes list
                // holds the modes the firmware reports.
                retVal = apisetDSPmode(mlbertmgr, channel, DSPmode, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        /// <summary>
        ///     Reads histogram data from the deserializer IC.
        /// </summary>
        /// <returns></returns>
        public HistogramData[] GetHistogramData(ushort channels)
        {
            var retVal = false;
            // Eight HistogramData entries are allocated however many bits channels has set.
            HistogramData[] output = new HistogramData[8];
            lock (syncLock)
            {
                retVal = apiGetHistogramData(mlbertmgr, channels, output);
            }

            if (!retVal)
                throw new BertAcquisitionManagerException();

            return output;
        }

        /// <summary>
        ///     Captures histogram.
        /// </summary>
        /// <returns></returns>
        public ushort CaptureHistogramData(ushort channels)
        {
            var retVal = false;
            ushort enabled = 0;
            lock (syncLock)
            {
                // enabled receives the native actualEnabled value and is returned in place of the
                // requested channels value.
                retVal = apiCaptureHistogramData(mlbertmgr, channels, ref enabled);
            }

            if (!retVal)
                throw new BertAcquisitionManagerException();

            return enabled;
        }

        /// <summary>
        ///     Reads histogram for a particular channel.
        /// </summary>
        /// <returns></returns>
        public HistogramData ReadHistogramData(int channel)
        {
            var retVal = false;
            // values is set to 256 entries before the struct is passed by ref.
            var output = new HistogramData {values = new UInt32[256]};
            lock (syncLock)
            {
                retVal = apiReadHistogramData(mlbertmgr, channel, ref output);
            }

            if (!retVal)
                throw new BertAcquisitionManagerException();

            return output;
        }


        /// <summary>
        ///     Reads the current Firmware option status.
        /// </summary>
        /// <returns></returns>
        public FWOptionsDetails ReadFWoption(bool applyConfig)
        {
            var retVal = false;
            // Room for 62 words, read by index below; each word is either a bit mask decoded into
            // a list or flag, or a raw value copied across.
            ulong[] Options = new ulong[62];
            lock (syncLock)
            {
                retVal = apiReadFWoption(mlbertmgr, Options, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();

            var options = new FWOptionsDetails();

            // Each collection property is created before decoding, so features whose bits are
            // clear come back as empty collections rather than null.
            options.SupportedTXPatterns = new List<PATTERN>();
            options.SupportedRXPatterns = new List<PATTERN>();
            options.HighRateDividers = new List<int>();
            options.LowRateDividers = new List<int>();
            // The fixed-size arrays set how many bits are decoded: 2 eye modes, 16 DSP
            // availability flags, 4 SNR flags and 3 crosstalk tap flags.
            options.EyeMode = new bool[2];
            options.DSPmodes = new List<DSPMODE>();
            options.DSPAvailability = new bool[16];
            options.ClockModes = new List<CLOCKMODE>();
            options.HistogramAvailableChannels = new List<int>();
            options.FFETapsAvailableChannels = new List<int>();
            options.SupportedRXInvert = new List<int>();
            options.SupportedTXInvert = new List<int>();
            options.FECChannels = new List<int>();
            options.BERChannels = new List<int>();
            options.SNRAvailability = new bool[4];
            options.SupportedNRZErrorInsertions = new List<ERRORPATTERN>();
            options.SupportedPAMErrorInsertions = new List<ERRORPATTERN>();
            options.SupportedRefClkLowRateDividers = new List<double>();
            options.SupportedRefClkHighRateDividers = new List<double>();
            options.CrosstalkChipTypes = new List<XTChipTypeFLAGS>();
            options.CrosstalkSupportedTXPatterns = new List<PATTERN>();
            options.CrosstalkSupportedTaps = new bool[3];
            options.SupportedLowNRZFECModes = new List<FECMODE>();
            options.SupportedLowPAMFECModes = new List<FECMODE>();
            options.SupportedHighNRZFECModes = new List<FECMODE>();
            options.SupportedHighPAMFECModes = new List<FECMODE>();
            options.CDRDividers = new List<int>();
            options.CDRChannelSource = new List<int>();
            options.SupportedAdapters = new List<ADAPTERTYPEVALUES>();
            options.AdapterMonitorAvailability = new List<ADAPTER_MONITOR>();
            options.AdapterVoltageMonitorAvailability = new List<ADAPTER_VOLTAGE_CURRENT_MONITOR>();
            options.AdapterCurrentMonitorAvailability = new List<ADAPTER_VOLTAGE_CURRENT_MONITOR>();


            var option = Options[0];
            // Bit 1 (0x02) of word 0 marks CTLE support.
            options.CTLEAvailability = (option & 0x02) != 0;

            // patterns holds PATTERN values in Enum.GetValues order, sorted by underlying value;
            // bit i of a pattern word selects patterns[i], by position rather than by the enum's
            // numeric value.
            var patterns = (PATTERN[])Enum.GetValues(typeof(PATTERN));
            var support_tx_patterns = Options[20];
            var support_rx_patterns = Options[21];

            // Example: word 21 = 0x5 adds patterns[0] and patterns[2] to SupportedRXPatterns; bits
            // beyond the number of PATTERN values are not examined.
            for (var i = 0; i < patterns.Length; i++)
            {
                var pattern = (ulong)1 << i;

                if ((support_rx_patterns & pattern) != 0)
                    options.SupportedRXPatterns.Add(patterns[i]);

                if ((support_tx_patterns & pattern) != 0)
                    options.SupportedTXPatterns.Add(patterns[i]);
            }

            var highrateDividers = Options[8];
            var lowrateDividers = Options[7];
            // Bit i of words 8 and 7 maps to dividersList[i]. Example: 0x0A sets bits 1 and 3,
            // giving dividers 4 and 16.
            var dividersList = new int[] { 1, 4, 8, 16, 32, 64, 128 };

            for (var i = 0; i < dividersList.Length; i++)
            {
                var divider = (ulong)1 << i;
                if ((highrateDividers & divider) != 0)
                    options.HighRateDividers.Add(dividersList[i]);
                if ((lowrateDividers & divider) != 0)
                    options.LowRateDividers.Add(dividersList[i]);
            }

            var eyefeatures = Options[3];
            // Word 3 bit 4 (0x10) fills EyeMode[0], bit 3 (0x08) EyeMode[1] and bit 1 (0x02)
            // GrayCoding.
            options.EyeMode[0] = (eyefeatures & 0x0010) != 0;
            options.EyeMode[1] = (eyefeatures & 0x0008) != 0;
            options.GrayCoding = (eyefeatures & 0x0002) != 0;

            // Word 5 gives the 16 DSPAvailability flags, one per bit 0 to 15, while word 13
            // selects entries of the dspmode table below.
            var supportedDSPMode = Options[5];
            var highRateDSPmode = Options[13];
            for (var i = 0; i < options.DSPAvailability.Length; i++)
            {
                ulong availDSP = (ulong)1 << i;
                options.DSPAvailability[i] = ((supportedDSPMode & availDSP) != 0);
            }

            // The table order is the bit order of word 13: bit i adds dspmode[i]. It has 24
            // entries, so higher bits are ignored, and entries 16 to 23 are the MLSE modes.
            DSPMODE[] dspmode =
            {
                DSPMODE.POR_DSP_MODE_SLC1,
                DSPMODE.POR_DSP_MODE_SLC1_LDEQ,
                DSPMODE.POR_DSP_MODE_SLC1_RC_SLC2,
                DSPMODE.POR_DSP_MODE_SLC1_RC_LDEQ,
                DSPMODE.POR_DSP_MODE_SLC1_MPICAN_SLC2,
                DSPMODE.POR_DSP_MODE_SLC1_RC_MPICAN_LDEQ,
                DSPMODE.POR_DSP_MODE_SLC1_RC_MPICAN_SLC2,
                DSPMODE.POR_DSP_MODE_SLC1_MPICAN_LDEQ,
                DSPMODE.POR_DSP_MODE_DFE1,
                DSPMODE.POR_DSP_MODE_DFE1_RC_DFE2,
                DSPMODE.POR_DSP_MODE_DFE1_MPICAN_DFE2,
                DSPMODE.POR_DSP_MODE_DFE1_RC_MPICAN_DFE2,
                DSPMODE.POR_DSP_MODE_SLC1_BWE_SLC2,
                DSPMODE.POR_DSP_MODE_SLC1_BWE_RC_SLC2,
                DSPMODE.POR_DSP_MODE_DFE1_BWE_DFE2,
                DSPMODE.POR_DSP_MODE_DFE1_BWE_RC_DFE2,
                DSPMODE.POR_DSP_MODE_SLC1_MLSE,
                DSPMODE.POR_DSP_MODE_SLC1_RC_SLC2_MLSE,
                DSPMODE.POR_DSP_MODE_DFE1_MLSE,
                DSPMODE.POR_DSP_MODE_SLC1_BWE_SLC2_MLSE,
                DSPMODE.POR_DSP_MODE_SLC1_BWE_RC_SLC2_MLSE,
                DSPMODE.POR_DSP_MODE_DFE1_RC_DFE2_MLSE,
                DSPMODE.POR_DSP_MODE_DFE1_BWE_DFE2_MLSE,
                DSPMODE.POR_DSP_MODE_DFE1_BWE_RC_DFE2_MLSE
            };
            for (var i = 0; i < dspmode.Length; i++)
            {
                ulong mode = (ulong)1 << i;

                if ((highRateDSPmode & mode) != 0)
                    options.DSPmodes.Add(dspmode[i]);
            }


            // On boards 4749 and 5749 the eight entries 16 to 23 are appended whatever word 13
            // says, so a mode whose bit was also set appears twice in DSPmodes.
            if (bid == 4749 || bid == 5749)
            {
                for (var i = 0; i < 8; i++)
                {
                    options.DSPmodes.Add(dspmode[i + 16]);
                }
            }


            // Bits 0, 1, 2, 6 and 5 of word 6 are tested, in that order, so CDR is listed before
            // MonClock. Bits 3 and 4 are not read.
            var clockModes = Options[6];

            if ((clockModes & 0x1) != 0)
                options.ClockModes.Add(CLOCKMODE.Internal);

            if ((clockModes & 0x2) != 0)
                options.ClockModes.Add(CLOCKMODE.Monitor);

            if ((clockModes & 0x4) != 0)
                options.ClockModes.Add(CLOCKMODE.Monitor5_8);

            if ((clockModes & 0x40) != 0)
                options.ClockModes.Add(CLOCKMODE.CDR);

            if ((clockModes & 0x20) != 0)
                options.ClockModes.Add(CLOCKMODE.MonClock);

            var ExternalClock = Options[9];
            // Word 9 is read as a plain flag: any nonzero value marks an external clock as
            // available.
            options.ExternalClockAvailability = ExternalClock != 0;


            var availableHistogram = Options[10];
            var availableFFetaps = Options[11];

            var supportedSNRmonitorAvailability = Options[1];
            // One SNRAvailability entry per SNRFLAGS value, from bits of word 1; the array has
            // four slots, so SNRFLAGS must define at most four values or the loop throws
            // IndexOutOfRangeException.
            for (var i = 0; i < Enum.GetValues(typeof(SNRFLAGS)).Length; i++)
            {
                ulong SNRavailMark = (ulong)1 << i;
                options.SNRAvailability[i] = ((supportedSNRmonitorAvailability & SNRavailMark) != 0);
            }

            var supportXFICAgaion = Options[25];
            var supportMPI = Options[22];
            var supportXTalk = Options[23];
            var supportCanceler1x2 = Options[24];
            var fecAvailability = Options[12];

            // Only bit 0 of words 23 and 24 is read: the first picks FEC_TYPE_ML over NONE, the
            // second FEC_LINK_XFI over FEC_LINK_NONE.
            options.FECType = ((supportXTalk & 1) != 0) ? FECtypeFLAGS.FEC_TYPE_ML : FECtypeFLAGS.NONE;
            options.FECLink = ((supportCanceler1x2 & 1) != 0) ? FEClinkFLAGS.FEC_LINK_XFI : FEClinkFLAGS.FEC_LINK_NONE;

            var errorAvailability = Options[17];

            var lowNRZFECmodes = Options[31];
            var lowPAMFECmodes = Options[32];
            var highNRZFECmodes = Options[33];
            var highPAMFECmodes = Options[34];
            // Unlike the pattern and error loops, FEC modes are matched by numeric value: a
            // FECMODE whose value is 3 is listed when bit 3 (0x8) is set. Words 31 to 34 feed
            // low-rate NRZ, low-rate PAM, high-rate NRZ and high-rate PAM.
            var FECModes = (FECMODE[])Enum.GetValues(typeof(FECMODE));
            for (var i = 0; i < FECModes.Length; i++)
            {
                var FECmodeBit = (ulong)1 << ((int)FECModes[i]);
                if ((lowNRZFECmodes & FECmodeBit) != 0)
                    options.SupportedLowNRZFECModes.Add(FECModes[i]);
                if ((lowPAMFECmodes & FECmodeBit) != 0)
                    options.SupportedLowPAMFECModes.Add(FECModes[i]);
                if ((highNRZFECmodes & FECmodeBit) != 0)
                    options.SupportedHighNRZFECModes.Add(FECModes[i]);
                if ((highPAMFECmodes & FECmodeBit) != 0)
                    options.SupportedHighPAMFECModes.Add(FECModes[i]);
            }

            var suppotedReflowDividers = Options[35];
            // Bits 0 to 3 of word 35 map to 64, 66, 165 and 170. Example: 0x9 gives 64 and 170.
            var reflowDividers = new double[] { 64, 66, 165, 170 };
            for (var i = 0; i < reflowDividers.Length; i++)
            {
                var divider = (ulong)1 << i;
                if ((suppotedReflowDividers & divider) != 0)
                    options.SupportedRefClkLowRateDividers.Add(reflowDividers[i]);
            }

            var suppotedRefhighDividers = Options[36];
            // Bits 0 to 2 of word 36 map to 165, 170 and 340.
            var refhighDividers = new double[] { 165, 170, 340 };
            for (var i = 0; i < refhighDividers.Length; i++)
            {
                var divider = (ulong)1 << i;
                if ((suppotedRefhighDividers & divider) != 0)
                    options.SupportedRefClkHighRateDividers.Add(refhighDividers[i]);
            }



            // Error insertion support matches bit position against the Enum.GetValues order of
            // ERRORPATTERN: word 37 for NRZ, word 38 for PAM.
            var ErrorInsertions = (ERRORPATTERN[])Enum.GetValues(typeof(ERRORPATTERN));
            var supportedNRZErrorInsertions = Options[37];
            for (var i = 0; i < ErrorInsertions.Length; i++)
            {
                var supportedError = (ulong)1 << i;
                if ((supportedNRZErrorInsertions & supportedError) != 0)
                    options.SupportedNRZErrorInsertions.Add(ErrorInsertions[i]);
            }

            var supportedPAMErrorInsertions = Options[38];
            for (var i = 0; i < ErrorInsertions.Length; i++)
            {
                var supportedError = (ulong)1 << i;
                if ((supportedPAMErrorInsertions & supportedError) != 0)
                    options.SupportedPAMErrorInsertions.Add(ErrorInsertions[i]);
            }

            var supportXTalkChip = Options[26];
            // Crosstalk availability is bit 0 of word 26; word 27 lists chip types by position in
            // XTChipTypeFLAGS.
            options.CrosstalkAvailability = (supportXTalkChip & 1) != 0;

            var supportXTalkChipType = Options[27];
            var xtChiptypes = (XTChipTypeFLAGS[])Enum.GetValues(typeof(XTChipTypeFLAGS));
            for (var i = 0; i < xtChiptypes.Length; i++)
            {
                var xtdivider = (ulong)1 << i;
                if ((supportXTalkChipType & xtdivider) != 0)
                    options.CrosstalkChipTypes.Add(xtChiptypes[i]);
            }

            var supportXTalkChipPatterns = Options[28];
            // Crosstalk patterns reuse the patterns array from the TX and RX loop, so bit i of
            // word 28 again means patterns[i].
            for (var i = 0; i < patterns.Length; i++)
            {
                var patternMask = (ulong)1 << i;
                if ((supportXTalkChipPatterns & patternMask) != 0)
                    options.CrosstalkSupportedTXPatterns.Add(patterns[i]);
            }

            var supportedXTalkTaps = Options[29];
            // CrosstalkSupportedTaps has three slots, so XTTapsFLAGS must define at most three
            // values for this loop to stay in range.
            for (var i = 0; i < Enum.GetValues(typeof(XTTapsFLAGS)).Length; i++)
            {
                var xtTapsMask = (ulong)1 << i;
                options.CrosstalkSupportedTaps[i] = ((supportedXTalkTaps & xtTapsMask) != 0);
            }

            var crosstalkDefaultSwing = Options[30];
            // Word 30 is read as a number, not a mask, and converted to int.
            options.CrosstalkSwing = (int)crosstalkDefaultSwing;


            // One pass over channels 0 to 15 decodes six masks: histogram word 10, FFE taps word
            // 11, RX invert word 25, TX invert word 22, FEC word 12 and BER word 17. Example: word
            // 10 = 0x0005 lists channels 0 and 2.
            for (var i = 0; i < 16; i++)
            {
                var mask = (ulong)1 << i;

                if ((availableHistogram & mask) != 0)
                    options.HistogramAvailableChannels.Add(i);

                if ((availableFFetaps & mask) != 0)
                    options.FFETapsAvailableChannels.Add(i);

                if ((supportXFICAgaion & mask) != 0)
                    options.SupportedRXInvert.Add(i);

                if ((supportMPI & mask) != 0)
                    options.SupportedTXInvert.Add(i);

                if ((fecAvailability & mask) != 0)
                    options.FECChannels.Add(i);

                if ((errorAvailability & mask) != 0)
                    options.BERChannels.Add(i);
            }

            var loopbackavailabilitymask = Options[39];
            // Word 39 is read as a flag: any nonzero value enables shallow loopback.
            options.shallowLoopbackAvailability = (loopbackavailabilitymask != 0);

            var PAMmask = Options[40];
            // Words 40, 41 and 42 are copied as raw values without decoding.
            options.PAMAvailability = PAMmask;

            var Adapter_FWRev = Options[41];
            options.Adapter_FWRev = Adapter_FWRev;

            var Adapter_HWRev = Options[42];
            options.Adapter_HWRev = Adapter_HWRev;


            var typemask = Options[43];
            // Word 43 bits 0 to 4 map to QDD, QSFP, OSFP, SFP and SFP_DD, tested in that order,
            // which fixes the list order.
            if ((typemask & 0x1) != 0)
                options.SupportedAdapters.Add(ADAPTERTYPEVALUES.ADAPTERTYPE_QDD);

            if ((typemask & 0x2) != 0)
                options.SupportedAdapters.Add(ADAPTERTYPEVALUES.ADAPTERTYPE_QSFP);

            if ((typemask & 0x4) != 0)
                options.SupportedAdapters.Add(ADAPTERTYPEVALUES.ADAPTERTYPE_OSFP);

            if ((typemask & 0x8) != 0)
                options.SupportedAdapters.Add(ADAPTERTYPEVALUES.ADAPTERTYPE_SFP);

            if ((typemask & 0x10) != 0)
                options.SupportedAdapters.Add(ADAPTERTYPEVALUES.ADAPTERTYPE_SFP_DD);

            var monitorMask = Options[44];
            // Word 44 bits 0 to 2 mark voltage, current and temperature monitoring.
            if ((monitorMask & 0x1) != 0)
                options.AdapterMonitorAvailability.Add(ADAPTER_MONITOR.ADAPTER_MONITOR_VOLTAGE);

            if ((monitorMask & 0x2) != 0)
                options.AdapterMonitorAvailability.Add(ADAPTER_MONITOR.ADAPTER_MONITOR_CURRENT);

            if ((monitorMask & 0x4) != 0)
                options.AdapterMonitorAvailability.Add(ADAPTER_MONITOR.ADAPTER_MONITOR_TEMPERATURE);


            var voltageMask = Options[45];
            // Word 45 bits 0 to 3 mark the VCC, VCC1, VCCTX and VCCRX voltage monitors.
            if ((voltageMask & 0x1) != 0)
                options.AdapterVoltageMonitorAvailability.Add(ADAPTER_VOLTAGE_CURRENT_MONITOR
                    .ADAPTER_VOLTAGEMONITOR_VCC);

            if ((voltageMask & 0x2) != 0)
                options.AdapterVoltageMonitorAvailability.Add(ADAPTER_VOLTAGE_CURRENT_MONITOR
                    .ADAPTER_VOLTAGEMONITOR_VCC1);

            if ((voltageMask & 0x4) != 0)
                options.AdapterVoltageMonitorAvailability.Add(ADAPTER_VOLTAGE_CURRENT_MONITOR
                    .ADAPTER_VOLTAGEMONITOR_VCCTX);

            if ((voltageMask & 0x8) != 0)
                options.AdapterVoltageMonitorAvailability.Add(ADAPTER_VOLTAGE_CURRENT_MONITOR
                    .ADAPTER_VOLTAGEMONITOR_VCCRX);


            var currentMask = Options[46];
            // Word 46 uses the same bit layout for current monitors and stores the same
            // ADAPTER_VOLTAGEMONITOR values as list entries.
            if ((currentMask & 0x1) != 0)
                options.AdapterCurrentMonitorAvailability.Add(ADAPTER_VOLTAGE_CURRENT_MONITOR
                    .ADAPTER_VOLTAGEMONITOR_VCC);

            if ((currentMask & 0x2) != 0)
                options.AdapterCurrentMonitorAvailability.Add(ADAPTER_VOLTAGE_CURRENT_MONITOR
                    .ADAPTER_VOLTAGEMONITOR_VCC1);

            if ((currentMask & 0x4) != 0)
                options.AdapterCurrentMonitorAvailability.Add(ADAPTER_VOLTAGE_CURRENT_MONITOR
                    .ADAPTER_VOLTAGEMONITOR_VCCTX);

            if ((currentMask & 0x8) != 0)
                options.AdapterCurrentMonitorAvailability.Add(ADAPTER_VOLTAGE_CURRENT_MONITOR
                    .ADAPTER_VOLTAGEMONITOR_VCCRX);

            var adaptertempMask = Options[47];
            // Word 47 is stored as a raw value.
            options.AdapterTemperatureMonitorAvailability = adaptertempMask;

            var transceiverHostLegacy = Options[53];
            var transceiverMediaLegacy = Options[54];


            // Words 53 and 54 are stored raw as the transceiver maximum sequential read and write
            // values.
            options.TransceiverMaximumSequentialRead = transceiverHostLegacy;
            options.TransceiverMaximumSequentialWrite = transceiverMediaLegacy;

            var CDRSourceMask = Options[55];
            // Bit i of word 55 adds channel index i to CDRChannelSource.
            for (var i = 0; i < 16; i++)
            {
                var mask = (ulong)1 << i;

                if ((CDRSourceMask & mask) != 0)
                    options.CDRChannelSource.Add(i);
            }

            var CDRDividerMask = Options[57];
            // CDRDividers holds bit positions of word 57, not divider values, unlike
            // HighRateDividers and LowRateDividers. Example: 0x6 gives 1 and 2.
            for (var i = 0; i < 16; i++)
            {
                var mask = (ulong)1 << i;

                if ((CDRDividerMask & mask) != 0)
                    options.CDRDividers.Add(i);
            }


            var VGAmask = Options[58];
            // Words 58 to 61 are stored raw; 61 is the last index the 62-word buffer allows.
            options.VGAavailibility = VGAmask;

            var ALBtype = Options[59];
            options.ALBtype = ALBtype;

            var ALBfixedrates = Options[60];
            options.ALBratesfixed = ALBfixedrates;

            var ALBVgaSetMask = Options[61];
            options.ALBVgaSetAvailability = ALBVgaSetMask;

            return options;
        }

        /// <summary>
        ///     Modifies the Noise linerate.
        /// </summary>
        /// <param name="linerate"></param>
        /// <param name="applyConfig"></param>
        /// <returns></returns>
        public bool SetNoiseLinerate(double[] linerate, bool applyConfig = false)
        {
            // The noise wrappers below return true or throw ConfigurationException, and their
            // applyConfig parameter defaults to false.
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetNoiseLinerate(mlbertmgr, linerate, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        /// <summary>
        ///     Modifies the noise enable for the given channel.
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="enable"></param>
        /// <param name="applyConfig"></param>
        /// <returns></returns>
        public bool EnableNoise(int channel, bool enable, bool applyConfig = false)
        {
            var retVal = false;
            lock (syncLock)
            {
                // channel and enable are forwarded unchanged; no managed check ties channel to
                // MAXCHANNELS.
                retVal = apiEnableNoise(mlbertmgr, channel, enable, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        /// <summary>
        ///     Modifies the noise amplitude for the given channel.
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="NoiseLevel"></param>
        /// <param name="applyConfig"></param>
        /// <returns></returns>
        public bool SetNoiseLevel(int channel, int NoiseLevel, bool applyConfig = false)
        {
            var retVal = false;
            lock (syncLock)
            {
                // NoiseLevel is a plain int forwarded without a range check.
                retVal = apiSetNoiseLevel(mlbertmgr, channel, NoiseLevel, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        /// <summary>
        ///     Modifies the TX Noise pattern for the given channel.
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="txPattern"></param>
        /// <param name="applyConfig"></param>
        /// <returns></returns>
        public bool SetNoiseTxPattern(int channel, PatternConfig txPattern, bool applyConfig = false)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetNoiseTxPattern(mlbertmgr, channel, txPattern, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        /// <summary>
        ///     Modifies the TX Noise shallow loopback for the all the channels.
        /// </summary>
        /// <param name="enable"></param>
        /// <param name="applyConfig"></param>
        /// <returns></returns>
        public bool SetShallowLoopback(bool enable, bool applyConfig = false)
        {
            var retVal = false;
            lock (syncLock)
            {
                // enable applies to all channels at once, with no channel argument.
                retVal = apiSetShallowLoopback(mlbertmgr, enable, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        /// <param name="enable"></param>
        /// <param name="applyConfig"></param>
        /// <returns></returns>
        public bool SetNoiseStatus(bool enable, bool applyConfig = false)
        {
            var retVal = false;
            lock (syncLock)
            {
                // Board-wide like SetShallowLoopback, with no channel argument.
                retVal = apiSetNoiseStatus(mlbertmgr, enable, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        /// <summary>
        ///     Modifies the Noise burstrate for the given channel.
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="burstRate"></param>
        /// <param name="applyConfig"></param>
        /// <returns></returns>
        public double SetNoiseBurstRate(int channel, double burstRate, bool applyConfig = false)
        {
            var retVal = false;


            // actual starts at 0 and receives the burst rate the native side reports, which is
            // returned instead of burstRate.
            double actual = 0;
            lock (syncLock)
            {
                retVal = apiSetNoiseBurstrate(mlbertmgr, channel, burstRate, ref actual, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
            return actual;
        }

        /// <summary>
        ///     Configures the FEC links with advanced mode.
        /// </summary>
        /// <param name="channels"></param>
        /// <param name="skipReset">
        ///     When skipReset is added to true, librray will not perform the reloading. This is an advanced flag
        ///     that could 'not' be used in normal operation.
        /// </param>
        public void ConfigureFECLinks(ushort channels, bool skipReset, bool applyConfig)
        {
            // The throw happens inside the lock; skipReset is forwarded as given.
            lock (syncLock)
            {
                if (!apiConfigureFECLinks(mlbertmgr, channels, skipReset, applyConfig))
                    throw new ConfigurationException();
            }
        }

        public bool SetUserDefinedPattern(int channel, UserDefinedPatternDefinition userDefinedPattern,
            bool applyConfig = false)
        {
            var retVal = false;
            lock (syncLock)
            {
                // The pattern definition is passed by value; the method returns true or throws
                // ConfigurationException.
                retVal = apiSetUserDefinedPattern(mlbertmgr, channel, userDefinedPattern, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        public bool SetUserDefinedPatternDouble(int channel, UserDefinedPatternDoubleDefinition userDefinedPattern,
            bool applyConfig = false)
        {
            var retVal = false;
            lock (syncLock)
            {
                // Same shape as SetUserDefinedPattern with the double pattern definition type.
                retVal = apiSetUserDefinedDoublePattern(mlbertmgr, channel, userDefinedPattern, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }
        public bool SetAFETrim(AFETRIM_OPT value, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                // AFETRIM_OPT is forwarded as its underlying integer; a false result raises
                // ConfigurationException.
                retVal = apiSetAFETrim(mlbertmgr, value, applyConfig);
            }

            if (!retVal) throw new ConfigurationException();

            return retVal;
        }

        public byte[] UpdateLicenseKey(string key)
        {
            // The buffer is zeroed on allocation, so bytes the native side does not write read as
            // 0; no status is checked and no exception is raised here.
            var state = new byte[16];
            lock (syncLock)
            {
                apiUpdateLicenseKey(mlbertmgr, key, state);
            }

            return state;
        }

        public bool ApplyLicense(byte[] data, string macAddress)
        {
            var retVal = false;
            lock (syncLock)
            {
                // Returns the native result directly; false reaches the caller instead of being
                // turned into an exception, unlike most wrappers here.
                retVal = apiApplyLicense(mlbertmgr, data, macAddress);
            }

            return retVal;
        }

        public void SetCDRsource(int option)
        {
            var retVal = false;
            lock (syncLock)
            {
                // option is forwarded as an int with no applyConfig flag; a false result raises
                // ConfigurationException.
                retVal = apiSetCDRChannelSource(mlbertmgr, option);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        public void SetCDRdivider(int divider)
        {
            var retVal = false;
            lock (syncLock)
            {
                // divider is forwarded as an int; ReadFWoption's CDRDividers holds bit positions
                // of its mask word.
                retVal = apiSetCDRDivider(mlbertmgr, divider);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        public void SetCTLE(int channel, int CTLE, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                // CTLE is a plain int forwarded per channel; ReadFWoption's CTLEAvailability comes
                // from bit 1 of word 0.
                retVal = apiSetCTLE(mlbertmgr, channel, CTLE, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }
    }
}
