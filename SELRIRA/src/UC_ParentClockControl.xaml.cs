/*
 * Combines an input-clock child and an output-clock child with two popups into one control.
 * Clicking a child asks the host, through OnPopupDisplay with a size and a margin, to show the
 * matching popup. Events from the popups are relayed outward unchanged through this control's own
 * events, so the host subscribes only here. Compact state set here is pushed to both children and
 * also sets this control's height. Output-clock settings are stored on the output popup or on the
 * output child. UpdateClockInDividers writes the input popup's supported-frequency text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SELRIRA.GUI_Elements;
using IXROREL.BERT2;
using SELRIRA.GUI_Elements.BoardView.Popups;

namespace SELRIRA
{
    /// <summary>
    /// Interaction logic for ClockControl.xaml
    /// </summary>
    public partial class UC_ParentClockControl : UserControl, IPopUpContainer
    {
        protected event System.Action<bool> OnCompactPropertyChanged;
        bool isCompact_;
        public bool IsCompact
        {
            get => isCompact_;
            set
            {
                isCompact_ = value;
                OnCompactPropertyChanged?.Invoke(value);
            }
        }

        /// <summary>
        /// The enabled flags live on the child controls, so setting them here raises the children's
        /// change notifications.
        /// </summary>
        public bool OutputClockEnabled
        {
            get => clkCtrl_Out.IsEnableClk;
            set => clkCtrl_Out.IsEnableClk = value;
        }
        public bool InputClockEnabled
        {
            get => clkCtrl_In.IsEnableClk;
            set => clkCtrl_In.IsEnableClk = value;
        }
        public event ClockInChangeEventHandler OnClockInChanged;
        public event ClockInIs100MHzChangeEventHandler OnClockInIs100MHzChanged;
        public event SetFrequencyValueHandler OnFrequencyValueChanged;
        public event SetClockOutModeHandler OnClockOutChange;
        public event PopupDisplayEventForwarder OnPopupDisplay;
        public event PopupCloseEventForwarder OnPopupClosed;
        public event PopupUpdateEventForwarder OnPopupUpdate;
        /// <summary>
        /// Both popups are created once with the control and reused for every display, so their
        /// state persists between openings.
        /// </summary>
        public ClockInSelectionPopup clkInPopup = new ClockInSelectionPopup();
        public ClockOutSettingsPopup clkOutPopup = new ClockOutSettingsPopup();
        /// <summary>
        /// This field is shared by the input-popup handlers: the click handler fills all three
        /// values, and ResizeClkInPopup later overwrites only the width and height, keeping the
        /// margin.
        /// </summary>
        PopupProperties properties;

        public UC_ParentClockControl()
        {
            
            InitializeComponent();
            clkCtrl_In.OnClickEvent += ClkCtrl_In_OnClickEvent;
            // Only the output clock reacts to right-click, where it copies its frequency.
            clkCtrl_In.IsRightClickEnabled = false;
            clkCtrl_Out.OnClickEvent += ClkCtrl_Out_OnClickEvent;
            clkCtrl_Out.IsRightClickEnabled = true;
            clkCtrl_Out.OnRightClick += ClkCtrl_Out_OnRightClick;
            clkInPopup.OnClockInChanged += ClkInPopup_OnClockInChanged;
            clkInPopup.OnClockInIs100MHzChanged += ClkinPopup_OnClockInIs100MHzChanged;
            clkInPopup.OnPopupUpdate += ClkInPopup_OnPopupUpdate;
            clkInPopup.OnFrequencyValueEntered += ClkInPopup_OnFrequencyValueEntered;
            clkOutPopup.OnClockOutChange += ClkOutPopup_OnClockOutChange;

            OnCompactPropertyChanged += ParentClockControlSizeUpdate;
        }

        void ParentClockControlSizeUpdate(bool isCompact)
        {
            clkCtrl_In.IsCompact = isCompact;
            clkCtrl_Out.IsCompact = IsCompact;
            if (isCompact)
                Height = 120;
            else
                Height = 170;
        }

        // Copies the clock-out frequency to the clipboard
        private void ClkCtrl_Out_OnRightClick(UC_ClockControl sender)
        {
            // ToString uses the current culture, and the message formats the same double again.
            System.Windows.Clipboard.SetText(sender.ClkFreq.ToString());
            GUI_Elements.MessageBoxUserControl.Show(String.Format("Clock-out frequency ({0} MHz) copied to clipboard.", sender.ClkFreq), "ThunderBERT", GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
        }

        private void ClkCtrl_In_OnClickEvent()
        {
            properties.height = 100;
            properties.width = 112;
            properties.margin = new Thickness(572, 62, -113, 0);
            // The popup is first sent at 112 by 100 and then sent again through ResizeClkInPopup,
            // so the host receives OnPopupDisplay twice per click.
            OnPopupDisplay?.Invoke(clkInPopup, properties);
            ResizeClkInPopup(clkInPopup.IsExternalSource ? IXROREL.BERT2.CLOCKSOURCE.INTERNAL : IXROREL.BERT2.CLOCKSOURCE.EXTERNAL);
        }

        private void ResizeClkInPopup(IXROREL.BERT2.CLOCKSOURCE source)
        {
            // The internal source gets a larger popup, 130 by 150, and any other source gets 112
            // by 100.
            properties.width = source == IXROREL.BERT2.CLOCKSOURCE.INTERNAL ? 130 : 112;
            properties.height = source == IXROREL.BERT2.CLOCKSOURCE.INTERNAL ? 150 : 100;
            OnPopupDisplay?.Invoke(clkInPopup, properties);
        }

        private void ClkInPopup_OnPopupUpdate(UpDateEventHandler handler)
        {
            OnPopupUpdate?.Invoke(handler);
        }

        private void ClkInPopup_OnClockInChanged(IXROREL.BERT2.CLOCKSOURCE source)
        {
            // For the listed device IDs the popup keeps its size when the source changes. For all
            // other IDs it resizes, but only if it is loaded. The change is forwarded in both
            // cases.
            if (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID != 4749 &&
                MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID != 5749 &&
                MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID != 4739 &&
                MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID != 1749 &&
                MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID != 6749)
            {
                if (clkInPopup.IsLoaded)
                {
                    ResizeClkInPopup(source);
                }
            }
            OnClockInChanged?.Invoke(source);
        }

        public void ClkinPopup_OnClockInIs100MHzChanged(bool Is100MHz)
        {
            OnClockInIs100MHzChanged?.Invoke(Is100MHz);
        }

        public void ClkInPopup_OnFrequencyValueEntered(double Fin)
        {
            OnFrequencyValueChanged?.Invoke(Fin);
        }

        private void ClkCtrl_Out_OnClickEvent()
        {
            // The mode list is refilled on every click, before the popup's Height and Width are
            // read.
            clkOutPopup.PopulateClkOutModes();
            // This local copy shadows the field, so the input popup's stored size and margin stay
            // untouched.
            PopupProperties properties = new PopupProperties();
            {
                properties.height = clkOutPopup.Height;
                properties.width = clkOutPopup.Width;
                properties.margin = new System.Windows.Thickness(572, 150, -113, -56);
            }
            OnPopupDisplay?.Invoke(clkOutPopup, properties);
        }

        private void ClkOutPopup_OnClockOutChange(CLOCKMODE mode, int divider, int source, int channel)
        {
            OnClockOutChange?.Invoke(mode, divider, source, channel);
        }

        public CLOCKMODE OutputClockMode { get => clkOutPopup.ClockOutMode;
            set {
                clkOutPopup.ClockOutMode = value;
                // The output child's displayed name follows the mode and is looked up together
                // with the popup's SupportsMultiMonitors flag.
                clkCtrl_Out.ClkName = ClockOutSettingsPopup.ModesMapping[value].GetValue(clkOutPopup.SupportsMultiMonitors); } }
        public int OutputClockDivider { get => clkOutPopup.ClockOutDivider; set => clkOutPopup.ClockOutDivider = value; }
        public int OutputClockChannelSource { get => clkOutPopup.ClockOutChannelSource; set => clkOutPopup.ClockOutChannelSource = value; }

        public Dictionary<CLOCKMODE,int[]> ClkOutModesMappings { get => clkOutPopup.ClkOutModesMappings; set => clkOutPopup.ClkOutModesMappings = value; }
        public List<int> ClkOutSourceMapping { get=> clkOutPopup.ClkOutChannelSource; set=> clkOutPopup.ClkOutChannelSource = value; }

        /// <summary>
        /// The frequency is held on the output child, and its right-click copies this same value.
        /// </summary>
        public double OutputClockFrequency { get => clkCtrl_Out.ClkFreq; set => clkCtrl_Out.ClkFreq = value; }

        #region Public Methods
        public string nameClkIn
        {
            set
            {
                clkCtrl_In.ClkName = value;
            }
            get => clkCtrl_In.ClkName;
        }

        public bool OutputClockChannelSourceAvailability
        {
            set => clkOutPopup.ChannelSourceAvailability = value;
            get => clkOutPopup.ChannelSourceAvailability;
        }

        /// <summary>
        /// Each divisor gives LineRate * 1000 / divisor. For example, LineRate 10 with divs {100,
        /// 40} produces "Supported frequencies: 100.00MHz, 250.00MHz". An empty divs array leaves
        /// only the prefix.
        /// </summary>
        public void UpdateClockInDividers(double LineRate, double[] divs, bool switchState = true)
        {
            // This code only ever turns the 100 MHz option on and never sets it back to false.
            if (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 4639)
            {
                clkInPopup.Is100MHzVisibility = true;
            }
            // The list is shown only for an external source, and otherwise the text is cleared.
            if (clkInPopup.IsExternalSource)
            {
                // Add supported frequencies to user info
                StringBuilder sb = new StringBuilder("Supported frequencies: ");
                for (int i = 0; i < divs.Length; i++)
                {
                    double freq = LineRate * 1000 / divs[i];
                    sb.AppendFormat((i > 0 ? ", " : "") + "{0:0.00}MHz", freq);
                }
                clkInPopup.ClkInSuppFreqDisp = sb.ToString(); // set property which sets the UI
            }
            else
            {
                clkInPopup.ClkInSuppFreqDisp = "";
            }
            // For the listed device IDs a fixed range string replaces whatever was computed above.
            if (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 4749 ||
                MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 5749 ||
                MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 4739 ||
                MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 1749 ||
                MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 6749)
            {
                clkInPopup.ClkInSuppFreqDisp = "90MHz--> 200MHz";
            }
            // This line toggles rather than sets, so each call with the default argument flips the
            // input clock's enabled state. Passing false refreshes only the text.
            if (switchState)
                InputClockEnabled = !InputClockEnabled;
        }
        #endregion
    }
}
