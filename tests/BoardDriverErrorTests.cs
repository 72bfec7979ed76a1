/*
 * Each table pairs a call, written as a lambda, with the exact exception type it must throw, and
 * one theory runs each row on a fresh manager. The calls table runs twice: on a manager never
 * connected and on one after Disconnect. The rejected-input table runs on a freshly connected
 * board. The facts that follow cover refusals that return a value instead of throwing, and state
 * the board keeps after a refused call.
 */
using System;
using System.Threading.Tasks;
using IXROREL.BERT2;
using Xunit;

namespace Tests
{
    /// <summary>
    /// What BertAcquisitionManager throws or returns when the board refuses a call: without a
    /// connection, after Disconnect, for input the board rejects, and for a handle that is no
    /// instance.
    /// </summary>
    [Collection("board")]
    public class BoardDriverErrorTests
    {
        /// <summary>
        /// The first string names the call in the failure message. Because this table also runs
        /// before any Connect, Disconnect itself is expected to throw when nothing is connected.
        /// </summary>
        public static TheoryData<string, Action<BertAcquisitionManager>, Type> NotConnectedCalls =>
            new TheoryData<string, Action<BertAcquisitionManager>, Type>
            {
                { "ReadBoardID", m => m.ReadBoardID(), typeof(BertAcquisitionManagerException) },
                { "GetBoardInformation", m => m.GetBoardInformation(), typeof(BertAcquisitionManagerException) },
                { "Disconnect", m => m.Disconnect(), typeof(BertAcquisitionManagerException) },
                { "TXEnable", m => m.TXEnable(0, true), typeof(BertAcquisitionManagerException) },
                { "RXautodetect", m => m.RXautodetect(0, true, true), typeof(BertAcquisitionManagerException) },
                { "CaptureHistogramData", m => m.CaptureHistogramData(1), typeof(BertAcquisitionManagerException) },
                { "ReadFWoption", m => m.ReadFWoption(true), typeof(ConfigurationException) },
                { "GetActiveConfiguration", m => m.GetActiveConfiguration(), typeof(ConfigurationException) },
                { "setLineRate", m => m.setLineRate(new[] { 25.0 }), typeof(ConfigurationException) },
                { "setFECMode", m => m.setFECMode(FECMODE.NONE, FECPATTERN.NONE, true), typeof(ConfigurationException) },
                { "ConfigureFECLinks", m => m.ConfigureFECLinks(0, false, true), typeof(ConfigurationException) },
                { "SetPhaseModulationAmplitude", m => m.SetPhaseModulationAmplitude(10, true), typeof(ConfigurationException) },
                { "StartBERCaptureLoop", m => m.StartBERCaptureLoop(1), typeof(BERException) },
                { "StopBER", m => m.StopBER(), typeof(BERException) },
                { "SetErrorRate", m => m.SetErrorRate(0, 1e-6, true), typeof(ErrorInsertionException) },
                { "LoadCalibrationValues", m => m.LoadCalibrationValues(0, 0, true), typeof(ErrorInsertionException) },
                { "EnableMonitor", m => m.EnableMonitor(MONITORFLAGS.LOS), typeof(MonitorException) },
                { "SingleRead", m => m.SingleRead(8, MONITORFLAGS.LOS), typeof(MonitorException) },
                { "MultiRead", m => m.MultiRead(8, MONITORFLAGS.LOS), typeof(MonitorException) },
                { "GetTXEmulationTaps", m => m.GetTXEmulationTaps(3.0), typeof(TXEmulationException) },
                { "SetTXOptimization", m => m.SetTXOptimization(new short[21]), typeof(TXOptimizationException) },
                { "TransceiverRead", m => m.TransceiverRead(0, 128, 1, new ushort[1], 0), typeof(TransceiverException) },
                // The wrapper takes a negative record count as the array length.
                { "GetAvailableBERData", m => BoardDriverTests.ReadBER(m), typeof(ArgumentOutOfRangeException) },
            };

        [Theory]
        [MemberData(nameof(NotConnectedCalls))]
        public void NotConnected_CallThrowsItsException(string call, Action<BertAcquisitionManager> act, Type expected)
        {
            var mgr = new BertAcquisitionManager();

            Exception ex = Record.Exception(() => act(mgr));

            // Requires the exact type, not a subclass. TransceiverException is also a
            // ConfigurationException, so a configuration call that threw the derived type would
            // fail here.
            Assert.True(ex != null && ex.GetType() == expected, call + " threw " + (ex?.GetType().Name ?? "nothing"));
        }

        [Theory]
        [MemberData(nameof(NotConnectedCalls))]
        public void AfterDisconnect_CallThrowsItsException(string call, Action<BertAcquisitionManager> act, Type expected)
        {
            var mgr = BoardDriverTests.Connected();
            // A Disconnect after a good Connect must bring back the same behaviour as a manager
            // that was never connected.
            mgr.Disconnect();

            Exception ex = Record.Exception(() => act(mgr));

            Assert.True(ex != null && ex.GetType() == expected, call + " threw " + (ex?.GetType().Name ?? "nothing"));
        }

        [Fact]
        public void NotConnected_LicenceCallsReturnRefusalWithoutThrowing()
        {
            var mgr = new BertAcquisitionManager();

            Assert.Equal(new byte[16], mgr.UpdateLicenseKey("key"));
            Assert.False(mgr.ApplyLicense(new byte[16], "02::10::B7::00::00::01"));
        }

        [Fact]
        public void HandleThatIsNoInstance_ConnectThrows()
        {
            // A zero handle in place of the native instance makes Connect throw instead of
            // connecting.
            var mgr = new BertAcquisitionManager { mlbertmgr = IntPtr.Zero };

            Assert.Throws<BertAcquisitionManagerException>(() => mgr.Connect(BoardDriverTests.Address));
        }

        [Fact]
        public void SetTXPattern_Auto_ThrowsAndKeepsThePattern()
        {
            var mgr = BoardDriverTests.Connected();

            Assert.Throws<ConfigurationException>(() => mgr.setTXPattern(0, new PatternConfig { pattern = PATTERN.AUTO }));
            // AUTO is listed only among the RX patterns the board reports, so the refused TX
            // setting leaves channel 0 on its default PRBS31.
            Assert.Equal(PATTERN.PRBS31, mgr.GetActiveConfiguration().txPattern[0]);
        }

        /// <summary>
        /// The board has channels 0 to 7, so index 8 is one past the last; the first string says
        /// why each input is refused.
        /// </summary>
        public static TheoryData<string, Action<BertAcquisitionManager>, Type> RejectedInput =>
            new TheoryData<string, Action<BertAcquisitionManager>, Type>
            {
                { "channel past the board's 8", m => m.setAmplitude(8, 500, true), typeof(ConfigurationException) },
                { "negative channel", m => m.TXEnable(-1, true), typeof(BertAcquisitionManagerException) },
                { "line rate 0", m => m.setLineRate(new[] { 0.0 }), typeof(ConfigurationException) },
                { "amplitude above range", m => m.setAmplitude(0, 5000, true), typeof(ConfigurationException) },
                { "divider 3", m => m.SetDivider(3), typeof(ConfigurationException) },
                { "error rate above 1000 million err/s", m => m.SetErrorRate(0, 1001, true), typeof(ErrorInsertionException) },
                { "negative loss", m => m.GetTXEmulationTaps(-1.0), typeof(TXEmulationException) },
                { "missing S-parameter file", m => m.GetTXEmulationTaps("/nonexistent/channel.s2p"), typeof(TXEmulationException) },
                { "BER on no channel", m => m.StartBERCaptureLoop(0), typeof(BERException) },
                { "histogram never captured", m => m.ReadHistogramData(1), typeof(BertAcquisitionManagerException) },
                { "two monitor flags in a single read", m => m.SingleRead(8, MONITORFLAGS.LOS | MONITORFLAGS.PRBSLOCK), typeof(MonitorException) },
                { "module without adapter", m => m.TransceiverRead(0, 128, 1, new ushort[1], 0), typeof(TransceiverException) },
                { "module info without adapter", m => m.ReadTransceiverInfo(), typeof(ConfigurationException) },
                { "FEC links without licence", m => m.ConfigureFECLinks(0x3, false, true), typeof(ConfigurationException) },
            };

        [Theory]
        [MemberData(nameof(RejectedInput))]
        public void RejectedInput_ThrowsItsException(string why, Action<BertAcquisitionManager> act, Type expected)
        {
            var mgr = BoardDriverTests.Connected();

            Exception ex = Record.Exception(() => act(mgr));

            Assert.True(ex != null && ex.GetType() == expected, why + ": " + (ex?.GetType().Name ?? "nothing"));
        }

        [Fact]
        public void Transceiver_IdentificationPageIsReadOnly()
        {
            var mgr = BoardDriverTests.Connected();
            // Module pages are reachable only in external adapter mode; without it TransceiverRead
            // is refused, as the table above expects.
            mgr.SetExternalAdapterMode(true);

            // The module handlers catch a refusal as ConfigurationException, as every other board refusal.
            Assert.IsAssignableFrom<ConfigurationException>(Assert.Throws<TransceiverException>(() => mgr.TransceiverWrite(0, 129, 2, new ushort[] { 0x41, 0x42 }, 0)));
            var name = new ushort[2];
            mgr.TransceiverRead(0, 129, 2, name, 0);
            // Page 129 still holds the two characters it had before the refused write of 0x41 and
            // 0x42.
            Assert.Equal(new ushort[] { 'S', 'T' }, name);
        }

        [Fact]
        public void CalibrationValues_LoadReturnsWhatWasSaved_EmptyBeforehand()
        {
            var mgr = BoardDriverTests.Connected();

            // Nothing is stored for these arguments before the save, so the load gives an empty
            // array.
            double[] before = mgr.LoadCalibrationValues(1, 2, false);
            mgr.SaveCalibrationValues(1, 2, new[] { 0.5, 1.5, 2.5 }, false);
            double[] after = mgr.LoadCalibrationValues(1, 2, false);

            Assert.Empty(before);
            Assert.Equal(new[] { 0.5, 1.5, 2.5 }, after);
            // More than the 9 values the load buffer holds is refused.
            Assert.Throws<ErrorInsertionException>(() => mgr.SaveCalibrationValues(1, 2, new double[10], false));
        }

        [Fact]
        public void CaptureLoop_EndedByDisconnect_ThrowsBERException()
        {
            var mgr = BoardDriverTests.Connected();
            // The capture loop runs on its own task for channel 0 (mask 0x1) until something ends
            // it.
            Task loop = BoardDriverTests.StartCapture(mgr, 0x1);

            mgr.Disconnect();

            // Task.Wait wraps what the loop threw in an AggregateException; if the loop were still
            // running after 5 s, Wait would return false and this Throws would fail.
            var ex = Assert.Throws<AggregateException>(() => loop.Wait(5000));
            Assert.IsType<BERException>(ex.InnerException);
        }

        [Fact]
        public void StopBER_WithoutCapture_IsAccepted_AndGivesNoRecords()
        {
            var mgr = BoardDriverTests.Connected();

            // A StopBER with no capture running is accepted and leaves nothing to read.
            mgr.StopBER();

            Assert.Empty(BoardDriverTests.ReadBER(mgr));
        }
    }
}
