/*
 * Provides the jitter-tolerance settings panel, which has two modes. In manual mode, text boxes
 * report edits to the owner. In automatic mode, radio buttons pick a mask line rate and a fixed
 * table of ten frequency and UI value pairs. User actions reach the owner only through the public
 * Action fields, and the tables are handed out as lists through
 * onAutomatic_xlaui4_rd_caui4Changed. Each mask choice stores CurrentLineRate and then calls
 * ChangesVisibility, which compares it with BaseBoardGUI.config.LineRate and sets the shared
 * static error flag and the warning text. A help link opens a draggable popup showing the mask
 * image.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    /// <summary>
    /// Interaction logic for UC_JtolControls.xaml
    /// </summary>
    public partial class UC_JtolControls : UserControl, INotifyPropertyChanged
    {
        const uint WM_MOVE = 0x0003;
        const uint WM_NCLBUTTONDOWN = 0x00A1;
        const uint HTCAPTION = 0x0002;
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Callbacks are plain public delegates that the owner assigns, not events, so a later
        /// assignment replaces an earlier one. Every call site uses ?.Invoke, so an unassigned
        /// callback is simply skipped.
        /// </summary>
        public Action<bool> OnModeChanged;
        public Action<bool> OnAutomaticModeChanged;
        /// <summary>
        /// Callbacks typed with UC_JtolControls receive this control, so the handler reads the text
        /// boxes and radio states itself rather than getting a parsed value.
        /// </summary>
        public Action<UC_JtolControls> OnFrequencyChanged;
        public Action<bool> ManualSelected;
        public Action<UC_JtolControls> OnUiStartChanged;
        public Action<UC_JtolControls> OnUiFinishChanged;
        public Action<UC_JtolControls> OnTargetBERChanged;
        public Action<UC_JtolControls> OnUiStepsChanged;
        public Action<UC_JtolControls> OnBERTimeChanged;
        public Action<UC_JtolControls> OnValueChanged;
        /// <summary>
        /// Line rate that the selected automatic mask needs; each mask handler sets it, and
        /// ChangesVisibility compares it with the board's configured rate. It starts at 25.78125,
        /// the same value the rd_caui4 option sets.
        /// </summary>
        private double CurrentLineRate;
        /// <summary>
        /// Static, so every instance shares one flag. It is true only while automatic mode is on
        /// and the board rate differed from the requested rate at the last ChangesVisibility check
        /// that ran.
        /// </summary>
        public static bool error = false;

        /// <summary>
        /// Parallel tables: the frequency at index i pairs with the UI value at the same index, so
        /// index 4 gives 1330 with 0.15. Both must keep the same length, ten here.
        /// </summary>
        public double[] Jittertolerance_AutomaticFMFrequency = new double[] { 40, 100, 400, 1000, 1330, 2500, 4000, 7000, 10000, 12000 };
        public double[] JitterTolerance_AutomaticUIValue = new double[] { 5, 2, 0.5, 0.2, 0.15, 0.08, 0.05, 0.05, 0.05, 0.05 };
        /// <summary>
        /// Receives new lists built by ToList, so the receiver's lists do not follow later writes
        /// to the arrays.
        /// </summary>
        public Action<List<double>, List<double>> onAutomatic_xlaui4_rd_caui4Changed;

        /// <summary>
        /// Holds the most recent help popup; each click on the help link replaces it with a new
        /// one.
        /// </summary>
        private Popup p;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Setting this directly raises no PropertyChanged; DisplayControls is the path that
        /// notifies bindings.
        /// </summary>
        public bool IsManual { get; set; }
        public UC_JtolControls()
        {
            InitializeComponent();
            // The control is its own DataContext, so any binding without an explicit source
            // resolves against its properties, such as IsManual.
            DataContext = this;
            // The panel starts in the manual layout.
            DisplayControls(true);
            CurrentLineRate = 25.78125;
            ChangesVisibility(CurrentLineRate);
            Jittertolerance_AutomaticFMFrequency[0] = 40; Jittertolerance_AutomaticFMFrequency[1] = 100; Jittertolerance_AutomaticFMFrequency[2] = 400; Jittertolerance_AutomaticFMFrequency[3] = 1000; Jittertolerance_AutomaticFMFrequency[4] = 1330;
            Jittertolerance_AutomaticFMFrequency[5] = 2500; Jittertolerance_AutomaticFMFrequency[6] = 4000; Jittertolerance_AutomaticFMFrequency[7] = 7000; Jittertolerance_AutomaticFMFrequency[8] = 10000; Jittertolerance_AutomaticFMFrequency[9] = 12000;
            JitterTolerance_AutomaticUIValue[0] = 5; JitterTolerance_AutomaticUIValue[1] = 2; JitterTolerance_AutomaticUIValue[2] = 0.5; JitterTolerance_AutomaticUIValue[3] = 0.2; JitterTolerance_AutomaticUIValue[4] = 0.15;
            JitterTolerance_AutomaticUIValue[5] = 0.08; JitterTolerance_AutomaticUIValue[6] = 0.05; JitterTolerance_AutomaticUIValue[7] = 0.05; JitterTolerance_AutomaticUIValue[8] = 0.05; JitterTolerance_AutomaticUIValue[9] = 0.05;
            onAutomatic_xlaui4_rd_caui4Changed?.Invoke(Jittertolerance_AutomaticFMFrequency.ToList(), JitterTolerance_AutomaticUIValue.ToList());
            // Publishes this instance through a static field so other code can reach the panel;
            // the mode and mask handlers repeat this assignment.
            BaseMeasurementLayout.UC_JtolCon = this;
        }

        /// <summary>
        /// Switches between the two layouts. Manual shows grid_manualControls and txt_warning1,
        /// automatic shows grid_automaticControls and txt_warning2, and each collapses the other.
        /// The null checks let it run while the named elements are still unassigned, for example
        /// when a Checked handler fires early during loading.
        /// </summary>
        private void DisplayControls(bool isManual)
        {
            IsManual = isManual;
            OnPropertyChanged(nameof(IsManual));
            if (grid_manualControls != null)
            {
                grid_manualControls.Visibility = isManual ? Visibility.Visible : Visibility.Collapsed;
                txt_warning1.Visibility = isManual ? Visibility.Visible : Visibility.Collapsed;
            }
            if (grid_automaticControls != null)
            {
                grid_automaticControls.Visibility = isManual ? Visibility.Collapsed : Visibility.Visible;
                txt_warning2.Visibility = isManual ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Fires on every key release, so the owner re-reads the box after each keystroke. The
        /// box's Name picks which callback runs, and unknown names do nothing. Parsing happens
        /// inside the callbacks, so a FormatException they throw shows a message, while an
        /// OverflowException is dropped without notice.
        /// </summary>
        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                switch ((sender as TextBox).Name)
                {
                    case "tb_frequency":
                        OnFrequencyChanged?.Invoke(this);
                        break;
                    case "tb_start":
                        OnUiStartChanged?.Invoke(this);
                        break;
                    case "tb_finish":
                        OnUiFinishChanged?.Invoke(this);
                        break;
                    case "tb_target":
                        OnTargetBERChanged?.Invoke(this);
                        break;
                    case "tb_steps":
                        OnUiStepsChanged?.Invoke(this);
                        break;
                    case "tb_time":
                        OnBERTimeChanged?.Invoke(this);
                        break;
                    default:
                        break;
                }
            }
            catch (FormatException)
            {
                MessageBoxUserControl.Show("Please input a valid value.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            catch (OverflowException)
            { }
        }

        /// <summary>
        /// Selects the mask at 25.78125: it stores the rate, re-checks it against the board and
        /// rebuilds both tables. The tables are new arrays, so code still holding the old arrays
        /// keeps them. Their contents match those of the other mask options; only CurrentLineRate
        /// differs.
        /// </summary>
        private void rd_caui4_Click(object sender, RoutedEventArgs e)
        {
            CurrentLineRate = 25.78125;
            ChangesVisibility(CurrentLineRate);

            Jittertolerance_AutomaticFMFrequency = new double[10];
            JitterTolerance_AutomaticUIValue = new double[10];
            Jittertolerance_AutomaticFMFrequency[0] = 40; Jittertolerance_AutomaticFMFrequency[1] = 100; Jittertolerance_AutomaticFMFrequency[2] = 400; Jittertolerance_AutomaticFMFrequency[3] = 1000; Jittertolerance_AutomaticFMFrequency[4] = 1330;
            Jittertolerance_AutomaticFMFrequency[5] = 2500; Jittertolerance_AutomaticFMFrequency[6] = 4000; Jittertolerance_AutomaticFMFrequency[7] = 7000; Jittertolerance_AutomaticFMFrequency[8] = 10000; Jittertolerance_AutomaticFMFrequency[9] = 12000;
            JitterTolerance_AutomaticUIValue[0] = 5; JitterTolerance_AutomaticUIValue[1] = 2; JitterTolerance_AutomaticUIValue[2] = 0.5; JitterTolerance_AutomaticUIValue[3] = 0.2; JitterTolerance_AutomaticUIValue[4] = 0.15;
            JitterTolerance_AutomaticUIValue[5] = 0.08; JitterTolerance_AutomaticUIValue[6] = 0.05; JitterTolerance_AutomaticUIValue[7] = 0.05; JitterTolerance_AutomaticUIValue[8] = 0.05; JitterTolerance_AutomaticUIValue[9] = 0.05;
            onAutomatic_xlaui4_rd_caui4Changed?.Invoke(Jittertolerance_AutomaticFMFrequency.ToList(), JitterTolerance_AutomaticUIValue.ToList());
            BaseMeasurementLayout.UC_JtolCon = this;
        }

        /// <summary>
        /// Same sequence as rd_caui4_Click, with the rate 53.125.
        /// </summary>
        private void rd_800GAUI8_Click(object sender, RoutedEventArgs e)
        {
            CurrentLineRate = 53.125;
            ChangesVisibility(CurrentLineRate);

            Jittertolerance_AutomaticFMFrequency = new double[10];
            JitterTolerance_AutomaticUIValue = new double[10];
            Jittertolerance_AutomaticFMFrequency[0] = 40; Jittertolerance_AutomaticFMFrequency[1] = 100; Jittertolerance_AutomaticFMFrequency[2] = 400; Jittertolerance_AutomaticFMFrequency[3] = 1000; Jittertolerance_AutomaticFMFrequency[4] = 1330;
            Jittertolerance_AutomaticFMFrequency[5] = 2500; Jittertolerance_AutomaticFMFrequency[6] = 4000; Jittertolerance_AutomaticFMFrequency[7] = 7000; Jittertolerance_AutomaticFMFrequency[8] = 10000; Jittertolerance_AutomaticFMFrequency[9] = 12000;
            JitterTolerance_AutomaticUIValue[0] = 5; JitterTolerance_AutomaticUIValue[1] = 2; JitterTolerance_AutomaticUIValue[2] = 0.5; JitterTolerance_AutomaticUIValue[3] = 0.2; JitterTolerance_AutomaticUIValue[4] = 0.15;
            JitterTolerance_AutomaticUIValue[5] = 0.08; JitterTolerance_AutomaticUIValue[6] = 0.05; JitterTolerance_AutomaticUIValue[7] = 0.05; JitterTolerance_AutomaticUIValue[8] = 0.05; JitterTolerance_AutomaticUIValue[9] = 0.05;
            onAutomatic_xlaui4_rd_caui4Changed?.Invoke(Jittertolerance_AutomaticFMFrequency.ToList(), JitterTolerance_AutomaticUIValue.ToList());
            BaseMeasurementLayout.UC_JtolCon = this;
        }

        /// <summary>
        /// Only tb_target and tb_time re-fire on focus loss, and only when the box is not empty, so
        /// leaving an emptied box never reaches the parsing in the callback. Exceptions are handled
        /// the same way as in the key handler.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if ((sender as TextBox).Text != "")
                {
                    switch ((sender as TextBox).Name)
                    {
                        case "tb_target":
                            OnTargetBERChanged?.Invoke(this);
                            break;
                        case "tb_time":
                            OnBERTimeChanged?.Invoke(this);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (FormatException)
            {
                MessageBoxUserControl.Show("Please input a valid value.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            catch (OverflowException)
            { }
        }

        /// <summary>
        /// Checks the board's new line rate against the rate the chosen JTOL mask needs.
        /// </summary>
        public void UpdateLineRate()
        {
            // Passes the default Calledoutside of false, so the check is skipped while the control
            // is not loaded.
            ChangesVisibility(CurrentLineRate);
        }

        /// <summary>
        /// Checks the board's configured rate against LineRate, using exact double equality. Until
        /// the control is loaded it does nothing unless Calledoutside is true, so calls made during
        /// construction leave error and the warning unchanged. Example: with the board at 53.125,
        /// automatic mode on and a mask needing 25.78125, error becomes true and the text reads
        /// "Rate should be 25.78125G". While rd_automatic is unchecked, error is cleared whatever
        /// the rates.
        /// </summary>
        public void ChangesVisibility(double LineRate, bool Calledoutside = false)
        {
            if (this.IsLoaded || Calledoutside)
            {
                if ((BaseBoardGUI.config.LineRate != LineRate) && (rd_automatic.IsChecked.Value))
                {
                    error = true;
                    txt_warning.Text = "Rate should be " + LineRate.ToString() + "G";
                    txt_warning.Visibility = Visibility.Visible;
                }
                else
                {
                    error = false;
                    // Hidden, unlike Collapsed, keeps the warning's space in the layout, so
                    // surrounding controls do not shift when it toggles.
                    txt_warning.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// The order matters here. The layout changes first, then ManualSelected runs, then the
        /// rate check clears error and the warning if rd_automatic is unchecked. Last, the target
        /// BER callback runs so the owner reads it in the new mode.
        /// </summary>
        private void rd_manual_Checked(object sender, RoutedEventArgs e)
        {
            DisplayControls(true);
            ManualSelected?.Invoke(true);
            ChangesVisibility(CurrentLineRate);
            OnTargetBERChanged?.Invoke(this);
            BaseMeasurementLayout.UC_JtolCon = this;
            if (grid_manualControls != null)
            {
                txt_warning1.Visibility = Visibility.Visible;
                txt_warning2.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Switches to automatic and derives the rate from whichever mask radio is checked.
        /// rd_200GAUI_4_and_400GAUI_8 gives 26.5625; otherwise rd_800GAUI8 gives 53.125, and
        /// anything else gives 25.78125. The tables are then rebuilt and the instance registered.
        /// </summary>
        private void rd_automatic_Checked(object sender, RoutedEventArgs e)
        {
            DisplayControls(false);
            if (grid_automaticControls != null)
            {
                txt_warning1.Visibility = Visibility.Collapsed;
                txt_warning2.Visibility = Visibility.Visible;
            }
            ManualSelected?.Invoke(false);
            if (rd_200GAUI_4_and_400GAUI_8.IsChecked.Value)
            {
                CurrentLineRate = 26.5625;
                ChangesVisibility(CurrentLineRate);

                Jittertolerance_AutomaticFMFrequency = new double[10];
                JitterTolerance_AutomaticUIValue = new double[10];
                Jittertolerance_AutomaticFMFrequency[0] = 40; Jittertolerance_AutomaticFMFrequency[1] = 100; Jittertolerance_AutomaticFMFrequency[2] = 400; Jittertolerance_AutomaticFMFrequency[3] = 1000; Jittertolerance_AutomaticFMFrequency[4] = 1330;
                Jittertolerance_AutomaticFMFrequency[5] = 2500; Jittertolerance_AutomaticFMFrequency[6] = 4000; Jittertolerance_AutomaticFMFrequency[7] = 7000; Jittertolerance_AutomaticFMFrequency[8] = 10000; Jittertolerance_AutomaticFMFrequency[9] = 12000;
                JitterTolerance_AutomaticUIValue[0] = 5; JitterTolerance_AutomaticUIValue[1] = 2; JitterTolerance_AutomaticUIValue[2] = 0.5; JitterTolerance_AutomaticUIValue[3] = 0.2; JitterTolerance_AutomaticUIValue[4] = 0.15;
                JitterTolerance_AutomaticUIValue[5] = 0.08; JitterTolerance_AutomaticUIValue[6] = 0.05; JitterTolerance_AutomaticUIValue[7] = 0.05; JitterTolerance_AutomaticUIValue[8] = 0.05; JitterTolerance_AutomaticUIValue[9] = 0.05;
            }
            else
            {
                CurrentLineRate = rd_800GAUI8.IsChecked.Value ? 53.125 : 25.78125;
                ChangesVisibility(CurrentLineRate);

                Jittertolerance_AutomaticFMFrequency = new double[10];
                JitterTolerance_AutomaticUIValue = new double[10];
                Jittertolerance_AutomaticFMFrequency[0] = 40; Jittertolerance_AutomaticFMFrequency[1] = 100; Jittertolerance_AutomaticFMFrequency[2] = 400; Jittertolerance_AutomaticFMFrequency[3] = 1000; Jittertolerance_AutomaticFMFrequency[4] = 1330;
                Jittertolerance_AutomaticFMFrequency[5] = 2500; Jittertolerance_AutomaticFMFrequency[6] = 4000; Jittertolerance_AutomaticFMFrequency[7] = 7000; Jittertolerance_AutomaticFMFrequency[8] = 10000; Jittertolerance_AutomaticFMFrequency[9] = 12000;
                JitterTolerance_AutomaticUIValue[0] = 5; JitterTolerance_AutomaticUIValue[1] = 2; JitterTolerance_AutomaticUIValue[2] = 0.5; JitterTolerance_AutomaticUIValue[3] = 0.2; JitterTolerance_AutomaticUIValue[4] = 0.15;
                JitterTolerance_AutomaticUIValue[5] = 0.08; JitterTolerance_AutomaticUIValue[6] = 0.05; JitterTolerance_AutomaticUIValue[7] = 0.05; JitterTolerance_AutomaticUIValue[8] = 0.05; JitterTolerance_AutomaticUIValue[9] = 0.05;
            }
            BaseMeasurementLayout.UC_JtolCon = this;
            // The tables are sent before OnTargetBERChanged runs, so the new lists reach the owner
            // first.
            onAutomatic_xlaui4_rd_caui4Changed?.Invoke(Jittertolerance_AutomaticFMFrequency.ToList(), JitterTolerance_AutomaticUIValue.ToList());
            OnTargetBERChanged?.Invoke(this);
        }

        /// <summary>
        /// Same sequence as rd_caui4_Click, with the rate 26.5625 for the combined 200G and 400G
        /// option.
        /// </summary>
        private void rd_200GAUI_4_and_400GAUI_8_Click(object sender, RoutedEventArgs e)
        {
            CurrentLineRate = 26.5625;
            ChangesVisibility(CurrentLineRate);

            Jittertolerance_AutomaticFMFrequency = new double[10];
            JitterTolerance_AutomaticUIValue = new double[10];
            Jittertolerance_AutomaticFMFrequency[0] = 40; Jittertolerance_AutomaticFMFrequency[1] = 100; Jittertolerance_AutomaticFMFrequency[2] = 400; Jittertolerance_AutomaticFMFrequency[3] = 1000; Jittertolerance_AutomaticFMFrequency[4] = 1330;
            Jittertolerance_AutomaticFMFrequency[5] = 2500; Jittertolerance_AutomaticFMFrequency[6] = 4000; Jittertolerance_AutomaticFMFrequency[7] = 7000; Jittertolerance_AutomaticFMFrequency[8] = 10000; Jittertolerance_AutomaticFMFrequency[9] = 12000;
            JitterTolerance_AutomaticUIValue[0] = 5; JitterTolerance_AutomaticUIValue[1] = 2; JitterTolerance_AutomaticUIValue[2] = 0.5; JitterTolerance_AutomaticUIValue[3] = 0.2; JitterTolerance_AutomaticUIValue[4] = 0.15;
            JitterTolerance_AutomaticUIValue[5] = 0.08; JitterTolerance_AutomaticUIValue[6] = 0.05; JitterTolerance_AutomaticUIValue[7] = 0.05; JitterTolerance_AutomaticUIValue[8] = 0.05; JitterTolerance_AutomaticUIValue[9] = 0.05;
            onAutomatic_xlaui4_rd_caui4Changed?.Invoke(Jittertolerance_AutomaticFMFrequency.ToList(), JitterTolerance_AutomaticUIValue.ToList());
            BaseMeasurementLayout.UC_JtolCon = this;
        }

        /// <summary>
        /// Opens a help popup at the mouse showing the image for the selected mask:
        /// rd_200GAUI_4_and_400GAUI_8 has its own image, and every other choice shows the CAUI4
        /// one. StaysOpen false closes the popup on a click outside it, and the LostFocus handler
        /// also closes it.
        /// </summary>
        private void hyp_MoreInfo_Click(object sender, RoutedEventArgs e)
        {
            p = new Popup();
            p.Placement = PlacementMode.MousePoint;
            p.StaysOpen = false;

            // A zero-size Thumb serves as an invisible drag handle. Mouse presses on the popup are
            // re-raised on it, and its DragDelta handler adds each change to the popup offsets, so
            // dragging moves the popup.
            Thumb thumb1 = new Thumb() { Width = 0, Height = 0 };
            p.MouseDown += (send, myevent) =>
            {
                thumb1.RaiseEvent(myevent);
            };

            p.LostFocus += (send, myevent) =>
            {
                p.IsOpen = false;
            };

            Grid grid = new Grid();
            if (rd_200GAUI_4_and_400GAUI_8.IsChecked.Value)
            {
                BitmapImage logo = new BitmapImage();
                Image image = new Image() { Source = logo };
                grid.Children.Add(image);
                // The source is set between BeginInit and EndInit, and OnLoad caching reads the
                // whole image into memory when EndInit runs.
                logo.BeginInit();
                logo.UriSource = new Uri("pack://application:,,,/Images/200GAUI4_and_400GAUI8.png");
                logo.CacheOption = BitmapCacheOption.OnLoad;
                logo.EndInit();
            }
            else
            {
                BitmapImage logo = new BitmapImage();
                Image image = new Image() { Source = logo };
                grid.Children.Add(image);
                logo.BeginInit();
                logo.UriSource = new Uri("pack://application:,,,/Images/CAUI4.png");
                logo.CacheOption = BitmapCacheOption.OnLoad;
                logo.EndInit();
            }
            // The thumb is added after the image, so it shares the same grid cell and sits above
            // it.
            grid.Children.Add(thumb1);
            thumb1.DragDelta += new DragDeltaEventHandler((object s, DragDeltaEventArgs myevent) =>
            {
                p.HorizontalOffset += myevent.HorizontalChange;
                p.VerticalOffset += myevent.VerticalChange;
            });

            p.Child = grid;
            p.IsOpen = true;
        }

    }
}
