/*
 * Exposes the board view as a configurator: the synchronous pipeline setters pass straight through
 * to myPipeline, and the Task-returning wrappers run those setters, or direct bertAcqMgr calls, on
 * pool threads. Some board calls report a value through an out parameter; their wrappers copy that
 * value into a property (ApproximateAmplitude, ActualErrorRate or ActualNoiseBurstRate) after the
 * await. The optical power reads subscribe to the monitor worker's update event and wait for a
 * report that carries module readings. The clock-file writer and the tap emulation combine board
 * data with firmware options or the active configuration before writing to disk or to the board.
 */
using IXROREL.BERT2;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using SELRIRA.GUI_Elements;
using SELRIRA.GUI_Elements.Interfaces;
using SELRIRA.Helpers;

namespace SELRIRA
{
    /// <summary>
    /// The configuration pipeline of the board view: each setter forwards to myPipeline and
    /// returns it, so calls can be chained; each *Async wrapper runs the board call on a pool
    /// thread, so the UI thread is not held while the board answers.
    /// </summary>
    public partial class BaseBoardGUI : UserControl, IConfiguratorPipeline, IPopUpContainer, IMeasurementDisplay, IConnectionLost
    {
        #region IConfiguratorPipeline
        public IConfiguratorPipeline setLineRate(double[] linerate, bool applyConfig = false) => myPipeline.setLineRate(linerate, applyConfig);
        public IConfiguratorPipeline setTXPattern(int channel, PatternConfig TXPattern, bool applyConfig = false) => myPipeline.setTXPattern(channel, TXPattern, applyConfig);
        public IConfiguratorPipeline setRXPattern(int channel, PatternConfig RXPattern, bool applyConfig = false) => myPipeline.setRXPattern(channel, RXPattern, applyConfig);
        public IConfiguratorPipeline setEyeMode(SIGMODULATION eyeMode, bool applyConfig = false) => myPipeline.setEyeMode(eyeMode, applyConfig);
        public IConfiguratorPipeline setClockSource(CLOCKSOURCE source, bool applyConfig = false) => myPipeline.setClockSource(source, applyConfig);
        public IConfiguratorPipeline setInputFrequency(double fin, double linRate, bool applyConfig = false) => myPipeline.setInputFrequency(fin, linRate, applyConfig);
        public IConfiguratorPipeline setMainTap(int channel, int mainTap, bool applyConfig = false) => myPipeline.setMainTap(channel, mainTap, applyConfig);
        public IConfiguratorPipeline setPreEmphasis(int channel, int preEmphasis, bool applyConfig = false) => myPipeline.setPreEmphasis(channel, preEmphasis, applyConfig);
        public IConfiguratorPipeline setPostEmphasis(int channel, int postEmphasis, bool applyConfig = false) => myPipeline.setPostEmphasis(channel, postEmphasis, applyConfig);
        public IConfiguratorPipeline setInnerEyeLevel(int channel, int innerEye, bool applyConfig = false) => myPipeline.setInnerEyeLevel(channel, innerEye, applyConfig);
        public IConfiguratorPipeline setOutterEyeValue(int channel, int outterEye, bool applyConfig = false) => myPipeline.setOutterEyeValue(channel, outterEye, applyConfig);
        public IConfiguratorPipeline setScalingLevel(int channel, int scaling, bool applyConfig = false) => myPipeline.setScalingLevel(channel, scaling, applyConfig);
        public IConfiguratorPipeline setGrayCoding(bool enable, bool applyConfig = false) => myPipeline.setGrayCoding(enable, applyConfig);
        public IConfiguratorPipeline setClockMode(CLOCKMODE mode, bool applyConfig = false) => myPipeline.setClockMode(mode, applyConfig);
        public IConfiguratorPipeline setCMISMode(int status, bool applyConfig = false) => myPipeline.setCMISMode(status, applyConfig);
        public IConfiguratorPipeline setDivider(int divider, bool applyConfig = false) => myPipeline.setDivider(divider, applyConfig);
        public IConfiguratorPipeline setAmplitude(int channel, int amplitude, bool applyConfig = false) => myPipeline.setAmplitude(channel, amplitude, applyConfig);
        /// <summary>
        /// The approximate amplitude the board reports comes back through approx unchanged; only
        /// the async wrapper and ApplyEmulationTaps store it in ApproximateAmplitude.
        /// </summary>
        public IConfiguratorPipeline setAdvancedAmplitude(int channel, AdvancedAmplitude amplitude, out int approx, bool applyConfig = false) => myPipeline.setAdvancedAmplitude(channel, amplitude, out approx, applyConfig);
        public IConfiguratorPipeline setFECMode(FECMODE mode, FECPATTERN pattern, bool applyConfig = false) => myPipeline.setFECMode(mode, pattern, applyConfig);
        /// <summary>
        /// TXEnable and RXEnable take no applyConfig flag, so the status goes to myPipeline with no
        /// staging choice at this level.
        /// </summary>
        public IConfiguratorPipeline TXEnable(int channel, bool Status) => myPipeline.TXEnable(channel, Status);
        public IConfiguratorPipeline RXEnable(int channel, bool Status) => myPipeline.RXEnable(channel, Status);
        public IConfiguratorPipeline SetErrorRate(int channel, double rate, out double actual, bool applyConfig = false) => myPipeline.SetErrorRate(channel, rate, out actual, applyConfig);
        public IConfiguratorPipeline SetErrorPattern(int channel, ErrorStruct error, bool applyConfig = false) => myPipeline.SetErrorPattern(channel, error, applyConfig);
        public IConfiguratorPipeline StopErrorInsertion(int channel, bool applyConfig = false) => myPipeline.StopErrorInsertion(channel, applyConfig);
        public IConfiguratorPipeline SetTapMode(TAPSMODE mode, bool applyConfig = false) => myPipeline.SetTapMode(mode, applyConfig);
        /// <summary>
        /// From here to SetNoiseBurstRate, applyConfig has no default, so each caller must say
        /// whether the change is applied.
        /// </summary>
        public IConfiguratorPipeline setDSPMode(int channel, DSPMODE DSPmode, bool applyConfig) => myPipeline.setDSPMode(channel, DSPmode, applyConfig);
        public IConfiguratorPipeline SetNoiseLinerate(double[] linerate, bool applyConfig) => myPipeline.SetNoiseLinerate(linerate, applyConfig);
        public IConfiguratorPipeline EnableNoise(int channel, bool enable, bool applyConfig) => myPipeline.EnableNoise(channel, enable, applyConfig);
        public IConfiguratorPipeline SetNoiseStatus(bool enable, bool applyConfig) => myPipeline.SetNoiseStatus(enable, applyConfig);
        public IConfiguratorPipeline SetNoiseLevel(int channel, int NoiseLevel, bool applyConfig) => myPipeline.SetNoiseLevel(channel, NoiseLevel, applyConfig);
        public IConfiguratorPipeline SetNoiseTxPattern(int channel, PatternConfig txPattern, bool applyConfig) => myPipeline.SetNoiseTxPattern(channel, txPattern, applyConfig);
        public IConfiguratorPipeline SetShallowLoopback(bool enable, bool applyConfig) => myPipeline.SetShallowLoopback(enable, applyConfig);
        public IConfiguratorPipeline ConfigureFECLinks(ushort channels, bool skipReset, bool applyConfig = false) => myPipeline.ConfigureFECLinks(channels, skipReset, applyConfig);
        public IConfiguratorPipeline SetUserDefinedPattern(int channel, UserDefinedPatternDefinition userDefinedPattern, bool applyConfig) => myPipeline.SetUserDefinedPattern(channel, userDefinedPattern, applyConfig);
        public IConfiguratorPipeline SetUserDefinedPatternDouble(int channel, UserDefinedPatternDoubleDefinition userDefinedPatternDouble, bool applyConfig) => myPipeline.SetUserDefinedPatternDouble(channel, userDefinedPatternDouble, applyConfig);
        public IConfiguratorPipeline SetNoiseBurstRate(int channel, double burstPeriod, out double actual, bool applyConfig) => myPipeline.SetNoiseBurstRate(channel, burstPeriod, out actual, applyConfig);
        public IConfiguratorPipeline setMonitorChannel(int channel, bool applyConfig = false) => myPipeline.setMonitorChannel(channel, applyConfig);
        /// <summary>
        /// Passes straight to myPipeline; whatever setters have staged with applyConfig false is
        /// handled there.
        /// </summary>
        public void commitConfig() => myPipeline.commitConfig();
        #endregion

        #region Async wrappers awaited by the handlers
        /// <summary>
        /// One line rate for the board: the driver takes it as a one-element array.
        /// </summary>
        public Task<IConfiguratorPipeline> setLineRateAsync(double linerate, bool applyConfig = false)
        {
            // The call runs on a pool thread and the returned task completes with the pipeline. An
            // exception from the board faults that task instead of reaching the caller at once.
            return Task.Run(() => setLineRate(new[] { linerate }, applyConfig));
        }

        public Task<IConfiguratorPipeline> setEyeModeAsync(SIGMODULATION eyeMode, bool applyConfig = false)
        {
            return Task.Run(() => setEyeMode(eyeMode, applyConfig));
        }

        public Task<IConfiguratorPipeline> setFECModeAsync(FECMODE mode, FECPATTERN pattern, bool applyConfig = false)
        {
            return Task.Run(() => setFECMode(mode, pattern, applyConfig));
        }

        public Task<IConfiguratorPipeline> setGrayCodingAsync(bool enable, bool applyConfig = false)
        {
            return Task.Run(() => setGrayCoding(enable, applyConfig));
        }

        public Task<IConfiguratorPipeline> SetTapModeAsync(TAPSMODE mode, bool applyConfig = false)
        {
            return Task.Run(() => SetTapMode(mode, applyConfig));
        }

        public Task<IConfiguratorPipeline> setClockSourceAsync(CLOCKSOURCE source, bool applyConfig = false)
        {
            return Task.Run(() => setClockSource(source, applyConfig));
        }

        public Task<IConfiguratorPipeline> setInputFrequencyAsync(double fin, double linRate, bool applyConfig = false)
        {
            return Task.Run(() => setInputFrequency(fin, linRate, applyConfig));
        }

        /// <summary>
        /// persistRebootNvm commits the pattern to the board (applyConfig); without it the pattern
        /// is applied at once, as a user change from the channel popup is.
        /// </summary>
        public Task<IConfiguratorPipeline> setTXPatternAsync(int channel, PatternConfig pattern, bool persistRebootNvm = true)
        {
            // The flag is passed unchanged as setTXPattern's applyConfig argument, and it defaults
            // to true.
            return Task.Run(() => setTXPattern(channel, pattern, persistRebootNvm));
        }

        /// <summary>
        /// Unlike the mode and clock wrappers above, the pattern and amplitude wrappers default
        /// applyConfig to true, so a call without the flag applies the change.
        /// </summary>
        public Task<IConfiguratorPipeline> setRXPatternAsync(int channel, PatternConfig pattern, bool applyConfig = true)
        {
            return Task.Run(() => setRXPattern(channel, pattern, applyConfig));
        }

        public Task<IConfiguratorPipeline> setAmplitudeAsync(int channel, int amplitude, bool applyConfig = true)
        {
            return Task.Run(() => setAmplitude(channel, amplitude, applyConfig));
        }

        /// <summary>
        /// Applies the taps and keeps the approximate amplitude the board reports in
        /// ApproximateAmplitude.
        /// </summary>
        public async Task<IConfiguratorPipeline> setAdvancedAmplitudeAsync(int channel, AdvancedAmplitude amplitude, bool applyConfig = true)
        {
            // A lambda cannot assign the caller's out argument, so a local is captured and filled
            // inside the pool-thread call.
            int approx = 0;
            IConfiguratorPipeline result = await Task.Run(() => setAdvancedAmplitude(channel, amplitude, out approx, applyConfig));
            // Set only after the await. If the call was awaited from the UI thread, this line runs
            // back on it. If setAdvancedAmplitude throws, the await rethrows and
            // ApproximateAmplitude keeps its previous value.
            ApproximateAmplitude = approx;
            return result;
        }

        /// <summary>
        /// Keeps the error rate the board actually applied in ActualErrorRate.
        /// </summary>
        public async Task<IConfiguratorPipeline> SetErrorRateAsync(int channel, double rate, bool applyConfig = false)
        {
            double actual = 0;
            // As in setAdvancedAmplitudeAsync, the local is written on the pool thread and read
            // only once the task has finished.
            IConfiguratorPipeline result = await Task.Run(() => SetErrorRate(channel, rate, out actual, applyConfig));
            // If SetErrorRate throws, the exception propagates from the await and ActualErrorRate
            // is not touched.
            ActualErrorRate = actual;
            return result;
        }

        public Task<IConfiguratorPipeline> SetErrorPatternAsync(int channel, ErrorStruct error, bool applyConfig = false)
        {
            return Task.Run(() => SetErrorPattern(channel, error, applyConfig));
        }

        public Task<IConfiguratorPipeline> StopErrorInsertionAsync(int channel, bool applyConfig = false)
        {
            return Task.Run(() => StopErrorInsertion(channel, applyConfig));
        }

        public Task<IConfiguratorPipeline> SetNoiseLinerateAsync(double[] linerate, bool applyConfig)
        {
            // The array is passed as given, unlike setLineRateAsync, which wraps a single rate.
            return Task.Run(() => SetNoiseLinerate(linerate, applyConfig));
        }

        public Task<IConfiguratorPipeline> SetNoiseStatusAsync(bool enable, bool applyConfig)
        {
            return Task.Run(() => SetNoiseStatus(enable, applyConfig));
        }

        public Task<IConfiguratorPipeline> SetNoiseLevelAsync(int channel, int noiseLevel, bool applyConfig)
        {
            return Task.Run(() => SetNoiseLevel(channel, noiseLevel, applyConfig));
        }

        public Task<IConfiguratorPipeline> SetNoiseTxPatternAsync(int channel, PatternConfig txPattern, bool applyConfig)
        {
            return Task.Run(() => SetNoiseTxPattern(channel, txPattern, applyConfig));
        }

        /// <summary>
        /// Keeps the burst period the board actually applied in ActualNoiseBurstRate.
        /// </summary>
        public async Task<IConfiguratorPipeline> SetNoiseBurstRateAsync(int channel, double burstPeriod, bool applyConfig)
        {
            double actual = 0;
            // burstPeriod is the requested value; the value stored below is the one the board
            // applied.
            IConfiguratorPipeline result = await Task.Run(() => SetNoiseBurstRate(channel, burstPeriod, out actual, applyConfig));
            // Not updated when the board call throws.
            ActualNoiseBurstRate = actual;
            return result;
        }

        public Task<IConfiguratorPipeline> EnableNoiseAsync(int channel, bool enable, bool applyConfig)
        {
            return Task.Run(() => EnableNoise(channel, enable, applyConfig));
        }

        public Task<IConfiguratorPipeline> SetShallowLoopbackAsync(bool enable, bool applyConfig)
        {
            return Task.Run(() => SetShallowLoopback(enable, applyConfig));
        }

        /// <summary>
        /// The links go to the board as a bit mask: channel n sets bit n.
        /// </summary>
        public Task<IConfiguratorPipeline> ConfigureFECLinksAsync(List<int> channels, bool skipReset, bool applyConfig = false)
        {
            // The mask is built on the caller's thread before Task.Run, so later changes to the
            // list do not reach the board. Example: channels {0, 2, 3} give 1 + 4 + 8 = 13 (binary
            // 1101). A repeated channel sets the same bit again, and an empty list sends 0.
            ushort mask = 0;
            foreach (int ch in channels)
                mask |= (ushort)(1 << ch);
            // The ushort mask is captured by value into the lambda.
            return Task.Run(() => ConfigureFECLinks(mask, skipReset, applyConfig));
        }

        public Task<IConfiguratorPipeline> SetUserDefinedPatternAsync(int channel, UserDefinedPatternDefinition pattern, bool persistRebootNvm = true)
        {
            // As with setTXPatternAsync, the flag goes through as applyConfig and defaults to
            // true.
            return Task.Run(() => SetUserDefinedPattern(channel, pattern, persistRebootNvm));
        }

        public Task<IConfiguratorPipeline> SetUserDefinedPatternDoubleAsync(int channel, UserDefinedPatternDoubleDefinition pattern, bool persistRebootNvm = true)
        {
            return Task.Run(() => SetUserDefinedPatternDouble(channel, pattern, persistRebootNvm));
        }

        public Task<IConfiguratorPipeline> SetDSPModeAsync(int channel, DSPMODE mode, bool applyConfig)
        {
            // The wrapper is spelled SetDSPModeAsync, but the pipeline method it calls is
            // setDSPMode.
            return Task.Run(() => setDSPMode(channel, mode, applyConfig));
        }

        public Task<IConfiguratorPipeline> TXEnableAsync(int channel, bool status)
        {
            return Task.Run(() => TXEnable(channel, status));
        }

        public Task<IConfiguratorPipeline> RXEnableAsync(int channel, bool status)
        {
            return Task.Run(() => RXEnable(channel, status));
        }

        /// <summary>
        /// Selects the board clock source (the monitoring path uses the internal VCXO).
        /// </summary>
        public Task<IConfiguratorPipeline> SelectClockSourceAsync(CLOCKSOURCE source, bool applyConfig)
        {
            // Returns the same task as setClockSourceAsync, so awaiting either has the same
            // effect.
            return setClockSourceAsync(source, applyConfig);
        }

        /// <summary>
        /// Routes the jitter modulation: OFF switches phase and frequency modulation off.
        /// </summary>
        public async Task SelectModulationSourceAsync(MODSOURCE source, bool applyConfig)
        {
            // The throw happens inside an async method, so it faults the returned task rather than
            // throwing at the call; callers see it only when they await.
            if (source != MODSOURCE.OFF)
                throw new NotSupportedException("The board has no entry for modulation source " + source + ".");
            // Phase modulation is switched off before frequency modulation. If the first call
            // fails, the second is not attempted.
            await SetPhaseModulationAsync(false, 0, applyConfig);
            await SetFrequencyModulationAsync(false, 0, applyConfig);
        }

        /// <summary>
        /// Switches phase and frequency modulation together.
        /// </summary>
        public async Task EnableModulations(bool enable)
        {
            // Both modulations get 1 when enabling and 0 when disabling, and both are always
            // applied (applyConfig true).
            ushort sj = (ushort)(enable ? 1 : 0);
            await SetPhaseModulationAsync(enable, sj, true);
            await SetFrequencyModulationAsync(enable, sj, true);
        }

        /// <summary>
        /// The driver has no PM output-channel entry; the selection is refused, not faked.
        /// </summary>
        public Task SetPMOutChannelAsync(PMCHSEL channel, bool applyConfig)
        {
            // Throwing inside Task.Run makes the refusal surface as a faulted task when awaited,
            // not as an immediate exception at the call.
            return Task.Run(() =>
            {
                throw new NotSupportedException("The driver has no entry to route phase modulation to " + channel + ".");
            });
        }

        /// <summary>
        /// Mean TX optical power of the module lanes in dBm, from a fresh module reading (raw lane
        /// readings are in units of 0.1 µW).
        /// </summary>
        public async Task<double> FetchOpticalAmplitude()
        {
            // The TX and RX reads each wait for their own monitor report, so two calls in a row
            // can use different readings.
            TransceiverMonitorValues reading = await FreshTransceiverReadingAsync();
            return MeanPowerdBm(reading.txPower);
        }

        /// <summary>
        /// Mean RX optical power of the module lanes in dBm, as FetchOpticalAmplitude.
        /// </summary>
        public async Task<double> FetchOpticalReceivedAmplitude()
        {
            TransceiverMonitorValues reading = await FreshTransceiverReadingAsync();
            return MeanPowerdBm(reading.rxPower);
        }

        /// <summary>
        /// Switches the module monitor on if needed and waits for the next monitor report that
        /// carries module readings (at most three monitor periods; then the last known values).
        /// </summary>
        private async Task<TransceiverMonitorValues> FreshTransceiverReadingAsync()
        {
            // Enabling runs on a pool thread because it talks to the board. When the monitor is
            // already on, this step is skipped.
            if (!monitorBW.TransceiverMonitorEnabled)
                await Task.Run(() => monitorBW.EnableTransceiverMonitor());

            // A TaskCompletionSource turns the first matching event into an awaitable result.
            // TrySetResult is used because several reports can arrive before the handler is
            // removed, and only the first one counts.
            var reading = new TaskCompletionSource<TransceiverMonitorValues>();
            MonitorBackgroundWorker.MonitorBackgroundWorkerEventHandler onUpdate = values =>
            {
                // Reports taken while the module monitor is off carry no module values and are
                // ignored.
                if (values.transceiverMonitorEnabled)
                    reading.TrySetResult(values.transMntrValues);
            };
            monitorBW.OnMonitorUpdate += onUpdate;
            try
            {
                // The timeout is three monitor periods. If it wins, the last stored monitor values
                // are returned, so the result can be older than this call.
                Task first = await Task.WhenAny(reading.Task, Task.Delay(3 * monitorBW.MonitorPeriod));
                // Result does not block here: the task has already completed when it is the one
                // WhenAny returned.
                return first == reading.Task ? reading.Task.Result : lastMonitorValues.transMntrValues;
            }
            finally
            {
                // Unsubscribing in finally, on both the reading and the timeout path, keeps
                // handlers from piling up on the monitor worker across calls.
                monitorBW.OnMonitorUpdate -= onUpdate;
            }
        }

        /// <summary>
        /// Averages the lanes in linear power first and converts to dBm once; this is not the mean
        /// of per-lane dBm values.
        /// </summary>
        private static double MeanPowerdBm(double[] rawLanes)
        {
            // Null or no lanes give NaN, which callers must expect instead of a number.
            if (rawLanes == null || rawLanes.Length == 0)
                return double.NaN;
            // A raw unit of 0.1 µW is 0.0001 mW, hence the division by 10000. Example: lanes
            // {5000, 20000} average 12500, which is 1.25 mW, or about 0.97 dBm; a mean of 10000 is
            // 1 mW, or 0 dBm.
            double meanmW = rawLanes.Average() / 10000.0;
            // A mean of zero gives Log10(0), so the result is negative infinity.
            return 10.0 * Math.Log10(meanmW);
        }

        /// <summary>
        /// Sends the TX FFE taps the monitor read from the receivers to the transmitters
        /// (SetTXOptimization). verifyLocally checks that taps were read first; raiseEvents
        /// reports a failure to the user.
        /// </summary>
        protected async void ConfigureRxBCS(bool verifyLocally, bool raiseEvents)
        {
            // Reads the taps list the monitor worker last stored; nothing here requests a new
            // reading.
            List<short> taps = monitorBW.FFeTapsListVal;
            // Without verifyLocally, a missing or empty list still goes to the board, as an empty
            // array.
            if (verifyLocally && (taps == null || taps.Count == 0))
                return;
            try
            {
                // Only TXOptimizationException is caught here. Because the method is async void,
                // any other exception from the board call is raised on the caller's context, not
                // returned to an awaiter.
                await Task.Run(() => bertAcqMgr.SetTXOptimization((taps ?? new List<short>()).ToArray()));
            }
            catch (TXOptimizationException)
            {
                // With raiseEvents false, the failure is swallowed and nothing reports it.
                if (raiseEvents)
                    MessageBoxUserControl.Show("Failed to configure the receivers!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
        }

        /// <summary>
        /// Writes the reference-clock file for a line rate where ApplicationDataManager keeps the
        /// board's clock files: the line rate, the clock-out frequency and the reference dividers.
        /// </summary>
        public Task GenerateClockFileAsync(double linerate)
        {
            // The IP, clock-out frequency and dividers are read on the calling thread; the
            // pool-thread work below uses only these locals.
            string ip = ipString;
            // Without a clock-out delegate, NaN is used and written to the file as "NaN".
            double clockOut = getClockOutFrequency_ != null ? getClockOutFrequency_(linerate, true) : double.NaN;
            // A rate below rateThreshold selects the low-rate dividers, and a rate equal to or
            // above it selects the high-rate ones. Missing firmware options or a null divider list
            // give an empty list, so the file line ends right after "refclkdividers=".
            List<double> dividers = myFWOptions == null ? new List<double>()
                : (linerate < rateThreshold ? myFWOptions.SupportedRefClkLowRateDividers : myFWOptions.SupportedRefClkHighRateDividers) ?? new List<double>();
            return Task.Run(() =>
            {
                string path = ApplicationDataManager.GetClockFilePath(linerate, ip);
                // CreateDirectory does nothing when the folder already exists, so the first file
                // for a board creates it and later ones reuse it.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                // append false replaces any earlier file for the same rate and IP instead of
                // adding to it.
                using (StreamWriter writer = new StreamWriter(path, false))
                {
                    // The invariant culture fixes '.' as the decimal mark, whatever the machine's
                    // locale.
                    writer.WriteLine("linerate=" + linerate.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteLine("clockout=" + clockOut.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    // Dividers are joined with ';' in list order; for example {2, 4.5} are written
                    // as "refclkdividers=2;4.5".
                    writer.WriteLine("refclkdividers=" + string.Join(";", dividers.Select(d => d.ToString(System.Globalization.CultureInfo.InvariantCulture))));
                }
            });
        }

        /// <summary>
        /// TX emulation taps for a channel loss at Nyquist (dB), applied to that channel.
        /// </summary>
        public Task<int[]> GetTXEmulationTaps(double nyquistLossdB, int channel)
        {
            // Both the tap computation and its application run on the pool thread, and the task
            // completes with the computed taps.
            return Task.Run(() => ApplyEmulationTaps(bertAcqMgr.GetTXEmulationTaps(nyquistLossdB), channel));
        }

        /// <summary>
        /// TX emulation taps from an S-parameter (.s2p) file, applied to that channel.
        /// </summary>
        public Task<int[]> GetTXEmulationTaps(string s2pFilePath, int channel)
        {
            return Task.Run(() => ApplyEmulationTaps(bertAcqMgr.GetTXEmulationTaps(s2pFilePath), channel));
        }

        /// <summary>
        /// Runs on the pool thread. It calls the synchronous setAdvancedAmplitude directly, and
        /// ApproximateAmplitude is set from that thread, not after an await on the caller's
        /// context.
        /// </summary>
        private int[] ApplyEmulationTaps(int[] taps, int channel)
        {
            // The channel's current advanced amplitude is taken from the active configuration, so
            // only the taps change and the other amplitude settings are sent back as they were.
            ConfigurationSettings active = bertAcqMgr.GetActiveConfiguration();
            AdvancedAmplitude adv = active.advancedAmplitude[channel];
            // ToArray stores a new array in adv, so the array returned to the caller is not the
            // one placed in the settings.
            adv.taps = taps.ToArray();
            int approx;
            // applyConfig is true, so the emulated taps are applied as soon as they are computed.
            setAdvancedAmplitude(channel, adv, out approx, true);
            ApproximateAmplitude = approx;
            return taps;
        }

        /// <summary>
        /// These per-channel module controls go straight to bertAcqMgr, not through myPipeline, and
        /// each task completes with the bool result the manager returns.
        /// </summary>
        public Task<bool> SetTX_DataPathDeInit(int channel, bool status) => Task.Run(() => bertAcqMgr.SetTX_DataPathDeInit(channel, status));
        public Task<bool> SetTX_ForceSquelch(int channel, bool status) => Task.Run(() => bertAcqMgr.SetTX_ForceSquelch(channel, status));
        public Task<bool> SetTX_InputEqualization(int channel, int value) => Task.Run(() => bertAcqMgr.SetTX_InputEqualization(channel, value));
        public Task<bool> SetTX_OutputDisable(int channel, bool status) => Task.Run(() => bertAcqMgr.SetTX_OutputDisable(channel, status));
        public Task<bool> SetTX_PolarityFlip(int channel, bool status) => Task.Run(() => bertAcqMgr.SetTX_PolarityFlip(channel, status));
        public Task<bool> SetTX_SquelchDisable(int channel, bool status) => Task.Run(() => bertAcqMgr.SetTX_SquelchDisable(channel, status));
        public Task<bool> SetRX_OutputDisable(int channel, bool status) => Task.Run(() => bertAcqMgr.SetRX_OutputDisable(channel, status));
        public Task<bool> SetRX_PolarityFlip(int channel, bool status) => Task.Run(() => bertAcqMgr.SetRX_PolarityFlip(channel, status));
        public Task<bool> SetRX_SquelchDisable(int channel, bool status) => Task.Run(() => bertAcqMgr.SetRX_SquelchDisable(channel, status));
        /// <summary>
        /// SetRX_PreCursor and SetRX_PostCursor call the manager's SetRX_OutputPreCursor and
        /// SetRX_OutputPostCursor.
        /// </summary>
        public Task<bool> SetRX_PreCursor(int channel, int value) => Task.Run(() => bertAcqMgr.SetRX_OutputPreCursor(channel, value));
        public Task<bool> SetRX_PostCursor(int channel, int value) => Task.Run(() => bertAcqMgr.SetRX_OutputPostCursor(channel, value));
        public Task<bool> SetRX_Amplitude(int channel, RX_AMPLITUDE amplitude) => Task.Run(() => bertAcqMgr.SetRX_Amplitude(channel, amplitude));
        #endregion
    }
}
