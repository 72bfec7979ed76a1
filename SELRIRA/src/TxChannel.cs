/*
 * Holds the settings of one transmit channel on top of BaseChannel and decides which amplitude
 * labels are shown. Most properties store a value and raise a property-change notification under a
 * matching name constant. TapsMode and CalMode raise no notification; instead they re-run
 * RefreshAmplitudeDisplay, TapsMode directly and CalMode through a private event wired in the
 * constructor. That method reads the taps mode, calibration mode, CalibrationIsValid and
 * CondensedChannel to set the visibility of three labels. Changing CalibrationIsValid or the
 * layout alone changes nothing on screen until one of those setters runs or the method is called.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using IXROREL.BERT2;
using System.ComponentModel;

namespace SELRIRA
{
    public class TxChannel : BaseChannel, INotifyPropertyChanged
    {
        /// <summary>
        /// Name passed to OnPropertyChanged; like every constant here, it has to equal the property
        /// name for bindings to update.
        /// </summary>
        private const string MAINTAP = "MainTap";
        private int mainTap_ = 0;
        public int MainTap
        {
            get { return mainTap_; }
            set
            {
                mainTap_ = value;
                this.OnPropertyChanged(TxChannel.MAINTAP);
            }
        }

        private const string PREEMPHASIS = "PreEmphasis";
        private int preEmphasis_ = 0;
        public int PreEmphasis
        {
            get { return preEmphasis_; }
            set
            {
                preEmphasis_ = value;
                this.OnPropertyChanged(TxChannel.PREEMPHASIS);
            }
        }

        private const string POSTEMPHASIS = "PostEmphasis";
        private int postEmphasis_ = 0;
        public int PostEmphasis
        {
            get { return postEmphasis_; }
            set
            {
                postEmphasis_ = value;
                this.OnPropertyChanged(TxChannel.POSTEMPHASIS);
            }
        }

        private const string INNEREYE = "InnerEye";
        private int innerEye_ = 0;
        public int InnerEye
        {
            get { return innerEye_; }
            set
            {
                innerEye_ = value;
                this.OnPropertyChanged(TxChannel.INNEREYE);
            }
        }

        private const string OUTEREYE = "OuterEye";
        private int outerEye_ = 0;
        public int OuterEye
        {
            get { return outerEye_; }
            set
            {
                outerEye_ = value;
                this.OnPropertyChanged(TxChannel.OUTEREYE);
            }
        }

        private const string CHANNELAMP = "ChannelAmplitude";
        private int chAmplitude_ = 0;
        public int ChannelAmplitude
        {
            get { return chAmplitude_; }
            set
            {
                chAmplitude_ = value;
                this.OnPropertyChanged(TxChannel.CHANNELAMP);
            }
        }

        private const string TAPS = "Taps";
        /// <summary>
        /// The setter keeps the caller's array itself, so writing into its elements later raises no
        /// notification; only assigning a new array does.
        /// </summary>
        private int[] _taps;
        public int[] Taps
        {
            get { return this._taps; }
            set
            {
                this._taps = value;
                this.OnPropertyChanged(TxChannel.TAPS);
            }
        }

        /// <summary>
        /// OPTIMAL is the zero value, so a new channel starts in OPTIMAL mode, because the
        /// constructor never sets calMode_.
        /// </summary>
        public enum TXCALMODE
        {
            OPTIMAL,
            ADVANCED
        };

        /// <summary>
        /// Bindings to TapsMode are not told of changes, since this setter only refreshes the
        /// labels, using whatever calibration mode is current.
        /// </summary>
        private IXROREL.BERT2.TAPSMODE _tapsMode;
        public IXROREL.BERT2.TAPSMODE TapsMode
        {
            get { return this._tapsMode; }
            set
            {
                this._tapsMode = value;
                this.RefreshAmplitudeDisplay();
            }
        }

        /// <summary>
        /// Private, so only this class can subscribe; the constructor adds the single handler,
        /// which just refreshes the amplitude display.
        /// </summary>
        private delegate void CalModeChangeHandler(TXCALMODE mode);
        private event CalModeChangeHandler OnCalModeChange;

        private TXCALMODE calMode_;
        public TXCALMODE CalMode
        {
            get { return calMode_;}
            // The null-conditional call skips the invoke when no handler is attached.
            set { calMode_ = value; OnCalModeChange?.Invoke(calMode_);}
        }

        private bool _isOptimizationReset = false;
        public bool IsOptimizationReset
        { 
            get { return _isOptimizationReset; }
            set { _isOptimizationReset = value; }
        }
        
        /// <summary>
        /// RefreshAmplitudeDisplay reads this in OPTIMAL mode to hide the approximation label; it
        /// starts false.
        /// </summary>
        public bool CalibrationIsValid { get; set; }
        public IXROREL.BERT2.AmpRange AmplitudeRange { get; set; }

        private bool _notInitialized = true;
        public bool NotInitialized
        {
            get { return this._notInitialized; } 
            set { this._notInitialized = value; }
        }

        /// <summary>
        /// chIndex goes to BaseChannel along with the TXCHANNEL type.
        /// </summary>
        public TxChannel(int chIndex)
            : base(CHANNELTYPE.TXCHANNEL, chIndex)
        {
            // Assigns a fresh dictionary with all four features disabled.
            this.features = new Dictionary<CHANNELFEATURE, bool>()
            {
                    {CHANNELFEATURE.ERRORINSERTION,false},
                    {CHANNELFEATURE.EMULATION,false},
                    {CHANNELFEATURE.OPTIMIZATION,false},
                    {CHANNELFEATURE.NOISEINJECTION,false},
            };

            // Wired here so that every later CalMode assignment refreshes the labels.
            this.OnCalModeChange += TxChannel_OnCalModeChange;
            this.CalibrationIsValid = false;
            // Default amplitude range is 0 to 1000 with no calibration mode, and it stays until a
            // caller assigns another.
            this.AmplitudeRange = new IXROREL.BERT2.AmpRange() { min = 0, max = 1000, calMode = IXROREL.BERT2.CALIBRATION_MODES.NONE };
        }

        
        /// <summary>
        /// Only ADAPTIVE, FIXED_ADAPTIVE and FIXED are handled; any other taps mode leaves the
        /// labels as they were. The labels carry WPF visibility, so this belongs on the thread that
        /// owns them.
        /// </summary>
        public void RefreshAmplitudeDisplay()
        {
            switch (this._tapsMode)
            {
                case IXROREL.BERT2.TAPSMODE.ADAPTIVE:
                case IXROREL.BERT2.TAPSMODE.FIXED_ADAPTIVE:
                    {
                        switch (this.calMode_)
                        {
                            case TxChannel.TXCALMODE.OPTIMAL:
                                {
                                    this.lbl_amplitude.Visibility = System.Windows.Visibility.Visible;
                                    this.lbl_amplitudeUnit.Visibility = System.Windows.Visibility.Visible;

                                    // Example: with ADAPTIVE, OPTIMAL, CalibrationIsValid false
                                    // and a layout that is not CONDENSED, the approximation label
                                    // shows; a valid calibration or a condensed layout collapses
                                    // it.
                                    this.lbl_approx.Visibility = this.CalibrationIsValid ||
                                                                this.CondensedChannel == CHANNELTYPELAYOUT.CONDENSED ?
                                                                System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
                                    break;
                                }
                            case TxChannel.TXCALMODE.ADVANCED:
                                {
                                    this.lbl_amplitude.Visibility = System.Windows.Visibility.Visible;
                                    this.lbl_amplitudeUnit.Visibility = System.Windows.Visibility.Visible;
                                    // In ADVANCED mode calibration validity is ignored, and only
                                    // the condensed layout hides the approximation label.
                                    this.lbl_approx.Visibility = this.CondensedChannel == CHANNELTYPELAYOUT.CONDENSED ?
                                                                System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
                                    break;
                                }
                        }
                        break;
                    }
                case IXROREL.BERT2.TAPSMODE.FIXED:
                    {
                        // Hidden, not Collapsed, so the three labels keep their layout space while
                        // invisible under fixed taps.
                        this.lbl_amplitude.Visibility = System.Windows.Visibility.Hidden;
                        this.lbl_amplitudeUnit.Visibility = System.Windows.Visibility.Hidden;
                        this.lbl_approx.Visibility = System.Windows.Visibility.Hidden;
                        break;
                    }
            }
        }

        private void TxChannel_OnCalModeChange(TXCALMODE mode)
        {
            this.RefreshAmplitudeDisplay();
        }

        /// <summary>
        /// These switches each default to false and, like the numeric settings, notify on every
        /// assignment even when the value is the same.
        /// </summary>
        private const string OUTPUTDISABLE = "OutputDisable";
        private bool outputDisable_ = false;
        public bool OutputDisable
        {
            get { return outputDisable_; }
            set
            {
                outputDisable_ = value;
                this.OnPropertyChanged(TxChannel.OUTPUTDISABLE);
            }
        }

        private const string POLARITYFLIP = "PolarityFlip";
        private bool polarityFlip_ = false;
        public bool PolarityFlip
        {
            get { return polarityFlip_; }
            set
            {
                polarityFlip_ = value;
                this.OnPropertyChanged(TxChannel.POLARITYFLIP);
            }
        }

        private const string SQUELCHDISABLE = "SquelchDisable";
        private bool squelchDisable_ = false;
        public bool SquelchDisable
        {
            get { return squelchDisable_; }
            set
            {
                squelchDisable_ = value;
                this.OnPropertyChanged(TxChannel.SQUELCHDISABLE);
            }
        }

        private const string FORCESQUELCH = "ForceSquelch";
        private bool forceSquelch_ = false;
        public bool ForceSquelch
        {
            get { return forceSquelch_; }
            set
            {
                forceSquelch_ = value;
                this.OnPropertyChanged(TxChannel.FORCESQUELCH);
            }
        }

        private const string DATAPATHDEINIT = "DataPathDeInit";
        private bool dataPathDeinit_ = false;
        public bool DataPathDeInit
        {
            get { return dataPathDeinit_; }
            set
            {
                dataPathDeinit_ = value;
                this.OnPropertyChanged(TxChannel.DATAPATHDEINIT);
            }
        }

        private const string INPUTEQUALIATION = "InputEqualization";
        private int inputEqualization_ = 0;
        public int InputEqualization
        {
            get { return inputEqualization_; }
            set
            {
                inputEqualization_ = value;
                this.OnPropertyChanged(TxChannel.INPUTEQUALIATION);
            }
        }
    }
}
