/*
 * Wraps a BertAcquisitionManager in the IConfiguratorPipeline interface so that configuration
 * calls can be chained. Every method forwards its arguments unchanged to one call on the driver
 * object held in bert_, then returns this same pipeline. The applyConfig flag is passed through as
 * given, and the pipeline keeps no state of its own and checks no values. Three methods turn a
 * false driver result into a ConfigurationException, and three copy a driver return value into an
 * out parameter. commitConfig returns nothing, so it ends a chain.
 */
using IXROREL.BERT2;

namespace SELRIRA
{
    /// <summary>
    /// The pipeline over the driver: each setter calls the driver method of the same name and
    /// returns this pipeline, so calls chain; a refused setting throws the driver's exception.
    /// </summary>
    public class BertPipeline : IConfiguratorPipeline
    {
        /// <summary>
        /// This is the only state, and every method goes through this one object, so two pipelines
        /// built over the same manager act on the same driver.
        /// </summary>
        private readonly BertAcquisitionManager bert_;

        /// <summary>
        /// bert is stored without a check, so a null manager makes the first forwarded call throw
        /// NullReferenceException.
        /// </summary>
        public BertPipeline(BertAcquisitionManager bert)
        {
            bert_ = bert;
        }

        /// <summary>
        /// The caller's array is handed over as is, not copied, so the driver sees the same array
        /// instance; the pipeline checks neither its length nor its values.
        /// </summary>
        public IConfiguratorPipeline setLineRate(double[] linerate, bool applyConfig = false) { bert_.setLineRate(linerate, applyConfig); return this; }
        public IConfiguratorPipeline setTXPattern(int channel, PatternConfig TXPattern, bool applyConfig = false) { bert_.setTXPattern(channel, TXPattern, applyConfig); return this; }
        public IConfiguratorPipeline setRXPattern(int channel, PatternConfig RXPattern, bool applyConfig = false) { bert_.setRXPattern(channel, RXPattern, applyConfig); return this; }
        public IConfiguratorPipeline setEyeMode(SIGMODULATION eyeMode, bool applyConfig = false) { bert_.setEyeMode(eyeMode, applyConfig); return this; }
        public IConfiguratorPipeline setClockSource(CLOCKSOURCE source, bool applyConfig = false) { bert_.setClockSource(source, applyConfig); return this; }
        /// <summary>
        /// Both fin and linRate are forwarded in one call; the pipeline does not relate linRate to
        /// the rates given to setLineRate.
        /// </summary>
        public IConfiguratorPipeline setInputFrequency(double fin, double linRate, bool applyConfig = false) { bert_.setInputFrequency(fin, linRate, applyConfig); return this; }
        public IConfiguratorPipeline setMainTap(int channel, int mainTap, bool applyConfig = false) { bert_.setMainTap(channel, mainTap, applyConfig); return this; }
        public IConfiguratorPipeline setPreEmphasis(int channel, int preEmphasis, bool applyConfig = false) { bert_.setPreEmphasis(channel, preEmphasis, applyConfig); return this; }
        public IConfiguratorPipeline setPostEmphasis(int channel, int postEmphasis, bool applyConfig = false) { bert_.setPostEmphasis(channel, postEmphasis, applyConfig); return this; }
        public IConfiguratorPipeline setInnerEyeLevel(int channel, int innerEye, bool applyConfig = false) { bert_.setInnerEyeLevel(channel, innerEye, applyConfig); return this; }
        public IConfiguratorPipeline setOutterEyeValue(int channel, int outterEye, bool applyConfig = false) { bert_.setOutterEyeValue(channel, outterEye, applyConfig); return this; }
        public IConfiguratorPipeline setScalingLevel(int channel, int scaling, bool applyConfig = false) { bert_.setScalingLevel(channel, scaling, applyConfig); return this; }
        public IConfiguratorPipeline setGrayCoding(bool enable, bool applyConfig = false) { bert_.setGrayCoding(enable, applyConfig); return this; }
        /// <summary>
        /// Forwards to SetClockMode. Some other pipeline names also differ from the driver's:
        /// setDivider calls SetDivider, SetTapMode calls setTapsMode, SetCDRDivider calls
        /// SetCDRdivider and setCTLE calls SetCTLE.
        /// </summary>
        public IConfiguratorPipeline setClockMode(CLOCKMODE mode, bool applyConfig = false) { bert_.SetClockMode(mode, applyConfig); return this; }

        public IConfiguratorPipeline setCMISMode(int status, bool applyConfig = false)
        {
            // Unlike the plain setters, this one checks the driver's bool result. A false result
            // throws a ConfigurationException with no message, so the chain stops and any later
            // settings in it are never sent.
            if (!bert_.SetCMISMode(status, applyConfig))
                throw new ConfigurationException();
            return this;
        }

        /// <summary>
        /// LPMode and ResetL are passed by ref straight through, so whatever the driver writes to
        /// them reaches the caller. A false result throws instead of returning the pipeline.
        /// </summary>
        public IConfiguratorPipeline ReadLPModeandResetL(ref bool LPMode, ref bool ResetL, bool ApplyConfig = false)
        {
            if (!bert_.ReadLPModeandResetL(ref LPMode, ref ResetL, ApplyConfig))
                throw new ConfigurationException();
            return this;
        }

        /// <summary>
        /// Works the same way as ReadLPModeandResetL, with a third flag, ModeSel, also forwarded by
        /// ref.
        /// </summary>
        public IConfiguratorPipeline ReadLPModeandResetandModSelLQDD(ref bool LPMode, ref bool ResetL, ref bool ModeSel, bool ApplyConfig = false)
        {
            if (!bert_.ReadLPModeandResetandModSelLQDD(ref LPMode, ref ResetL, ref ModeSel, ApplyConfig))
                throw new ConfigurationException();
            return this;
        }

        public IConfiguratorPipeline setDivider(int divider, bool applyConfig = false) { bert_.SetDivider(divider, applyConfig); return this; }
        public IConfiguratorPipeline setAmplitude(int channel, int amplitude, bool applyConfig = false) { bert_.setAmplitude(channel, amplitude, applyConfig); return this; }

        /// <summary>
        /// approx is assigned the driver's return value before this returns, so it is set whenever
        /// the chain continues; the pipeline does not compare it with the requested amplitude.
        /// </summary>
        public IConfiguratorPipeline setAdvancedAmplitude(int channel, AdvancedAmplitude amplitude, out int approx, bool applyConfig = false)
        {
            approx = bert_.setAdvancedAmplitude(channel, amplitude, applyConfig);
            return this;
        }

        /// <summary>
        /// mode and pattern reach the driver together in a single call.
        /// </summary>
        public IConfiguratorPipeline setFECMode(FECMODE mode, FECPATTERN pattern, bool applyConfig = false) { bert_.setFECMode(mode, pattern, applyConfig); return this; }
        /// <summary>
        /// TXEnable and RXEnable take no applyConfig flag and forward only the channel and the
        /// status.
        /// </summary>
        public IConfiguratorPipeline TXEnable(int channel, bool Status) { bert_.TXEnable(channel, Status); return this; }
        public IConfiguratorPipeline RXEnable(int channel, bool Status) { bert_.RXEnable(channel, Status); return this; }

        /// <summary>
        /// actual receives the rate the driver returns, which the caller can compare with the
        /// requested rate.
        /// </summary>
        public IConfiguratorPipeline SetErrorRate(int channel, double rate, out double actual, bool applyConfig = false)
        {
            actual = bert_.SetErrorRate(channel, rate, applyConfig);
            return this;
        }

        public IConfiguratorPipeline SetErrorPattern(int channel, ErrorStruct error, bool applyConfig = false) { bert_.SetErrorPattern(channel, error, applyConfig); return this; }
        public IConfiguratorPipeline StopErrorInsertion(int channel, bool applyConfig = false) { bert_.StopErrorInsertion(channel, applyConfig); return this; }
        public IConfiguratorPipeline SetTapMode(TAPSMODE mode, bool applyConfig = false) { bert_.setTapsMode(mode, applyConfig); return this; }
        /// <summary>
        /// Several setters from here on have no default for applyConfig, so every caller must pass
        /// it explicitly.
        /// </summary>
        public IConfiguratorPipeline setDSPMode(int channel, DSPMODE DSPmode, bool applyConfig) { bert_.setDSPMode(channel, DSPmode, applyConfig); return this; }
        public IConfiguratorPipeline SetNoiseLinerate(double[] linerate, bool applyConfig) { bert_.SetNoiseLinerate(linerate, applyConfig); return this; }
        public IConfiguratorPipeline EnableNoise(int channel, bool enable, bool applyConfig) { bert_.EnableNoise(channel, enable, applyConfig); return this; }
        public IConfiguratorPipeline SetNoiseStatus(bool enable, bool applyConfig) { bert_.SetNoiseStatus(enable, applyConfig); return this; }
        public IConfiguratorPipeline SetNoiseLevel(int channel, int NoiseLevel, bool applyConfig) { bert_.SetNoiseLevel(channel, NoiseLevel, applyConfig); return this; }
        public IConfiguratorPipeline SetNoiseTxPattern(int channel, PatternConfig txPattern, bool applyConfig) { bert_.SetNoiseTxPattern(channel, txPattern, applyConfig); return this; }
        public IConfiguratorPipeline SetShallowLoopback(bool enable, bool applyConfig) { bert_.SetShallowLoopback(enable, applyConfig); return this; }
        public IConfiguratorPipeline ConfigureFECLinks(ushort channels, bool skipReset, bool applyConfig = false) { bert_.ConfigureFECLinks(channels, skipReset, applyConfig); return this; }
        public IConfiguratorPipeline SetUserDefinedPattern(int channel, UserDefinedPatternDefinition userDefinedPattern, bool applyConfig) { bert_.SetUserDefinedPattern(channel, userDefinedPattern, applyConfig); return this; }
        public IConfiguratorPipeline SetUserDefinedPatternDouble(int channel, UserDefinedPatternDoubleDefinition userDefinedPatternDouble, bool applyConfig) { bert_.SetUserDefinedPatternDouble(channel, userDefinedPatternDouble, applyConfig); return this; }
        public IConfiguratorPipeline SetAFETrim(AFETRIM_OPT value, bool applyConfig = false) { bert_.SetAFETrim(value, applyConfig); return this; }

        /// <summary>
        /// actual is the driver's return value for burstPeriod; as in SetErrorRate, the out value
        /// is set before the pipeline is returned.
        /// </summary>
        public IConfiguratorPipeline SetNoiseBurstRate(int channel, double burstPeriod, out double actual, bool applyConfig)
        {
            actual = bert_.SetNoiseBurstRate(channel, burstPeriod, applyConfig);
            return this;
        }

        /// <summary>
        /// SetCDRsource and SetCDRDivider forward no applyConfig flag.
        /// </summary>
        public IConfiguratorPipeline SetCDRsource(int option) { bert_.SetCDRsource(option); return this; }
        public IConfiguratorPipeline SetCDRDivider(int divider) { bert_.SetCDRdivider(divider); return this; }
        public IConfiguratorPipeline setCTLE(int channel, int CTLE, bool applyConfig = false) { bert_.SetCTLE(channel, CTLE, applyConfig); return this; }
        /// <summary>
        /// Each phase and frequency modulation setter forwards its values unchanged; the pipeline
        /// checks no range for the ushort or ulong arguments, so any limits are left to the driver.
        /// </summary>
        public IConfiguratorPipeline SetPhaseModulation(bool enable, ushort SJenabled, bool applyConfig = false) { bert_.SetPhaseModulation(enable, SJenabled, applyConfig); return this; }
        public IConfiguratorPipeline SetPhaseModulationAmplitude(ushort amplitude, bool applyConfig = false) { bert_.SetPhaseModulationAmplitude(amplitude, applyConfig); return this; }
        public IConfiguratorPipeline SetPhaseModulationFrequency(ulong frequency, bool applyConfig = false) { bert_.SetPhaseModulationFrequency(frequency, applyConfig); return this; }
        public IConfiguratorPipeline SetPhaseModulationRJ(bool enable, bool applyConfig = false) { bert_.SetPhaseModulationRJ(enable, applyConfig); return this; }
        public IConfiguratorPipeline SetPhaseModulationRJAmplitude(ushort amplitude, bool applyConfig = false) { bert_.SetPhaseModulationRJAmplitude(amplitude, applyConfig); return this; }
        public IConfiguratorPipeline SetPhaseModulationShift(ushort shift, bool applyConfig = false) { bert_.SetPhaseModulationShift(shift, applyConfig); return this; }
        public IConfiguratorPipeline SetPhaseModulationPRBSAmplitude(ushort prbsAmp, bool applyConfig = false) { bert_.SetPhaseModulationPRBSAmplitude(prbsAmp, applyConfig); return this; }
        public IConfiguratorPipeline SetPhaseModulationDataSwing(ushort swing, bool applyConfig = false) { bert_.SetPhaseModulationDataSwing(swing, applyConfig); return this; }
        public IConfiguratorPipeline SetPhaseModulationDataPattern(ushort pattern, bool applyConfig = false) { bert_.SetPhaseModulationDataPattern(pattern, applyConfig); return this; }
        public IConfiguratorPipeline SetFrequencyModulation(bool enable, ushort SJenabled, bool applyConfig = false) { bert_.SetFrequencyModulation(enable, SJenabled, applyConfig); return this; }
        public IConfiguratorPipeline SetFrequencyModulationAmplitude(ushort amplitude, bool applyConfig = false) { bert_.SetFrequencyModulationAmplitude(amplitude, applyConfig); return this; }
        public IConfiguratorPipeline SetFrequencyModulationFrequency(ulong frequency, bool applyConfig = false) { bert_.SetFrequencyModulationFrequency(frequency, applyConfig); return this; }
        public IConfiguratorPipeline SetFrequencyModulationRJ(bool enable, bool applyConfig = false) { bert_.SetFrequencyModulationRJ(enable, applyConfig); return this; }
        public IConfiguratorPipeline SetFrequencyModulationRJAmplitude(ushort amplitude, bool applyConfig = false) { bert_.SetFrequencyModulationRJAmplitude(amplitude, applyConfig); return this; }
        public IConfiguratorPipeline SetFrequencyModulationShift(ushort shift, bool applyConfig = false) { bert_.SetFrequencyModulationShift(shift, applyConfig); return this; }
        public IConfiguratorPipeline setMonitorChannel(int channel, bool applyConfig = false) { bert_.setMonitorChannel(channel, applyConfig); return this; }
        /// <summary>
        /// Returns void, so it ends a chain; it only forwards to the driver's commitConfig.
        /// </summary>
        public void commitConfig() { bert_.commitConfig(); }
    }
}
