using IXROREL.BERT2;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace SELRIRA
{
    /// <summary>
    /// The monitor loop: once a period it reads the enabled monitors from the board in one
    /// multi-read, keeps the per-channel flags the channel popups bind to, and reports a
    /// MonitorValues snapshot through ProgressChanged (a board error reports -1 and ends the loop).
    /// </summary>
    public partial class MonitorBackgroundWorker
    {
        /// <summary>
        /// Time between two reads, in milliseconds.
        /// </summary>
        public int MonitorPeriod { get; set; } = 1000;

        private const int MAX_TRANSCEIVER_LANES = 8;

        private void BWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BertAcquisitionManager board = monitor_ as BertAcquisitionManager;
            if (board == null)
                return;

            while (!CancellationPending)
            {
                try
                {
                    MonitorValues values = ReadMonitors(board);
                    ReportProgress(0, values);
                }
                catch (ConfigurationException)
                {
                    // A module read the board refused: this period is skipped and read again.
                }
                catch (MonitorException)
                {
                    if (!CancellationPending)
                        ReportProgress(-1);
                    return;
                }

                // Waits in short steps so a cancellation is seen quickly.
                for (int waited = 0; waited < MonitorPeriod && !CancellationPending; waited += 100)
                    Thread.Sleep(100);
            }
        }

        /// <summary>
        /// One read of the lock state, the enabled groups and, when they are on, the adapter and
        /// module blocks.
        /// </summary>
        private MonitorValues ReadMonitors(BertAcquisitionManager board)
        {
            List<MONITORFLAGS> flags = EnabledMonitors.Concat(new[] { MONITORFLAGS.PRBSLOCK }).Distinct().ToList();
            if (AdapterMonitorEnabled)
                flags.Add(MONITORFLAGS.MONITOR_ADAPTER);
            if (TransceiverMonitorEnabled || TransceiverControlEnabled)
                flags.Add(MONITORFLAGS.MONITOR_TRANSCEIVER);

            Dictionary<MONITORFLAGS, ushort[]> read = board.MultiRead(nChannels, flags.ToArray());
            // The channel popups read the last blocks through multiVal.
            multiVal = read;

            MonitorValues values = new MonitorValues();
            ushort[] words;

            if (read.TryGetValue(MONITORFLAGS.PRBSLOCK, out words))
            {
                // 1 = locked
                values.RXLock = words.ToArray();
                for (int ch = 0; ch < words.Length && ch < _PRBS_Lock_arr.Length; ch++)
                    _PRBS_Lock_arr[ch] = words[ch] == 1;
                PRBS_Lock = PRBS_Lock;
            }
            if (read.TryGetValue(MONITORFLAGS.MONITOR_CDR, out words))
            {
                for (int ch = 0; ch < words.Length && ch < _CDR_Lock_arr.Length; ch++)
                    _CDR_Lock_arr[ch] = words[ch] == 1;
                CDR_Lock = CDR_Lock;
            }
            if (read.TryGetValue(MONITORFLAGS.LOS, out words))
            {
                // 1 = no signal; as the channel popups keep it, _losarr is true while a signal is seen
                for (int ch = 0; ch < words.Length && ch < _losarr.Length; ch++)
                    _losarr[ch] = words[ch] != 1;
                Los = Los;
            }
            if (read.TryGetValue(MONITORFLAGS.MONITOR_GAIN, out words))
            {
                for (int ch = 0; ch < words.Length && ch < _VGAgain_arr.Length; ch++)
                    _VGAgain_arr[ch] = words[ch];
                VGAgain = VGAgain;
            }
            if (read.TryGetValue(MONITORFLAGS.MONITOR_EPPSACT, out words) && words.Length > 0)
            {
                EppsActivity = words[0];
                EppsActivityBool = words[0] != 0;
                // The EPPS tab also shows the spread spectrum's frequency, duty cycle and
                // modulation period, and the supply current.
                int activity = 0, frequency = 0, dutyCycle = 0, period = 0, current = 0;
                board.ReadEPPS(ref activity, ref frequency, ref dutyCycle, ref period, false);
                board.ReadCurrent(ref current, false);
                EppsFrequency = frequency;
                EppsDutyCycle = dutyCycle;
                EppsModulationPeriod = period;
                CurrentAmp = current;
            }
            if (read.TryGetValue(MONITORFLAGS.MONITOR_FFETAPS, out words))
            {
                values.DiagnosticsEnabled = DiagnosticsEnabled;
                values.diagsValues = SplitTaps(words);
                if (IsOptimizationEnabled && values.diagsValues.Length > 0)
                    FFeTapsListVal = values.diagsValues.SelectMany(d => d.ffeTaps).ToList();
            }
            if (read.TryGetValue(MONITORFLAGS.MONITOR_ADAPTER, out words))
            {
                values.AdapterEnabled = true;
                values.adaptValues = DecodeAdapter(words);
                values.temperature1 = values.adaptValues.temp1;
                values.temperature2 = values.adaptValues.temp2;
                // A module put in or taken out: its serial number and MSA revision are read once.
                if (values.adaptValues.modPrs != previousTransState)
                {
                    try
                    {
                        values.transInfo = values.adaptValues.modPrs ? board.ReadTransceiverBasicInfo() : new TransBasicInfo();
                        values.transInfo.isPresent = previousTransState = values.adaptValues.modPrs;
                        moduleInfo = values.transInfo;
                        values.transceiverInfoEnabled = true;
                    }
                    catch (ConfigurationException)
                    {
                        // The module does not answer yet: read again next period.
                    }
                }
            }
            if (TransceiverControlEnabled)
            {
                // LPMode and ResetL as the module's control pins stand; QSFP-DD also has ModSelL.
                bool lpMode = false, resetL = false, modSelL = false;
                if (adapterType == ADAPTERTYPEVALUES.ATV_QSFPDD)
                    board.ReadLPModeandResetandModSelLQDD(ref lpMode, ref resetL, ref modSelL, false);
                else
                    board.ReadLPModeandResetL(ref lpMode, ref resetL, false);
                values.transceiverControlEnabled = true;
                values.transCtrlValues.lpMode = lpMode;
                values.transCtrlValues.reset = resetL;
                values.transCtrlValues.modSelL = modSelL;
                values.transCtrlValues.modPrs = values.adaptValues.modPrs;
            }
            if (read.TryGetValue(MONITORFLAGS.MONITOR_TRANSCEIVER, out words))
            {
                values.transceiverMonitorEnabled = TransceiverMonitorEnabled;
                values.transMntrValues = DecodeTransceiver(words);
                // The AUX kinds come from the module's basic info, read when it was put in.
                values.transMntrValues.AUX1_isTEC = moduleInfo.AUX1_isTEC;
                values.transMntrValues.AUX2_isTEC = moduleInfo.AUX2_isTEC;
                values.transMntrValues.AUX3_isVCC = moduleInfo.AUX3_isVCC;
                board.GetInsertionCounter(ref values.transMntrValues.insertionCounter, false);
                if (!values.AdapterEnabled)
                    values.temperature1 = values.transMntrValues.temperature;
            }
            return values;
        }

        /// <summary>
        /// The FFE block holds the same number of signed words for every channel.
        /// </summary>
        private Diagnostics[] SplitTaps(ushort[] words)
        {
            int perChannel = nChannels > 0 ? words.Length / nChannels : 0;
            Diagnostics[] diags = new Diagnostics[nChannels];
            for (int ch = 0; ch < nChannels; ch++)
            {
                diags[ch].ffeTaps = new short[perChannel];
                for (int i = 0; i < perChannel; i++)
                    diags[ch].ffeTaps[i] = unchecked((short)words[ch * perChannel + i]);
            }
            return diags;
        }

        /// <summary>
        /// Adapter block: supplies VCC, VCC1, VCCTX, VCCRX in mV, their currents in mA, two
        /// temperatures in 0.1 °C, the external-mode flag and the control pins SetControlPin sets
        /// (bit n = HWSIGNAL_CNTRL n); the module is present when the block carries data.
        /// </summary>
        private static AdapterValues DecodeAdapter(ushort[] w)
        {
            AdapterValues a = new AdapterValues();
            if (w.Length < 12)
                return a;
            a.vcc = w[0] / 1000.0;
            a.vcc1 = w[1] / 1000.0;
            a.vcctx = w[2] / 1000.0;
            a.vccrx = w[3] / 1000.0;
            a.I_vcc = w[4];
            a.I_vcc1 = w[5];
            a.I_vcctx = w[6];
            a.I_vccrx = w[7];
            a.temp1 = unchecked((short)w[8]) / 10.0;
            a.temp2 = unchecked((short)w[9]) / 10.0;
            a.isExternalMode = w[10] != 0;
            a.modPrs = w.Any(x => x != 0);
            a.lpMode = (w[11] & (1 << (int)HWSIGNAL_CNTRL.LPMODE_PACER | 1 << (int)HWSIGNAL_CNTRL.LPMODE_PACER1400 | 1 << (int)HWSIGNAL_CNTRL.LPMODE_NDMRC3)) != 0;
            a.modSelL = (w[11] & (1 << (int)HWSIGNAL_CNTRL.MOD_SELECT_L_PACER | 1 << (int)HWSIGNAL_CNTRL.MOD_SELECT_L_PACER1400)) != 0;
            a.reset = (w[11] & (1 << (int)HWSIGNAL_CNTRL.RESETL_PACER | 1 << (int)HWSIGNAL_CNTRL.RESETL_PACER1400 | 1 << (int)HWSIGNAL_CNTRL.RESETL_NDMRC3)) != 0;
            return a;
        }

        /// <summary>
        /// Module block: temperature (0.1 °C), supply (0.1 mV), then for 8 lanes the TX bias
        /// (2 µA), the TX power and the RX power (0.1 µW, as the channel monitors read them);
        /// then AUX1-3 (raw, as the views read them) and a flag word per reading: temperature,
        /// supply, AUX1-3, then for 8 lanes the TX bias, TX power and RX power. The DDM state is
        /// the worst flag raised: an alarm over a warning over normal.
        /// </summary>
        private static TransceiverMonitorValues DecodeTransceiver(ushort[] w)
        {
            TransceiverMonitorValues t = new TransceiverMonitorValues();
            int n = MAX_TRANSCEIVER_LANES;
            t.txPower = new double[n];
            t.txBias = new double[n];
            t.rxPower = new double[n];
            t.txPowerHA = new bool[n]; t.txPowerLA = new bool[n]; t.txPowerHW = new bool[n]; t.txPowerLW = new bool[n];
            t.txBiasHA = new bool[n]; t.txBiasLA = new bool[n]; t.txBiasHW = new bool[n]; t.txBiasLW = new bool[n];
            t.rxPowerHA = new bool[n]; t.rxPowerLA = new bool[n]; t.rxPowerHW = new bool[n]; t.rxPowerLW = new bool[n];
            t.txFault = new bool[n]; t.txLos = new bool[n]; t.txLol = new bool[n]; t.stateChange = new bool[n];
            t.rxLos = new bool[n]; t.rxLol = new bool[n];
            int flags = 2 + 3 * n + 3;
            if (w.Length < flags + 5 + 3 * n)
                return t;
            t.temperature = unchecked((short)w[0]) / 10.0;
            t.supply = w[1] / 10000.0;
            for (int lane = 0; lane < n; lane++)
            {
                t.txBias[lane] = w[2 + lane] * 0.002;
                t.txPower[lane] = w[2 + n + lane];
                t.rxPower[lane] = w[2 + 2 * n + lane];
                t.rxLos[lane] = t.rxPower[lane] == 0;
                Flags(w[flags + 5 + lane], out t.txBiasHA[lane], out t.txBiasLA[lane], out t.txBiasHW[lane], out t.txBiasLW[lane]);
                Flags(w[flags + 5 + n + lane], out t.txPowerHA[lane], out t.txPowerLA[lane], out t.txPowerHW[lane], out t.txPowerLW[lane]);
                Flags(w[flags + 5 + 2 * n + lane], out t.rxPowerHA[lane], out t.rxPowerLA[lane], out t.rxPowerHW[lane], out t.rxPowerLW[lane]);
            }
            t.aux1 = w[2 + 3 * n];
            t.aux2 = w[3 + 3 * n];
            t.aux3 = w[4 + 3 * n];
            Flags(w[flags], out t.tempHA, out t.tempLA, out t.tempHW, out t.tempLW);
            Flags(w[flags + 1], out t.supplyHA, out t.supplyLA, out t.supplyHW, out t.supplyLW);
            Flags(w[flags + 2], out t.aux1HA, out t.aux1LA, out t.aux1HW, out t.aux1LW);
            Flags(w[flags + 3], out t.aux2HA, out t.aux2LA, out t.aux2HW, out t.aux2LW);
            Flags(w[flags + 4], out t.aux3HA, out t.aux3LA, out t.aux3HW, out t.aux3LW);
            ushort[] raised = w.Skip(flags).Take(5 + 3 * n).ToArray();
            t.ddmState = raised.Any(x => (x & 3) != 0) ? DDM_STATE.DDMSTATE_ALARM
                : raised.Any(x => (x & 12) != 0) ? DDM_STATE.DDMSTATE_WARNING : DDM_STATE.DDMSTATE_NORMAL;
            return t;
        }

        /// <summary>
        /// A reading's flag word: bit 0 high alarm, 1 low alarm, 2 high warning, 3 low warning.
        /// </summary>
        private static void Flags(ushort word, out bool ha, out bool la, out bool hw, out bool lw)
        {
            ha = (word & 1) != 0;
            la = (word & 2) != 0;
            hw = (word & 4) != 0;
            lw = (word & 8) != 0;
        }
    }
}
