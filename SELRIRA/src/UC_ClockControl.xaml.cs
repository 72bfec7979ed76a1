/*
 * Shows one clock as a WPF user control: its name, frequency, enabled flag and display flag are
 * properties that raise PropertyChanged so that XAML bindings on this control refresh. Setting
 * IsCompact raises an internal event, which the constructor wires to a routine that rewrites the
 * sizes, font sizes and margins of the named child elements. Mouse enter and leave swap the border
 * background for a theme-dependent gradient. A left-button release anywhere raises OnClickEvent,
 * and a right-button release on the measure text raises OnRightClick only while
 * IsRightClickEnabled is true.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SELRIRA
{
    /// <summary>
    /// Interaction logic for ClockControl.xaml
    /// </summary>
    public partial class UC_ClockControl : UserControl, INotifyPropertyChanged
    {
        #region Constructors
        public UC_ClockControl()
        {
            InitializeComponent();
            // Bindings that name this control's properties need the control itself as their
            // source.
            this.DataContext = this; // MUST DO THAT!!

            // Once subscribed, every IsCompact assignment reruns the layout, and until the first
            // assignment the sizes declared in the XAML apply.
            OnCompactPropertyChanged += ClockControlLayoutUpdate;
        }
        #endregion

        #region Compact View
        protected event System.Action<bool> OnCompactPropertyChanged;
        bool isCompact_;
        public bool IsCompact
        {
            get => isCompact_;
            set
            {
                // The event fires on every set, even when the value is unchanged, so the layout is
                // reapplied each time.
                isCompact_ = value;
                OnCompactPropertyChanged?.Invoke(value);
            }
        }

        /// <summary>
        /// The two fixed layouts differ as follows: compact mode shrinks the control from 84 to 55
        /// units tall, the text heights from 15 to 10, the fonts from 11 to 9 and the ellipse from
        /// 25 to 15 square. It also moves each element through left and top margins, for example
        /// the name from top 60 to top 40.
        /// </summary>
        void ClockControlLayoutUpdate(bool isCompact)
        {
            if (isCompact)
            {
                Height = 55;
                tb_clockMeasure.Height = 10;
                tb_clockUnit.Height = 10;
                ellipse_clock.Height = 15;
                ellipse_clock.Width = 15;
                tb_clockName.Height = 10;
                tb_clockName.FontSize = 9;
                tb_clockMeasure.FontSize = 9;
                tb_clockUnit.FontSize = 9;
                tb_clockMeasure.Margin = new System.Windows.Thickness(5, 8, 0, 0);
                tb_clockUnit.Margin = new System.Windows.Thickness(62, 8, 0, 0);
                ellipse_clock.Margin = new System.Windows.Thickness(38, 22, 0, 0);
                tb_clockName.Margin = new System.Windows.Thickness(23, 40, 0, 0);
            }
            else
            {
                Height = 84;
                tb_clockMeasure.Height = 15;
                tb_clockUnit.Height = 15;
                ellipse_clock.Height = 25;
                ellipse_clock.Width = 25;
                tb_clockName.Height = 15;
                tb_clockName.FontSize = 11;
                tb_clockMeasure.FontSize = 11;
                tb_clockUnit.FontSize = 11;
                tb_clockMeasure.Margin = new System.Windows.Thickness(5, 10, 0, 0);
                tb_clockUnit.Margin = new System.Windows.Thickness(60, 10, 0, 0);
                ellipse_clock.Margin = new System.Windows.Thickness(33, 30, 0, 0);
                tb_clockName.Margin = new System.Windows.Thickness(23, 60, 0, 0);
            }
        }
        #endregion

        #region user controls event and methods
        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            // A new brush is built on each enter. A default LinearGradientBrush runs from the
            // top-left corner to the bottom-right one, so the dark theme shades from black to gray
            // and the light theme from white to light gray.
            if (Appearance.DarkTheme)
            {
                LinearGradientBrush myBrush = new LinearGradientBrush();
                myBrush.GradientStops.Add(new GradientStop(Colors.Black, 0.0));
                myBrush.GradientStops.Add(new GradientStop(Colors.Gray, 1.0));
                channelBorder.Background = myBrush;
            }
            else
            {
                LinearGradientBrush myBrush = new LinearGradientBrush();
                myBrush.GradientStops.Add(new GradientStop(Colors.White, 0.0));
                myBrush.GradientStops.Add(new GradientStop(Colors.LightGray, 1.0));
                channelBorder.Background = myBrush;
            }
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving always resets the background to transparent, whatever the theme.
            channelBorder.Background = Brushes.Transparent;
        }

        /// <summary>
        /// Preview events tunnel from the control downward, so a release over any child element
        /// also raises OnClickEvent.
        /// </summary>
        private void UserControl_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            OnClickEvent?.Invoke();
        }
        #endregion

        #region Events/Delegates
        /// <summary>
        /// Handler for Channel click event.
        /// </summary>
        public delegate void ClickEvent();
        public delegate void RightClickEventHandler(UC_ClockControl sender);

        public event ClickEvent OnClickEvent;
        public event RightClickEventHandler OnRightClick;
        #endregion

        #region Properties
        private void OnPropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// These constants are the names reported in PropertyChanged, and each one equals the name
        /// of the property it guards, for example IsEnableClk and DisplayClk.
        /// </summary>
        const string CLKNAMEBINDPROP = "ClkName";
        string clkName_ = "";
        public string ClkName
        {
            get => clkName_;
            set
            {
                clkName_ = value;
                OnPropertyChanged(CLKNAMEBINDPROP);
            }
        }

        const string CLKFREQBINDPROP = "ClkFreq";
        double clkFreq_ = 0;
        public double ClkFreq
        {
            get => clkFreq_;
            set
            {
                clkFreq_ = value;
                OnPropertyChanged(CLKFREQBINDPROP);
            }
        }

        const string CLKMODEBINDPROP = "IsEnableClk";
        bool isEnableClk_ = false;
        public bool IsEnableClk
        {
            get => isEnableClk_;
            set
            {
                isEnableClk_ = value;
                OnPropertyChanged(CLKMODEBINDPROP);
            }
        }

        const string CLKDISPLAY = "DisplayClk";
        bool displayClk_ = true;
        public bool DisplayClk
        {
            get => displayClk_;
            set
            {
                displayClk_ = value;
                OnPropertyChanged(CLKDISPLAY);
            }
        }
        /// <summary>
        /// This flag raises no change notification, unlike the bound properties above.
        /// </summary>
        bool enableRightClick_ = true;
        public bool IsRightClickEnabled
        {
            get => enableRightClick_;
            set { enableRightClick_ = value; }
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        private void tb_clockMeasure_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The control passes itself, so a handler can read the sender's ClkFreq.
            if (IsRightClickEnabled)
                OnRightClick?.Invoke(this);
        }
    }
}
