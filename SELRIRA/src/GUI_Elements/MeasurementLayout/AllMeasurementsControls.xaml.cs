/*
 * A WPF row control that shows a title and sixteen per-channel measurement values, each formatted
 * according to the measurement kind in MeasurementsControl. Callers write raw doubles into
 * ValueChanN. Each setter stores the value under a lock shared by every instance, then raises a
 * change notification for the matching formatted MeasureDataChanN string on a thread-pool task,
 * and the getter formats the value on demand. IsTitle restyles the title and channel labels.
 * Right-clicks and save-menu choices are passed to the owner through events. Two buttons open
 * pop-ups: one builds a JTOL result table from the sibling rows of the active
 * AllMeasurementsTable, the other shows the shared channel-lock log.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using SELRIRA.GUI_Elements.BoardModel;
using SELRIRA.GUI_Elements.BoardView.Popups;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    /// <summary>
    /// Interaction logic for AllMeasurementsControls.xaml
    /// </summary>
    public partial class AllMeasurementsControls : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// A single static lock shared by all instances, so every ValueChanN and MeasureDataChanN
        /// read or write on every row waits on the same object; a slow formatter on one row delays
        /// updates on all the others.
        /// </summary>
        private static readonly object _object = new object();

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged on whatever thread calls it; the ValueChanN setters call it from
        /// a thread-pool task, not from the UI thread.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Setting DataContext to this instance makes the XAML bindings resolve against the
        /// control's own properties, such as TitleLabel and the MeasureDataChanN strings.
        /// </summary>
        public AllMeasurementsControls()
        {
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// Starts false; the label backgrounds keep whatever the XAML sets until IsTitle is first
        /// assigned.
        /// </summary>
        private bool isTitle_ = false;
        /// <summary>
        /// The setter raises no change notification; it repaints the labels directly. It reads
        /// Appearance.DarkTheme only at the moment of assignment, so a later theme switch does not
        /// recolor this row unless IsTitle is assigned again.
        /// </summary>
        public bool IsTitle
        {
            get
            {
                return isTitle_;
            }
            set
            {
                isTitle_ = value;
                if (isTitle_)
                {
                    // In the dark theme a title row gets a dark gray fill on the title label and
                    // all sixteen channel labels; each label receives its own new brush.
                    if (Appearance.DarkTheme)
                    {
                        titleLabel.Background = new SolidColorBrush(Color.FromRgb(57, 55, 53));
                        labelChan1.Background = new SolidColorBrush(Color.FromRgb(57, 55, 53));
                        labelChan2.Background = new SolidColorBrush(Color.FromRgb(57, 55, 53));
                        labelChan3.Background = new SolidColorBrush(Color.FromRgb(57, 55, 53));
                        labelChan4.Background = new SolidColorBrush(Color.FromRgb(57, 55, 53));
                        labelChan5.Background = new SolidColorBrush(Color.FromRgb(57, 55, 53));
                        labelChan6.Background = new SolidColorBrush(Color.FromRgb(57, 55, 53));
                        labelChan7.Background = new SolidColorBrush(Color.FromRgb(57, 55, 53));
                        labelChan8.Background = new SolidColorBrush(Color.FromRgb(57, 55, 53));
                        labelChan9.Background = new SolidColorBrush(Color.FromRgb(57, 55, 53));
                        labelChan10.Background = new SolidColorBrush(Color.FromRgb(57, 55, 53));
                        labelChan11.Background = new SolidColorBrush(Color.FromRgb(57, 55, 53));
                        labelChan12.Background = new SolidColorBrush(Color.FromRgb(57, 55, 53));
                        labelChan13.Background = new SolidColorBrush(Color.FromRgb(57, 55, 53));
                        labelChan14.Background = new SolidColorBrush(Color.FromRgb(57, 55, 53));
                        labelChan15.Background = new SolidColorBrush(Color.FromRgb(57, 55, 53));
                        labelChan16.Background = new SolidColorBrush(Color.FromRgb(57, 55, 53));
                    }
                    else
                    {
                        // In the light theme the same seventeen labels get a light gray fill
                        // instead.
                        titleLabel.Background = new SolidColorBrush(Color.FromRgb(191, 191, 189));
                        labelChan1.Background = new SolidColorBrush(Color.FromRgb(191, 191, 189));
                        labelChan2.Background = new SolidColorBrush(Color.FromRgb(191, 191, 189));
                        labelChan3.Background = new SolidColorBrush(Color.FromRgb(191, 191, 189));
                        labelChan4.Background = new SolidColorBrush(Color.FromRgb(191, 191, 189));
                        labelChan5.Background = new SolidColorBrush(Color.FromRgb(191, 191, 189));
                        labelChan6.Background = new SolidColorBrush(Color.FromRgb(191, 191, 189));
                        labelChan7.Background = new SolidColorBrush(Color.FromRgb(191, 191, 189));
                        labelChan8.Background = new SolidColorBrush(Color.FromRgb(191, 191, 189));
                        labelChan9.Background = new SolidColorBrush(Color.FromRgb(191, 191, 189));
                        labelChan10.Background = new SolidColorBrush(Color.FromRgb(191, 191, 189));
                        labelChan11.Background = new SolidColorBrush(Color.FromRgb(191, 191, 189));
                        labelChan12.Background = new SolidColorBrush(Color.FromRgb(191, 191, 189));
                        labelChan13.Background = new SolidColorBrush(Color.FromRgb(191, 191, 189));
                        labelChan14.Background = new SolidColorBrush(Color.FromRgb(191, 191, 189));
                        labelChan15.Background = new SolidColorBrush(Color.FromRgb(191, 191, 189));
                        labelChan16.Background = new SolidColorBrush(Color.FromRgb(191, 191, 189));
                    }
                }
                else
                {
                    // A non-title row clears all seventeen backgrounds to transparent, whatever
                    // the theme.
                    titleLabel.Background = Brushes.Transparent;
                    labelChan1.Background = Brushes.Transparent;
                    labelChan2.Background = Brushes.Transparent;
                    labelChan3.Background = Brushes.Transparent;
                    labelChan4.Background = Brushes.Transparent;
                    labelChan5.Background = Brushes.Transparent;
                    labelChan6.Background = Brushes.Transparent;
                    labelChan7.Background = Brushes.Transparent;
                    labelChan8.Background = Brushes.Transparent;
                    labelChan9.Background = Brushes.Transparent;
                    labelChan10.Background = Brushes.Transparent;
                    labelChan11.Background = Brushes.Transparent;
                    labelChan12.Background = Brushes.Transparent;
                    labelChan13.Background = Brushes.Transparent;
                    labelChan14.Background = Brushes.Transparent;
                    labelChan15.Background = Brushes.Transparent;
                    labelChan16.Background = Brushes.Transparent;
                }

            }
        }
        private string titleLabel_;
        /// <summary>
        /// Besides being displayed, this text is used by btn_ShowAll_Click as the key into
        /// JtolDictionary and in its switch. A JTOL row therefore only contributes to the table
        /// when its title matches one of those strings exactly, for example "Time (s)".
        /// </summary>
        public string TitleLabel
        {
            get
            {
                return titleLabel_;
            }
            set
            {
                titleLabel_ = value;
                this.OnPropertyChanged("TitleLabel");
            }
        }

        /// <summary>
        /// Selects the formatter every MeasureDataChanN getter looks up in
        /// MeasurementDetails.MeasurementsControlMapping. It must hold a value that the mapping
        /// contains before any formatted value is read.
        /// </summary>
        private MEASUREMENTSCONTROL measurementsControl_;

        /// <summary>
        /// The setter raises no notification, so strings already on screen are not reformatted when
        /// the measurement kind changes; they change only when a channel value is next assigned.
        /// </summary>
        public MEASUREMENTSCONTROL MeasurementsControl
        {
            get
            {
                return measurementsControl_;
            }
            set
            {
                measurementsControl_ = value;
            }
        }

        /// <summary>
        /// Raw channel 1 value; it starts at 0, so the row shows the formatted form of 0 until the
        /// first update arrives.
        /// </summary>
        private double valueChan1_ = 0;
        public double ValueChan1
        {
            get
            {
                lock (_object)
                {
                    return valueChan1_;
                }
            }
            // Stores the value under the shared lock and queues the MeasureDataChan1 notification
            // on the thread pool. The notification is raised even when the value has not changed.
            // Notifications from rapid successive sets may arrive in any order, but each reader
            // takes the lock and sees the latest stored value, not the one that triggered it.
            set
            {
                lock (_object)
                {
                    valueChan1_ = value;
                    Task.Run(() => OnPropertyChanged("MeasureDataChan1"));
                }
            }
        }
        /// <summary>
        /// Read-only and computed on each read. Under the lock it looks up the formatter for
        /// measurementsControl_ and applies it to the stored value. Its only refresh trigger is the
        /// notification queued by the ValueChan1 setter.
        /// </summary>
        public String MeasureDataChan1
        {
            get
            {
                lock (_object)
                {
                    return MeasurementDetails.MeasurementsControlMapping[measurementsControl_].GetFormattedValue(valueChan1_);
                }
            }
        }

        /// <summary>
        /// Channels 2 through 16 repeat the channel 1 pattern exactly: a raw double that defaults
        /// to 0, a locked setter that queues a notification for its own MeasureDataChanN name, and
        /// a formatted getter. A new channel needs all three pieces, plus the matching name string
        /// in its setter.
        /// </summary>
        private double valueChan2_ = 0;
        public double ValueChan2
        {
            get
            {
                lock (_object)
                {
                    return valueChan2_;
                }
            }
            set
            {
                lock (_object)
                {
                    valueChan2_ = value;
                    // The string must match the property name MeasureDataChan2 exactly, or
                    // bindings to that property never refresh.
                    Task.Run(() => OnPropertyChanged("MeasureDataChan2"));
                }
            }
        }
        public String MeasureDataChan2
        {
            get
            {
                lock (_object)
                {
                    // Uses the same formatter as every other channel on this row, because the
                    // mapping lookup depends only on measurementsControl_.
                    return MeasurementDetails.MeasurementsControlMapping[measurementsControl_].GetFormattedValue(valueChan2_);
                }
            }
        }

        private double valueChan3_ = 0;
        public double ValueChan3
        {
            get
            {
                lock (_object)
                {
                    return valueChan3_;
                }
            }
            set
            {
                lock (_object)
                {
                    valueChan3_ = value;
                    Task.Run(() => OnPropertyChanged("MeasureDataChan3"));
                }
            }
        }
        public String MeasureDataChan3
        {
            get
            {
                lock (_object)
                {
                    return MeasurementDetails.MeasurementsControlMapping[measurementsControl_].GetFormattedValue(valueChan3_);
                }
            }
        }

        private double valueChan4_ = 0;
        public double ValueChan4
        {
            get
            {
                lock (_object)
                {
                    return valueChan4_;
                }
            }
            set
            {
                lock (_object)
                {
                    valueChan4_ = value;
                    Task.Run(() => OnPropertyChanged("MeasureDataChan4"));
                }
            }
        }
        public String MeasureDataChan4
        {
            get
            {
                lock (_object)
                {
                    return MeasurementDetails.MeasurementsControlMapping[measurementsControl_].GetFormattedValue(valueChan4_);
                }
            }
        }

        private double valueChan5_ = 0;
        public double ValueChan5
        {
            get
            {
                lock (_object)
                {
                    return valueChan5_;
                }
            }
            set
            {
                lock (_object)
                {
                    valueChan5_ = value;
                    Task.Run(() => OnPropertyChanged("MeasureDataChan5"));
                }
            }
        }
        public String MeasureDataChan5
        {
            get
            {
                lock (_object)
                {
                    return MeasurementDetails.MeasurementsControlMapping[measurementsControl_].GetFormattedValue(valueChan5_);
                }
            }
        }

        private double valueChan6_ = 0;
        public double ValueChan6
        {
            get
            {
                lock (_object)
                {
                    return valueChan6_;
                }
            }
            // As with the other channels, the lock is held only while storing and queuing. The
            // queued task re-enters the lock through the getter once this setter has released it.
            set
            {
                lock (_object)
                {
                    valueChan6_ = value;
                    Task.Run(() => OnPropertyChanged("MeasureDataChan6"));
                }
            }
        }
        public String MeasureDataChan6
        {
            get
            {
                lock (_object)
                {
                    return MeasurementDetails.MeasurementsControlMapping[measurementsControl_].GetFormattedValue(valueChan6_);
                }
            }
        }

        private double valueChan7_ = 0;
        public double ValueChan7
        {
            get
            {
                lock (_object)
                {
                    return valueChan7_;
                }
            }
            set
            {
                lock (_object)
                {
                    valueChan7_ = value;
                    Task.Run(() => OnPropertyChanged("MeasureDataChan7"));
                }
            }
        }
        public String MeasureDataChan7
        {
            get
            {
                lock (_object)
                {
                    return MeasurementDetails.MeasurementsControlMapping[measurementsControl_].GetFormattedValue(valueChan7_);
                }
            }
        }

        private double valueChan8_ = 0;
        public double ValueChan8
        {
            get
            {
                lock (_object)
                {
                    return valueChan8_;
                }
            }
            set
            {
                lock (_object)
                {
                    valueChan8_ = value;
                    Task.Run(() => OnPropertyChanged("MeasureDataChan8"));
                }
            }
        }
        public String MeasureDataChan8
        {
            get
            {
                lock (_object)
                {
                    return MeasurementDetails.MeasurementsControlMapping[measurementsControl_].GetFormattedValue(valueChan8_);
                }
            }
        }

        private double valueChan9_ = 0;
        public double ValueChan9
        {
            get
            {
                lock (_object)
                {
                    return valueChan9_;
                }
            }
            set
            {
                lock (_object)
                {
                    valueChan9_ = value;
                    Task.Run(() => OnPropertyChanged("MeasureDataChan9"));
                }
            }
        }
        public String MeasureDataChan9
        {
            get
            {
                lock (_object)
                {
                    // Formatting happens inside the lock, so the value and the formatter lookup
                    // are read together against concurrent writes from any row.
                    return MeasurementDetails.MeasurementsControlMapping[measurementsControl_].GetFormattedValue(valueChan9_);
                }
            }
        }

        private double valueChan10_ = 0;
        public double ValueChan10
        {
            get
            {
                lock (_object)
                {
                    return valueChan10_;
                }
            }
            set
            {
                lock (_object)
                {
                    valueChan10_ = value;
                    Task.Run(() => OnPropertyChanged("MeasureDataChan10"));
                }
            }
        }
        public String MeasureDataChan10
        {
            get
            {
                lock (_object)
                {
                    return MeasurementDetails.MeasurementsControlMapping[measurementsControl_].GetFormattedValue(valueChan10_);
                }
            }
        }

        private double valueChan11_ = 0;
        public double ValueChan11
        {
            get
            {
                lock (_object)
                {
                    return valueChan11_;
                }
            }
            set
            {
                lock (_object)
                {
                    valueChan11_ = value;
                    Task.Run(() => OnPropertyChanged("MeasureDataChan11"));
                }
            }
        }
        public String MeasureDataChan11
        {
            get
            {
                lock (_object)
                {
                    return MeasurementDetails.MeasurementsControlMapping[measurementsControl_].GetFormattedValue(valueChan11_);
                }
            }
        }

        private double valueChan12_ = 0;
        public double ValueChan12
        {
            get
            {
                lock (_object)
                {
                    return valueChan12_;
                }
            }
            set
            {
                lock (_object)
                {
                    valueChan12_ = value;
                    Task.Run(() => OnPropertyChanged("MeasureDataChan12"));
                }
            }
        }
        public String MeasureDataChan12
        {
            get
            {
                lock (_object)
                {
                    return MeasurementDetails.MeasurementsControlMapping[measurementsControl_].GetFormattedValue(valueChan12_);
                }
            }
        }

        private double valueChan13_ = 0;
        public double ValueChan13
        {
            get
            {
                lock (_object)
                {
                    return valueChan13_;
                }
            }
            set
            {
                lock (_object)
                {
                    valueChan13_ = value;
                    Task.Run(() => OnPropertyChanged("MeasureDataChan13"));
                }
            }
        }
        public String MeasureDataChan13
        {
            get
            {
                lock (_object)
                {
                    return MeasurementDetails.MeasurementsControlMapping[measurementsControl_].GetFormattedValue(valueChan13_);
                }
            }
        }

        private double valueChan14_ = 0;
        public double ValueChan14
        {
            get
            {
                lock (_object)
                {
                    return valueChan14_;
                }
            }
            set
            {
                lock (_object)
                {
                    valueChan14_ = value;
                    Task.Run(() => OnPropertyChanged("MeasureDataChan14"));
                }
            }
        }
        public String MeasureDataChan14
        {
            get
            {
                lock (_object)
                {
                    return MeasurementDetails.MeasurementsControlMapping[measurementsControl_].GetFormattedValue(valueChan14_);
                }
            }
        }

        private double valueChan15_ = 0;
        public double ValueChan15
        {
            get
            {
                lock (_object)
                {
                    return valueChan15_;
                }
            }
            set
            {
                lock (_object)
                {
                    valueChan15_ = value;
                    Task.Run(() => OnPropertyChanged("MeasureDataChan15"));
                }
            }
        }
        public String MeasureDataChan15
        {
            get
            {
                lock (_object)
                {
                    return MeasurementDetails.MeasurementsControlMapping[measurementsControl_].GetFormattedValue(valueChan15_);
                }
            }
        }

        private double valueChan16_ = 0;
        public double ValueChan16
        {
            get
            {
                lock (_object)
                {
                    return valueChan16_;
                }
            }
            set
            {
                lock (_object)
                {
                    // Last of the sixteen channel slots; this control has no seventeenth value or
                    // label.
                    valueChan16_ = value;
                    Task.Run(() => OnPropertyChanged("MeasureDataChan16"));
                }
            }
        }
        public String MeasureDataChan16
        {
            get
            {
                lock (_object)
                {
                    // Like all the formatted getters, this one indexes the mapping with
                    // measurementsControl_ on every read, so an unset or unmapped kind fails at
                    // the first read rather than at construction.
                    return MeasurementDetails.MeasurementsControlMapping[measurementsControl_].GetFormattedValue(valueChan16_);
                }
            }
        }

        /// <summary>
        /// The first argument is this row control and the second is the element that received the
        /// mouse press. A handler can use the first to identify the row and the second to identify
        /// the clicked channel label.
        /// </summary>
        public delegate void RightMouseButtonClickedEventHandler(object parent, object sender);
        public event RightMouseButtonClickedEventHandler OnRightButtonClicked;

        /// <summary>
        /// Passes the row and the clicked element to OnRightButtonClicked subscribers. It does not
        /// mark the mouse event handled, so the event keeps routing after the subscribers run.
        /// </summary>
        private void ValueChannelCopyEventHandler(object sender, MouseButtonEventArgs e)
        {
            OnRightButtonClicked?.Invoke(this, sender);
        }

        /// <summary>
        /// Raised when the save drop-down closes with its second entry selected.
        /// </summary>
        public event Action OnSaveButtonAllClick;
        /// <summary>
        /// Raised when the save drop-down closes with its first entry selected.
        /// </summary>
        public event Action OnSaveButtonClick;

        /// <summary>
        /// Runs on every close of the drop-down, including a close without a new choice.
        /// SelectedIndex is never reset, so reopening and closing after an earlier pick raises the
        /// same event again; index -1 (nothing selected) raises neither event.
        /// </summary>
        private void cb_save_DropDownClosed(object sender, EventArgs e)
        {
            if (cb_save.SelectedIndex == 0)
            {
                OnSaveButtonClick?.Invoke();
            }
            if (cb_save.SelectedIndex == 1)
            {
                OnSaveButtonAllClick?.Invoke();
            }
            // Runs after either event, so the combo box cannot take keyboard focus once it has
            // closed.
            cb_save.Focusable = false;
        }

        /// <summary>
        /// Builds one table of JTOL rows from the visible sibling rows of the active JTOL table and
        /// shows it in a pop-up at the mouse position. Each row's TitleLabel selects which JTOLData
        /// field its values fill.
        /// </summary>
        private void btn_ShowAll_Click(object sender, RoutedEventArgs e)
        {
            Popup p = new Popup();
            FloatingPopup fPopup = new FloatingPopup();
            JTOLInformation jtolTable = new JTOLInformation();
            // Takes the JTOL layout from a static field on MeasurementSubTab. A null field ends
            // the handler before any pop-up is shown.
            AllMeasurementsTable doc = (AllMeasurementsTable)MeasurementSubTab.tableLayoutJtol;
            if(doc == null)
            {
                return;
            }
            // The row controls are children of the Grid inside the second child of
            // graphControlGrid, which must be a ScrollViewer.
            Grid grid = (doc.graphControlGrid.Children[1] as ScrollViewer).Content as Grid;
            int channelCount = doc.EnabledChannels.Count;
            ObservableCollection<JTOLData> jtolCollection = new ObservableCollection<JTOLData>();
            bool isManualJtol = false;
            // With no stored JTOL data the handler returns without showing anything, and the Popup
            // and table created above are discarded.
            if(doc.JtolDictionary.Values.Count == 0)
            {
                return;
            }
            // Creates one empty JTOLData for each entry in the first dictionary list. For example,
            // a list of 4 values gives 4 table rows.
            for(int i = 0; i < doc.JtolDictionary.Values.First().Count; i++)
            {
                jtolCollection.Add(new JTOLData());
            }
            // The outer loop runs once per enabled channel. The channel label is 1-based and reads
            // "Link" rather than "Channel" when channels are combined; for example, an enabled
            // index of 0 is shown as "Channel 1".
            for (int i = 0; i < doc.EnabledChannels.Count; i++)
            {
                if (doc.CombineChannels)
                {
                    jtolTable.ChannelIndex = $"Link {doc.EnabledChannels[i] + 1}";
                }
                else
                {
                    jtolTable.ChannelIndex = $"Channel {doc.EnabledChannels[i] + 1}";
                }
                // Starts at child 1, so child 0 of the grid is never read as a measurement row.
                for (int j = 1; j < grid.Children.Count; j++)
                {
                    // k restarts at 0 for each row control, so every measurement kind fills the
                    // table from its first row.
                    int k = 0;
                    if ((grid.Children[j] as AllMeasurementsControls).Visibility == Visibility.Visible)
                    {
                        AllMeasurementsControls curControl = grid.Children[j] as AllMeasurementsControls;
                        // Seeing a visible "Amplitude (steps)" row switches the table to manual
                        // mode. The margin column checks this flag when its own row is processed,
                        // so the amplitude row has to come before the "JTOL Margin (%)" row in
                        // grid order for the margin to show "-".
                        if (curControl.TitleLabel == "Amplitude (steps)")
                        {
                            isManualJtol = true;
                        }
                        // Each dictionary list holds the values of all channels interleaved, so
                        // stepping by channelCount from i picks this channel's entries. With 2
                        // channels and the list [a0, b0, a1, b1], channel index 0 reads positions
                        // 0 and 2 (a0, a1) and channel index 1 reads positions 1 and 3 (b0, b1).
                        for (int l = i; l < doc.JtolDictionary[curControl.TitleLabel].Count; l += channelCount)
                        {
                            switch (curControl.TitleLabel)
                            {
                                case "JTOL Result":
                                    // The verdict is not stored as text;
                                    // CheckJitterToleranceVerdict derives it from the raw number.
                                    jtolCollection[k++].JTOLResult = AllMeasurementsTable.CheckJitterToleranceVerdict(doc.JtolDictionary[curControl.TitleLabel][l]).ToString();
                                    break;
                                case "Time (s)":
                                    // Time is written with two decimals, so 1.5 becomes "1.50".
                                    jtolCollection[k++].Time = doc.JtolDictionary[curControl.TitleLabel][l].ToString("0.00");
                                    break;
                                case "Amplitude (UI)":
                                    // Both amplitude kinds write the same Amplitude field; only
                                    // the column header chosen afterwards tells them apart.
                                    jtolCollection[k++].Amplitude = doc.JtolDictionary[curControl.TitleLabel][l].ToString();
                                    break;
                                case "Amplitude (steps)":
                                    jtolCollection[k++].Amplitude = doc.JtolDictionary[curControl.TitleLabel][l].ToString();
                                    break;
                                case "Frequency (KHz)":
                                    jtolCollection[k++].Frequency = doc.JtolDictionary[curControl.TitleLabel][l].ToString();
                                    break;
                                case "BER":
                                    jtolCollection[k++].BER = doc.JtolDictionary[curControl.TitleLabel][l].ToString();
                                    break;
                                case "JTOL Margin (%)":
                                    // In manual mode the margin is replaced by "-" instead of the
                                    // stored number.
                                    jtolCollection[k++].JTOLMargin = isManualJtol ? "-" : doc.JtolDictionary[curControl.TitleLabel][l].ToString();
                                    break;
                                // Rows with any other title contribute nothing to the table.
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            // The flag set while reading the rows decides both the table type label and the
            // amplitude column header.
            jtolTable.JTOLType = isManualJtol ? "Manual JTOL" : "Automated JTOL";
            jtolTable.AmplitudeText = isManualJtol ? "Amplitude (steps)" : "Amplitude (UI)";
            jtolTable.JTOLCollection = jtolCollection;
            fPopup.PopupContent = jtolTable;
            // NaN is WPF's Auto size, so both the floating content and the Popup size themselves
            // to the table.
            fPopup.Height = double.NaN;
            fPopup.Width = double.NaN;
            fPopup.VerticalAlignment = VerticalAlignment.Top;
            fPopup.HorizontalAlignment = HorizontalAlignment.Left;
            fPopup.Visibility = Visibility.Visible;
            p.AllowsTransparency = true;
            // The pop-up opens at the mouse pointer. With StaysOpen set to false it closes when
            // the user clicks outside it.
            p.Placement = PlacementMode.Mouse;
            p.Child = fPopup;
            p.IsOpen = true;
            p.StaysOpen = false;
            p.Width = double.NaN;
            p.Height = double.NaN;
            // Raises both the content and the pop-up above sibling panels in the same parent.
            Panel.SetZIndex(fPopup, 10);
            Panel.SetZIndex(p, 10);
        }

        /// <summary>
        /// Shows the channel-lock log in a new auto-sized pop-up at the mouse pointer, closing on
        /// an outside click. Every click reuses the same logger control from
        /// BaseBoardGUI.ChannelLockPopUp, so its contents carry over between openings.
        /// </summary>
        private void Btn_ShowLog(object sender, RoutedEventArgs e)
        {
            Popup p = new Popup();
            FloatingPopup fPopup = new FloatingPopup();
            ChannelLockLoggerUC channelLockPopUp = BaseBoardGUI.ChannelLockPopUp;
            fPopup.PopupContent = channelLockPopUp;
            fPopup.Width = double.NaN;
            fPopup.Height = double.NaN;
            p.AllowsTransparency = true;
            p.Placement = PlacementMode.Mouse;
            p.Child = fPopup;
            p.IsOpen = true;
            p.StaysOpen = false;
            p.Width = double.NaN;
            p.Height = double.NaN;
        }
    }
}
