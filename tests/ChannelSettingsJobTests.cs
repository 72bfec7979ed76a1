using System.IO;
using System.Linq;
using IXROREL.BERT2;
using SELRIRA;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 15-21 (per-channel TX/RX settings): the channel popups and the handlers they reach are
    /// WPF controls and BaseBoardGUI members (see the README, "Per-channel TX/RX settings"), so each test runs
    /// the board calls a handler makes, in its order and form, through the board view's pipeline
    /// (BertPipeline) and the driver against the board stand-in on 127.0.0.1.
    /// </summary>
    [Collection("board")]
    public class ChannelSettingsJobTests
    {
        private static BertPipeline Pipeline(out BertAcquisitionManager mgr)
        {
            mgr = BoardDriverTests.Connected();
            mgr.ResetConfigToDefault(true);
            return new BertPipeline(mgr);
        }

        [Fact]
        public void Job15_ChannelSwitchedOff_ThenOneChannelsSettingsAppliedToAll()
        {
            // PopupContent_RXChannelEnabledChanged, then "Apply To All Channels" in channel 3's TX
            // and RX popups: PopupContent_OnAllTxChannelsApplied / OnAllRxChannelApplied send the
            // settings of the popup's channel, as InitializeGUI filled it from the board.
            BertPipeline pipeline = Pipeline(out BertAcquisitionManager mgr);
            pipeline.RXEnable(2, false).setCTLE(2, 9, true);
            pipeline.setTXPattern(2, new PatternConfig { pattern = PATTERN.PRBS7, invert = true }, true).setAmplitude(2, 640, true);
            ConfigurationSettings before = mgr.GetActiveConfiguration();

            mgr.ApplyToAllTxChannels(new ConfigurationSettingForAllTX
            {
                txPattern = new PatternConfig { pattern = before.txPattern[2], invert = before.txInvert[2] },
                amplitude = before.amplitude[2],
                advancedAmplitude = before.advancedAmplitude[2],
                txEnable = before.txEnable[2]
            }, true);
            mgr.ApplyToAllRxChannels(new ConfigurationSettingForAllRX
            {
                rxPattern = new PatternConfig { pattern = before.rxPattern[2], invert = before.rxInvert[2] },
                DSPmode = before.DSPmode[2],
                CTLE = before.CTLE[2],
                rxEnable = before.rxEnable[2]
            }, true);

            ConfigurationSettings config = mgr.GetActiveConfiguration();
            int channels = mgr.ReadFWoption(true).BERChannels.Count;
            Assert.All(Enumerable.Range(0, channels), ch =>
            {
                Assert.Equal(PATTERN.PRBS7, config.txPattern[ch]);
                Assert.True(config.txInvert[ch]);
                Assert.Equal(640, config.amplitude[ch]);
                Assert.True(config.txEnable[ch]);
                Assert.Equal(9, config.CTLE[ch]);
                Assert.False(config.rxEnable[ch]);
            });
        }

        [Fact]
        public void Job16_UserDefinedPatternSetAndKept_InvertedTXPattern_RXAutoDetect()
        {
            // OnSetUserDefinedPattern sends with persistRebootNvm, which commits the pattern.
            BertPipeline pipeline = Pipeline(out BertAcquisitionManager mgr);
            var pattern = new UserDefinedPatternDefinition
            {
                Pattern1 = new FixedPatternDefinition { Pattern = 0xF0F0F0F0F0F0F0F0, Repetition = 3 },
                Pattern2 = new FixedPatternDefinition { Pattern = 0, Repetition = 0 }
            };

            pipeline.setTXPattern(1, new PatternConfig { pattern = PATTERN.PRBS15, invert = true }, true)
                    .SetUserDefinedPattern(1, pattern, true);

            ConfigurationSettings config = mgr.GetActiveConfiguration();
            Assert.True(config.txInvert[1]);
            Assert.Equal(0xF0F0F0F0F0F0F0F0ul, config.UserDefinedPattern[1].Pattern1.Pattern);
            Assert.Equal(3, config.UserDefinedPattern[1].Pattern1.Repetition);
            Assert.True(mgr.RXautodetect(1, true, true));
            // The RX pattern (PRBS31) is not the TX's: auto-detect locks on what arrives.
            int locked = 0;
            mgr.GetCDRLock(1, ref locked);
            Assert.Equal(1, locked);
        }

        [Fact]
        public void Job17_AdvancedTaps_GiveTheApproximateAmplitudeTheChannelShows()
        {
            // AdvancedTXChSettings_OnAdvancedSettingChanged: setAdvancedAmplitude returns the
            // approximate amplitude, which the program gives the channel in VOLT mode; the board
            // keeps the amplitude the program set.
            BertPipeline pipeline = Pipeline(out BertAcquisitionManager mgr);
            var adv = new AdvancedAmplitude
            {
                mainTap = 600, preEmphasis = -100, postEmphasis = -50, scalingLevel = 100,
                taps = new[] { -100, 600, -50, 0, 0, 0, 0 }.Concat(new int[14]).ToArray()
            };

            pipeline.setAdvancedAmplitude(3, adv, out int approx, true);

            // A TM4039F sends the taps alone, pre, main and post 0: the same swing.
            pipeline.setAdvancedAmplitude(3, new AdvancedAmplitude { scalingLevel = 100, taps = adv.taps }, out int tapsOnly, true);

            ConfigurationSettings config = mgr.GetActiveConfiguration();
            Assert.Equal(600, config.amplitude[3]);
            Assert.Equal(900, approx);
            Assert.Equal(900, tapsOnly);
            Assert.Equal(adv.taps, config.advancedAmplitude[3].taps.Take(21));
            // Optimal amplitude: InitializeGUI lets it through for a calibrated range, then
            // OptimalTXChSettings_OnAmpTextChange sends the slider's amplitude.
            Assert.NotEqual(CALIBRATION_MODES.NONE, config.amplitudeRange[3].calMode);
            pipeline.setAmplitude(3, 800, true);
            Assert.Equal(800, mgr.GetActiveConfiguration().amplitude[3]);
            Assert.Throws<ConfigurationException>(() => pipeline.setAdvancedAmplitude(3,
                new AdvancedAmplitude { mainTap = 900, preEmphasis = -200, postEmphasis = -200, scalingLevel = 100, taps = new int[21] }, out approx, true));
        }

        [Fact]
        public void Job18_S2pFileAndNyquistLoss_GiveTheSameTaps_AppliedToTheChannel()
        {
            BertPipeline pipeline = Pipeline(out BertAcquisitionManager mgr);
            pipeline.setEyeMode(SIGMODULATION.NRZ, true).setLineRate(new[] { 25.78125 }, true);
            string s2p = Path.Combine(Path.GetTempPath(), "job18_" + System.Guid.NewGuid().ToString("N") + ".s2p");
            // 3 dB insertion loss at the Nyquist frequency of 25.78125 Gb/s NRZ.
            File.WriteAllText(s2p, "! channel\n# GHz S DB R 50\n12.890625 -20 0 -3 0 -3 0 -20 0\n");
            try
            {
                int[] fromFile = mgr.GetTXEmulationTaps(s2p);
                int[] fromLoss = mgr.GetTXEmulationTaps(3.0);

                // ApplyEmulationTaps: the taps go to the channel with its other advanced settings.
                AdvancedAmplitude adv = mgr.GetActiveConfiguration().advancedAmplitude[0];
                adv.taps = fromFile.ToArray();
                pipeline.setAdvancedAmplitude(0, adv, out int approx, true);

                Assert.Equal(fromLoss, fromFile);
                Assert.Equal(fromFile, mgr.GetActiveConfiguration().advancedAmplitude[0].taps.Take(21));
                // A refusal is a TXEmulationException, which the emulation handlers catch.
                Assert.Throws<TXEmulationException>(() => mgr.GetTXEmulationTaps(99.0));
            }
            finally
            {
                File.Delete(s2p);
            }
        }

        [Fact]
        public void Job18_TXOptimization_ResetAccepted_RefusalIsTheExceptionConfigureRxBCSCatches()
        {
            BertAcquisitionManager mgr = BoardDriverTests.Connected();

            mgr.SetTXOptimization(new short[21]);

            Assert.Throws<TXOptimizationException>(() => mgr.SetTXOptimization(null));
        }

        [Fact]
        public void Job19_AdvancedAndBitCountInsertion_ThenStop()
        {
            // AdvancedTXChSettings_OnErrorInjected, then OnErrorInjectionStopped.
            BertPipeline pipeline = Pipeline(out BertAcquisitionManager mgr);

            pipeline.SetErrorPattern(2, new ErrorStruct { pattern = ERRORPATTERN.LSB, gap = 5, duration = 40 }, true);
            ConfigurationSettings inserting = mgr.GetActiveConfiguration();
            pipeline.StopErrorInsertion(2, true);

            Assert.True(inserting.errorState[2]);
            Assert.Equal(5, inserting.gap[2]);
            Assert.Equal(40, inserting.duration[2]);
            Assert.False(mgr.GetActiveConfiguration().errorState[2]);
            // The on-demand duration box starts at the channel's 0 and takes it.
            pipeline.SetErrorPattern(2, new ErrorStruct { pattern = ERRORPATTERN.LSB, gap = 5, duration = 0 }, true);
            Assert.True(mgr.GetActiveConfiguration().errorState[2]);
            Assert.Throws<ErrorInsertionException>(() =>
                pipeline.SetErrorPattern(2, new ErrorStruct { pattern = (ERRORPATTERN)12, gap = 5, duration = 1 }, true));
        }

        [Fact]
        public void Job20_CDRLockReadBackFollowsTheRXPattern_DSPAndCTLESet()
        {
            // RXChConfigControl_OnRxPatternChange reads the CDR lock after setting the pattern.
            BertPipeline pipeline = Pipeline(out BertAcquisitionManager mgr);
            pipeline.setTXPattern(4, new PatternConfig { pattern = PATTERN.PRBS31 }, true);
            int locked = -1;

            pipeline.setRXPattern(4, new PatternConfig { pattern = PATTERN.PRBS9 }, true);
            mgr.GetCDRLock(4, ref locked);
            int wrongPattern = locked;
            pipeline.setRXPattern(4, new PatternConfig { pattern = PATTERN.PRBS31 }, true);
            mgr.GetCDRLock(4, ref locked);
            pipeline.setDSPMode(4, DSPMODE.POR_DSP_MODE_DFE1_RC_DFE2, true).setCTLE(4, 7, true);

            Assert.Equal(0, wrongPattern);
            Assert.Equal(1, locked);
            ConfigurationSettings config = mgr.GetActiveConfiguration();
            Assert.Equal(DSPMODE.POR_DSP_MODE_DFE1_RC_DFE2, config.DSPmode[4]);
            Assert.Equal(7, config.CTLE[4]);
            // PopupContent_OnSetRxDSP catches the ConfigurationException of a refused mode.
            Assert.Throws<ConfigurationException>(() => pipeline.setDSPMode(4, (DSPMODE)99, true));
        }

        [Fact]
        public void Job21_PhaseModulationSettingsSent_CalibrationLoadedIntoTheCallersTable()
        {
            // PhaseModulation_OnPMSetter's order; GetCalibratedValues reads the tables it passes.
            BertPipeline pipeline = Pipeline(out BertAcquisitionManager mgr);
            var minMax = new double[120];
            var frequencies = new ushort[10];

            pipeline.SetPhaseModulation(true, 1, true)
                    .SetPhaseModulationAmplitude(1000).SetPhaseModulationFrequency(1000000)
                    .SetPhaseModulationRJ(true).SetPhaseModulationRJAmplitude(200)
                    .SetPhaseModulationShift(4095).SetPhaseModulationPRBSAmplitude(300)
                    .SetPhaseModulationDataSwing(400).SetPhaseModulationDataPattern((ushort)PATTERN.PRBS7, true);
            mgr.LoadSJCalibrationValues(0, minMax, true, true);
            mgr.LoadFrequenciesofCalibration(0, frequencies, true);

            // At the default 53.125 Gb/s GetCalibratedValues reads entries 60-119: per calibrated
            // frequency a, b, c, d of the DAC word's curve over the amplitude in ps, then its range.
            Assert.All(Enumerable.Range(0, 10), i =>
            {
                double[] e = minMax.Skip(60 + 6 * i).Take(6).ToArray();
                double x = (int)e[5];
                Assert.True((int)e[4] < (int)e[5]);
                Assert.InRange(e[0] * x * x * x + e[1] * x * x + e[2] * x + e[3], 1, 4095);
            });
            Assert.Contains(frequencies, f => f > 0);
            // The shift box and slider take 0..4095.
            Assert.Throws<ConfigurationException>(() => pipeline.SetPhaseModulationShift(4096));
        }
    }
}
