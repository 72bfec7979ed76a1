/*
 * Extends the board wrapper with transceiver, adapter, phase and frequency modulation,
 * calibration, EPPS and daughter-card calls, all bound to entry points of the same native library.
 * Each wrapper that makes a native call takes syncLock, passes the shared mlbertmgr handle and
 * turns a false native result into an exception. Most throw ConfigurationException;
 * TransceiverException, ErrorInsertionException, TXOptimizationException and
 * BertAcquisitionManagerException appear on particular paths. ReadTransceiverInfo and
 * ReadTransceiverBasicInfo read raw register words through the sequential-read entry point and
 * decode them into strings, enums, lengths and flags. Methods with ref parameters or
 * caller-supplied buffers hand them straight to the native side, so results land in the caller's
 * variables or in arrays resized to the count the native side reports.
 */
using System;
using System.Runtime.InteropServices;

namespace IXROREL.BERT2
{
    /// <summary>
    ///     BERT Acquisition Manager class file.
    /// </summary>
    public partial class BertAcquisitionManager : IBERT, IConfigurator, IMonitor, ITransceiver
    {
        /// <summary>
        /// Only a pointer to the first tap is passed; no count goes with it.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetTXOptimization",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetTXOptimization(IntPtr inst, Int16[] taps);


        /// <summary>
        /// The detected type is written back through ref as the enum's underlying integer value.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_DetectAdapter",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiDetectAdapter(IntPtr inst, ref ADAPTERTYPEVALUES type);

        /// <summary>
        /// The default of 0 for bankSelect applies only to C# callers that leave it out. The native
        /// side always gets a value.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mltxvr_SequentialRead", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiTransceiverRead(IntPtr inst, ushort pageSelect, ushort registerAddress,
            ushort dataLength,
            ushort[] dataBuffer, ushort bankSelect = 0);

        /// <summary>
        /// Same parameter layout as the sequential read, but here dataBuffer carries data to the
        /// native side. dataLength travels separately and is not compared with dataBuffer.Length.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mltxvr_SequentialWrite", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiTransceiverWrite(IntPtr inst, ushort pageSelect, ushort registerAddress,
            ushort dataLength,
            ushort[] dataBuffer, ushort bankSelect = 0);

        /// <summary>
        /// The bool parameters here and in the declarations below carry no MarshalAs attribute, so
        /// each is marshalled as a four-byte Win32 BOOL. Only the return value is read as one byte.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mltxvr_SetTXOutputDisable",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetTX_OutputDisable(IntPtr inst, int channel, bool Status);

        /// <summary>
        /// Unlike the board-level setters, these transceiver setters take no applyConfig argument.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mltxvr_SetTXDataPathDeInit", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetTX_DataPathDeInit(IntPtr inst, int channel, bool Status);

        [DllImport(DLLPATH, EntryPoint = "mltxvr_SetTXForceSquelch",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetTX_ForceSquelch(IntPtr inst, int channel, bool Status);

        [DllImport(DLLPATH, EntryPoint = "mltxvr_SetTXSquelchDisable", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetTX_SquelchDisable(IntPtr inst, int channel, bool Status);

        [DllImport(DLLPATH, EntryPoint = "mltxvr_SetTXPolarityFlip", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetTX_PolarityFlip(IntPtr inst, int channel, bool Status);

        /// <summary>
        /// value is a plain int and gets no range check on the managed side, either here or in
        /// SetTX_InputEqualization.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mltxvr_SetTXInputEqualization", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetTX_InputEqualization(IntPtr inst, int channel, int value);

        /// <summary>
        /// Passed by ref so the native side fills the struct that GetActiveTransceiverConfig
        /// returns.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mltxvr_GetActiveConfig",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiGetActiveTransceiverConfig(IntPtr inst,
            ref TransceiverConfigurationSettings configSetting);


        //RX methods
        [DllImport(DLLPATH, EntryPoint = "mltxvr_SetRXPolarityFlip", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetRX_PolarityFlip(IntPtr inst, int channel, bool Status);

        [DllImport(DLLPATH, EntryPoint = "mltxvr_SetRXSquelchDisable", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetRX_SquelchDisable(IntPtr inst, int channel, bool Status);

        [DllImport(DLLPATH, EntryPoint = "mltxvr_SetRXOutputDisable",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetRX_OutputDisable(IntPtr inst, int channel, bool Status);

        /// <summary>
        /// Pre-cursor and post-cursor values are passed as plain ints, with no range check on the
        /// managed side.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mltxvr_SetRXPreCursor",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetRX_PreCursor(IntPtr inst, int channel, int value);

        [DllImport(DLLPATH, EntryPoint = "mltxvr_SetRXPostCursor",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetRX_PostCursor(IntPtr inst, int channel, int value);

        /// <summary>
        /// The RX_AMPLITUDE enum crosses as its underlying integer value.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mltxvr_SetRXAmplitude",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetRX_Amplitude(IntPtr inst, int channel, RX_AMPLITUDE amplitude);

        /// <summary>
        /// Bound to an mlbertmgr_ entry point rather than an mltxvr_ one, although it sits among
        /// the transceiver declarations.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetControlPin",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetControlPin(IntPtr inst, HWSIGNAL_CNTRL cntrl, bool Status);

        /// <summary>
        /// numberOfPages is passed next to pages rather than taken from pages.Length. The Values
        /// buffer is sized from it by GetMSAValues.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mltxvr_GetMSAValues",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiGetMSAValues(IntPtr inst, PAGE[] pages, ushort[] Values, byte numberOfPages);

        /// <summary>
        /// Only the on/off flag is sent. No adapter type goes with it.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetExternalAdapterMode",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetExternalAdapterMode(IntPtr inst, bool isEnabled);

        /// <summary>
        /// SJenabled is a 16-bit unsigned value, not a bool. It is passed next to the enable flag.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_EnablePM",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetPhaseModulation(IntPtr inst, bool enable, ushort SJenabled, bool applyConfig);

        /// <summary>
        /// Amplitudes in the PM and FM groups are 16-bit unsigned values, so these signatures
        /// cannot carry anything above 65535.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetPMamplitude",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetPhaseModulationAmplitude(IntPtr inst, ushort amplitude, bool applyConfig);

        /// <summary>
        /// The frequency is a 64-bit unsigned integer matching ulong. The FM frequency declaration
        /// below uses the same width.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetPMfrequency",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetPhaseModulationFrequency(IntPtr inst, ulong frequency, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_EnablePMRJ",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetPhaseModulationRJ(IntPtr inst, bool enable, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetPMRJamplitude",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetPhaseModulationRJAmplitude(IntPtr inst, ushort amplitude, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetPMPhaseShift",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetPhaseModulationShift(IntPtr inst, ushort shift, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetPMPRBBSamplitude",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetPhaseModulationPRBSAmplitude(IntPtr inst, ushort prbsAmp, bool applyConfig);


        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetPMdataSwing",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetPhaseModulationDataSwing(IntPtr inst, ushort swing, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetPMdataPattern",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetPhaseModulationDataPattern(IntPtr inst, ushort pattern, bool applyConfig);

        /// <summary>
        /// Same shape as the PM enable: a bool switch plus a 16-bit SJenabled value.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_EnableFM",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetFrequencyModulation(IntPtr inst, bool enable, ushort SJenabled,
            bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetFMamplitude",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetFrequencyModulationAmplitude(IntPtr inst, ushort amplitude, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetFMfrequency",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetFrequencyModulationFrequency(IntPtr inst, ulong frequency, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_EnableFMRJ",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetFrequencyModulationRJ(IntPtr inst, bool enable, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetFMRJamplitude",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetFrequencyModulationRJAmplitude(IntPtr inst, ushort amplitude, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetFMPhaseShift",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetFrequencyModulationShift(IntPtr inst, ushort shift, bool applyConfig);

        /// <summary>
        /// By ref in both directions, so whatever the native side writes back appears in the struct
        /// the wrapper returns.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_ApplyToAllTxChannels",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiApplyToAllTxChannels(IntPtr inst, ref ConfigurationSettingForAllTX txParams,
            bool applyConfig);

        /// <summary>
        /// Like the TX variant, the struct travels by ref, so the native side can write back into
        /// it.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_ApplyToAllRxChannels",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiApplyToAllRxChannels(IntPtr inst, ref ConfigurationSettingForAllRX rxParams,
            bool applyConfig);

        /// <summary>
        /// status is an int rather than a bool, and it is forwarded unchanged by SetCMISMode.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetCMISMode", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetCMISMode(IntPtr inst, int status, bool applyConfig);

        /// <summary>
        /// The two ref bool arguments have no MarshalAs attribute. Each is passed as a pointer to a
        /// four-byte BOOL, and its value is copied back into the managed variable after the call.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_ReadLPModeandResetL", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiReadLPModeandResetL(IntPtr inst, ref bool LPMode, ref bool ResetL,
            bool applyConfig);

        /// <summary>
        /// counter is filled through ref. GetInsertionCounter passes the caller's own variable
        /// here.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_GetInsertionCounter",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiGetInsertionCounter(IntPtr inst, ref int counter, bool applyConfig);

        /// <summary>
        /// The lock status comes back through ref as an int, not as a bool.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_GetCDRLock",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiGetCDRLock(IntPtr inst, int channel, ref int lockstatus, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_GetVGAgain",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiGetVGAgain(IntPtr inst, int channel, ref int gain, bool applyConfig);

        /// <summary>
        /// isenabled and isSet are passed as ints alongside gain. The managed side does not
        /// interpret them.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetVGAgain",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetVGAgain(IntPtr inst, int channel, int isenabled, int gain, int isSet,
            bool applyConfig);

        /// <summary>
        /// Same as the two-flag read, with ModeSel added as a third ref bool.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_ReadLPModeandResetandModSelLQDD",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiReadLPModeandResetandModSelLQDD(IntPtr inst, ref bool LPMode, ref bool ResetL,
            ref bool ModeSel, bool applyConfig);


        /// <summary>
        /// index and value are passed through as they stand.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetALBPowerSpot",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetALBPowerSpot(IntPtr inst, int index, int value, bool applyConfig);

        /// <summary>
        /// Read counterpart of the power-spot setter: value is written back through ref.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_ReadALBPowerSpot",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiReadALBPowerSpot(IntPtr inst, int index, ref int value, bool applyConfig);



        /// <summary>
        /// Data is the caller's buffer. length comes back as the number of valid entries.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_LoadSJCalibrationValues",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiLoadSJCalibrationValues(IntPtr inst, ushort channel, double[] Data, ref int length, bool isPM, bool  forceUpdate);

        /// <summary>
        /// Here channel is a ushort, unlike the int channels of the transceiver setters. DDSFreq
        /// and UI are both doubles.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetPMAmplitudeUI",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetPMAmplitudeUI(IntPtr inst, ushort channel, double DDSFreq, double UI,
            bool applyConfig);

        /// <summary>
        /// value is the caller's buffer and len is the count written back, as in the SJ load call
        /// but without the isPM switch.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_LoadNoiseCalibrationValues",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiLoadNoiseCalibrationValues(IntPtr inst, ushort channel, double[] value, ref int len, bool forceUpdate);

        /// <summary>
        /// ushort[] is blittable, so the frequencies are written straight into the caller's array,
        /// and length reports how many there are.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_LoadFrequenciesofCalibration",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiLoadFrequenciesofCalibration(IntPtr inst, ushort channel, ushort[] Data,
            ref int length, bool forceUpdate);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_ResetConfigToDefault",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiResetConfigToDefault(IntPtr instance, bool applyConfig);

        /// <summary>
        /// All four readings come back through ref. Their units are given in the ReadEPPS summary.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_ReadEPPS",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiReadEPPS(IntPtr instance, ref int EppsActivity, ref int EppsFrequency,
            ref int EppsDutyCycle, ref int EppsModulationPeriod, bool applyConfig);

        /// <summary>
        /// status is an int, forwarded unchanged by EnableEPPSMonitor.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_EnableEPPSMonitor",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiEnableEPPSMonitor(IntPtr instance, int status, bool applyConfig);

        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_EnableCNAloopback",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiEnableCNAloopback(IntPtr instance, int status, bool applyConfig);

        /// <summary>
        /// The reading comes back through ref as an int.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_ReadCurrent",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiReadCurrent(IntPtr instance, ref int value, bool applyConfig);

        /// <summary>
        /// fin and lineRate are both doubles and are sent in one call.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetInputFrequency",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetInputFrequency(IntPtr instance, double fin, double lineRate, bool applyConfig);

        /// <summary>
        /// The DAUGHTERCARD enum crosses as its underlying integer.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_SetDaughterCardType",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiSetDaughterCardType(IntPtr instance, DAUGHTERCARD DCType, bool applyConfig);

        /// <summary>
        /// Reports into DAUGHTERCARDVALUES, which is a different enum from the DAUGHTERCARD type
        /// that SetDaughterCardType sends.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_DetectDaughterCard",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiDetectDaughterCard(IntPtr inst, ref DAUGHTERCARDVALUES type);

        /// <summary>
        /// channel is an int and Status a four-byte BOOL, as in the other flag setters.
        /// </summary>
        [DllImport(DLLPATH, EntryPoint = "mlbertmgr_RXautodetect",
            CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool apiRXautodetect(IntPtr instance, int channel, bool Status);



        /// <summary>
        /// Sends the whole taps array in one call. On failure it throws TXOptimizationException, a
        /// type that no other method in this class uses.
        /// </summary>
        public void SetTXOptimization(Int16[] taps)
        {
            var retVal = false;
            // The lock spans only the native call. The result is checked after the lock is
            // released, so the exception is thrown without syncLock held. The wrappers below
            // follow the same pattern.
            lock (syncLock)
            {
                // taps goes as a pointer to its first element. A null array arrives as a null
                // pointer.
                retVal = apiSetTXOptimization(mlbertmgr, taps);
            }

            if (!retVal)
                throw new TXOptimizationException();
        }

        public ADAPTERTYPEVALUES DetectAdapter()
        {
            var retVal = false;
            // Starts as ADAPTERTYPE_UNDETECTED, which is returned if the call succeeds without
            // writing a type.
            var type = ADAPTERTYPEVALUES.ADAPTERTYPE_UNDETECTED;

            lock (syncLock)
            {
                retVal = apiDetectAdapter(mlbertmgr, ref type);
            }

            // A failed detection throws rather than returning ADAPTERTYPE_UNDETECTED, so that
            // value only comes back from a call that reported success.
            if (!retVal)
                throw new ConfigurationException();

            return type;
        }

        /// <summary>
        ///     Reads the identification fields of the transceiver from page 0 and page 1.
        /// </summary>
        /// <returns></returns>
        public Trans_Info ReadTransceiverInfo()
        {
            var retVal = false;
            var info = new Trans_Info();
            // lowerData[k] holds page 0 register 128 + k and upperData[k] holds page 1 register
            // 132 + k. Each ushort carries one byte.
            var lowerData = new ushort[128];
            var upperData = new ushort[24];

            // The two reads take the lock separately, so another thread's wrapper call can run
            // between them.
            lock (syncLock)
            {
                // Reads 128 bytes from page 0, register 128, bank 0.
                retVal = apiTransceiverRead(mlbertmgr, 0, 128, 128, lowerData, 0);
            }

            // A failed first read throws before page 1 is read at all.
            if (!retVal)
                throw new ConfigurationException();

            lock (syncLock)
            {
                // retVal is already true at this point, so the result equals the second read
                // alone. It reads 24 bytes from page 1, registers 132 to 155.
                retVal &= apiTransceiverRead(mlbertmgr, 1, 132, 24, upperData, 0);
            }

            if (!retVal)
                throw new ConfigurationException();

            // lowerData[0] is register 128.
            info.identifier = (IDENTIFIER)lowerData[0];

            var vendorName = "";
            // Vendor name comes from registers 129 to 144. Convert.ToChar turns each value into
            // the UTF-16 character of that number, and trailing space padding is trimmed.
            for (var i = 0; i < 16; i++)
                vendorName += Convert.ToChar(lowerData[1 + i]).ToString();
            // TrimEnd(' ') removes only trailing spaces. A zero word becomes '\0' and stays in the
            // string, and leading spaces are kept.
            info.vendorName = vendorName.TrimEnd(' ');

            // OUI comes from registers 145 to 147, the three words right after the vendor name. X2
            // sets a minimum of two digits, so a value above 0xFF would print more than two.
            var oui = "";
            // Three bytes as two-digit uppercase hex. For example, 0x0A, 0x0B and 0x0C give
            // "0A0B0C".
            for (var i = 0; i < 3; i++)
                oui += lowerData[17 + i].ToString("X2");
            info.OUI = oui.TrimEnd(' ');

            // Part number comes from indices 20 to 35, which are registers 148 to 163. With i at
            // 15 the index is 20 + 15 = 35.
            var partNumber = "";
            for (var i = 0; i < 16; i++)
                partNumber += Convert.ToChar(lowerData[20 + i]).ToString();
            info.partNumber = partNumber.TrimEnd(' ');

            var revision = "";
            for (var i = 0; i < 2; i++)
                revision += Convert.ToChar(lowerData[36 + i]).ToString();
            // Registers 164 and 165. This field is not trimmed, so it always keeps both
            // characters, spaces included.
            info.revision = revision;

            // Serial number comes from registers 166 to 181. ReadTransceiverBasicInfo reads the
            // same range on its own.
            var serialNumber = "";
            for (var i = 0; i < 16; i++)
                serialNumber += Convert.ToChar(lowerData[38 + i]).ToString();
            info.serialNumber = serialNumber.TrimEnd(' ');

            // Date code is six characters from registers 182 to 187.
            var dateCode = "";
            for (var i = 0; i < 6; i++)
                dateCode += Convert.ToChar(lowerData[54 + i]).ToString();
            info.dateCode = dateCode.TrimEnd(' ');

            // Lot code is registers 188 and 189.
            var lotCode = "";
            for (var i = 0; i < 2; i++)
                lotCode += Convert.ToChar(lowerData[60 + i]).ToString();
            info.LotCode = lotCode.TrimEnd(' ');

            // CLEI code is ten characters from registers 190 to 199, the last text field before
            // the power-class byte at index 72.
            var cleiCode = "";
            for (var i = 0; i < 10; i++)
                cleiCode += Convert.ToChar(lowerData[62 + i]).ToString();
            info.CLEIcode = cleiCode.TrimEnd(' ');

            // Top three bits of register 200. For example, 0xA0 shifted right by 5 gives 5.
            info.powerClass = (POWER_CLASS)(lowerData[72] >> 5);
            // Register 201 is stored as read, with no scaling.
            info.maxCasePower = lowerData[73];
            // Register 202 is also stored as read.
            info.lengthCopper = lowerData[74];
            // The value goes through byte first, so only its low 8 bits reach the enum.
            info.connectorType = (CONNECTOR_TYPE)(byte)lowerData[75];
            // Register 212. Unlike connectorType, the whole ushort is cast here, without the byte
            // step.
            info.deviceTech = (DEVICE_TECHNOLOGY)lowerData[84];

            // Bits 7 and 6 of register 132 choose the scale: 00 gives ×100, 01 gives ×1000, and 10
            // or 11 leave ×1.
            var multiplier = 1;
            // 0xC0 isolates bits 7 and 6. The two tests cannot both match, so at most one of them
            // overrides the default of 1.
            if ((upperData[0] & 0xC0) == 0)
                multiplier = 100;
            if ((upperData[0] & 0xC0) == 0x40)
                multiplier = 1000;

            // The low six bits are multiplied by the scale. For example, 0x45 gives 5 × 1000 =
            // 5000 and 0x05 gives 5 × 100 = 500.
            info.singleModeFiber = (upperData[0] & 0x3F) * multiplier;
            // OM5, OM4 and OM3 lengths are stored in units of 2 and doubled here. OM2 is taken as
            // it stands.
            info.lengthOM5 = upperData[1] * 2;
            info.lengthOM4 = upperData[2] * 2;
            info.lengthOM3_50um = upperData[3] * 2;
            info.lengthOM2_50um = upperData[4];
            // Registers 138 and 139 form a big-endian 16-bit value divided by 20 with integer
            // division. For example, 0x66 and 0x58 give 26200 / 20 = 1310.
            info.wavelength = ((upperData[6] << 8) & 0xFF00 | upperData[7] & 0xFF) / 20;
            // Registers 140 and 141, big-endian, divided by 200 with truncation. For example, 0x0F
            // and 0xA0 give 4000 / 200 = 20.
            info.wavelengthTol = ((upperData[8] << 8) & 0xFF00 | upperData[9] & 0xFF) / 200;
            // Bit 7 of register 145 sets cooling. Bits 7 and 6 of register 155 set wavelength
            // control and tunability.
            info.cooling = (upperData[13] & 0x80) == 0x80;
            info.wavelengthControl = (upperData[23] & 0x80) == 0x80;
            info.tunable = (upperData[23] & 0x40) == 0x40;

            // Fields are decoded only after both reads have succeeded, so a returned struct always
            // comes from a complete pair of reads.
            return info;
        }

        /// <summary>
        ///     Reads the serial number, MSA revision and auxiliary monitor types of the transceiver.
        /// </summary>
        /// <returns></returns>
        public TransBasicInfo ReadTransceiverBasicInfo()
        {
            // Reads a smaller set than ReadTransceiverInfo, in three short reads: 16 serial words,
            // one revision word and one auxiliary word.
            var retVal = false;
            var info = new TransBasicInfo();
            // SN starts empty and gains one character per pass of the loop below.
            info.SN = "";
            var serialData = new ushort[16];
            var revisionData = new ushort[1];
            var auxData = new ushort[1];

            lock (syncLock)
            {
                // All three reads run inside one lock. &= does not short-circuit, so every read is
                // attempted, and any failure throws afterwards.
                retVal = apiTransceiverRead(mlbertmgr, 0, 166, 16, serialData, 0);
                // Page 0 register 1 lies below the 128 to 255 range that the other page 0 reads
                // use.
                retVal &= apiTransceiverRead(mlbertmgr, 0, 1, 1, revisionData, 0);
                retVal &= apiTransceiverRead(mlbertmgr, 1, 145, 1, auxData, 0);
            }

            // The three results are folded into one flag, so the caller cannot tell which read
            // failed.
            if (!retVal)
                throw new ConfigurationException();

            // Serial number from page 0 registers 166 to 181, one character per word. Trailing
            // spaces are trimmed below.
            for (var i = 0; i < 16; i++)
                info.SN += Convert.ToChar(serialData[i]).ToString();

            // The cast keeps only the low byte of register 1.
            info.MSArev = (byte)revisionData[0];
            info.SN = info.SN.TrimEnd(' ');
            // Page 1 register 145 is the same byte ReadTransceiverInfo reads as upperData[13]. For
            // example, 0x05 sets AUX1_isTEC and AUX3_isVCC.
            info.AUX1_isTEC = (auxData[0] & 1) == 1;
            info.AUX2_isTEC = (auxData[0] & 2) == 2;
            info.AUX3_isVCC = (auxData[0] & 4) == 4;

            return info;
        }

        /// <summary>
        /// Reads numberOfPages pages in one call. The pages array is passed as it is, and its
        /// length is not compared with numberOfPages.
        /// </summary>
        public ushort[] GetMSAValues(PAGE[] pages, byte numberOfPages)
        {
            var retVal = false;
            // 128 words per page, sized from numberOfPages rather than pages.Length. For example,
            // 3 pages give 384 words.
            var values = new ushort[128 * numberOfPages];
            lock (syncLock)
            {
                // numberOfPages is a byte, so the buffer tops out at 128 × 255 = 32640 words, and
                // 0 pages give an empty buffer.
                retVal = apiGetMSAValues(mlbertmgr, pages, values, numberOfPages);
            }

            if (!retVal)
                throw new ConfigurationException();

            return values;
        }

        /// <summary>
        /// Returns true or throws ConfigurationException. It never returns false, and the same
        /// holds for the bool setters that follow.
        /// </summary>
        public bool SetExternalAdapterMode(bool isEnabled)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetExternalAdapterMode(mlbertmgr, isEnabled);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        /// <summary>
        /// The TX transceiver setters below share one shape: forward the channel and flag under
        /// syncLock, throw ConfigurationException on false, and otherwise return true.
        /// </summary>
        public bool SetTX_OutputDisable(int channel, bool Status)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetTX_OutputDisable(mlbertmgr, channel, Status);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        public bool SetTX_DataPathDeInit(int channel, bool Status)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetTX_DataPathDeInit(mlbertmgr, channel, Status);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        public bool SetTX_ForceSquelch(int channel, bool Status)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetTX_ForceSquelch(mlbertmgr, channel, Status);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        public bool SetTX_SquelchDisable(int channel, bool Status)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetTX_SquelchDisable(mlbertmgr, channel, Status);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        public bool SetTX_PolarityFlip(int channel, bool Status)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetTX_PolarityFlip(mlbertmgr, channel, Status);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        /// <summary>
        /// value is forwarded with no range check.
        /// </summary>
        public bool SetTX_InputEqualization(int channel, int value)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetTX_InputEqualization(mlbertmgr, channel, value);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        /// <summary>
        /// Raw register access. Failure throws TransceiverException, not the ConfigurationException
        /// that ReadTransceiverInfo throws for the same native read.
        /// </summary>
        public bool TransceiverRead(ushort pageSelect, ushort registerAddress, ushort dataLength, ushort[] dataBuffer,
            ushort bankSelect)
        {
            var retVal = false;
            lock (syncLock)
            {
                // dataBuffer is passed as it is, so it needs room for dataLength entries.
                retVal = apiTransceiverRead(mlbertmgr, pageSelect, registerAddress, dataLength, dataBuffer,
                    bankSelect);
            }

            if (!retVal)
                throw new TransceiverException();

            return retVal;
        }

        /// <summary>
        /// dataLength and dataBuffer are forwarded as given, and the method does not compare them.
        /// </summary>
        public bool TransceiverWrite(ushort pageSelect, ushort registerAddress, ushort dataLength, ushort[] dataBuffer,
            ushort bankSelect)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiTransceiverWrite(mlbertmgr, pageSelect, registerAddress, dataLength, dataBuffer,
                    bankSelect);
            }

            if (!retVal)
                throw new TransceiverException();

            return retVal;
        }

        public void SetPhaseModulationAmplitude(ushort amplitude, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetPhaseModulationAmplitude(mlbertmgr, amplitude, applyConfig);
            }

            // The text passed to ConfigurationException names the failed operation for the caller.
            if (!retVal)
                throw new ConfigurationException("apply phase modulation amplitude");
        }

        /// <summary>
        /// frequency is forwarded at full 64-bit width, with no conversion on the managed side.
        /// </summary>
        public void SetPhaseModulationFrequency(ulong frequency, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetPhaseModulationFrequency(mlbertmgr, frequency, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException("apply phase modulation frequency");
        }

        public void SetPhaseModulationRJ(bool enable, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetPhaseModulationRJ(mlbertmgr, enable, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException("enable phase modulation RJ");
        }

        public void SetPhaseModulationRJAmplitude(ushort amplitude, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetPhaseModulationRJAmplitude(mlbertmgr, amplitude, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException("apply phase modulation RJ amplitude");
        }

        /// <summary>
        /// shift goes as a ushort, so only values from 0 to 65535 can be expressed.
        /// </summary>
        public void SetPhaseModulationShift(ushort shift, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetPhaseModulationShift(mlbertmgr, shift, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException("apply phase modulation shift");
        }

        public void SetPhaseModulationPRBSAmplitude(ushort prbsAmp, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetPhaseModulationPRBSAmplitude(mlbertmgr, prbsAmp, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException("apply phase modulation pattern amplitude");
        }

        public void SetPhaseModulationDataSwing(ushort swing, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetPhaseModulationDataSwing(mlbertmgr, swing, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException("apply phase modulation data swing");
        }

        public void SetPhaseModulationDataPattern(ushort pattern, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetPhaseModulationDataPattern(mlbertmgr, pattern, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException("apply phase modulation data swing");
        }

        /// <summary>
        /// SJenabled is forwarded as a ushort alongside the enable flag, as in SetPhaseModulation.
        /// </summary>
        public void SetFrequencyModulation(bool enable, ushort SJenabled, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetFrequencyModulation(mlbertmgr, enable, SJenabled, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException("enable frequency modulation");
        }

        public void SetFrequencyModulationAmplitude(ushort amplitude, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetFrequencyModulationAmplitude(mlbertmgr, amplitude, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException("apply frequency modulation amplitude");
        }

        /// <summary>
        /// The ulong frequency is forwarded at full width, as in the PM frequency setter.
        /// </summary>
        public void SetFrequencyModulationFrequency(ulong frequency, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetFrequencyModulationFrequency(mlbertmgr, frequency, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException("apply frequency modulation frequency");
        }

        public void SetFrequencyModulationRJ(bool enable, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetFrequencyModulationRJ(mlbertmgr, enable, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException("enable frequency modulation RJ");
        }

        public void SetFrequencyModulationRJAmplitude(ushort amplitude, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetFrequencyModulationRJAmplitude(mlbertmgr, amplitude, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException("apply frequency modulation RJ amplitude");
        }

        public void SetFrequencyModulationShift(ushort shift, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetFrequencyModulationShift(mlbertmgr, shift, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException("apply frequency modulation shift");
        }

        public ConfigurationSettingForAllTX ApplyToAllTxChannels(ConfigurationSettingForAllTX txParams,
            bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                // txParams is a copy of the caller's struct. The values written back by the native
                // side reach the caller only through the return value.
                retVal = apiApplyToAllTxChannels(mlbertmgr, ref txParams, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();

            return txParams;
        }

        /// <summary>
        /// Same by-ref round trip as ApplyToAllTxChannels: the returned struct carries what the
        /// native side wrote back, while the caller's original stays as it was.
        /// </summary>
        public ConfigurationSettingForAllRX ApplyToAllRxChannels(ConfigurationSettingForAllRX rxParams,
            bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiApplyToAllRxChannels(mlbertmgr, ref rxParams, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();

            return rxParams;
        }

        /// <summary>
        /// status is forwarded as an int. ApplyConfig is passed in the same position that
        /// applyConfig takes elsewhere.
        /// </summary>
        public bool SetCMISMode(int status, bool ApplyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetCMISMode(mlbertmgr, status, ApplyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        public bool ReadLPModeandResetL(ref bool LPmode, ref bool ResetL, bool ApplyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                // The ref arguments are forwarded directly, so the caller's variables hold the
                // native results. The method returns true or throws.
                retVal = apiReadLPModeandResetL(mlbertmgr, ref LPmode, ref ResetL, ApplyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        /// <summary>
        /// Same pattern as ReadLPModeandResetL, with ModeSel as a third ref result written into the
        /// caller's variable.
        /// </summary>
        public bool ReadLPModeandResetandModSelLQDD(ref bool LPmode, ref bool ResetL, ref bool ModeSel,
            bool ApplyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiReadLPModeandResetandModSelLQDD(mlbertmgr, ref LPmode, ref ResetL, ref ModeSel,
                    ApplyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        /// <summary>
        /// counter is the caller's variable. After a successful call it holds whatever the native
        /// side wrote, and the method returns true or throws.
        /// </summary>
        public bool GetInsertionCounter(ref int counter, bool ApplyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiGetInsertionCounter(mlbertmgr, ref counter, ApplyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        /// <summary>
        /// ApplyConfig defaults to false here and in GetVGAgain and SetVGAgain. lockstatus is the
        /// caller's variable and receives the native result.
        /// </summary>
        public bool GetCDRLock(int channel, ref int lockstatus, bool ApplyConfig = false)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiGetCDRLock(mlbertmgr, channel, ref lockstatus, ApplyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        public bool GetVGAgain(int channel, ref int gain, bool ApplyConfig = false)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiGetVGAgain(mlbertmgr, channel, ref gain, ApplyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        public bool SetVGAgain(int channel, int isenabled, int gain, int isSet, bool ApplyConfig = false)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetVGAgain(mlbertmgr, channel, isenabled, gain, isSet, ApplyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        public bool SetALBPowerSpot(int index, int value, bool ApplyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetALBPowerSpot(mlbertmgr, index, value, ApplyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        /// <summary>
        /// value is the caller's variable and receives the reading through ref.
        /// </summary>
        public bool ReadALBPowerSpot(int index, ref int value, bool ApplyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiReadALBPowerSpot(mlbertmgr, index, ref value, ApplyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();

            return retVal;
        }

        /// <summary>
        /// Data is the caller's buffer and must have room for whatever the native side writes,
        /// since no capacity is passed. len starts at 0 and is set by the call.
        /// </summary>
        public double[] LoadSJCalibrationValues(ushort channel, double[] Data, bool isPM, bool forceUpdate)
        {
            var retVal = false;
            var len = 0;
            lock (syncLock)
            {
                retVal = apiLoadSJCalibrationValues(mlbertmgr, channel, Data, ref len, isPM, forceUpdate);
            }

            if (!retVal)
                throw new ErrorInsertionException();

            // Array.Resize makes a new array when len differs from Data.Length, so the returned
            // array may not be the caller's. The caller's buffer still holds what the native side
            // wrote. When len equals the length, the same instance comes back.
            Array.Resize(ref Data, len);

            return Data;
        }

        /// <summary>
        /// ushort counterpart of LoadSJCalibrationValues, without the isPM switch.
        /// </summary>
        public ushort[] LoadFrequenciesofCalibration(ushort channel, ushort[] Data, bool forceUpdate)
        {
            var retVal = false;
            var len = 0;
            lock (syncLock)
            {
                retVal = apiLoadFrequenciesofCalibration(mlbertmgr, channel, Data, ref len, forceUpdate);
            }

            if (!retVal)
                throw new ErrorInsertionException();

            // Same resize rule as LoadSJCalibrationValues: the result may be a new, shorter array.
            Array.Resize(ref Data, len);

            return Data;
        }

        /// <summary>
        /// The enable flag and the SJenabled value are passed together. Failure throws with the
        /// text "enable phase modulation".
        /// </summary>
        public void SetPhaseModulation(bool enable, ushort SJenabled, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetPhaseModulation(mlbertmgr, enable, SJenabled, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException("enable phase modulation");
        }

        /// <summary>
        /// channel, DDSFreq and UI are forwarded unchanged in one call.
        /// </summary>
        public void SetPMAmplitudeUI(ushort channel, double DDSFreq, double UI, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetPMAmplitudeUI(mlbertmgr, channel, DDSFreq, UI, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException("apply frequency modulation amplitude");
        }

        /// <summary>
        ///     Returns the bit rate phase modulation runs at: the active line rate in Mbit/s, so a
        ///     line rate of 10 Gbit/s gives 10000.
        /// </summary>
        public double GetPMBitRate()
        {
            // GetActiveConfiguration takes syncLock itself, so the lock is held only for that
            // read, and any ConfigurationException it throws passes through.
            return GetActiveConfiguration().linerate * 1000.0;
        }

        /// <summary>
        /// Like LoadSJCalibrationValues but without the isPM flag. len starts at 0 and is set by
        /// the native side.
        /// </summary>
        public double[] LoadNoiseCalibrationValues(ushort channel, double[] Data, bool forceUpdate)
        {
            var retVal = false;
            var len = 0;
            lock (syncLock)
            {
                retVal = apiLoadNoiseCalibrationValues(mlbertmgr, channel, Data, ref len, forceUpdate);
            }

            if (!retVal)
                throw new ErrorInsertionException();

            // Same resize rule: a different length returns a new array, and len 0 returns an empty
            // one.
            Array.Resize(ref Data, len);

            return Data;
        }

        /// <summary>
        ///     Resets the configuration to its default values.
        /// </summary>
        public void ResetConfigToDefault(bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiResetConfigToDefault(mlbertmgr, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }


        /// <summary>
        ///     Read EPPS register, output in this order:
        ///     EppsActivity - 1 = SSC, 0 = SSC Disabled
        ///     EppsFrequency in kHz 
        ///     EppsDutyCycle as a percentage. 50 = 50% up-down percentage.
        ///     EppsModulationPeriod in MHz
        /// </summary>
        /// <param name="EppsActivity"></param>
        /// <param name="EppsFrequency"></param>
        /// <param name="EppsDutyCycle"></param>
        /// <param name="EppsModulationPeriod"></param>
        public void ReadEPPS(ref int EppsActivity, ref int EppsFrequency, ref int EppsDutyCycle,
            ref int EppsModulationPeriod, bool applyConfig)
        {
            // The four ref arguments are the caller's variables and are written by the native
            // side. The method itself returns nothing.
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiReadEPPS(mlbertmgr, ref EppsActivity, ref EppsFrequency, ref EppsDutyCycle,
                    ref EppsModulationPeriod, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        /// <summary>
        ///     Enable/Disable Spread Spectrum Clocking
        /// </summary>
        /// <param name="status"></param>
        /// <param name="applyConfig"></param>
        public void EnableEPPSMonitor(int status, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiEnableEPPSMonitor(mlbertmgr, status, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        /// <summary>
        ///     Enable/Disable Electrical Loopback
        /// </summary>
        /// <param name="EppsActivity"></param>        
        /// <param name="status"></param>
        /// <param name="applyConfig"></param>
        public void EnableCNAloopback(int EppsActivity, int status, bool applyConfig)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiEnableCNAloopback(mlbertmgr, status, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        /// <summary>
        ///     Read current
        /// </summary>
        /// <param name="value"></param>
        /// <param name="applyConfig"></param>
        public void ReadCurrent(ref int value, bool applyConfig)
        {
            // value is the caller's variable and receives the reading.
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiReadCurrent(mlbertmgr, ref value, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        /// <summary>
        /// fin and linerate are sent together, and applyConfig defaults to false.
        /// </summary>
        public void setInputFrequency(double fin, double linerate, bool applyConfig = false)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetInputFrequency(mlbertmgr, fin, linerate, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        public void SetDaughterCardType(DAUGHTERCARD type, bool applyConfig = false)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiSetDaughterCardType(mlbertmgr, type, applyConfig);
            }

            if (!retVal)
                throw new ConfigurationException();
        }

        public DAUGHTERCARDVALUES DetectDaughterCard()
        {
            var retVal = false;
            // Starts as DAUGHTERTYPE_UNKNOWN, which is returned if the call succeeds without
            // writing a type.
            var type = DAUGHTERCARDVALUES.DAUGHTERTYPE_UNKNOWN;

            lock (syncLock)
            {
                retVal = apiDetectDaughterCard(mlbertmgr, ref type);
            }

            // As with DetectAdapter, failure throws instead of returning DAUGHTERTYPE_UNKNOWN.
            if (!retVal)
                throw new ConfigurationException();

            return type;
        }

        /// <summary>
        /// Failure throws BertAcquisitionManagerException, unlike the ConfigurationException used
        /// by the other RX and TX setters.
        /// </summary>
        public bool RXautodetect(int channel, bool isAutoDetect, bool Status)
        {
            var retVal = false;
            lock (syncLock)
            {
                retVal = apiRXautodetect(mlbertmgr, channel, Status);
            }

            if (!retVal)
                throw new BertAcquisitionManagerException();
            return retVal;
        }
    }
}
