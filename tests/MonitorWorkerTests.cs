using System.Collections.Concurrent;
using System.Threading.Tasks;
using IXROREL.BERT2;
using SELRIRA;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Job 39 (temperature and adapter supplies) and the lost-connection part of job 2, through
    /// MonitorBackgroundWorker as BaseBoardGUI builds and starts it, against the board stand-in.
    /// </summary>
    [Collection("board")]
    public class MonitorWorkerTests
    {
        private readonly BlockingCollection<MonitorValues> updates = new BlockingCollection<MonitorValues>();
        private readonly BlockingCollection<bool> errors = new BlockingCollection<bool>();

        /// <summary>
        /// As the board view does: one worker per board, the adapter monitor on in adapter mode,
        /// then RunWorkerAsync. It is started off the test thread, so its reports arrive on the
        /// pool.
        /// </summary>
        private MonitorBackgroundWorker Start(BertAcquisitionManager bertAcqMgr)
        {
            BoardInfo bi = bertAcqMgr.GetBoardInformation();
            int nChannels = bertAcqMgr.ReadFWoption(true).BERChannels.Count;
            var monitorBW = new MonitorBackgroundWorker(bertAcqMgr, nChannels, bi.adapterType) { MonitorPeriod = 50 };
            monitorBW.OnMonitorUpdate += values => updates.Add(values);
            monitorBW.OnMonitorError += () => errors.Add(true);
            Task.Run(() =>
            {
                if (bi.isAdapterMode)
                    monitorBW.EnableAdapterMonitor();
                monitorBW.RunWorkerAsync();
            }).Wait();
            return monitorBW;
        }

        [Fact]
        public void MonitorWorker_ReportsTheBoardTemperatureAndTheAdapterSupplies()
        {
            var bertAcqMgr = BoardDriverTests.Connected();
            bertAcqMgr.SetExternalAdapterMode(true);
            var monitorBW = Start(bertAcqMgr);

            Assert.True(updates.TryTake(out MonitorValues values, 5000));
            monitorBW.CancelAsync();

            Assert.InRange(values.temperature1, 20.0, 60.0);
            Assert.True(values.AdapterEnabled);
            Assert.InRange(values.adaptValues.vcc, 3.0, 3.3);
            Assert.Equal(values.temperature1, values.adaptValues.temp1);
            Assert.True(monitorBW.multiVal.ContainsKey(MONITORFLAGS.PRBSLOCK));
            Assert.True(monitorBW.multiVal.ContainsKey(MONITORFLAGS.LOS));
        }

        [Fact]
        public void MonitorWorker_WithoutAnAdapter_ReportsLocksButNoSupplies()
        {
            var bertAcqMgr = BoardDriverTests.Connected();
            var monitorBW = Start(bertAcqMgr);

            Assert.True(updates.TryTake(out MonitorValues values, 5000));
            monitorBW.CancelAsync();

            Assert.False(values.AdapterEnabled);
            Assert.NotNull(values.RXLock);
        }

        [Fact]
        public void MonitorWorker_ReportsAnErrorOnceTheBoardIsGone()
        {
            var bertAcqMgr = BoardDriverTests.Connected();
            var monitorBW = Start(bertAcqMgr);
            Assert.True(updates.TryTake(out MonitorValues _, 5000));

            bertAcqMgr.Disconnect();

            // BaseBoardGUI.MonitorBW_OnMonitorError turns this into OnConnectionLost("Monitor failed").
            Assert.True(errors.TryTake(out bool _, 5000));
        }
    }
}
