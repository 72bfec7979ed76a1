using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using IXROREL.BERT2;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The driver's jobs, through BertAcquisitionManager as the program calls it, against the board
    /// stand-in (stubs/BertAcquisitionManagerLib) on 127.0.0.1. The board answering is the
    /// stand-in's default (4279) unless BERT_STUB_BOARD_ID names another, so these tests share one
    /// collection and never run alongside each other.
    /// </summary>
    [Collection("board")]
    public class BoardDriverTests
    {
        /// <summary>
        /// Loopback address of the board; the MAC and serial number checked below are derived from
        /// it.
        /// </summary>
        internal const string Address = "127.0.0.1";

        internal static BertAcquisitionManager Connected()
        {
            var mgr = new BertAcquisitionManager();
            mgr.Connect(Address);
            return mgr;
        }

        /// <summary>
        /// GetAvailableBERData passes 1024 MeasurementsData records (about 21 KB each) as an [Out]
        /// array; Mono copies such an array through a buffer on the calling thread's stack, which
        /// needs more than the default 8 MB. The program reads from its capture worker; here the
        /// reads run on a thread with room for that buffer.
        /// </summary>
        internal static MeasurementsData[] ReadBER(BertAcquisitionManager mgr)
        {
            // The reader thread hands back its result or exception through these captured locals,
            // which are read only after Join returns.
            MeasurementsData[] data = null;
            Exception error = null;
            var reader = new Thread(() =>
            {
                try { data = mgr.GetAvailableBERData(); }
                catch (Exception ex) { error = ex; }
            }, 32 * 1024 * 1024);
            reader.Start();
            reader.Join();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            return data;
        }

        /// <summary>
        /// Starts the capture the way the program's capture worker does: StartBERCaptureLoop runs on
        /// its own thread until StopBER (or a disconnect) ends it. Returns once records arrive.
        /// </summary>
        internal static Task StartCapture(BertAcquisitionManager mgr, ushort channels)
        {
            // LongRunning asks for a dedicated thread, because the loop blocks it until StopBER or
            // a disconnect.
            Task loop = Task.Factory.StartNew(() => mgr.StartBERCaptureLoop(channels), TaskCreationOptions.LongRunning);
            var wait = Stopwatch.StartNew();
            // Polls every 5 ms until a read returns records, the loop has ended (for example by
            // throwing), or 5 s have passed. The tests treat each read as taking the records
            // gathered since the previous one, so the records that end this wait are not seen by
            // the caller.
            while (ReadBER(mgr).Length == 0 && !loop.IsCompleted && wait.ElapsedMilliseconds < 5000)
                Thread.Sleep(5);
            return loop;
        }

        [Fact]
        public void Connect_ReadsBoardIdInformationAndFirmwareOptions()
        {
            var mgr = new BertAcquisitionManager();

            Assert.True(mgr.Connect(Address));
            ushort id = mgr.ReadBoardID();
            BoardInfo info = mgr.GetBoardInformation();
            FWOptionsDetails options = mgr.ReadFWoption(true);

            Assert.Equal(4279, id);
            Assert.Equal(id, info.deviceID);
            Assert.Equal(Address, BoardInfo.getIPString(info.ipAddress));
            Assert.Equal("255.0.0.0", BoardInfo.getIPString(info.Mask));
            Assert.Equal("127.0.0.1", BoardInfo.getIPString(info.Gateway));
            // MAC: 02, the device ID (0x10B7), the low three bytes of the address.
            Assert.Equal("02::10::B7::00::00::01", info.GetMAC());
            Assert.Equal("42797F000001", info.GetSerialNumber().Substring(0, 12));
            Assert.Equal("4.9", BoardInfo.getRevisionString(info.hardwareRev));
            Assert.False(info.isAdapterMode);
            // 8 channels on this board.
            Assert.Equal(Enumerable.Range(0, 8), options.BERChannels);
            Assert.Equal(Enumerable.Range(0, 8), options.HistogramAvailableChannels);
            // AUTO is accepted only as an RX pattern, which is why setTXPattern refuses it in the
            // error tests.
            Assert.DoesNotContain(PATTERN.AUTO, options.SupportedTXPatterns);
            Assert.Contains(PATTERN.AUTO, options.SupportedRXPatterns);
            Assert.True(options.EyeMode[0] && options.EyeMode[1]);
            mgr.Disconnect();
        }

        [Fact]
        public void Connect_AnotherAddress_InformationFollowsIt()
        {
            var mgr = new BertAcquisitionManager();
            mgr.Connect("127.7.0.20");

            BoardInfo info = mgr.GetBoardInformation();

            Assert.Equal("127.7.0.20", BoardInfo.getIPString(info.ipAddress));
            Assert.Equal("255.0.0.0", BoardInfo.getIPString(info.Mask));
            Assert.Equal("127.0.0.1", BoardInfo.getIPString(info.Gateway));
            Assert.Equal("02::10::B7::07::00::14", info.GetMAC());
        }

        [Fact]
        public void Connect_BoardChosenByEnvironment()
        {
            // The variable is read at Connect, so each manager keeps the board it connected to
            // after the variable changes.
            Environment.SetEnvironmentVariable("BERT_STUB_BOARD_ID", "4839");
            try
            {
                var mgr = Connected();
                // The default board made an ALB adapter board of type 2.
                Environment.SetEnvironmentVariable("BERT_STUB_BOARD_ID", null);
                Environment.SetEnvironmentVariable("BERT_STUB_ALB_TYPE", "2");
                var alb = Connected();

                BoardInfo info = mgr.GetBoardInformation();
                FWOptionsDetails options = mgr.ReadFWoption(true);
                FWOptionsDetails albOptions = alb.ReadFWoption(true);

                Assert.Equal(4839, mgr.ReadBoardID());
                Assert.Equal(4839, info.deviceID);
                Assert.True(info.isAdapterMode);
                Assert.Equal(ADAPTERTYPEVALUES.ATV_QSFPDD, info.adapterType);
                // Unlike the default 8-channel board, board 4839 reports adapter mode and 16 BER
                // channels.
                Assert.Equal(16, options.BERChannels.Count);
                Assert.Equal(0ul, options.ALBtype);
                // isALB2, and the RX popup's VGA gain, available and set per channel on this type.
                Assert.Equal(ADAPTERTYPEVALUES.ALB_ADAPTER, alb.GetBoardInformation().adapterType);
                Assert.Equal(new ulong[] { 2, 1, 0xFF }, new[] { albOptions.ALBtype, albOptions.VGAavailibility, albOptions.ALBVgaSetAvailability });
            }
            finally
            {
                // Setting a variable to null removes it, so later tests connect to the default
                // board again.
                Environment.SetEnvironmentVariable("BERT_STUB_BOARD_ID", null);
                Environment.SetEnvironmentVariable("BERT_STUB_ALB_TYPE", null);
            }
        }

        [Theory]
        [InlineData("")]
        [InlineData("127.0.0")]
        [InlineData("127.0.0.256")]
        [InlineData("127.0.0.1x")]
        [InlineData("0.0.0.0")]
        public void Connect_EmptyOrMalformedAddress_Refused(string address)
        {
            var mgr = new BertAcquisitionManager();

            Assert.Throws<BertAcquisitionManagerException>(() => mgr.Connect(address));
            // Nothing is connected afterwards.
            Assert.Throws<BertAcquisitionManagerException>(() => mgr.ReadBoardID());
        }

        [Fact]
        public void Configuration_SetThroughSetters_ReadBackThroughActiveConfiguration()
        {
            var mgr = Connected();

            // Every setter below writes one part of the configuration, and the asserts read it all
            // back from one GetActiveConfiguration call. A setter that overwrote another asserted
            // field would show up there.
            mgr.setLineRate(new[] { 25.78125 });
            mgr.setInputFrequency(161.1328125, 25.78125);
            mgr.setEyeMode(SIGMODULATION.NRZ);
            mgr.setTXPattern(0, new PatternConfig { pattern = PATTERN.PRBS13, invert = true, repetition = 1 });
            mgr.setRXPattern(1, new PatternConfig { pattern = PATTERN.PRBS9, invert = true });
            mgr.setAmplitude(2, 450, true);
            mgr.setPreEmphasis(3, -120, false);
            mgr.setMainTap(3, 700, false);
            mgr.setPostEmphasis(3, -80, false);
            mgr.setScalingLevel(3, 90, false);
            // Million errors per second, below the lowest continuous rate: one error every 64 x 256 bits.
            double actual = mgr.SetErrorRate(4, 0.625, true);
            mgr.SetErrorPattern(5, new ErrorStruct { pattern = ERRORPATTERN.MSB, gap = 3, duration = 2 }, true);
            // Noise is switched on for the whole board first, then enabled on channel 6 with its
            // own level and pattern.
            mgr.SetNoiseStatus(true);
            mgr.SetNoiseLinerate(new[] { 26.5625 });
            mgr.EnableNoise(6, true);
            mgr.SetNoiseLevel(6, 1200);
            mgr.SetNoiseTxPattern(6, new PatternConfig { pattern = PATTERN.PRBS15 });
            mgr.SetShallowLoopback(true);
            mgr.setDSPMode(7, DSPMODE.POR_DSP_MODE_DFE1, true);
            mgr.SetCTLE(7, 12, true);
            mgr.setGrayCoding(true, true);
            mgr.SetDivider(8);
            mgr.SetUserDefinedPattern(1, new UserDefinedPatternDefinition
            {
                Pattern1 = new FixedPatternDefinition { Pattern = 0xFF00FF00FF00FF00, Repetition = 4 },
                Pattern2 = new FixedPatternDefinition { Pattern = 0x00000000FFFFFFFF, Repetition = 2 }
            });
            mgr.RXEnable(5, false);
            mgr.TXEnable(6, false);
            mgr.setTapsMode(TAPSMODE.USE_3TAPS, true);
            // FECPATTERN is passed as the raw value 3 and read back as the integer 3.
            mgr.setFECMode(FECMODE.NONE, (FECPATTERN)3, true);
            mgr.setClockSource(CLOCKSOURCE.EXTERNAL);
            mgr.SetClockMode(CLOCKMODE.CDR);
            mgr.SetAFETrim((AFETRIM_OPT)2, true);
            mgr.SetControlPin(HWSIGNAL_CNTRL.LPMODE_PACER, true);
            mgr.SetControlPin(HWSIGNAL_CNTRL.MOD_SELECT_L_PACER, true);
            // Mask 0x3 puts sinusoidal phase modulation on channels 0 and 1 and is read back as
            // PMSJChannels.
            mgr.SetPhaseModulation(true, 0x3, true);
            mgr.SetPhaseModulationAmplitude(1500, true);
            mgr.SetPhaseModulationFrequency(250000, true);
            mgr.SetPhaseModulationRJ(true, true);
            mgr.SetPhaseModulationRJAmplitude(300, true);
            mgr.SetPhaseModulationShift(90, true);
            mgr.SetPhaseModulationPRBSAmplitude(700, true);
            mgr.SetPhaseModulationDataSwing(2000, true);
            mgr.SetPhaseModulationDataPattern(2, true);
            mgr.SetPMAmplitudeUI(2, 100.0, 0.25, true);
            // Mask 0x4 selects channel 2 for frequency modulation and is read back as
            // FMSJChannels.
            mgr.SetFrequencyModulation(true, 0x4, true);
            mgr.SetFrequencyModulationAmplitude(800, true);
            // Frequency 0 is what the PM/FM popup sends when SJ is ticked: no tone yet.
            mgr.SetFrequencyModulationFrequency(0, true);
            mgr.SetFrequencyModulationRJ(true, true);
            mgr.SetFrequencyModulationRJAmplitude(120, true);
            mgr.SetFrequencyModulationShift(45, true);
            var taps = new int[21];
            taps[4] = 25;
            int swing = mgr.setAdvancedAmplitude(4, new AdvancedAmplitude
            {
                preEmphasis = -100, mainTap = 600, postEmphasis = -50, scalingLevel = 80, innerLevel = 330,
                outterLevel = 990, taps = taps
            }, true);
            ConfigurationSettings config = mgr.GetActiveConfiguration();

            Assert.Equal(25.78125, config.linerate);
            Assert.Equal(PATTERN.PRBS13, config.txPattern[0]);
            Assert.True(config.txInvert[0]);
            Assert.Equal(PATTERN.PRBS9, config.rxPattern[1]);
            Assert.True(config.rxInvert[1]);
            Assert.Equal(450, config.amplitude[2]);
            Assert.Equal(new[] { 700, -120, -80, 90 },
                new[] { config.advancedAmplitude[3].mainTap, config.advancedAmplitude[3].preEmphasis,
                        config.advancedAmplitude[3].postEmphasis, config.advancedAmplitude[3].scalingLevel });
            // Swing: (100 + 600 + 50) thousandths of 1200 mV, at 80 %.
            Assert.Equal(720, swing);
            Assert.Equal(600, config.amplitude[4]);
            Assert.Equal(25, config.advancedAmplitude[4].taps[4]);
            Assert.Equal(990, config.advancedAmplitude[4].outterLevel);
            // The returned rate is 25781.25 million bits per second spread over 64 x 256 = 16384
            // bits per error. That is about 1.5736 million errors per second, compared to 9
            // decimals.
            Assert.Equal(25781.25 / (64 * 256), actual, 9);
            Assert.True(config.errorState[4]);
            Assert.Equal(ERRORPATTERN.MSB, config.errorModes[5]);
            Assert.Equal(3, config.gap[5]);
            Assert.Equal(2, config.duration[5]);
            Assert.True(config.NoiseSettings.NoiseStatus);
            Assert.Equal(26.5625, config.NoiseSettings.NoiseLinerate);
            Assert.True(config.NoiseSettings.NoiseChannelEnabled[6]);
            Assert.Equal(1200, config.NoiseSettings.NoiseLevel[6]);
            Assert.Equal(PATTERN.PRBS15, config.NoiseSettings.txPatternNoise[6]);
            Assert.True(config.ShallowLoopback);
            Assert.Equal(DSPMODE.POR_DSP_MODE_DFE1, config.DSPmode[7]);
            Assert.Equal(12, config.CTLE[7]);
            Assert.Equal(0xFF00FF00FF00FF00ul, config.UserDefinedPattern[1].Pattern1.Pattern);
            Assert.Equal(2, config.UserDefinedPattern[1].Pattern2.Repetition);
            Assert.True(mgr.GetGrayCoding());
            Assert.True(config.grayCoding);
            Assert.Equal(SIGMODULATION.NRZ, config.eyeMode);
            Assert.Equal(161.1328125, config.inputFrequency);
            Assert.Equal(TAPSMODE.USE_3TAPS, config.tapsMode);
            Assert.Equal(3, config.FECPattern);
            Assert.Equal(CLOCKSOURCE.EXTERNAL, config.clockSource);
            Assert.Equal(CLOCKMODE.CDR, config.clockMode);
            Assert.Equal(8, config.divider);
            Assert.Equal(2, config.afeTrim);
            // Each control pin sets the bit at its enum value, so the two pins combine into one
            // mask.
            Assert.Equal((1u << (int)HWSIGNAL_CNTRL.LPMODE_PACER) | (1u << (int)HWSIGNAL_CNTRL.MOD_SELECT_L_PACER),
                config.controlPins);
            // Disabling RX on channel 5 leaves its TX on, and disabling TX on channel 6 leaves its
            // RX on; channel 7, untouched, keeps TX enabled.
            Assert.False(mgr.GetRxStatus(5));
            Assert.True(mgr.GetTxStatus(5));
            Assert.Equal(new[] { true, false, true, true }, new[] { config.txEnable[5], config.rxEnable[5], config.rxEnable[6], config.txEnable[7] });
            Assert.False(config.txEnable[6]);
            Assert.True(config.PMEnabled && config.PMRJEnabled);
            Assert.Equal(new ulong[] { 0x3, 1500, 250000, 300, 90, 700, 2000, 2 },
                new ulong[] { config.PMSJChannels, config.PMAmplitude, config.PMFrequency, config.PMRJAmplitude,
                              config.PMShift, config.PMPRBSAmplitude, config.PMDataSwing, config.PMDataPattern });
            Assert.Equal(100.0, config.PMDDSFrequency[2]);
            Assert.Equal(0.25, config.PMAmplitudeUI[2]);
            Assert.True(config.FMEnabled && config.FMRJEnabled);
            Assert.Equal(new ulong[] { 0x4, 800, 0, 120, 45 },
                new ulong[] { config.FMSJChannels, config.FMAmplitude, config.FMFrequency, config.FMRJAmplitude, config.FMShift });
            // NRZ: one bit per symbol, 25781.25 MHz over the divider of 8.
            Assert.Equal(25781.25 / 8, mgr.GetClockOut());
        }

        [Fact]
        public void Configuration_SetActiveAndResetToDefault_ReplaceIt()
        {
            var mgr = Connected();
            // The settings read back are changed in place and written as a whole, then a reset
            // must restore every default asserted at the end.
            ConfigurationSettings config = mgr.GetActiveConfiguration();
            config.linerate = 106.25;
            config.txPattern[2] = PATTERN.PRBS7;
            config.rxPattern[2] = PATTERN.PRBS7;
            config.amplitude[2] = 800;
            config.eyeMode = SIGMODULATION.NRZ;
            config.grayCoding = true;
            config.tapsMode = TAPSMODE.FIXED;
            config.clockSource = CLOCKSOURCE.INTERNAL_VCXO;
            config.clockMode = CLOCKMODE.PLL;
            config.divider = 16;
            config.inputFrequency = 212.5;
            config.afeTrim = 1;
            config.controlPins = 1u << (int)HWSIGNAL_CNTRL.RESETL_NDMRC3;
            config.txEnable[3] = false;
            config.rxInvert[2] = true;
            config.PMEnabled = true;
            config.PMFrequency = 1000000;
            config.PMAmplitudeUI[1] = 0.5;
            config.FMSJChannels = 0x1;
            config.FMShift = 180;

            mgr.SetActiveConfiguration(config);
            ConfigurationSettings replaced = mgr.GetActiveConfiguration();
            mgr.ResetConfigToDefault(true);
            ConfigurationSettings reset = mgr.GetActiveConfiguration();

            Assert.Equal(106.25, replaced.linerate);
            Assert.Equal(PATTERN.PRBS7, replaced.txPattern[2]);
            Assert.Equal(800, replaced.amplitude[2]);
            Assert.Equal(SIGMODULATION.NRZ, replaced.eyeMode);
            Assert.True(replaced.grayCoding);
            Assert.Equal(TAPSMODE.FIXED, replaced.tapsMode);
            Assert.Equal(CLOCKSOURCE.INTERNAL_VCXO, replaced.clockSource);
            Assert.Equal(CLOCKMODE.PLL, replaced.clockMode);
            Assert.Equal(16, replaced.divider);
            Assert.Equal(212.5, replaced.inputFrequency);
            Assert.Equal(1, replaced.afeTrim);
            Assert.Equal(1u << (int)HWSIGNAL_CNTRL.RESETL_NDMRC3, replaced.controlPins);
            Assert.False(replaced.txEnable[3]);
            Assert.True(replaced.rxInvert[2]);
            Assert.True(replaced.PMEnabled);
            Assert.Equal(1000000ul, replaced.PMFrequency);
            Assert.Equal(0.5, replaced.PMAmplitudeUI[1]);
            Assert.Equal(0x1, replaced.FMSJChannels);
            Assert.Equal(180, replaced.FMShift);
            Assert.Equal(53.125, reset.linerate);
            Assert.Equal(PATTERN.PRBS31, reset.txPattern[2]);
            Assert.Equal(600, reset.amplitude[2]);
            Assert.Equal(SIGMODULATION.PAM4, reset.eyeMode);
            Assert.False(reset.grayCoding);
            Assert.Equal(CLOCKSOURCE.INTERNAL, reset.clockSource);
            Assert.Equal(1, reset.divider);
            Assert.Equal(156.25, reset.inputFrequency);
            Assert.Equal(0u, reset.controlPins);
            Assert.True(reset.txEnable[3]);
            Assert.False(reset.rxInvert[2]);
            Assert.False(reset.PMEnabled);
            Assert.Equal(0.0, reset.PMAmplitudeUI[1]);
            Assert.Equal(0, reset.FMShift);
        }

        [Fact]
        public void SetActiveConfiguration_ValueOutOfRange_NothingChanges()
        {
            var mgr = Connected();
            ConfigurationSettings config = mgr.GetActiveConfiguration();
            config.amplitude[0] = 300;
            config.linerate = 500;

            // The line rate of 500 makes the whole set throw, and amplitude 0 keeps its default
            // 600, so the change to 300 in the same set is not applied either.
            Assert.Throws<ConfigurationException>(() => mgr.SetActiveConfiguration(config));
            Assert.Equal(600, mgr.GetActiveConfiguration().amplitude[0]);
        }

        [Fact]
        public void BERCapture_BitsFollowRateAndTime_ErrorsFollowInsertedRate()
        {
            var mgr = Connected();
            // 53.125 Gb/s is the 53125 million bits per second used below to turn the error rate
            // into errors per bit.
            mgr.setLineRate(new[] { 53.125 });
            // Million errors per second over million bits per second: the errors per bit.
            double rate = mgr.SetErrorRate(0, 0.125, true) / 53125.0;
            Task loop = StartCapture(mgr, 0x3);

            var clock = Stopwatch.StartNew();
            // This read drains what was gathered while waiting, so first covers little more than
            // the 200 ms sleep.
            ReadBER(mgr);
            Thread.Sleep(200);
            MeasurementsData[] first = ReadBER(mgr);
            double elapsed = clock.Elapsed.TotalSeconds;
            mgr.StopErrorInsertion(0, true);
            MeasurementsData[] second = ReadBER(mgr);
            mgr.StopBER();
            bool loopEnded = loop.Wait(5000);
            MeasurementsData[] afterStop = ReadBER(mgr);

            Assert.Single(first);
            BERData ber = first[0].berData;
            Assert.True(ber.IsEnabled);
            Assert.True(ber.enabledChannels[0] && ber.enabledChannels[1]);
            Assert.False(ber.enabledChannels[2]);
            Assert.True(ber.lockedChannels[0]);
            // Bits since the last read: line rate x time, between the sleep and the time measured.
            Assert.InRange(ber.BitCount[0], 53.125e9 * 0.19, 53.125e9 * elapsed);
            Assert.Equal(ber.BitCount[0], ber.BitCount[1]);
            // Errors: the inserted rate on channel 0, none on channel 1.
            Assert.InRange(ber.ErrorCount[0], Math.Floor(ber.BitCount[0] * rate) - 1, Math.Floor(ber.BitCount[0] * rate) + 1);
            Assert.Equal(0, ber.ErrorCount[1]);
            Assert.Equal(ber.ErrorCount[0] / ber.BitCount[0], ber.BER_Interval[0], 12);
            // PAM4: errors split between the MSB and LSB eyes.
            Assert.Equal(ber.ErrorCount[0], ber.ErrorCount_MSB[0] + ber.ErrorCount_LSB[0]);
            // After the insertion stops, the count only grows by the bits, not by errors.
            Assert.Equal(0, second[0].berData.ErrorCount[0]);
            Assert.Equal(ber.AccumulatedErrorCount[0], second[0].berData.AccumulatedErrorCount[0]);
            Assert.Equal(ber.TotalBitCount[0] + second[0].berData.BitCount[0], second[0].berData.TotalBitCount[0]);
            // After StopBER the loop ends within 5 s, and a read after that gives no records.
            Assert.True(loopEnded);
            Assert.Empty(afterStop);
        }

        [Fact]
        public void BERCapture_ReceiverExpectingAnotherPattern_IsNotLocked()
        {
            var mgr = Connected();
            // The transmitter keeps its default PRBS31 while receiver 0 expects PRBS7, so it
            // cannot lock, and the interval BER comes out at about one half, checked to 3
            // decimals.
            mgr.setRXPattern(0, new PatternConfig { pattern = PATTERN.PRBS7 });

            Task loop = StartCapture(mgr, 0x1);
            Thread.Sleep(20);
            BERData ber = ReadBER(mgr)[0].berData;
            mgr.StopBER();
            loop.Wait(5000);

            Assert.False(ber.lockedChannels[0]);
            Assert.Equal(0.5, ber.BER_Interval[0], 3);
        }

        [Fact]
        public void MonitorRead_ReportsLocksLossOfSignalAndAdapterSupplies()
        {
            var mgr = Connected();
            // Adapter mode makes the MONITOR_ADAPTER block available; RX 3 is switched off and RX
            // 4 is set to a pattern the transmitter does not send.
            mgr.SetExternalAdapterMode(true);
            mgr.RXEnable(3, false);
            mgr.setRXPattern(4, new PatternConfig { pattern = PATTERN.PRBS7 });

            var values = mgr.MultiRead(8, MONITORFLAGS.LOS, MONITORFLAGS.PRBSLOCK, MONITORFLAGS.MONITOR_ADAPTER);
            ushort[] single = mgr.SingleRead(8, MONITORFLAGS.PRBSLOCK);

            // Channel 3 shows loss of signal and no lock, channel 4 has a signal but no lock, and
            // all other channels lock.
            Assert.Equal(new ushort[] { 1, 1, 1, 0, 0, 1, 1, 1 }, values[MONITORFLAGS.PRBSLOCK]);
            Assert.Equal(new ushort[] { 0, 0, 0, 1, 0, 0, 0, 0 }, values[MONITORFLAGS.LOS]);
            Assert.Equal(values[MONITORFLAGS.PRBSLOCK], single);
            // A single read of the FFE taps is laid out as the multi read's block.
            Assert.Equal(mgr.MultiRead(8, MONITORFLAGS.MONITOR_FFETAPS)[MONITORFLAGS.MONITOR_FFETAPS], mgr.SingleRead(8, MONITORFLAGS.MONITOR_FFETAPS));
            ushort[] adapter = values[MONITORFLAGS.MONITOR_ADAPTER];
            // The adapter block is 26 words long; the asserts below read words 0, 8 and 10.
            Assert.Equal(26, adapter.Length);
            Assert.InRange(adapter[0], 3000, 3300);          // VCC, mV
            Assert.InRange(adapter[8] / 10.0, 25.0, 60.0);   // temperature, degC
            Assert.Equal(1, adapter[10]);                    // external adapter mode
        }

        [Fact]
        public void Monitor_TemperatureRisesWithTransmitterSwing()
        {
            var mgr = Connected();
            mgr.SetExternalAdapterMode(true);
            // Word 8 of the adapter block is the temperature in tenths of a degree.
            ushort before = mgr.MultiRead(8, MONITORFLAGS.MONITOR_ADAPTER)[MONITORFLAGS.MONITOR_ADAPTER][8];

            for (int ch = 0; ch < 8; ch++)
                mgr.setAmplitude(ch, 1200, true);
            ushort after = mgr.MultiRead(8, MONITORFLAGS.MONITOR_ADAPTER)[MONITORFLAGS.MONITOR_ADAPTER][8];

            Assert.True(after > before);
        }

        /// <summary>
        /// Counts bins that rise above the left neighbour, are not below the right one and exceed a
        /// tenth of the highest bin. The first and last bins never count, and a flat top counts
        /// once, at its left edge. For {0, 5, 5, 0, 9, 0} the peaks are at indices 1 and 4.
        /// </summary>
        private static int Peaks(uint[] bins)
        {
            int peaks = 0;
            for (int i = 1; i < bins.Length - 1; i++)
                if (bins[i] > bins[i - 1] && bins[i] >= bins[i + 1] && bins[i] > bins.Max() / 10)
                    peaks++;
            return peaks;
        }

        [Fact]
        public void Histogram_BinsFollowTheEyeMode()
        {
            var mgr = Connected();

            mgr.setEyeMode(SIGMODULATION.PAM4);
            // Returns the mask of channels captured, 0x5 for channels 0 and 2; channel 2 is then
            // read.
            ushort captured = mgr.CaptureHistogramData(0x5);
            HistogramData pam4 = mgr.ReadHistogramData(2);
            mgr.setEyeMode(SIGMODULATION.NRZ);
            mgr.CaptureHistogramData(0x1);
            HistogramData nrz = mgr.ReadHistogramData(0);

            Assert.Equal(0x5, captured);
            Assert.Equal(256, pam4.values.Length);
            // PAM4 has four signal levels and NRZ two, so the peak count is the number of levels
            // in the eye.
            Assert.Equal(4, Peaks(pam4.values));
            Assert.Equal(2, Peaks(nrz.values));

            // A board whose view plots the first 128 bins (HistogramValueNumber 128): every level
            // falls within them.
            Environment.SetEnvironmentVariable("BERT_STUB_BOARD_ID", "4124");
            try
            {
                var small = Connected();
                small.setEyeMode(SIGMODULATION.PAM4);
                small.CaptureHistogramData(0x1);
                uint[] pam4Shown = small.ReadHistogramData(0).values.Take(128).ToArray();
                small.setEyeMode(SIGMODULATION.NRZ);
                small.CaptureHistogramData(0x1);
                uint[] nrzShown = small.ReadHistogramData(0).values.Take(128).ToArray();

                Assert.Equal(4, Peaks(pam4Shown));
                Assert.Equal(2, Peaks(nrzShown));
            }
            finally
            {
                Environment.SetEnvironmentVariable("BERT_STUB_BOARD_ID", null);
            }
        }

        [Fact]
        public void Transceiver_WriteThenRead_PerPage_WithIdentificationFilledIn()
        {
            var mgr = Connected();
            mgr.SetExternalAdapterMode(true);
            var page10 = new ushort[] { 0x0F, 0xA5, 0x00, 0x3C };
            var page11 = new ushort[] { 0x01, 0x02 };

            // Pages 0x10 and 0x11 keep separate data at the same offset 130.
            mgr.TransceiverWrite(0x10, 130, 4, page10, 0);
            mgr.TransceiverWrite(0x11, 130, 2, page11, 0);
            var read10 = new ushort[4];
            var read11 = new ushort[4];
            mgr.TransceiverRead(0x10, 130, 4, read10, 0);
            mgr.TransceiverRead(0x11, 130, 4, read11, 0);
            Trans_Info info = mgr.ReadTransceiverInfo();

            Assert.Equal(page10, read10);
            // Reading four words where only two were written on page 0x11 gives those two values
            // followed by zeros.
            Assert.Equal(new ushort[] { 0x01, 0x02, 0, 0 }, read11);
            Assert.Equal(IDENTIFIER.IDENTIFIER_QSFP_DD, info.identifier);
            Assert.Equal("STAND-IN", info.vendorName);
            Assert.Equal("LPBK-8CH-4279", info.partNumber);
            // The identification is filled in by the board, with the part number ending in the
            // board ID and the same serial number as GetSerialNumber.
            Assert.Equal("42797F000001", info.serialNumber);
        }

        [Fact]
        public void LicenceKey_Refused_AndFECStaysLocked()
        {
            var mgr = Connected();

            // The key is refused: UpdateLicenseKey gives sixteen zero bytes, and applying them
            // with the board's own MAC fails.
            byte[] state = mgr.UpdateLicenseKey("0123-4567-89AB-CDEF");
            bool applied = mgr.ApplyLicense(state, mgr.GetBoardInformation().GetMAC());
            FWOptionsDetails options = mgr.ReadFWoption(true);

            Assert.Equal(new byte[16], state);
            Assert.False(applied);
            // Without a licence there are no FEC channels and no FEC mode but NONE, so asking for
            // FEC_2x100 throws.
            Assert.Empty(options.FECChannels);
            Assert.Equal(new[] { FECMODE.NONE }, options.SupportedHighPAMFECModes.ToArray());
            Assert.Throws<ConfigurationException>(() => mgr.setFECMode(FECMODE.FEC_2x100, FECPATTERN.NONE, true));
        }
    }
}
