/*
 * Holds part of the board control's logic: two measurement-row types, a set of shared static
 * flags, and pass-through methods for CDR, CTLE, phase-modulation and frequency-modulation
 * settings. Each synchronous setter hands its arguments to myPipeline and returns the
 * IConfiguratorPipeline that call gives back, so settings can be chained. Each Async twin runs the
 * synchronous setter on a thread-pool thread through Task.Run and awaits it. The phase- and
 * frequency-modulation enable methods also record their state in isPMenabled or isFMenabled. The
 * apply-to-all-channels calls go to bertAcqMgr instead of the pipeline.
 */
using SELRIRA.DataManagerNet;
using SELRIRA.GUI_Elements;
using SELRIRA.GUI_Elements.AdapterLayout;
using SELRIRA.GUI_Elements.BoardModel;
using SELRIRA.GUI_Elements.Interfaces;
using SELRIRA.GUI_Elements.MeasurementLayout;
using SELRIRA.GUI_Elements.TransceiverControls;
using IXROREL.BERT2;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Color = System.Windows.Media.Color;
using Path = System.IO.Path;

namespace SELRIRA
{
    public partial class BaseBoardGUI : UserControl, IConfiguratorPipeline, IPopUpContainer, IMeasurementDisplay, IConnectionLost
    {
        /// <summary>
        /// Row of a JTOL result: each setter writes the backing field and also mirrors the value
        /// into a fixed slot of allMeasurment. The slots follow time(0), UI frequency(1), FM
        /// frequency(2), BER(3), which is not the order the properties are declared in; for
        /// example, setting BERValue to 1e-12 stores it in allMeasurment[3].
        /// </summary>
        public class AllJTOLTable
        {
            private double timeValue;
            public double TimeValue
            {
                get { return timeValue; }
                set
                {
                    timeValue = value;
                    allMeasurment[0] = value;
                }
            }

            private double bERValue;
            public double BERValue
            {
                get { return bERValue; }
                set
                {
                    bERValue = value;
                    allMeasurment[3] = value;
                }
            }

            private double uIFrequency;
            public double UIFrequency
            {
                get { return uIFrequency; }
                set
                {
                    uIFrequency = value;
                    allMeasurment[1] = value;
                }
            }

            private double fMFrequency;
            public double FMFrequency
            {
                get { return fMFrequency; }
                set
                {
                    fMFrequency = value;
                    allMeasurment[2] = value;
                }
            }
            /// <summary>
            /// Built from a four-element double array so indexes 0 to 3 exist and read 0.0 before
            /// any setter runs. The field is public, so a caller can replace it; a shorter list
            /// would make the setters throw ArgumentOutOfRangeException.
            /// </summary>
            public List<double> allMeasurment = new List<double>(new double[4]);
        }

        /// <summary>
        /// Row of an ITOL result, mirrored the same way as the JTOL row: time in slot 0, BER in
        /// slot 1 and noise in slot 2.
        /// </summary>
        public class AllITOLTable
        {
            private double timeValue;
            public double TimeValue
            {
                get { return timeValue; }
                set
                {
                    timeValue = value;
                    allMeasurment[0] = value;
                }
            }

            private double bERValue;
            public double BERValue
            {
                get { return bERValue; }
                set
                {
                    bERValue = value;
                    allMeasurment[1] = value;
                }
            }

            private double noise;
            public double Noise
            {
                get { return noise; }
                set
                {
                    noise = value;
                    allMeasurment[2] = value;
                }
            }
            /// <summary>
            /// PM bit rate the point was taken at; it has no slot in allMeasurment.
            /// </summary>
            public double UIFrequency { get; set; }

            /// <summary>
            /// Three slots, so indexes 0 to 2 are valid and start at 0.0; writing to another index
            /// through the setters would throw.
            /// </summary>
            public List<double> allMeasurment = new List<double>(new double[3]);
        }

        /// <summary>
        /// Static fields from here on are shared by every BaseBoardGUI instance, not held per
        /// board.
        /// </summary>
        public static bool _isHighVChecked = false;

        public static object _object = new object();
        public static UC_Configuration config = null;

        public static AcquisitionManager _acquisitionManager = null;
        private static bool _finished = true;

        public static ChannelLockLoggerUC ChannelLockPopUp = new ChannelLockLoggerUC();

        protected delegate double FrequencyGetter(double linerate, bool silab = false);
        protected delegate string ChannelNameGetter(int index, CHANNELTYPE chan);

        /// <summary>
        /// Returns whatever pipeline myPipeline hands back, so the caller can chain further
        /// settings on it.
        /// </summary>
        public IConfiguratorPipeline SetCDRsource(int option)
        {
            return myPipeline.SetCDRsource(option);
        }

        public IConfiguratorPipeline SetCDRDivider(int divider)
        {
            return myPipeline.SetCDRDivider(divider);
        }

        public IConfiguratorPipeline setCTLE(int channel, int CTLE, bool applyConfig = false)
        {
            return myPipeline.setCTLE(channel, CTLE, applyConfig);
        }

        /// <summary>
        /// Task.Run moves the blocking pipeline call off the calling thread; an exception thrown by
        /// setCTLE surfaces when the returned task is awaited. Every Async method in this file
        /// follows this pattern.
        /// </summary>
        public async Task<IConfiguratorPipeline> setCTLEAsync(int channel, int CTLE, bool applyConfig = false)
        {
            return await Task.Run(() =>
            {
                return setCTLE(channel, CTLE, applyConfig);
            });
        }

        /// <summary>
        /// Maps the board's adapter enum to a display name. Any value not listed in the switch
        /// leaves the result as a single space. Each call also raises a change notification for
        /// IsModeSellVisible, even if the adapter type has not changed.
        /// </summary>
        public string getAdapterType()
        {
            string adapter = " ";
            switch (myBoardInfo.adapterType)
            {
                case ADAPTERTYPEVALUES.ATV_QSFPDD:
                    adapter = "QSFP-DD";
                    break;
                case ADAPTERTYPEVALUES.ATV_OSFP:
                    adapter = "OSFP";
                    break;
                case ADAPTERTYPEVALUES.ATV_QSFP:
                    adapter = "QSFP";
                    break;
                case ADAPTERTYPEVALUES.ATV_SFPDD:
                    adapter = "SFP-DD";
                    break;
                case ADAPTERTYPEVALUES.ATV_SFP:
                    adapter = "SFP";
                    break;
                case ADAPTERTYPEVALUES.ATV_CFP2:
                    adapter = "CFP2";
                    break;
            }

            NotifyPropertyChanged("IsModeSellVisible");

            return adapter;
        }

        /// <summary>
        /// The flag is written before the pipeline call, so isPMenabled reflects the request even
        /// if the pipeline call then throws.
        /// </summary>
        public IConfiguratorPipeline SetPhaseModulation(bool enable, ushort SJenabled, bool applyConfig = false)
        {
            isPMenabled = enable;
            return myPipeline.SetPhaseModulation(enable, SJenabled, applyConfig);
        }

        /// <summary>
        /// Because the synchronous method runs inside Task.Run, isPMenabled is written from a
        /// thread-pool thread, not the caller's thread.
        /// </summary>
        public async Task<IConfiguratorPipeline> SetPhaseModulationAsync(bool enable, ushort SJenabled, bool applyConfig = false)
        {
            return await Task.Run(() =>
            {
                return SetPhaseModulation(enable, SJenabled, applyConfig);
            });
        }

        public IConfiguratorPipeline SetPhaseModulationAmplitude(ushort amplitude, bool applyConfig = false)
        {
            return myPipeline.SetPhaseModulationAmplitude(amplitude, applyConfig);
        }

        /// <summary>
        /// The misspelled parameter name is only local; the value is passed on unchanged as the
        /// amplitude.
        /// </summary>
        public async Task<IConfiguratorPipeline> SetPhaseModulationAmplitudeAsync(ushort amplitde, bool applyConfig = false)
        {
            return await Task.Run(() =>
            {
                return SetPhaseModulationAmplitude(amplitde, applyConfig);
            });
        }

        public IConfiguratorPipeline SetPhaseModulationFrequency(ulong frequency, bool applyConfig = false)
        {
            return myPipeline.SetPhaseModulationFrequency(frequency, applyConfig);
        }

        public async Task<IConfiguratorPipeline> SetPhaseModulationFrequencyAsync(ulong frequency, bool applyConfig = false)
        {
            return await Task.Run(() =>
            {
                return SetPhaseModulationFrequency(frequency, applyConfig);
            });
        }

        public IConfiguratorPipeline SetPhaseModulationRJ(bool enable, bool applyConfig = false)
        {
            return myPipeline.SetPhaseModulationRJ(enable, applyConfig);
        }

        public async Task<IConfiguratorPipeline> SetPhaseModulationRJAsync(bool enable, bool applyConfig = false)
        {
            return await Task.Run(() =>
            {
                return SetPhaseModulationRJ(enable, applyConfig);
            });
        }

        public IConfiguratorPipeline SetPhaseModulationRJAmplitude(ushort amplitude, bool applyConfig = false)
        {
            return myPipeline.SetPhaseModulationRJAmplitude(amplitude, applyConfig);
        }

        public async Task<IConfiguratorPipeline> SetPhaseModulationRJAmplitudeAsync(ushort amplitude, bool applyConfig = false)
        {
            return await Task.Run(() =>
            {
                return SetPhaseModulationRJAmplitude(amplitude, applyConfig);
            });
        }

        public IConfiguratorPipeline SetPhaseModulationShift(ushort shift, bool applyConfig = false)
        {
            return myPipeline.SetPhaseModulationShift(shift, applyConfig);
        }

        public async Task<IConfiguratorPipeline> SetPhaseModulationShiftAsync(ushort shift, bool applyConfig = false)
        {
            return await Task.Run(() =>
            {
                return SetPhaseModulationShift(shift, applyConfig);
            });
        }

        public IConfiguratorPipeline SetPhaseModulationPRBSAmplitude(ushort prbsAmp, bool applyConfig = false)
        {
            return myPipeline.SetPhaseModulationPRBSAmplitude(prbsAmp, applyConfig);
        }

        public async Task<IConfiguratorPipeline> SetPhaseModulationPRBSAmplitudeAsync(ushort prbsAmp, bool applyConfig = false)
        {
            return await Task.Run(() =>
            {
                return SetPhaseModulationPRBSAmplitude(prbsAmp, applyConfig);
            });
        }

        public IConfiguratorPipeline SetPhaseModulationDataSwing(ushort swing, bool applyConfig = false)
        {
            return myPipeline.SetPhaseModulationDataSwing(swing, applyConfig);
        }

        public async Task<IConfiguratorPipeline> SetPhaseModulationDataSwingAsync(ushort swing, bool applyConfig = false)
        {
            return await Task.Run(() =>
            {
                return SetPhaseModulationDataSwing(swing, applyConfig);
            });
        }

        public IConfiguratorPipeline SetPhaseModulationDataPattern(ushort pattern, bool applyConfig = false)
        {
            return myPipeline.SetPhaseModulationDataPattern(pattern, applyConfig);
        }

        public async Task<IConfiguratorPipeline> SetPhaseModulationDataPatternAsync(ushort pattern, bool applyConfig = false)
        {
            return await Task.Run(() =>
            {
                return SetPhaseModulationDataPattern(pattern, applyConfig);
            });
        }

        /// <summary>
        /// Wraps SetFrequencyModulation, which is defined further down in the Timing Manual
        /// settings region, so it also updates isFMenabled.
        /// </summary>
        public async Task<IConfiguratorPipeline> SetFrequencyModulationAsync(bool enable, ushort SJenabled, bool applyConfig = false)
        {
            return await Task.Run(() =>
            {
                return SetFrequencyModulation(enable, SJenabled, applyConfig);
            });
        }

        public IConfiguratorPipeline SetFrequencyModulationAmplitude(ushort amplitude, bool applyConfig = false)
        {
            return myPipeline.SetFrequencyModulationAmplitude(amplitude, applyConfig);
        }

        public async Task<IConfiguratorPipeline> SetFrequencyModulationAmplitudeAsync(ushort amplitude, bool applyConfig = false)
        {
            return await Task.Run(() =>
            {
                return SetFrequencyModulationAmplitude(amplitude, applyConfig);
            });
        }

        public IConfiguratorPipeline SetFrequencyModulationFrequency(ulong frequency, bool applyConfig = false)
        {
            return myPipeline.SetFrequencyModulationFrequency(frequency, applyConfig);
        }

        public async Task<IConfiguratorPipeline> SetFrequencyModulationFrequencyAsync(ulong frequency, bool applyConfig = false)
        {
            return await Task.Run(() =>
            {
                return SetFrequencyModulationFrequency(frequency, applyConfig);
            });
        }

        public IConfiguratorPipeline SetFrequencyModulationRJ(bool enable, bool applyConfig = false)
        {
            return myPipeline.SetFrequencyModulationRJ(enable, applyConfig);
        }

        public async Task<IConfiguratorPipeline> SetFrequencyModulationRJAsync(bool enable, bool applyConfig = false)
        {
            return await Task.Run(() =>
            {
                return SetFrequencyModulationRJ(enable, applyConfig);
            });
        }

        public IConfiguratorPipeline SetFrequencyModulationRJAmplitude(ushort amplitude, bool applyConfig = false)
        {
            return myPipeline.SetFrequencyModulationRJAmplitude(amplitude, applyConfig);
        }

        public async Task<IConfiguratorPipeline> SetFrequencyModulationRJAmplitudeAsync(ushort amplitude, bool applyConfig = false)
        {
            return await Task.Run(() =>
            {
                return SetFrequencyModulationRJAmplitude(amplitude, applyConfig);
            });
        }

        public IConfiguratorPipeline SetFrequencyModulationShift(ushort shift, bool applyConfig = false)
        {
            return myPipeline.SetFrequencyModulationShift(shift, applyConfig);
        }

        public async Task<IConfiguratorPipeline> SetFrequencyModulationShiftAsync(ushort shift, bool applyConfig = false)
        {
            return await Task.Run(() =>
            {
                return SetFrequencyModulationShift(shift, applyConfig);
            });
        }

        /// <summary>
        /// Bypasses myPipeline and returns the acquisition manager's own result object.
        /// High-voltage settings are applied unless the caller passes false.
        /// </summary>
        public async Task<ConfigurationSettingForAllTX> ApplyToAllTxChannelsAsync(ConfigurationSettingForAllTX txParams, bool applyHighVoltageSettings = true)
        {
            return await Task.Run(() =>
            {
                return bertAcqMgr.ApplyToAllTxChannels(txParams, applyHighVoltageSettings);
            });
        }

        /// <summary>
        /// Unlike the Tx variant, the flag here defaults to false, so callers must pass true to
        /// have the configuration applied.
        /// </summary>
        public async Task<ConfigurationSettingForAllRX> ApplyToAllRxChannelsAsync(ConfigurationSettingForAllRX rxParams, bool applyConfig = false)
        {
            return await Task.Run(() =>
            {
                return bertAcqMgr.ApplyToAllRxChannels(rxParams, applyConfig);
            });
        }

        /// <summary>
        /// The pipeline writes the read states back through the ref parameters. Ref parameters
        /// cannot be captured in a lambda, so this method cannot be wrapped in Task.Run the way the
        /// setters are.
        /// </summary>
        public IConfiguratorPipeline ReadLPModeandResetL(ref bool LPMode, ref bool ResetL, bool ApplyConfig)
        {
            return myPipeline.ReadLPModeandResetL(ref LPMode, ref ResetL, ApplyConfig);
        }

        /// <summary>
        /// Same as ReadLPModeandResetL, with the ModSel line also returned through a third ref
        /// parameter.
        /// </summary>
        public IConfiguratorPipeline ReadLPModeandResetandModSelLQDD(ref bool LPMode, ref bool ResetL, ref bool ModeSel, bool ApplyConfig)
        {
            return myPipeline.ReadLPModeandResetandModSelLQDD(ref LPMode, ref ResetL, ref ModeSel, ApplyConfig);
        }

        public static bool BERIsRunning = false;
        public static bool isSpica = false;

        #region Timing Manual settings
        /// <summary>
        /// Sets isFMenabled before forwarding, so the flag changes even if the pipeline call fails.
        /// </summary>
        public IConfiguratorPipeline SetFrequencyModulation(bool enable, ushort SJenabled, bool applyConfig = false)
        {
            isFMenabled = enable;
            return myPipeline.SetFrequencyModulation(enable, SJenabled, applyConfig);
        }
        #endregion

        #region MeasurementTabManager

        public static bool IsCancelled = false;

        #endregion

        /// <summary>
        /// Only requests cancellation of monitorBW; whether and when its work actually stops is up
        /// to monitorBW.
        /// </summary>
        private void pd()
        {
            monitorBW.CancelAsync();
        }

        /// <summary>
        /// Sixteen entries, all false at start and shared by every instance; an index of 16 or more
        /// throws IndexOutOfRangeException.
        /// </summary>
        public static bool[] isCheckedTxChannel = new bool[16];

        #region ON_OFF
        private static bool isInitialized = false;
        #endregion
    }
}
