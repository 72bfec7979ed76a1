using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using IXROREL.BERT2;
using SELRIRA;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 6-14 and 22 (board-wide configuration and configuration files): the part of each that
    /// runs without WPF, the board view's pipeline (BertPipeline, which every BaseBoardGUI setter
    /// and *Async wrapper forwards to), against the board stand-in on 127.0.0.1. The toolbar,
    /// popups and handlers that start these jobs are WPF controls (see the README, "Board-wide
    /// configuration and configuration files").
    /// </summary>
    [Collection("board")]
    public class ConfigurationJobTests
    {
        private static IConfiguratorPipeline Pipeline(out BertAcquisitionManager mgr)
        {
            mgr = BoardDriverTests.Connected();
            mgr.ResetConfigToDefault(true);
            return new BertPipeline(mgr);
        }

        [Fact]
        public void Job6_LineRate_WithTheReferenceClockOfItsBand_AndTheClockOutFollowsIt()
        {
            // ConfigUser_OnLineRateChangeAsync: setLineRateAsync, then on ThunderBERT5 SKUs the
            // input frequency of the rate's band (24 to 29 Gb/s: 165 MHz).
            IConfiguratorPipeline pipeline = Pipeline(out BertAcquisitionManager mgr);
            pipeline.setEyeMode(SIGMODULATION.NRZ, true).setDivider(8, true);

            pipeline.setLineRate(new[] { 25.78125 }, true).setInputFrequency(165.0, 25.78125, true);

            Assert.Equal(25.78125, mgr.GetActiveConfiguration().linerate);
            Assert.Equal(25781.25 / 8, mgr.GetClockOut());
            Assert.Throws<ConfigurationException>(() => pipeline.setInputFrequency(0.0, 25.78125, true));

            // A TM4039F's view accepts 100 to 120 Gb/s.
            Environment.SetEnvironmentVariable("BERT_STUB_BOARD_ID", "5749");
            try
            {
                mgr = BoardDriverTests.Connected();
            }
            finally
            {
                Environment.SetEnvironmentVariable("BERT_STUB_BOARD_ID", null);
            }
            new BertPipeline(mgr).setLineRate(new[] { 118.0 }, true);
            Assert.Equal(118.0, mgr.GetActiveConfiguration().linerate);
        }

        [Fact]
        public void Job7_EyeMode_PAM4HalvesTheSymbolRate_AndTheFirmwareOptionsAreReadAgain()
        {
            IConfiguratorPipeline pipeline = Pipeline(out BertAcquisitionManager mgr);
            pipeline.setLineRate(new[] { 53.125 }, true).setDivider(1, true);

            pipeline.setEyeMode(SIGMODULATION.PAM4, true);
            double pam4 = mgr.GetClockOut();
            pipeline.setEyeMode(SIGMODULATION.NRZ, true);

            Assert.Equal(26562.5, pam4);
            Assert.Equal(53125.0, mgr.GetClockOut());
            Assert.NotEmpty(mgr.ReadFWoption(true).SupportedTXPatterns);
            Assert.Throws<ConfigurationException>(() => pipeline.setEyeMode((SIGMODULATION)7, true));
        }

        [Fact]
        public void Job8_FEC_StaysBehindItsLicence_AndNoLinksAreTakenWithFECOff()
        {
            IConfiguratorPipeline pipeline = Pipeline(out BertAcquisitionManager mgr);

            // The stand-in's licence refuses every key, so a FEC mode is refused.
            Assert.Throws<ConfigurationException>(() => pipeline.setFECMode(FECMODE.FEC_1x400, FECPATTERN.NONE, true));
            pipeline.setFECMode(FECMODE.NONE, FECPATTERN.NONE, true);
            // ConfigureFECLinksAsync sends channels 0-3 as the mask 0x000F.
            Assert.Throws<ConfigurationException>(() => pipeline.ConfigureFECLinks(0x000F, false, true));

            // FECSelectionPopup's die routing combos write the TX (1-4) and RX (5-8) channel registers.
            mgr.WriteAddress(0x150E, new ushort[] { 1 }, 1);
            mgr.WriteAddress(0x1510, new ushort[] { 4 }, 1);
            mgr.WriteAddress(0x1516, new ushort[] { 5 }, 1);
            mgr.WriteAddress(0x1518, new ushort[] { 8 }, 1);

            ConfigurationSettings active = mgr.GetActiveConfiguration();
            Assert.Equal(FECMODE.NONE, active.FECMode);
            Assert.Equal(0, active.FECLinks);
        }

        [Fact]
        public void Job9_GrayCoding_ReachesTheBoard_AndTheRXPatternsAreSentAgain()
        {
            IConfiguratorPipeline pipeline = Pipeline(out BertAcquisitionManager mgr);

            pipeline.setGrayCoding(true, true)
                    .setRXPattern(2, new PatternConfig { pattern = PATTERN.PRBS13, invert = false, repetition = 0 });

            Assert.True(mgr.GetGrayCoding());
            Assert.Equal(PATTERN.PRBS13, mgr.GetActiveConfiguration().rxPattern[2]);
            pipeline.setGrayCoding(false, true);
            Assert.False(mgr.GetGrayCoding());
        }

        [Fact]
        public void Job10_TapsMode_KnownModeIsTaken_UnknownRefused()
        {
            IConfiguratorPipeline pipeline = Pipeline(out BertAcquisitionManager mgr);
            // The board starts in a mode its taps popup offers: 3 taps, 11 taps on a TM4039F.
            TAPSMODE initial = mgr.GetActiveConfiguration().tapsMode;
            Environment.SetEnvironmentVariable("BERT_STUB_BOARD_ID", "5749");
            try
            {
                Assert.Equal(TAPSMODE.USE_1TAP, BoardDriverTests.Connected().GetActiveConfiguration().tapsMode);
            }
            finally
            {
                Environment.SetEnvironmentVariable("BERT_STUB_BOARD_ID", null);
            }

            pipeline.SetTapMode(TAPSMODE.USE_7TAPS, true).SetTapMode(TAPSMODE.USE_3TAPS, true);

            Assert.Equal(TAPSMODE.USE_3TAPS, initial);
            Assert.Throws<ConfigurationException>(() => pipeline.SetTapMode((TAPSMODE)99, true));
        }

        [Fact]
        public void Job11_ClockOut_MonitorModeDividesTheLineRate_CDRTakesItsSource()
        {
            // ParentClkCtrl_OnClockOutChange: a monitor mode names its channel and divides the
            // line rate; the CDR clock takes a receiver and its own divider.
            IConfiguratorPipeline pipeline = Pipeline(out BertAcquisitionManager mgr);
            pipeline.setClockSource(CLOCKSOURCE.EXTERNAL, true)
                    .setInputFrequency(156.25, 10.3125, true)
                    .setEyeMode(SIGMODULATION.NRZ, true);

            pipeline.setMonitorChannel(2, true).setDivider(4, true).setClockMode(CLOCKMODE.Monitor, true);
            Assert.Equal(10312.5 / 4, mgr.GetClockOut());

            pipeline.SetCDRsource(1).SetCDRDivider(256).setClockMode(CLOCKMODE.CDR, true);
            Assert.Throws<ConfigurationException>(() => pipeline.SetCDRsource(99));
            Assert.Throws<ConfigurationException>(() => pipeline.setClockSource((CLOCKSOURCE)9, true));
        }

        [Fact]
        public void Job12_ShallowLoopback_OnAndOff()
        {
            IConfiguratorPipeline pipeline = Pipeline(out BertAcquisitionManager mgr);

            pipeline.SetShallowLoopback(true, true);
            bool on = mgr.GetActiveConfiguration().ShallowLoopback;
            pipeline.SetShallowLoopback(false, true);

            Assert.True(on);
            Assert.False(mgr.GetActiveConfiguration().ShallowLoopback);
        }

        [Fact]
        public void Job13_Noise_GlobalStatusAndRate_ThenPerChannelSwitchLevelAndPattern()
        {
            IConfiguratorPipeline pipeline = Pipeline(out BertAcquisitionManager mgr);

            pipeline.SetNoiseStatus(true, true)
                    .SetNoiseLinerate(new[] { 26.5625 }, true)
                    .EnableNoise(2, true, true)
                    .EnableNoise(3, true, true)
                    .SetNoiseLevel(3, 500, true)
                    .SetNoiseTxPattern(3, new PatternConfig { pattern = PATTERN.PRBS31 }, true);

            NoiseConfiguration noise = mgr.GetActiveConfiguration().NoiseSettings;
            Assert.True(noise.NoiseStatus);
            Assert.Equal(26.5625, noise.NoiseLinerate);
            Assert.True(noise.NoiseChannelEnabled[2] && noise.NoiseChannelEnabled[3]);
            Assert.Equal(500, noise.NoiseLevel[3]);
            Assert.Equal(PATTERN.PRBS31, noise.txPatternNoise[3]);
            Assert.Throws<ConfigurationException>(() => pipeline.SetNoiseLevel(3, -1, true));
        }

        [Fact]
        public void Job14_CMISMode_TakenOrRefusedAsAConfigurationFault_ExternalAdapterModeAccepted()
        {
            IConfiguratorPipeline pipeline = Pipeline(out BertAcquisitionManager mgr);

            // IsCMISEnabled sends 1 or 0; a refusal brings the toggle back (ApplyCMISModeAsync).
            pipeline.setCMISMode(1, true).setCMISMode(0, true);
            Assert.Throws<ConfigurationException>(() => pipeline.setCMISMode(2, true));
            Assert.True(mgr.SetExternalAdapterMode(true));
            Assert.True(mgr.SetExternalAdapterMode(false));
        }

        [Fact]
        public void Job22_ConfigurationSavedAsXml_ResetToDefault_ThenLoadedBackIntoTheBoard()
        {
            // A 4839 (16 channels): with FEC off, the program's load and reset fill an empty FEC-link
            // mask from the channels of the FEC-off mode (GetEnabledChannels), all 16 of them.
            Environment.SetEnvironmentVariable("BERT_STUB_BOARD_ID", "4839");
            IConfiguratorPipeline pipeline;
            BertAcquisitionManager mgr;
            try
            {
                pipeline = Pipeline(out mgr);
            }
            finally
            {
                Environment.SetEnvironmentVariable("BERT_STUB_BOARD_ID", null);
            }
            pipeline.setLineRate(new[] { 26.5625 }, true)
                    .setTXPattern(2, new PatternConfig { pattern = PATTERN.PRBS7, invert = true }, true)
                    .setAmplitude(2, 450, true)
                    .SetShallowLoopback(true, true);
            // A TX channel switched off (PopupContent_TXChannelEnabledChanged) and phase jitter on
            // (PhaseModulation_OnPMSetter, then the PM/FM popup's toggle).
            pipeline.TXEnable(1, false)
                    .SetPhaseModulationAmplitude(1000).SetPhaseModulationShift(300)
                    .SetPhaseModulation(true, 1, true);
            // Errors inserted on channel 4 (OptimalTXChSettings_OnErrorInjection).
            pipeline.SetErrorRate(3, 10, out double _, true);
            string file = Path.Combine(Path.GetTempPath(), "Config_127.0.0.1_job22_" + Guid.NewGuid().ToString("N") + ".xml");

            // Save: ConfigUser_OnConfigurationSave.
            ConfigurationSettings saved = mgr.GetActiveConfiguration();
            using (var writer = new StreamWriter(file))
                new XmlSerializer(typeof(ConfigurationSettings)).Serialize(writer, saved);
            // Reset: AdditionalOptionsPopup.ResetConfigButton_Click, then ConfigUser_OnConfigurationReset.
            mgr.ResetConfigToDefault(true);
            ConfigurationSettings reset = mgr.GetActiveConfiguration();
            double defaultRate = reset.linerate;
            // What InitializeGUI shows after the reset: every channel on, jitter off.
            Assert.True(reset.txEnable[1]);
            Assert.False(reset.PMEnabled);
            if (reset.FECLinks == 0)
                reset.FECLinks = 0xFFFF;
            mgr.SetActiveConfiguration(reset, true);
            // Load: AdditionalOptionsPopup.loadConfigButton_Click, then ConfigUser_OnConfigurationLoad.
            ConfigurationSettings loaded;
            using (var reader = new StreamReader(file))
                loaded = (ConfigurationSettings)new XmlSerializer(typeof(ConfigurationSettings)).Deserialize(reader);
            if (loaded.FECLinks == 0)
                loaded.FECLinks = 0xFFFF;
            mgr.SetActiveConfiguration(loaded, true);
            ConfigurationSettings active = mgr.GetActiveConfiguration();
            File.Delete(file);

            Assert.NotEqual(26.5625, defaultRate);
            Assert.Equal(26.5625, active.linerate);
            Assert.Equal(PATTERN.PRBS7, active.txPattern[2]);
            Assert.True(active.txInvert[2]);
            Assert.Equal(450, active.amplitude[2]);
            Assert.True(active.ShallowLoopback);
            Assert.Equal(saved.advancedAmplitude[2].mainTap, active.advancedAmplitude[2].mainTap);
            Assert.Equal(saved.UserDefinedPattern[1].Pattern1.Repetition, active.UserDefinedPattern[1].Pattern1.Repetition);
            Assert.Equal(CALIBRATION_MODES.CALIBRATED, loaded.amplitudeRange[2].calMode);
            // What InitializeGUI shows after the load (and the connect read, GetTxStatus): the
            // channel off, phase jitter on with its settings.
            Assert.False(active.txEnable[1]);
            Assert.False(mgr.GetTxStatus(1));
            Assert.True(active.PMEnabled);
            Assert.Equal(1000, active.PMAmplitude);
            Assert.Equal(300, active.PMShift);
            // The loaded insertion counts errors on its lane.
            Task loop = BoardDriverTests.StartCapture(mgr, 0x8);
            Thread.Sleep(20);
            BERData ber = BoardDriverTests.ReadBER(mgr)[0].berData;
            mgr.StopBER();
            loop.Wait(5000);
            Assert.True(active.errorState[3]);
            Assert.True(ber.ErrorCount[3] > 0);
        }
    }
}
