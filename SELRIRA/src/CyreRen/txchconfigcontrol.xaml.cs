/*
 * Backs a per-channel TX settings control. It keeps the TxChannel it edits, sets itself as its own
 * DataContext so the markup binds to its properties, and hands the channel to its three settings
 * sub-controls. Enabling goes through IsChannelEnabled, which notifies bindings, updates the
 * toggle visuals through a private event and then reports to outside listeners. Tab changes map
 * the selected index either to transceiver mode or to a calibration mode on the channel. The
 * apply-to-all button only raises an event.
 */
using IXROREL.BERT2;
using SELRIRA.GUI_Elements;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA.CyreRen
{
    /// <summary>
    /// Interaction logic for TXChConfigControl.xaml
    /// </summary>
    public partial class TXChConfigControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// The channel this control edits. ChannelName, Is7Taps and IsTransEnabled dereference it
        /// without a null check, so it must be set before they are read.
        /// </summary>
        private TxChannel associatedChan_;

        public event TabItemChangeEventHandler OnTabChange;
        public event PopupUpdateEventForwarder OnPopupUpdate;
        public event Action<bool, TxChannel> OnChannelEnableChanged;
        public event OnMonitorButtonPressedEventHandler OnMonitorPressed;
        public event PropertyChangedEventHandler PropertyChanged;

        public delegate void OnMonitorButtonPressedEventHandler(object sender, TxChannel channel);
        public delegate void TabItemChangeEventHandler(object sender, TxChannel channel);

        protected void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
        /// <summary>
        /// Replacing the channel raises PropertyChanged only for AssociatedChannel. The three
        /// sub-controls keep the channel that was given to the constructor.
        /// </summary>
        public TxChannel AssociatedChannel
        {
            get
            {
                return associatedChan_;
            }
            set
            {
                associatedChan_ = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("AssociatedChannel"));
            }
        }
        public event Action<object> OnAllTxChannelsApplied;
        private const string ISCHANNELENABLED = "IsChannelEnabled";
        private bool isChannelEnabled_ = false;

        private event Action<bool> OnToggleButtonChanged;
        public bool IsChannelEnabled
        {
            get { return isChannelEnabled_; }
            // The order is: bindings are notified first, then the private toggle event updates the
            // visuals, and last OnChannelEnableChanged receives the new state with the channel.
            // Setting the same value again still raises all three.
            set { isChannelEnabled_ = value; OnPropertyChanged(ISCHANNELENABLED); if (OnToggleButtonChanged != null) OnToggleButtonChanged(value); if (OnChannelEnableChanged != null) OnChannelEnableChanged(value, associatedChan_); }
        }

        public bool EmulationEnabled
        {
            get { return AdvancedTXChSettings.EmulationTB.ToggleButtonIsChecked; }
            set { AdvancedTXChSettings.EmulationTB.ToggleButtonIsChecked = value; }
        }
        public bool FECModeDisabled
        {
            // True when there is no channel, when FEC is disabled, or when the FEC mode's numeric
            // value is from 20 up to 39. For example, 25 gives true and 40 gives false.
            get { return (associatedChan_ == null) || (associatedChan_.FECDisabled || (((int)associatedChan_.FECMode >= 20) & ((int)associatedChan_.FECMode < 40))) ; }
        }

        public string ChannelName
        {
            get { return associatedChan_.ChannelName; }
            set { associatedChan_.ChannelName = value; }
        }

        public bool Is7Taps
        {
            get { return associatedChan_.TapsMode == TAPSMODE.USE_7TAPS; }
        }

        public bool Is3Taps
        {
            // Any taps mode other than USE_7TAPS counts as 3 taps.
            get { return !Is7Taps; }
        }

        public bool IsTransEnabled
        {
            get { return associatedChan_.IsTransSupported; }
        }

        public TXChConfigControl(TxChannel channel)
        {
            this.InitializeComponent();
            // This must be assigned before DataContext and SelectedIndex are set. The Transceiver
            // tab's binding reads IsTransEnabled when the DataContext is set, and changing the
            // selection raises SelectionChanged; both dereference associatedChan_.
            associatedChan_ = channel;
            this.DataContext = this;
            // Shows RX instead of TX only when the board's device ID is 0x11CB.
            lbl_lightMode.Content = (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 0x11CB) ? "RX" : "TX";
            TXChannelSettings.SelectedIndex = (int)channel.CalMode;
            this.OptimalTXChSettings.Channel = channel;
            this.AdvancedTXChSettings.Channel = channel;
            this.TransceiverTXSettings.Channel = channel;

            // Note, AdvancedTXChSettings.advancedErrorInsertion.IsNRZ is suppossed to set 
            // IsNRZ properties in ArdvancedErrorInsertion control. GUI shouldn't go this low
            // but it is necessary to save time for now. 
            this.AdvancedTXChSettings.advancedErrorInsertion.IsNRZ = (channel.ChannelMode != IXROREL.BERT2.SIGMODULATION.PAM4);

            // The field's false default does not raise this event, so the handler runs only on
            // later IsChannelEnabled assignments.
            this.OnToggleButtonChanged += OnToggleButtonChanged_handler;
            this.TransceiverTXSettings.OnMonitorButtonPressed += TransceiverTXSettings_OnMonitorButtonPressed;
        }

        private void TransceiverTXSettings_OnMonitorButtonPressed(object sender)
        {
            if (OnMonitorPressed != null)
                OnMonitorPressed(sender, associatedChan_);
        }
        
        /// <summary>
        /// Index 2 sets transceiver mode and raises OnTabChange every time. Any other non-negative
        /// index clears transceiver mode, but raises OnTabChange only when the calibration mode
        /// actually changes. An index of -1 does nothing.
        /// </summary>
        private void TXChannelSettings_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var tabControl = sender as TabControl;
            if ((tabControl != null) && (tabControl.SelectedIndex == 2)) // Transceiver mode enabled
            {
                associatedChan_.isTransceiverMode = true;
                if (OnTabChange != null) OnTabChange(sender, associatedChan_);
            }

            if ((tabControl != null) && (tabControl.SelectedIndex != -1) && (tabControl.SelectedIndex != 2)) // Optimal, Advanced or Cal-Null
            {
                associatedChan_.isTransceiverMode = false;

                // The tab index is cast straight to TXCALMODE, so tab order and enum values must
                // line up. The constructor relies on the reverse cast.
                TxChannel.TXCALMODE analyseMode = (TxChannel.TXCALMODE)tabControl.SelectedIndex;
                if (associatedChan_.CalMode != analyseMode)
                {
                    associatedChan_.CalMode = analyseMode;
                    if (OnTabChange != null) OnTabChange(sender, associatedChan_);
                }
            }
        }

        private void OnToggleButtonChanged_handler(bool state)
        {
            string img = state ? @"\Images\ToggleIconOn.png" : @"\Images\ToggleIconOff.png";
            EnableTX.ImageSource = img;
            this.TXChannelSettings.IsEnabled = state;
            EnableTX.OnOffLabel.Content = state ? "ON" : "OFF";
        }

        private void applyToAllBTN_Click(object sender, RoutedEventArgs e)
        {
            // This only raises the event, passing this control as the argument. Any applying is
            // left to whichever listener handles it.
            if (OnAllTxChannelsApplied != null)
                OnAllTxChannelsApplied(this);
        }


    }
}
