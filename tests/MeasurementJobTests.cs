using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXROREL.BERT2;
using SELRIRA;
using SELRIRA.GUI_Elements.BoardModel;
using SELRIRA.GUI_Elements.MeasurementController;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 23, 24, 28/29 and 30 (measurements), in the parts that run without WPF: the BER capture workers the
    /// board view starts with a run, the measurement classes the layouts compute with, and the monitor
    /// worker's diagnostics, against the board stand-in on 127.0.0.1.
    /// </summary>
    [Collection("board")]
    public class MeasurementJobTests
    {
        /// <summary>
        /// The board view's polling worker, its loop run on a thread with the stack the driver's
        /// 1024-record read needs under Mono (a pool thread has too little).
        /// </summary>
        private sealed class PollingWorker : BERAcquisitionWorker
        {
            public PollingWorker(BertAcquisitionManager mgr) : base(mgr) { }

            public Thread Start()
            {
                var thread = new Thread(() => OnDoWork(new DoWorkEventArgs(null)), 32 * 1024 * 1024);
                thread.Start();
                return thread;
            }
        }

        /// <summary>
        /// Job 23, Start and Stop: the capture worker stays in the board's capture loop, which
        /// delivers the selected channels, until StopBER; only then does it complete, which the
        /// board view takes as the end of the run.
        /// </summary>
        [Fact]
        public void CaptureWorker_RunsUntilStopBER_ThenCompletes()
        {
            var mgr = BoardDriverTests.Connected();
            var capture = new BackgroundBERCapture(mgr) { EnabledBERChannels = new List<int> { 0, 2 } };
            var completed = new ManualResetEventSlim();
            bool failed = false;
            capture.RunWorkerCompleted += (sender, e) => completed.Set();
            capture.OnBERCaptureError += () => failed = true;

            Task.Run(() => capture.RunWorkerAsync()).Wait();
            Thread.Sleep(300);
            bool runningBeforeStop = !completed.IsSet;
            BERData during = BoardDriverTests.ReadBER(mgr)[0].berData;
            mgr.StopBER();

            Assert.True(completed.Wait(5000));
            Assert.True(runningBeforeStop);
            Assert.False(failed);
            Assert.Equal(new[] { true, false, true, false }, during.enabledChannels.Take(4));
        }

        /// <summary>
        /// Job 24: the polling worker reads the board every interval while the capture loop runs;
        /// the interval and real-time measurements (the classes MeasurementManager makes, which
        /// itself needs MeasurementDetails and so WPF) give the errors and bits of each interval and
        /// the real-time BER from the board's counts, which follow the inserted error rate.
        /// </summary>
        [Fact]
        public void CaptureAndPolling_IntervalAndRealTimeMeasurementsGiveTheBoardsBER()
        {
            var mgr = BoardDriverTests.Connected();
            mgr.setLineRate(new[] { 25.78125 }, true);
            // Million errors per second over million bits per second: the errors per bit.
            double rate = mgr.SetErrorRate(0, 0.625, true) / 25781.25;
            var capture = new BackgroundBERCapture(mgr) { EnabledBERChannels = new List<int> { 0 } };
            var polling = new PollingWorker(mgr) { Interval = 500 };
            var records = new BlockingCollection<MeasurementsData>();
            polling.OnBERDataAcquired += data => { foreach (MeasurementsData d in data) records.Add(d); };

            Task.Run(() => capture.RunWorkerAsync()).Wait();
            Thread poller = polling.Start();
            var taken = new List<BERData>();
            while (taken.Count < 3 && records.TryTake(out MeasurementsData record, 5000))
                taken.Add(record.berData);
            polling.CancelAsync();
            mgr.StopBER();
            poller.Join();

            Assert.Equal(3, taken.Count);
            List<ChannelFrame[]> frames = taken.Select(ber => new[]
            {
                new ChannelFrame
                {
                    IsLocked = ber.lockedChannels[0],
                    [MEASUREMENTSCONTROL.TIMESTAMP] = ber.Time[0],
                    [MEASUREMENTSCONTROL.InstantErrorCount] = ber.ErrorCount[0],
                    [MEASUREMENTSCONTROL.BitCountLSB] = ber.BitCount[0],
                    [MEASUREMENTSCONTROL.RealTimeExactBER] = ber.BER_Realtime[0],
                }
            }).ToList();
            var intervalErrors = new IntervalMeasurement(MEASUREMENTMODE.INTERVAL_ACCUMULATED);
            var intervalBits = new IntervalMeasurement(MEASUREMENTMODE.INTERVAL_ACCUMULATED);
            var realTime = new RealTimeMeasurement();
            Dictionary<int, double> errors = intervalErrors.GetData(0, MEASUREMENTSCONTROL.InstantErrorCount, frames, false);
            Dictionary<int, double> bits = intervalBits.GetData(0, MEASUREMENTSCONTROL.BitCountLSB, frames, false);

            // The reads are at least one interval apart, so every frame closes an interval.
            Assert.Equal(taken.Select(ber => ber.ErrorCount[0]), errors.Values);
            Assert.All(errors.Keys, frame => Assert.InRange(errors[frame] / bits[frame], rate * 0.999, rate * 1.001));
            Assert.Equal(taken.Select(ber => ber.BER_Realtime[0]), realTime.GetData(0, MEASUREMENTSCONTROL.RealTimeExactBER, frames, false).Values);
            Assert.InRange(realTime.GetPoint(0, MEASUREMENTSCONTROL.RealTimeExactBER, frames, 2), rate * 0.999, rate * 1.001);
        }

        /// <summary>
        /// Jobs 28 and 29 run only behind their licence, which the stand-in never grants, and in
        /// WPF; what their sweeps ask of the board: the PM bit rate (the line rate in Mb/s) the
        /// tables and the ITOL sweep take, the FM calibration the JTOL sweep steps its amplitudes
        /// up to, the jitter switched on, and each point's amplitude at its
        /// frequency, which the board refuses without a frequency.
        /// </summary>
        [Fact]
        public void JtolItolSweeps_PMBitRateFollowsTheLineRate_AndEachPointSetsItsAmplitude()
        {
            var mgr = BoardDriverTests.Connected();
            mgr.setLineRate(new[] { 26.5625 }, true);

            Assert.Equal(26562.5, mgr.GetPMBitRate());
            // checkJitterToleranceBERAutomatic steps each frequency up to the FM table's largest
            // amplitude (entries 5 + 6n, in ps).
            var table = new double[120];
            mgr.LoadSJCalibrationValues(0, table, false, true);
            Assert.All(Enumerable.Range(0, 10), n => Assert.True(table[5 + 6 * n] > 0));
            mgr.SetPhaseModulation(true, 1, true);
            mgr.SetPMAmplitudeUI(0, 4000, 0.05, true);
            Assert.Throws<ConfigurationException>(() => mgr.SetPMAmplitudeUI(0, 0, 0.05, true));
        }

        /// <summary>
        /// Job 30, SNR and FFE: with the diagnostics on (as the RX Diagnostics popup turns them on
        /// once its tabs exist), the running monitor worker delivers every channel's FFE taps.
        /// </summary>
        [Fact]
        public void Diagnostics_TheMonitorWorkerDeliversEveryChannelsFFETaps()
        {
            var mgr = BoardDriverTests.Connected();
            BoardInfo bi = mgr.GetBoardInformation();
            int nChannels = mgr.ReadFWoption(true).BERChannels.Count;
            var monitorBW = new MonitorBackgroundWorker(mgr, nChannels, bi.adapterType) { MonitorPeriod = 50 };
            var updates = new BlockingCollection<MonitorValues>();
            monitorBW.OnMonitorUpdate += values => { if (values.DiagnosticsEnabled) updates.Add(values); };

            Task.Run(() => monitorBW.RunWorkerAsync()).Wait();
            monitorBW.EnableDiagnostics();
            bool delivered = updates.TryTake(out MonitorValues diagnostics, 5000);
            monitorBW.StopDiagnostics();
            monitorBW.CancelAsync();

            Assert.True(delivered);
            Assert.Equal(nChannels, diagnostics.diagsValues.Length);
            Assert.All(diagnostics.diagsValues, d => Assert.NotEmpty(d.ffeTaps));
        }
    }
}
