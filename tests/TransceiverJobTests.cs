using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using IXROREL.BERT2;
using SELRIRA;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 32-37 (the transceiver part of the board view), through the parts that run without
    /// WPF: the monitor worker as BaseBoardGUI builds and switches it, and the driver calls the
    /// view's handlers make, against the board stand-in with its module in the adapter's cage.
    /// </summary>
    [Collection("board")]
    public class TransceiverJobTests
    {
        private readonly BlockingCollection<MonitorValues> updates = new BlockingCollection<MonitorValues>();

        private static BertAcquisitionManager ConnectedWithModule()
        {
            BertAcquisitionManager mgr = BoardDriverTests.Connected();
            mgr.SetExternalAdapterMode(true);
            return mgr;
        }

        /// <summary>
        /// As the board view does in adapter mode, plus the groups its transceiver part switches
        /// on (enable), then RunWorkerAsync; the worker is started off the test thread.
        /// </summary>
        private MonitorValues FirstReport(BertAcquisitionManager mgr, Action<MonitorBackgroundWorker> enable)
        {
            return FirstReport(mgr, enable, out MonitorBackgroundWorker _);
        }

        private MonitorValues FirstReport(BertAcquisitionManager mgr, Action<MonitorBackgroundWorker> enable, out MonitorBackgroundWorker monitorBW)
        {
            BoardInfo bi = mgr.GetBoardInformation();
            monitorBW = new MonitorBackgroundWorker(mgr, mgr.ReadFWoption(true).BERChannels.Count, bi.adapterType) { MonitorPeriod = 50 };
            monitorBW.OnMonitorUpdate += values => updates.Add(values);
            MonitorBackgroundWorker worker = monitorBW;
            Task.Run(() =>
            {
                worker.EnableAdapterMonitor();
                enable(worker);
                worker.RunWorkerAsync();
            }).Wait();
            Assert.True(updates.TryTake(out MonitorValues first, 5000));
            monitorBW.CancelAsync();
            return first;
        }

        [Fact]
        public void Job32_ModuleFound_BasicInfoReadOnceWithTheIdentification()
        {
            var mgr = ConnectedWithModule();

            MonitorValues values = FirstReport(mgr, bw => { });

            // BaseBoardGUI hands transInfo to TransceiverControl.UpdateTransceiverInfo.
            Assert.True(values.transceiverInfoEnabled);
            Assert.True(values.transInfo.isPresent);
            Assert.Equal(mgr.ReadTransceiverInfo().serialNumber, values.transInfo.SN);
        }

        [Fact]
        public void Job32_ModuleTakenOut_ReportedOnceAsAbsent()
        {
            var mgr = ConnectedWithModule();
            var monitorBW = new MonitorBackgroundWorker(mgr, mgr.ReadFWoption(true).BERChannels.Count, ADAPTERTYPEVALUES.ATV_QSFP) { MonitorPeriod = 50 };
            monitorBW.OnMonitorUpdate += values => updates.Add(values);
            Task.Run(() => { monitorBW.EnableAdapterMonitor(); monitorBW.RunWorkerAsync(); }).Wait();
            Assert.True(updates.TryTake(out MonitorValues present, 5000) && present.transInfo.isPresent);

            mgr.SetExternalAdapterMode(false);
            MonitorValues values;
            do
                Assert.True(updates.TryTake(out values, 5000));
            while (!values.transceiverInfoEnabled);
            monitorBW.CancelAsync();

            Assert.False(values.transInfo.isPresent);
        }

        [Fact]
        public void Job33_ModuleMonitor_ReportsLanePowersAndInsertions()
        {
            var mgr = ConnectedWithModule();
            mgr.TXEnable(0, true);
            mgr.RXEnable(0, true);
            // Lane 2's transmitter switched off: no light comes back on that lane.
            mgr.TXEnable(1, false);

            // FetchOpticalAmplitude switches the module monitor on when the monitor tab is chosen.
            MonitorValues values = FirstReport(mgr, bw => bw.EnableTransceiverMonitor());

            Assert.True(values.transceiverMonitorEnabled);
            Assert.InRange(values.transMntrValues.temperature, 20.0, 80.0);
            Assert.True(values.transMntrValues.txPower[0] > 0);
            Assert.True(values.transMntrValues.rxPower[0] > 0);
            Assert.Equal(1, values.transMntrValues.insertionCounter);
            // The dark lane's RX power low alarm, the DDM icon's state and AUX 3, the module's supply.
            Assert.False(values.transMntrValues.rxPowerLA[0]);
            Assert.True(values.transMntrValues.rxPowerLA[1]);
            Assert.Equal(DDM_STATE.DDMSTATE_ALARM, values.transMntrValues.ddmState);
            Assert.True(values.transMntrValues.AUX3_isVCC);
            Assert.InRange(values.transMntrValues.aux3 / 10000.0, 3.0, 3.3);
        }

        [Fact]
        public void Job34_ControlPinSet_ReadBackForTheControlTab()
        {
            var mgr = ConnectedWithModule();
            // What Ctrl_OnControlChecked sends for the LPMODE switch on a PACER adapter.
            mgr.SetControlPin(HWSIGNAL_CNTRL.LPMODE_PACER, true);
            mgr.SetControlPin(HWSIGNAL_CNTRL.RESETL_PACER, false);

            MonitorValues values = FirstReport(mgr, bw => bw.EnableTransceiverControl());

            Assert.True(values.transceiverControlEnabled);
            Assert.True(values.transCtrlValues.lpMode);
            Assert.False(values.transCtrlValues.reset);
            Assert.True(values.transCtrlValues.modPrs);
        }

        [Fact]
        public void Job34_QsfpDdAdapter_AlsoReadsModSelL()
        {
            var mgr = ConnectedWithModule();
            mgr.SetControlPin(HWSIGNAL_CNTRL.MOD_SELECT_L_PACER, true);
            var monitorBW = new MonitorBackgroundWorker(mgr, mgr.ReadFWoption(true).BERChannels.Count, ADAPTERTYPEVALUES.ATV_QSFPDD) { MonitorPeriod = 50 };
            monitorBW.OnMonitorUpdate += values => updates.Add(values);
            Task.Run(() => { monitorBW.EnableTransceiverControl(); monitorBW.RunWorkerAsync(); }).Wait();

            Assert.True(updates.TryTake(out MonitorValues first, 5000));
            monitorBW.CancelAsync();

            Assert.True(first.transCtrlValues.modSelL);
        }

        [Fact]
        public void Job35_ByteWrittenToAPage_ShowsInTheMemoryMapAtItsRow()
        {
            var mgr = ConnectedWithModule();
            mgr.TransceiverWrite(2, 130, 1, new ushort[] { 0x5A }, 0);

            // The I/O tab's map, as BaseBoardGUI.ReadMSATableAsync reads it: every PAGE in order.
            PAGE[] pages = (PAGE[])Enum.GetValues(typeof(PAGE));
            ushort[] map = mgr.GetMSAValues(pages, (byte)pages.Length);

            Assert.Equal(896, map.Length);
            // Lower memory, pages 00h and 01h come first; byte 130 of page 02h is row 386.
            Assert.Equal(0x5A, map[386]);
        }

        [Fact]
        public void Job36_EppsMonitorOn_WorkerReportsActivityFrequencyAndDutyCycle()
        {
            var mgr = ConnectedWithModule();
            // Read EPPS in the EPPS tab, then the monitor tab's module monitor.
            mgr.EnableEPPSMonitor(1, true);
            FirstReport(mgr, bw => bw.EnableTransceiverMonitor(), out MonitorBackgroundWorker monitorBW);

            // The EPPS tab binds to these properties of the board view's monitor worker.
            Assert.True(monitorBW.EppsActivityBool);
            Assert.Equal(33, monitorBW.EppsFrequency);
            Assert.Equal(50, monitorBW.EppsDutyCycle);
        }

        [Fact]
        public void Job36_EppsWithOnlyTheControlTabOn_WorkerStillReportsActivity()
        {
            var mgr = ConnectedWithModule();
            mgr.EnableEPPSMonitor(1, true);
            // The control tab's group also asks for EPPS activity, so its flag is read as well.
            FirstReport(mgr, bw => bw.EnableTransceiverControl(), out MonitorBackgroundWorker monitorBW);

            Assert.True(monitorBW.EppsActivityBool);
        }

        [Fact]
        public void Job37_LaneSettings_ReadBackInTheTransceiverConfiguration()
        {
            var mgr = ConnectedWithModule();

            // The calls behind the TX popup's transceiver tab (SetTX_* wrappers of BaseBoardGUI).
            mgr.SetTX_PolarityFlip(1, true);
            mgr.SetTX_InputEqualization(1, 5);
            TransceiverConfigurationSettings active = mgr.GetActiveTransceiverConfig();

            Assert.True(active.TXPolarityFlip[1]);
            Assert.Equal(5, active.TXEqualization[1]);
        }
    }
}
