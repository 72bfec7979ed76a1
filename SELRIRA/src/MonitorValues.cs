/*
 * Declares data shapes and contracts shared across the board GUI. MonitorValues is one monitoring
 * snapshot: two temperatures, RX and TX lock arrays, and five optional groups (diagnostics,
 * adapter, transceiver monitor, control and info), each paired with an enable flag. IAdapter,
 * IDiagnostics, ITransceiverControl, ITransceiverInfo and ITransceiverMonitor all receive their
 * data as object, so a receiver works from a cast, as AdapterMeasurements does with AdapterValues.
 * IConfiguratorPipeline is fluent: its setters return the pipeline so calls chain, and
 * commitConfig, returning void, can only end a chain.
 */
using IXROREL.BERT2;
using System.Collections.Generic;

namespace SELRIRA
{
    /// <summary>
    /// Numbering starts at 1, so ALBV1 is 1 and ALBV4 is 4. default(ALBTYPE) is 0, which matches no
    /// member.
    /// </summary>
    public enum ALBTYPE { 
        ALBV1 = 1,
        ALBV2,
        ALBV3,
        ALBV4
    }
    /// <summary>
    /// Read by AdapterMeasurements.UpdateMeasurements. The four voltages are shown in V rounded to
    /// two decimals, and the four currents are shown in mA as they are. isExternalMode drives the
    /// I2C mode label, and lpMode, reset and modSelL colour status ellipses.
    /// </summary>
    public struct AdapterValues
    {
        public double vcc;
        public double vcc1;
        public double vcctx;
        public double vccrx;
        public double I_vcc;
        public double I_vcc1;
        public double I_vcctx;
        public double I_vccrx;
        public double temp1;
        public double temp2;
        public bool isExternalMode;
        public bool modPrs ;
        public bool lpMode ;
        public bool modSelL;
        public bool reset ;
    }
    /// <summary>
    /// UNLOADED is set to -1, so INITIALIZING, IDLE and BUSY become 0, 1 and 2. A default value is
    /// therefore INITIALIZING, not UNLOADED.
    /// </summary>
    public enum BOARDGUISTATE
    {
        UNLOADED = -1,
        INITIALIZING,
        IDLE,
        BUSY
    }
    /// <summary>
    /// Undefined is 0, the value an unassigned field of this type holds.
    /// </summary>
    public enum CHIP_TYPE
    {
        Undefined,
        Porrima,
        Polaris,
        Vega,
        Spica,
        Alaska,
        Leo,
        Lynx
    }
    public delegate void ClockInChangeEventHandler( CLOCKSOURCE source);
    public delegate void ClockInIs100MHzChangeEventHandler(bool IsChecked);
    public delegate void ConnectionErrorEventHandler();
    public delegate void ConnectionFailureEventHandler();
    /// <summary>
    /// Only the success callback carries data, the BertAcquisitionManager; the error and failure
    /// callbacks take no arguments.
    /// </summary>
    public delegate void ConnectionSuccessEventHandler(BertAcquisitionManager bertMgr);

    public enum CHANNELFEATURE
    {
        PATTERNINVERT,
        ERRORINSERTION,
        EQUALISATION,
        EMULATION,
        NOISEINJECTION,
        OPTIMIZATION
    }
    public enum CHANNELTYPE
    {
        TXCHANNEL,
        RXCHANNEL
    }
    public enum CHANNELTYPELAYOUT
    {
        NORMAL,
        CONDENSED,
        CONDENSEDTO16
    }
    /// <summary>
    /// Internal, so it is usable only inside this assembly; IDLE is 0 and is the default.
    /// </summary>
    internal enum GUISTATE
    {
        IDLE,
        CONNECTING,
        CONNECTED,
        FAILED
    }
    /// <summary>
    /// String and array fields are null in a default instance, and canDumpMemory and isEthernet
    /// start false, so callers must fill every field they rely on.
    /// </summary>
    public struct MaintenanceParams
    {
        public MicroChipAPI_DVT.DEVICETYPE deviceType;
        public bool isEthernet ;
        public short instanceNum;
        public string IP;
        public string updateFilePath;
        public bool canDumpMemory;
        public string[] backupFiles;
    }
    /// <summary>
    /// A default result reports failure with a null description.
    /// </summary>
    public struct MaintenanceResult
    {
        public bool isSuccess;
        public string resultDescription;
    }

    public delegate void SetClockOutModeHandler(CLOCKMODE mode, int divider, int source, int channel);
    public delegate void SetFrequencyValueHandler(double FrequencyValue);

    /// <summary>
    /// These flags share names with some AdapterValues fields (lpMode, modSelL, reset, modPrs) but
    /// are separate storage. Setting one struct never changes the other, and all flags start false.
    /// </summary>
    public struct TransceiverControlValues
    {
        public bool lpMode;
        public bool modSelL;
        public bool reset;
        public bool txDis;
        public bool rs0;
        public bool rs1;
        public bool portAdd0;
        public bool portAdd1;
        public bool portAdd2;
        public bool prgCntl1;
        public bool prgCntl2;
        public bool prgCntl3;
        public bool txDiss_dd;
        public bool rs0_dd;
        public bool rs1_dd;
        public bool rsvd;
        public bool rsvd2;
        public bool modPrs;
        public bool intL;
        public bool txFault;
        public bool los;
        public bool rxLos;
        public bool glb_alrm;
        public bool prg_alrm1;
        public bool prg_alrm2;
        public bool prg_alrm3;
        public bool txFault_dd;
        public bool los_dd;
    }
    /// <summary>
    /// Each scalar reading (temperature, supply, aux1 to aux3) has four bool flags with the
    /// suffixes HA, LA, HW and LW. The tx and rx readings are arrays, each with companion bool
    /// arrays carrying the same suffixes.
    /// </summary>
    public struct TransceiverMonitorValues
    {
        //DDM Implementation
        public double temperature;
        public double supply;
        public ushort aux1;
        public ushort aux2;
        public ushort aux3;

        public bool tempHA;
        public bool tempLA;
        public bool tempHW;
        public bool tempLW;

        public bool supplyHA;
        public bool supplyLA;
        public bool supplyHW;
        public bool supplyLW;

        public bool aux1HA;
        public bool aux1LA;
        public bool aux1HW;
        public bool aux1LW;

        public bool aux2HA;
        public bool aux2LA;
        public bool aux2HW;
        public bool aux2LW;

        public bool aux3HA;
        public bool aux3LA;
        public bool aux3HW;
        public bool aux3LW;

        /// <summary>
        /// Every array here is null in a default instance, and nothing in the struct ties their
        /// lengths together, so readers must check each array before indexing.
        /// </summary>
        public double[] txPower;
        public bool[] txPowerHA;
        public bool[] txPowerLA;
        public bool[] txPowerHW;
        public bool[] txPowerLW;

        public double[] txBias;
        public bool[] txBiasHA;
        public bool[] txBiasLA;
        public bool[] txBiasHW;
        public bool[] txBiasLW;

        public bool[] txFault;
        public bool[] txLos;
        public bool[] txLol;
        public bool[] stateChange;


        public double[] rxPower;
        public bool[] rxPowerHA;
        public bool[] rxPowerLA;
        public bool[] rxPowerHW;
        public bool[] rxPowerLW;

        public bool[] rxLos;
        public bool[] rxLol;

        public DDM_STATE ddmState;
        public bool AUX3_isVCC;
        public bool AUX2_isTEC;
        public bool AUX1_isTEC;

        //Insertion Matrix
        public int insertionCounter;
    }
    /// <summary>
    /// ffeTaps is null and snr is 0 in a default instance.
    /// </summary>
    public struct Diagnostics
    {
        public short[] ffeTaps;
        public double snr;
    }
    /// <summary>
    /// In a default snapshot every enable flag is false and every array is null, so checking the
    /// flag before reading its group avoids unset data.
    /// </summary>
    public struct MonitorValues {

        public double temperature1;
        public double temperature2;
        /// <summary>
        /// Both lock arrays are null until filled, and their lengths are set by whoever fills them.
        /// </summary>
        public ushort[] RXLock;
        public ushort[]  TXLock;

        public bool DiagnosticsEnabled;
        public Diagnostics[] diagsValues;

        //Adapter Measurements
        public bool AdapterEnabled;
        /// <summary>
        /// AdapterValues is a struct, so this field holds its own copy; editing a copy read from it
        /// leaves the snapshot unchanged.
        /// </summary>
        public AdapterValues adaptValues;

        public bool transceiverMonitorEnabled;
        public TransceiverMonitorValues transMntrValues;

        public bool transceiverControlEnabled;
        public TransceiverControlValues transCtrlValues;

        public bool transceiverInfoEnabled;
        public TransBasicInfo transInfo;
    }
    public delegate void DisconnectEventHandler();
    /// <summary>
    /// GUI load forwarding carries the board info and the acquisition manager together in one call.
    /// </summary>
    public delegate void GUILoadEventForwarder(BoardInfo bi, BertAcquisitionManager bertMgr );
    /// <summary>
    /// Handlers receive both the old and the new state, so a move from INITIALIZING (0) to IDLE (1)
    /// arrives as (INITIALIZING, IDLE).
    /// </summary>
    public delegate void GUIStateUpdateHandle(BOARDGUISTATE old_state, BOARDGUISTATE new_state);

    /// <summary>
    /// AdapterMeasurements implements this by casting value to AdapterValues, so callers must pass
    /// that struct boxed; null or another type throws there.
    /// </summary>
    public interface IAdapter
    {
        void UpdateMeasurements(object value);
    }
    public interface IAppearance
    {
        void ChangeTheme(bool darkTheme);
    }
    /// <summary>
    /// Each setter returns IConfiguratorPipeline, so calls chain, e.g.
    /// setLineRate(rates).setEyeMode(mode).commitConfig(). Many setters take an applyConfig flag
    /// defaulting to false. setDSPMode, the noise setters, SetShallowLoopback and both user-defined
    /// pattern setters require the flag explicitly, and TXEnable, RXEnable, SetCDRsource and
    /// SetCDRDivider take none.
    /// </summary>
    public interface IConfiguratorPipeline
    {
        IConfiguratorPipeline setLineRate(double[] linerate, bool applyConfig = false);
        IConfiguratorPipeline setTXPattern(int channel,PatternConfig TXPattern, bool applyConfig = false);
        IConfiguratorPipeline setRXPattern(int channel,PatternConfig RXPattern, bool applyConfig = false);
        IConfiguratorPipeline setEyeMode(SIGMODULATION eyeMode, bool applyConfig = false);
        IConfiguratorPipeline setClockSource(CLOCKSOURCE source, bool applyConfig = false);
        IConfiguratorPipeline setInputFrequency(double fin, double linRate, bool applyConfig = false);
        IConfiguratorPipeline setMainTap(int channel,int mainTap, bool applyConfig = false);
        IConfiguratorPipeline setPreEmphasis(int channel,int preEmphasis, bool applyConfig = false);
        IConfiguratorPipeline setPostEmphasis(int channel,int postEmphasis, bool applyConfig = false);
        IConfiguratorPipeline setInnerEyeLevel(int channel,int innerEye, bool applyConfig = false);
        IConfiguratorPipeline setOutterEyeValue(int channel,int outterEye, bool applyConfig = false);
        IConfiguratorPipeline setScalingLevel(int channel,int scaling, bool applyConfig = false);
        IConfiguratorPipeline setGrayCoding(bool enable, bool applyConfig = false);
        IConfiguratorPipeline setClockMode(CLOCKMODE mode, bool applyConfig = false);
        IConfiguratorPipeline setCMISMode(int status, bool applyConfig = false);
        /// <summary>
        /// These reads return their values through ref parameters, overwriting the caller's
        /// variables while the chain continues. The flag here is spelled ApplyConfig, which matters
        /// when it is passed by name.
        /// </summary>
        IConfiguratorPipeline ReadLPModeandResetL(ref bool LPMode, ref bool ResetL, bool ApplyConfig = false);
        IConfiguratorPipeline ReadLPModeandResetandModSelLQDD(ref bool LPMode, ref bool ResetL, ref bool ModeSel, bool ApplyConfig = false);
        IConfiguratorPipeline setDivider(int divider, bool applyConfig = false);
        IConfiguratorPipeline setAmplitude(int channel, int amplitude, bool applyConfig = false);
        /// <summary>
        /// A second value comes back through out approx, which the language requires to be assigned
        /// before the call returns.
        /// </summary>
        IConfiguratorPipeline setAdvancedAmplitude(int channel, AdvancedAmplitude amplitude, out int approx, bool applyConfig = false);
        IConfiguratorPipeline setFECMode(FECMODE mode, FECPATTERN pattern, bool applyConfig = false);
        IConfiguratorPipeline TXEnable(int channel, bool Status);
        IConfiguratorPipeline RXEnable(int channel, bool Status);

        /// <summary>
        /// As with approx, actual is written through out, so the caller reads it after the call;
        /// SetNoiseBurstRate works the same way.
        /// </summary>
        IConfiguratorPipeline SetErrorRate(int channel, double rate, out double actual, bool applyConfig = false);
        IConfiguratorPipeline SetErrorPattern(int channel, ErrorStruct error, bool applyConfig = false);
        IConfiguratorPipeline StopErrorInsertion(int channel, bool applyConfig = false);

        IConfiguratorPipeline SetTapMode(TAPSMODE mode, bool applyConfig = false);
        IConfiguratorPipeline setDSPMode(int channel, DSPMODE DSPmode, bool applyConfig);

        IConfiguratorPipeline SetNoiseLinerate(double[] linerate, bool applyConfig);
        IConfiguratorPipeline EnableNoise(int channel, bool enable, bool applyConfig);
        IConfiguratorPipeline SetNoiseStatus(bool enable, bool applyConfig);
        IConfiguratorPipeline SetNoiseLevel(int channel, int NoiseLevel, bool applyConfig);
        IConfiguratorPipeline SetNoiseTxPattern(int channel, PatternConfig txPattern, bool applyConfig);

        IConfiguratorPipeline SetShallowLoopback(bool enable, bool applyConfig);

        /// <summary>
        /// channels is a ushort, so whatever it encodes fits in 16 bits.
        /// </summary>
        IConfiguratorPipeline ConfigureFECLinks(ushort channels, bool skipReset, bool applyConfig = false);

        IConfiguratorPipeline SetUserDefinedPattern(int channel, UserDefinedPatternDefinition userDefinedPattern, bool applyConfig);
        IConfiguratorPipeline SetUserDefinedPatternDouble(int channel, UserDefinedPatternDoubleDefinition userDefinedPatternDouble, bool applyConfig);

        IConfiguratorPipeline SetAFETrim(AFETRIM_OPT value, bool applyConfig = false);

        IConfiguratorPipeline SetNoiseBurstRate(int channel, double burstPeriod, out double actual, bool applyConfig);
        IConfiguratorPipeline SetCDRsource(int option);
        IConfiguratorPipeline SetCDRDivider(int divider);

        IConfiguratorPipeline setCTLE(int channel, int CTLE, bool applyConfig = false);

        IConfiguratorPipeline SetPhaseModulation(bool enable, ushort SJenabled, bool applyConfig = false);
        IConfiguratorPipeline SetPhaseModulationAmplitude(ushort amplitude, bool applyConfig = false);
        IConfiguratorPipeline SetPhaseModulationFrequency(ulong frequency, bool applyConfig = false);

        IConfiguratorPipeline SetPhaseModulationRJ(bool enable, bool applyConfig = false);
        IConfiguratorPipeline SetPhaseModulationRJAmplitude(ushort amplitude, bool applyConfig = false);
        IConfiguratorPipeline SetPhaseModulationShift(ushort shift, bool applyConfig = false);
        IConfiguratorPipeline SetPhaseModulationPRBSAmplitude(ushort prbsAmp, bool applyConfig = false);
        IConfiguratorPipeline SetPhaseModulationDataSwing(ushort swing, bool applyConfig = false);
        IConfiguratorPipeline SetPhaseModulationDataPattern(ushort pattern, bool applyConfig = false);

        IConfiguratorPipeline SetFrequencyModulation(bool enable, ushort SJenabled, bool applyConfig = false);
        IConfiguratorPipeline SetFrequencyModulationAmplitude(ushort amplitude, bool applyConfig = false);
        IConfiguratorPipeline SetFrequencyModulationFrequency(ulong frequency, bool applyConfig = false);

        IConfiguratorPipeline SetFrequencyModulationRJ(bool enable, bool applyConfig = false);
        IConfiguratorPipeline SetFrequencyModulationRJAmplitude(ushort amplitude, bool applyConfig = false);
        IConfiguratorPipeline SetFrequencyModulationShift(ushort shift, bool applyConfig = false);
        IConfiguratorPipeline setMonitorChannel(int channel, bool applyConfig = false);
        /// <summary>
        /// Returns void rather than the pipeline, so no further call can be chained after it.
        /// </summary>
        void commitConfig();
    }
    /// <summary>
    /// UpdateData takes object, so implementers must cast it back to the type they expect.
    /// </summary>
    public interface IDiagnostics
    {
        void UpdateData(object data);
        void SetAvailableChannels(List<int> availableChannels);
    }
    public delegate void IDiagnosticsTriggerHandler(IDiagnostics sender);
    /// <summary>
    /// A container raises these three events to show, close or update a popup, using the forwarder
    /// delegates and PopupProperties declared beside them.
    /// </summary>
    public interface IPopUpContainer
    {
        event PopupDisplayEventForwarder OnPopupDisplay;
        event PopupCloseEventForwarder OnPopupClosed;
        event PopupUpdateEventForwarder OnPopupUpdate;
    }
    /// <summary>
    /// Data arrives as object here too, as with IAdapter.
    /// </summary>
    public interface ITransceiverControl
    {
        void UpdateControlData(object data);
    }
    public interface ITransceiverInfo
    {
        void UpdateTransceiverInfo(object data);
    }
    public interface ITransceiverMonitor
    {
        void UpdateMonitorData(object data);
    }
}
