/*
 * Shows one row of measurement readings for sixteen channels, with an instant value, an
 * accumulated value and an accumulated-error-percent value for each channel, and can restyle that
 * row as a title row. Callers write raw doubles into the ValueChanN setters. Each setter stores
 * the number under one static lock and raises PropertyChanged on a thread-pool task for the
 * matching MeasureDataChan string property. That string property's getter formats the stored
 * number with the formatter that the column's MEASUREMENTSCONTROL key selects. The control is its
 * own DataContext, so XAML bindings read these string properties directly. Setting IsTitle
 * restyles and hides grid cells, and two event paths pass right-clicks and save-menu choices on to
 * the host.
 */
using SELRIRA.GUI_Elements.BoardModel;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Collections.Generic;
using System.Windows.Media;
using System.Threading.Tasks;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    /// <summary>
    /// Interaction logic for SERMeasurementControls.xaml
    /// </summary>
    public partial class SERMeasurementControls : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// A single lock shared by every instance of this control, because it is static. Every
        /// channel value getter and setter and every formatted getter serializes on it, so a write
        /// to channel 1 on one control blocks a read of channel 16 on another control until it
        /// finishes.
        /// </summary>
        private static readonly object _object = new object();

        /// <summary>
        /// Reached only through MeasurementControlDict. Its setter replaces the reference without
        /// copying, so afterwards the caller and the control hold the same dictionary object, and a
        /// change made through either side is visible to both.
        /// </summary>
        private Dictionary<MEASUREMENTSCONTROL, bool> measurementControlDict_ = new Dictionary<MEASUREMENTSCONTROL, bool>();

        /// <summary>
        /// Key that selects, from MeasurementDetails.MeasurementsControlMapping, the formatter for
        /// all sixteen instant cells. The accumulated and cumulative fields below do the same for
        /// their columns. Until they are assigned, each holds the default value of
        /// MEASUREMENTSCONTROL, and that default is the key the lookup uses.
        /// </summary>
        private MEASUREMENTSCONTROL measurementsControlInstant_;
        private MEASUREMENTSCONTROL measurementsControlAccumulated_;
        private MEASUREMENTSCONTROL measurementsControlCumulative_;
        /// <summary>
        /// Backing value for IsTitle. Only the IsTitle setter changes it, and that setter also
        /// reruns UpdateTable.
        /// </summary>
        private bool isTitle_ = false;
        /// <summary>
        /// Row label shown through SymbolText. Unlike the three column captions below, it starts as
        /// null until SymbolText is assigned.
        /// </summary>
        private string symbolText_;
        /// <summary>
        /// Default column captions, exposed through the Symbol*Text properties. They can be changed
        /// at run time, and each change raises a notification.
        /// </summary>
        private string symbolInstantText_ = "Instant";
        private string symbolAccumulatedText_ = "Accumulated";
        private string symbolCumulativePercentText_ = "Accumulated Error (%)";
        /// <summary>
        /// Raw per-channel numbers: three for each of sixteen channels, 48 fields in all, each
        /// starting at 0. They are read and written only under _object. The text on screen comes
        /// from the matching MeasureDataChan getter, which formats these fields, not from the
        /// fields themselves.
        /// </summary>
        private double valueChan1Inst_ = 0;
        private double valueChan1Acc_ = 0;
        private double valueChan1CumuPerc_ = 0;
        private double valueChan2Inst_ = 0;
        private double valueChan2Acc_ = 0;
        private double valueChan2CumuPerc_ = 0;
        private double valueChan3Inst_ = 0;
        private double valueChan3Acc_ = 0;
        private double valueChan3CumuPerc_ = 0;
        private double valueChan4Inst_ = 0;
        private double valueChan4Acc_ = 0;
        private double valueChan4CumuPerc_ = 0;
        private double valueChan5Inst_ = 0;
        private double valueChan5Acc_ = 0;
        private double valueChan5CumuPerc_ = 0;
        private double valueChan6Inst_ = 0;
        private double valueChan6Acc_ = 0;
        private double valueChan6CumuPerc_ = 0;
        private double valueChan7Inst_ = 0;
        private double valueChan7Acc_ = 0;
        private double valueChan7CumuPerc_ = 0;
        private double valueChan8Inst_ = 0;
        private double valueChan8Acc_ = 0;
        private double valueChan8CumuPerc_ = 0;
        private double valueChan9Inst_ = 0;
        private double valueChan9Acc_ = 0;
        private double valueChan9CumuPerc_ = 0;
        private double valueChan10Inst_ = 0;
        private double valueChan10Acc_ = 0;
        private double valueChan10CumuPerc_ = 0;
        private double valueChan11Inst_ = 0;
        private double valueChan11Acc_ = 0;
        private double valueChan11CumuPerc_ = 0;
        private double valueChan12Inst_ = 0;
        private double valueChan12Acc_ = 0;
        private double valueChan12CumuPerc_ = 0;
        private double valueChan13Inst_ = 0;
        private double valueChan13Acc_ = 0;
        private double valueChan13CumuPerc_ = 0;
        private double valueChan14Inst_ = 0;
        private double valueChan14Acc_ = 0;
        private double valueChan14CumuPerc_ = 0;
        private double valueChan15Inst_ = 0;
        private double valueChan15Acc_ = 0;
        private double valueChan15CumuPerc_ = 0;
        private double valueChan16Inst_ = 0;
        private double valueChan16Acc_ = 0;
        private double valueChan16CumuPerc_ = 0;

        /// <summary>
        /// Raised through OnPropertyChanged. The channel setters raise it from thread-pool tasks,
        /// so a subscriber can be called off the UI thread and can be called concurrently for
        /// different channels.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged through a null-conditional call. With no subscribers, nothing
        /// happens. The notification carries only the name, so the string passed must exactly match
        /// the name of the bound property; a misspelt name raises an event that no binding reacts
        /// to.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        public SERMeasurementControls()
        {
            // Creates the named elements from the XAML, such as symbolTxt, gridChanN,
            // valueChanNAccu and cb_save. UpdateTable and the save handler use these elements, so
            // nothing that reaches those members can run before this call.
            InitializeComponent();

            // Makes the control its own binding source, so bindings in its XAML resolve against
            // the properties of this class. The notifications from OnPropertyChanged are what
            // refresh those bindings.
            this.DataContext = this;
        }

        /// <summary>
        /// A plain get/set with no change notification and no lock, so a binding to this property
        /// is not refreshed when the dictionary is replaced.
        /// </summary>
        public Dictionary<MEASUREMENTSCONTROL, bool> MeasurementControlDict
        {
            get
            {
                return this.measurementControlDict_;
            }

            set
            {
                this.measurementControlDict_ = value;
            }
        }

        /// <summary>
        /// Setting this key neither takes _object nor raises PropertyChanged. The instant cells
        /// keep their old text until the next ValueChanNInst write for each channel queues a
        /// notification and the cell re-reads with the new formatter.
        /// </summary>
        public MEASUREMENTSCONTROL MeasurementsControlInstant
        {
            get
            {
                return measurementsControlInstant_;
            }

            set
            {
                this.measurementsControlInstant_ = value;
            }
        }

        /// <summary>
        /// Same behaviour as the instant key, for the accumulated column: a new key shows per
        /// channel only after that channel's next ValueChanNAcc write.
        /// </summary>
        public MEASUREMENTSCONTROL MeasurementsControlAccumulated
        {
            get
            {
                return measurementsControlAccumulated_;
            }

            set
            {
                this.measurementsControlAccumulated_ = value;
            }
        }

        /// <summary>
        /// Same behaviour for the cumulative-percent column: a new key is used on the next read,
        /// which happens after the next ValueChanNCumuPerc write for that channel.
        /// </summary>
        public MEASUREMENTSCONTROL MeasurementsControlCumulative
        {
            get
            {
                return this.measurementsControlCumulative_;
            }

            set
            {
                this.measurementsControlCumulative_ = value;
            }
        }

        /// <summary>
        /// Every assignment reruns UpdateTable, even when the value is unchanged. No
        /// PropertyChanged is raised for IsTitle itself.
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

                // True applies title styling and false applies data-row styling. The theme is read
                // only here, so a later theme change is not reflected until IsTitle is set again.
                UpdateTable(isTitle_);
            }
        }

        /// <summary>
        /// Restyles this row's named elements for title mode or data mode. Both branches hide the
        /// accumulated and cumulative-percent cells of all sixteen channels, and the two matching
        /// column titles. They use Hidden rather than Collapsed, so the hidden cells keep their
        /// layout space and the columns stay aligned. Neither branch ever sets anything back to
        /// Visible, so only the symbol and instant columns remain shown after IsTitle has been set
        /// once.
        /// </summary>
        private void UpdateTable(bool value)
        {
            if (value)
            {
                // Picks the first RGB color when Appearance.DarkTheme is true and the second one
                // otherwise. The same choice repeats for every grid below, and each grid gets its
                // own new brush instance.
                this.symbolTxt.Background = (Appearance.DarkTheme == true) ? new SolidColorBrush(Color.FromRgb(57, 55, 53)) : new SolidColorBrush(Color.FromRgb(191, 191, 189));

                // Hiding these two title labels leaves only the symbol title and the instant title
                // visible in the title row.
                this.titleAccumulatedTxt.Visibility = Visibility.Hidden;
                this.titleCumulativePercent.Visibility = Visibility.Hidden;

                // Paints the grid behind the symbol value with the same theme color as the symbol
                // label, so the title row's label area looks uniform.
                this.gridSymbolValue.Background = (Appearance.DarkTheme == true) ? new SolidColorBrush(Color.FromRgb(57, 55, 53)) : new SolidColorBrush(Color.FromRgb(191, 191, 189));

                // Channel grids 1 to 16 follow the same three steps: set the background brush,
                // hide the accumulated cell, then hide the cumulative-percent cell.
                this.gridChan1.Background = (Appearance.DarkTheme == true) ? new SolidColorBrush(Color.FromRgb(57, 55, 53)) : new SolidColorBrush(Color.FromRgb(191, 191, 189));
                this.valueChan1Accu.Visibility = Visibility.Hidden;
                this.valueChan1CumuPerc.Visibility = Visibility.Hidden;

                this.gridChan2.Background = (Appearance.DarkTheme == true) ? new SolidColorBrush(Color.FromRgb(57, 55, 53)) : new SolidColorBrush(Color.FromRgb(191, 191, 189));
                this.valueChan2Accu.Visibility = Visibility.Hidden;
                this.valueChan2CumuPerc.Visibility = Visibility.Hidden;

                this.gridChan3.Background = (Appearance.DarkTheme == true) ? new SolidColorBrush(Color.FromRgb(57, 55, 53)) : new SolidColorBrush(Color.FromRgb(191, 191, 189));
                this.valueChan3Accu.Visibility = Visibility.Hidden;
                this.valueChan3CumuPerc.Visibility = Visibility.Hidden;

                this.gridChan4.Background = (Appearance.DarkTheme == true) ? new SolidColorBrush(Color.FromRgb(57, 55, 53)) : new SolidColorBrush(Color.FromRgb(191, 191, 189));
                this.valueChan4Accu.Visibility = Visibility.Hidden;
                this.valueChan4CumuPerc.Visibility = Visibility.Hidden;

                this.gridChan5.Background = (Appearance.DarkTheme == true) ? new SolidColorBrush(Color.FromRgb(57, 55, 53)) : new SolidColorBrush(Color.FromRgb(191, 191, 189));
                this.valueChan5Accu.Visibility = Visibility.Hidden;
                this.valueChan5CumuPerc.Visibility = Visibility.Hidden;

                this.gridChan6.Background = (Appearance.DarkTheme == true) ? new SolidColorBrush(Color.FromRgb(57, 55, 53)) : new SolidColorBrush(Color.FromRgb(191, 191, 189));
                this.valueChan6Accu.Visibility = Visibility.Hidden;
                this.valueChan6CumuPerc.Visibility = Visibility.Hidden;

                this.gridChan7.Background = (Appearance.DarkTheme == true) ? new SolidColorBrush(Color.FromRgb(57, 55, 53)) : new SolidColorBrush(Color.FromRgb(191, 191, 189));
                this.valueChan7Accu.Visibility = Visibility.Hidden;
                this.valueChan7CumuPerc.Visibility = Visibility.Hidden;

                // Channels 8 to 16 use the same brush choice as channels 1 to 7; the order of
                // channels does not matter, because no step depends on another.
                this.gridChan8.Background = (Appearance.DarkTheme == true) ? new SolidColorBrush(Color.FromRgb(57, 55, 53)) : new SolidColorBrush(Color.FromRgb(191, 191, 189));
                this.valueChan8Accu.Visibility = Visibility.Hidden;
                this.valueChan8CumuPerc.Visibility = Visibility.Hidden;

                this.gridChan9.Background = (Appearance.DarkTheme == true) ? new SolidColorBrush(Color.FromRgb(57, 55, 53)) : new SolidColorBrush(Color.FromRgb(191, 191, 189));
                this.valueChan9Accu.Visibility = Visibility.Hidden;
                this.valueChan9CumuPerc.Visibility = Visibility.Hidden;

                this.gridChan10.Background = (Appearance.DarkTheme == true) ? new SolidColorBrush(Color.FromRgb(57, 55, 53)) : new SolidColorBrush(Color.FromRgb(191, 191, 189));
                this.valueChan10Accu.Visibility = Visibility.Hidden;
                this.valueChan10CumuPerc.Visibility = Visibility.Hidden;

                this.gridChan11.Background = (Appearance.DarkTheme == true) ? new SolidColorBrush(Color.FromRgb(57, 55, 53)) : new SolidColorBrush(Color.FromRgb(191, 191, 189));
                this.valueChan11Accu.Visibility = Visibility.Hidden;
                this.valueChan11CumuPerc.Visibility = Visibility.Hidden;

                this.gridChan12.Background = (Appearance.DarkTheme == true) ? new SolidColorBrush(Color.FromRgb(57, 55, 53)) : new SolidColorBrush(Color.FromRgb(191, 191, 189));
                this.valueChan12Accu.Visibility = Visibility.Hidden;
                this.valueChan12CumuPerc.Visibility = Visibility.Hidden;

                this.gridChan13.Background = (Appearance.DarkTheme == true) ? new SolidColorBrush(Color.FromRgb(57, 55, 53)) : new SolidColorBrush(Color.FromRgb(191, 191, 189));
                this.valueChan13Accu.Visibility = Visibility.Hidden;
                this.valueChan13CumuPerc.Visibility = Visibility.Hidden;

                this.gridChan14.Background = (Appearance.DarkTheme == true) ? new SolidColorBrush(Color.FromRgb(57, 55, 53)) : new SolidColorBrush(Color.FromRgb(191, 191, 189));
                this.valueChan14Accu.Visibility = Visibility.Hidden;
                this.valueChan14CumuPerc.Visibility = Visibility.Hidden;

                this.gridChan15.Background = (Appearance.DarkTheme == true) ? new SolidColorBrush(Color.FromRgb(57, 55, 53)) : new SolidColorBrush(Color.FromRgb(191, 191, 189));
                this.valueChan15Accu.Visibility = Visibility.Hidden;
                this.valueChan15CumuPerc.Visibility = Visibility.Hidden;

                // Last channel of the title branch. The class keeps no per-channel array, so each
                // channel's elements are named and handled one by one.
                this.gridChan16.Background = (Appearance.DarkTheme == true) ? new SolidColorBrush(Color.FromRgb(57, 55, 53)) : new SolidColorBrush(Color.FromRgb(191, 191, 189));
                this.valueChan16Accu.Visibility = Visibility.Hidden;
                this.valueChan16CumuPerc.Visibility = Visibility.Hidden;
            }
            else
            {
                // Data-row branch. No backgrounds are changed here, so each grid keeps whatever
                // brush it already had from the XAML or from an earlier call with true.
                this.titleAccumulatedTxt.Visibility = Visibility.Hidden;
                this.titleCumulativePercent.Visibility = Visibility.Hidden;

                // Empties the instant and accumulated title captions. A data row therefore shows
                // no column headings, even though titleInstantTxt itself stays visible.
                this.titleInstantTxt.Content = "";
                this.titleAccumulatedTxt.Content = "";

                // Zero thickness removes the border around the instant title cell in this row.
                this.borderTitleInstantTxt.BorderThickness = new Thickness(0);

                // Same per-channel hiding as in the title branch, repeated for channels 1 through
                // 16.
                this.valueChan1Accu.Visibility = Visibility.Hidden;
                this.valueChan1CumuPerc.Visibility = Visibility.Hidden;

                this.valueChan2Accu.Visibility = Visibility.Hidden;
                this.valueChan2CumuPerc.Visibility = Visibility.Hidden;

                this.valueChan3Accu.Visibility = Visibility.Hidden;
                this.valueChan3CumuPerc.Visibility = Visibility.Hidden;

                this.valueChan4Accu.Visibility = Visibility.Hidden;
                this.valueChan4CumuPerc.Visibility = Visibility.Hidden;

                this.valueChan5Accu.Visibility = Visibility.Hidden;
                this.valueChan5CumuPerc.Visibility = Visibility.Hidden;

                this.valueChan6Accu.Visibility = Visibility.Hidden;
                this.valueChan6CumuPerc.Visibility = Visibility.Hidden;

                this.valueChan7Accu.Visibility = Visibility.Hidden;
                this.valueChan7CumuPerc.Visibility = Visibility.Hidden;

                this.valueChan8Accu.Visibility = Visibility.Hidden;
                this.valueChan8CumuPerc.Visibility = Visibility.Hidden;

                this.valueChan9Accu.Visibility = Visibility.Hidden;
                this.valueChan9CumuPerc.Visibility = Visibility.Hidden;

                this.valueChan10Accu.Visibility = Visibility.Hidden;
                this.valueChan10CumuPerc.Visibility = Visibility.Hidden;

                this.valueChan11Accu.Visibility = Visibility.Hidden;
                this.valueChan11CumuPerc.Visibility = Visibility.Hidden;

                this.valueChan12Accu.Visibility = Visibility.Hidden;
                this.valueChan12CumuPerc.Visibility = Visibility.Hidden;

                this.valueChan13Accu.Visibility = Visibility.Hidden;
                this.valueChan13CumuPerc.Visibility = Visibility.Hidden;

                this.valueChan14Accu.Visibility = Visibility.Hidden;
                this.valueChan14CumuPerc.Visibility = Visibility.Hidden;

                this.valueChan15Accu.Visibility = Visibility.Hidden;
                this.valueChan15CumuPerc.Visibility = Visibility.Hidden;

                // Last channel hidden in the data-row branch. Any element added for a new channel
                // also needs a line in both branches.
                this.valueChan16Accu.Visibility = Visibility.Hidden;
                this.valueChan16CumuPerc.Visibility = Visibility.Hidden;
            }
        }

        //Standard Measurements Labels
        public string SymbolText
        {
            get
            {
                return this.symbolText_;
            }

            set
            {
                // Stores the new label and raises the notification at once on the caller's thread,
                // without taking _object. This differs from the channel value setters, which raise
                // theirs on a task.
                this.symbolText_ = value;

                OnPropertyChanged("SymbolText");
            }
        }

        public string SymbolInstantText
        {
            get
            {
                return this.symbolInstantText_;
            }

            set
            {
                // Replaces the instant caption text. Setting the same text again still raises a
                // notification.
                this.symbolInstantText_ = value;

                OnPropertyChanged("SymbolInstantText");
            }
        }

        public string SymbolAccumulatedText
        {
            get
            {
                return this.symbolAccumulatedText_;
            }

            set
            {
                // Replaces the accumulated caption text. The notification is raised synchronously,
                // as with the other label setters.
                this.symbolAccumulatedText_ = value;

                OnPropertyChanged("SymbolAccumulatedText");
            }
        }

        public string SymbolCumulativePercentText
        {
            get
            {
                return this.symbolCumulativePercentText_;
            }

            set
            {
                // Replaces the cumulative-percent caption text. A null value is stored as given.
                this.symbolCumulativePercentText_ = value;

                OnPropertyChanged("SymbolCumulativePercentText");
            }
        }

        //Channel 1 Measurements.
        public double ValueChan1Inst
        {
            get
            {
                // Reads under _object, so this read never interleaves with a setter on any channel
                // of any instance.
                lock (_object)
                    return this.valueChan1Inst_;
            }

            set
            {
                // The store and the Task.Run call both happen inside the lock. The queued
                // notification runs later on a thread-pool thread, which does not hold this lock,
                // and a binding that reacts then takes the lock again through
                // MeasureDataChanInst1.
                lock (_object)
                {
                    this.valueChan1Inst_ = value;

                    Task.Run(() =>
                    {
                        // Notifies the formatted property, not ValueChan1Inst, so anything bound
                        // to the raw double is never told it changed. Example: ValueChan1Inst =
                        // 230.4 stores 230.4, the task raises MeasureDataChanInst1, and a bound
                        // element re-reads that property to get the formatted text.
                        OnPropertyChanged("MeasureDataChanInst1");
                    });
                }
            }
        }

        /// <summary>
        /// Returns the channel 1 instant value as display text. It looks up the formatter for
        /// measurementsControlInstant_ on every read, so a changed key takes effect at the next
        /// read.
        /// </summary>
        public string MeasureDataChanInst1
        {
            get
            {
                // Reads the key field and the number inside one lock, so the formatted text pairs
                // a value with the key as it was at that moment.
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlInstant_].GetFormattedValue(this.valueChan1Inst_);
            }
        }

        /// <summary>
        /// Accumulated value for channel 1. It follows the same store-then-notify pattern and
        /// raises MeasureDataChanAcc1.
        /// </summary>
        public double ValueChan1Acc
        {
            get
            {
                lock (_object)
                    return this.valueChan1Acc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan1Acc_ = value;

                    // Queues the accumulated notification separately from the instant one, so the
                    // two columns of a channel refresh independently and in no guaranteed order.
                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanAcc1");
                    });
                }
            }
        }

        public string MeasureDataChanAcc1
        {
            get
            {
                // Uses the accumulated key, so all sixteen accumulated cells share one formatter.
                lock(_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlAccumulated_].GetFormattedValue(this.valueChan1Acc_);
            }
        }

        /// <summary>
        /// Cumulative error percent for channel 1. It raises MeasureDataChanCumPerc1, whose name
        /// uses CumPerc rather than the field's CumuPerc, so any code that builds one name from the
        /// other must allow for that difference.
        /// </summary>
        public double ValueChan1CumuPerc
        {
            get
            {
                lock (_object)
                    return this.valueChan1CumuPerc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan1CumuPerc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanCumPerc1");
                    });
                }
            }
        }

        public string MeasureDataChanCumPerc1
        {
            get
            {
                // Formats through the cumulative key. Storing 0.25, for example, gives whatever
                // string that formatter produces for 0.25, including its unit and precision.
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlCumulative_].GetFormattedValue(this.valueChan1CumuPerc_);
            }
        }

        // Measurements Changel 2

        public double ValueChan2Inst
        {
            // Channel 2 repeats channel 1 exactly; only the field names and the notified property
            // names change.
            get
            {
                lock (_object)
                    return this.valueChan2Inst_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan2Inst_ = value;

                    // Each write starts a new task, so rapid writes queue several notifications.
                    // Each re-read then shows the latest stored value, not necessarily the value
                    // that triggered it.
                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanInst2");
                    });
                }
            }
        }

        public string MeasureDataChanInst2
        {
            get
            {
                // The instant key is shared with every other channel, so channels 1 to 16 always
                // format instant values the same way.
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlInstant_].GetFormattedValue(this.valueChan2Inst_);
            }
        }

        public double ValueChan2Acc
        {
            get
            {
                lock (_object)
                    return this.valueChan2Acc_;
            }

            set
            {
                lock (_object)
                {
                    // The setter does not compare the new value with the old one, so writing the
                    // same number again still queues a notification.
                    this.valueChan2Acc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanAcc2");
                    });
                }
            }
        }

        public string MeasureDataChanAcc2
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlAccumulated_].GetFormattedValue(this.valueChan2Acc_);
            }
        }

        public double ValueChan2CumuPerc
        {
            get
            {
                lock (_object)
                    return this.valueChan2CumuPerc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan2CumuPerc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanCumPerc2");
                    });
                }
            }
        }

        public string MeasureDataChanCumPerc2
        {
            get
            {
                // The cumulative-percent string for channel 2 comes from the same formatter as
                // every other channel's cumulative cell.
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlCumulative_].GetFormattedValue(this.valueChan2CumuPerc_);
            }
        }

        // Measurements Changel 3

        public double ValueChan3Inst
        {
            // Channel 3 properties follow the same three-value layout as channels 1 and 2.
            get
            {
                lock (_object)
                    return this.valueChan3Inst_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan3Inst_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanInst3");
                    });
                }
            }
        }

        public string MeasureDataChanInst3
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlInstant_].GetFormattedValue(this.valueChan3Inst_);
            }
        }

        public double ValueChan3Acc
        {
            get
            {
                lock (_object)
                    return this.valueChan3Acc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan3Acc_ = value;

                    // Example: ValueChan3Acc = 12.5 stores 12.5 and queues a MeasureDataChanAcc3
                    // notification. A binding then reads MeasureDataChanAcc3, which formats 12.5
                    // with the accumulated key's formatter.
                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanAcc3");
                    });
                }
            }
        }

        public string MeasureDataChanAcc3
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlAccumulated_].GetFormattedValue(this.valueChan3Acc_);
            }
        }

        public double ValueChan3CumuPerc
        {
            get
            {
                lock (_object)
                    return this.valueChan3CumuPerc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan3CumuPerc_ = value;

                    Task.Run(() =>
                    {
                        // The literal here must match the property name MeasureDataChanCumPerc3
                        // exactly; if the property is renamed and this string is not, the cell
                        // silently stops refreshing.
                        OnPropertyChanged("MeasureDataChanCumPerc3");
                    });
                }
            }
        }

        public string MeasureDataChanCumPerc3
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlCumulative_].GetFormattedValue(this.valueChan3CumuPerc_);
            }
        }

        // Measurements Changel 4

        public double ValueChan4Inst
        {
            // Channel 4: the raw getters return the last stored double, or 0 before the first
            // write, and raise nothing.
            get
            {
                lock (_object)
                    return this.valueChan4Inst_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan4Inst_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanInst4");
                    });
                }
            }
        }

        public string MeasureDataChanInst4
        {
            get
            {
                // The key lookup and the formatting both run while the static lock is held, so a
                // slow formatter delays reads and writes on every channel.
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlInstant_].GetFormattedValue(this.valueChan4Inst_);
            }
        }

        public double ValueChan4Acc
        {
            get
            {
                lock (_object)
                    return this.valueChan4Acc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan4Acc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanAcc4");
                    });
                }
            }
        }

        public string MeasureDataChanAcc4
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlAccumulated_].GetFormattedValue(this.valueChan4Acc_);
            }
        }

        /// <summary>
        /// The channel 4 cumulative setter queues MeasureDataChanCumPerc4; the CumPerc spelling is
        /// the same for all sixteen channels.
        /// </summary>
        public double ValueChan4CumuPerc
        {
            get
            {
                lock (_object)
                    return this.valueChan4CumuPerc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan4CumuPerc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanCumPerc4");
                    });
                }
            }
        }

        public string MeasureDataChanCumPerc4
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlCumulative_].GetFormattedValue(this.valueChan4CumuPerc_);
            }
        }

        // Measurements Changel 5

        public double ValueChan5Inst
        {
            // Channel 5 follows the same pattern.
            get
            {
                lock (_object)
                    return this.valueChan5Inst_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan5Inst_ = value;

                    // Tasks from different channels run independently, so the channel 5
                    // notification can reach subscribers before or after notifications queued
                    // earlier for other channels.
                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanInst5");
                    });
                }
            }
        }

        public string MeasureDataChanInst5
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlInstant_].GetFormattedValue(this.valueChan5Inst_);
            }
        }

        public double ValueChan5Acc
        {
            get
            {
                lock (_object)
                    return this.valueChan5Acc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan5Acc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanAcc5");
                    });
                }
            }
        }

        public string MeasureDataChanAcc5
        {
            get
            {
                // Reads valueChan5Acc_ and the accumulated key together under the lock, as in
                // every formatted getter.
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlAccumulated_].GetFormattedValue(this.valueChan5Acc_);
            }
        }

        public double ValueChan5CumuPerc
        {
            get
            {
                lock (_object)
                    return this.valueChan5CumuPerc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan5CumuPerc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanCumPerc5");
                    });
                }
            }
        }

        public string MeasureDataChanCumPerc5
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlCumulative_].GetFormattedValue(this.valueChan5CumuPerc_);
            }
        }

        // Measurements Changel 6

        public double ValueChan6Inst
        {
            // Channel 6 follows the same pattern.
            get
            {
                lock (_object)
                    return this.valueChan6Inst_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan6Inst_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanInst6");
                    });
                }
            }
        }

        public string MeasureDataChanInst6
        {
            get
            {
                // The instant formatted getter for channel 6 locks like the others. A binding
                // reading it from the UI thread waits while any setter holds _object.
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlInstant_].GetFormattedValue(this.valueChan6Inst_);
            }
        }

        public double ValueChan6Acc
        {
            get
            {
                lock (_object)
                    return this.valueChan6Acc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan6Acc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanAcc6");
                    });
                }
            }
        }

        public string MeasureDataChanAcc6
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlAccumulated_].GetFormattedValue(this.valueChan6Acc_);
            }
        }

        public double ValueChan6CumuPerc
        {
            get
            {
                lock (_object)
                    return this.valueChan6CumuPerc_;
            }

            set
            {
                lock (_object)
                {
                    // Stores the cumulative percent for channel 6 and then queues its
                    // notification. The stored value is visible to getters as soon as the lock is
                    // released, before the notification arrives.
                    this.valueChan6CumuPerc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanCumPerc6");
                    });
                }
            }
        }

        public string MeasureDataChanCumPerc6
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlCumulative_].GetFormattedValue(this.valueChan6CumuPerc_);
            }
        }

        // Measurements Changel 7

        public double ValueChan7Inst
        {
            // Channel 7 follows the same pattern.
            get
            {
                lock (_object)
                    return this.valueChan7Inst_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan7Inst_ = value;

                    Task.Run(() =>
                    {
                        // The notified name ends in 7. Each channel number appears in exactly one
                        // notification string per column.
                        OnPropertyChanged("MeasureDataChanInst7");
                    });
                }
            }
        }

        public string MeasureDataChanInst7
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlInstant_].GetFormattedValue(this.valueChan7Inst_);
            }
        }

        public double ValueChan7Acc
        {
            get
            {
                lock (_object)
                    return this.valueChan7Acc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan7Acc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanAcc7");
                    });
                }
            }
        }

        public string MeasureDataChanAcc7
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlAccumulated_].GetFormattedValue(this.valueChan7Acc_);
            }
        }

        public double ValueChan7CumuPerc
        {
            get
            {
                lock (_object)
                    return this.valueChan7CumuPerc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan7CumuPerc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanCumPerc7");
                    });
                }
            }
        }

        public string MeasureDataChanCumPerc7
        {
            get
            {
                // Formats the channel 7 cumulative value; with no write since construction, it
                // formats 0.
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlCumulative_].GetFormattedValue(this.valueChan7CumuPerc_);
            }
        }

        // Measurements Changel 8

        public double ValueChan8Inst
        {
            // Channel 8 follows the same pattern.
            get
            {
                lock (_object)
                    return this.valueChan8Inst_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan8Inst_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanInst8");
                    });
                }
            }
        }

        public string MeasureDataChanInst8
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlInstant_].GetFormattedValue(this.valueChan8Inst_);
            }
        }

        public double ValueChan8Acc
        {
            get
            {
                lock (_object)
                    return this.valueChan8Acc_;
            }

            set
            {
                lock (_object)
                {
                    // Stores the accumulated value as given; no range check is made, so negative
                    // numbers, NaN or infinity reach the formatter unchanged.
                    this.valueChan8Acc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanAcc8");
                    });
                }
            }
        }

        public string MeasureDataChanAcc8
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlAccumulated_].GetFormattedValue(this.valueChan8Acc_);
            }
        }

        public double ValueChan8CumuPerc
        {
            get
            {
                lock (_object)
                    return this.valueChan8CumuPerc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan8CumuPerc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanCumPerc8");
                    });
                }
            }
        }

        public string MeasureDataChanCumPerc8
        {
            get
            {
                // Cumulative text for channel 8, read under the same lock as all the other cells.
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlCumulative_].GetFormattedValue(this.valueChan8CumuPerc_);
            }
        }

        // Measurements Changel 9

        public double ValueChan9Inst
        {
            // Channel 9 follows the same pattern.
            get
            {
                lock (_object)
                    return this.valueChan9Inst_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan9Inst_ = value;

                    Task.Run(() =>
                    {
                        // Raised on a thread-pool thread; a subscriber that touches UI elements
                        // directly from this notification runs off the UI thread.
                        OnPropertyChanged("MeasureDataChanInst9");
                    });
                }
            }
        }

        public string MeasureDataChanInst9
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlInstant_].GetFormattedValue(this.valueChan9Inst_);
            }
        }

        public double ValueChan9Acc
        {
            get
            {
                lock (_object)
                    return this.valueChan9Acc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan9Acc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanAcc9");
                    });
                }
            }
        }

        public string MeasureDataChanAcc9
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlAccumulated_].GetFormattedValue(this.valueChan9Acc_);
            }
        }

        public double ValueChan9CumuPerc
        {
            get
            {
                lock (_object)
                    return this.valueChan9CumuPerc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan9CumuPerc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanCumPerc9");
                    });
                }
            }
        }

        public string MeasureDataChanCumPerc9
        {
            get
            {
                // Uses the cumulative key, just as channels 1 to 8 do.
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlCumulative_].GetFormattedValue(this.valueChan9CumuPerc_);
            }
        }

        // Measurements Changel 10

        public double ValueChan10Inst
        {
            // Channel 10: two-digit channels use the same naming scheme, such as
            // MeasureDataChanInst10, with no zero padding.
            get
            {
                lock (_object)
                    return this.valueChan10Inst_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan10Inst_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanInst10");
                    });
                }
            }
        }

        public string MeasureDataChanInst10
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlInstant_].GetFormattedValue(this.valueChan10Inst_);
            }
        }

        public double ValueChan10Acc
        {
            get
            {
                lock (_object)
                    return this.valueChan10Acc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan10Acc_ = value;

                    Task.Run(() =>
                    {
                        // Queues MeasureDataChanAcc10; the suffix 10 must match the property name
                        // below exactly.
                        OnPropertyChanged("MeasureDataChanAcc10");
                    });
                }
            }
        }

        public string MeasureDataChanAcc10
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlAccumulated_].GetFormattedValue(this.valueChan10Acc_);
            }
        }

        public double ValueChan10CumuPerc
        {
            get
            {
                lock (_object)
                    return this.valueChan10CumuPerc_;
            }

            set
            {
                lock (_object)
                {
                    // Stores the cumulative value for channel 10 under the shared static lock.
                    this.valueChan10CumuPerc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanCumPerc10");
                    });
                }
            }
        }

        public string MeasureDataChanCumPerc10
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlCumulative_].GetFormattedValue(this.valueChan10CumuPerc_);
            }
        }

        // Measurements Changel 11

        public double ValueChan11Inst
        {
            // Channel 11 follows the same pattern.
            get
            {
                lock (_object)
                    return this.valueChan11Inst_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan11Inst_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanInst11");
                    });
                }
            }
        }

        public string MeasureDataChanInst11
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlInstant_].GetFormattedValue(this.valueChan11Inst_);
            }
        }

        public double ValueChan11Acc
        {
            get
            {
                lock (_object)
                    return this.valueChan11Acc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan11Acc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanAcc11");
                    });
                }
            }
        }

        public string MeasureDataChanAcc11
        {
            get
            {
                // Accumulated text for channel 11, from the formatter selected by
                // measurementsControlAccumulated_.
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlAccumulated_].GetFormattedValue(this.valueChan11Acc_);
            }
        }

        public double ValueChan11CumuPerc
        {
            get
            {
                lock (_object)
                    return this.valueChan11CumuPerc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan11CumuPerc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanCumPerc11");
                    });
                }
            }
        }

        public string MeasureDataChanCumPerc11
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlCumulative_].GetFormattedValue(this.valueChan11CumuPerc_);
            }
        }

        // Measurements Changel 12

        public double ValueChan12Inst
        {
            // Channel 12 follows the same pattern.
            get
            {
                lock (_object)
                    return this.valueChan12Inst_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan12Inst_ = value;

                    Task.Run(() =>
                    {
                        // One task per write, as in every channel, so a steady stream of updates
                        // on all sixteen channels queues up to 48 small tasks per round.
                        OnPropertyChanged("MeasureDataChanInst12");
                    });
                }
            }
        }

        public string MeasureDataChanInst12
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlInstant_].GetFormattedValue(this.valueChan12Inst_);
            }
        }

        public double ValueChan12Acc
        {
            get
            {
                lock (_object)
                    return this.valueChan12Acc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan12Acc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanAcc12");
                    });
                }
            }
        }

        public string MeasureDataChanAcc12
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlAccumulated_].GetFormattedValue(this.valueChan12Acc_);
            }
        }

        public double ValueChan12CumuPerc
        {
            get
            {
                lock (_object)
                    return this.valueChan12CumuPerc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan12CumuPerc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanCumPerc12");
                    });
                }
            }
        }

        public string MeasureDataChanCumPerc12
        {
            get
            {
                // Cumulative text for channel 12; the lookup runs again on every read.
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlCumulative_].GetFormattedValue(this.valueChan12CumuPerc_);
            }
        }

        // Measurements Changel 13

        public double ValueChan13Inst
        {
            // Channel 13 follows the same pattern.
            get
            {
                lock (_object)
                    return this.valueChan13Inst_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan13Inst_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanInst13");
                    });
                }
            }
        }

        public string MeasureDataChanInst13
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlInstant_].GetFormattedValue(this.valueChan13Inst_);
            }
        }

        public double ValueChan13Acc
        {
            get
            {
                lock (_object)
                    return this.valueChan13Acc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan13Acc_ = value;

                    // Accumulated notification for channel 13, raised after the store and outside
                    // the lock.
                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanAcc13");
                    });
                }
            }
        }

        public string MeasureDataChanAcc13
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlAccumulated_].GetFormattedValue(this.valueChan13Acc_);
            }
        }

        public double ValueChan13CumuPerc
        {
            get
            {
                lock (_object)
                    return this.valueChan13CumuPerc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan13CumuPerc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanCumPerc13");
                    });
                }
            }
        }

        public string MeasureDataChanCumPerc13
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlCumulative_].GetFormattedValue(this.valueChan13CumuPerc_);
            }
        }

        // Measurements Changel 14

        public double ValueChan14Inst
        {
            // Channel 14 follows the same pattern.
            get
            {
                lock (_object)
                    return this.valueChan14Inst_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan14Inst_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanInst14");
                    });
                }
            }
        }

        public string MeasureDataChanInst14
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlInstant_].GetFormattedValue(this.valueChan14Inst_);
            }
        }

        public double ValueChan14Acc
        {
            get
            {
                lock (_object)
                    return this.valueChan14Acc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan14Acc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanAcc14");
                    });
                }
            }
        }

        public string MeasureDataChanAcc14
        {
            get
            {
                // Accumulated text for channel 14. A binding refreshes only after ValueChan14Acc
                // is written.
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlAccumulated_].GetFormattedValue(this.valueChan14Acc_);
            }
        }

        public double ValueChan14CumuPerc
        {
            get
            {
                lock (_object)
                    return this.valueChan14CumuPerc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan14CumuPerc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanCumPerc14");
                    });
                }
            }
        }

        public string MeasureDataChanCumPerc14
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlCumulative_].GetFormattedValue(this.valueChan14CumuPerc_);
            }
        }
        // Measurements Changel 15

        public double ValueChan15Inst
        {
            // Channel 15 follows the same pattern.
            get
            {
                lock (_object)
                    return this.valueChan15Inst_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan15Inst_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanInst15");
                    });
                }
            }
        }

        public string MeasureDataChanInst15
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlInstant_].GetFormattedValue(this.valueChan15Inst_);
            }
        }

        public double ValueChan15Acc
        {
            get
            {
                lock (_object)
                    return this.valueChan15Acc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan15Acc_ = value;

                    Task.Run(() =>
                    {
                        // Queues MeasureDataChanAcc15 for the accumulated cell of channel 15.
                        OnPropertyChanged("MeasureDataChanAcc15");
                    });
                }
            }
        }

        public string MeasureDataChanAcc15
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlAccumulated_].GetFormattedValue(this.valueChan15Acc_);
            }
        }

        public double ValueChan15CumuPerc
        {
            get
            {
                lock (_object)
                    return this.valueChan15CumuPerc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan15CumuPerc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanCumPerc15");
                    });
                }
            }
        }

        public string MeasureDataChanCumPerc15
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlCumulative_].GetFormattedValue(this.valueChan15CumuPerc_);
            }
        }
        // Measurements Changel 16

        public double ValueChan16Inst
        {
            // Channel 16 is the last channel. Adding a channel means adding fields, three value
            // properties, three formatted properties, XAML elements and lines in both branches of
            // UpdateTable.
            get
            {
                lock (_object)
                    return this.valueChan16Inst_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan16Inst_ = value;

                    Task.Run(() =>
                    {
                        // Final instant notification; it works exactly as the one for channel 1.
                        OnPropertyChanged("MeasureDataChanInst16");
                    });
                }
            }
        }

        public string MeasureDataChanInst16
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlInstant_].GetFormattedValue(this.valueChan16Inst_);
            }
        }

        public double ValueChan16Acc
        {
            get
            {
                lock (_object)
                    return this.valueChan16Acc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan16Acc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanAcc16");
                    });
                }
            }
        }

        public string MeasureDataChanAcc16
        {
            get
            {
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlAccumulated_].GetFormattedValue(this.valueChan16Acc_);
            }
        }

        public double ValueChan16CumuPerc
        {
            get
            {
                lock (_object)
                    return this.valueChan16CumuPerc_;
            }

            set
            {
                lock (_object)
                {
                    this.valueChan16CumuPerc_ = value;

                    Task.Run(() =>
                    {
                        OnPropertyChanged("MeasureDataChanCumPerc16");
                    });
                }
            }
        }

        public string MeasureDataChanCumPerc16
        {
            get
            {
                // Cumulative text for channel 16, formatted the same way as every other channel.
                lock (_object)
                    return MeasurementDetails.MeasurementsControlMapping[this.measurementsControlCumulative_].GetFormattedValue(this.valueChan16CumuPerc_);
            }
        }

        /// <summary>
        /// Signature for OnRightButtonClicked: parent receives this control, and sender receives
        /// the element that was clicked.
        /// </summary>
        public delegate void RightMouseButtonClickedEventHandler(object parent, object sender);

        public event RightMouseButtonClickedEventHandler OnRightButtonClicked;

        /// <summary>
        /// A mouse-button handler that passes the clicked element on to OnRightButtonClicked, so
        /// the host can tell which cell was chosen. The mouse event data is not used, and nothing
        /// happens when there are no subscribers.
        /// </summary>
        private void ValueChannelCopyEventHandler(object sender, MouseButtonEventArgs e)
        {
            this.OnRightButtonClicked?.Invoke(this, sender);
        }

        /// <summary>
        /// Raised when the save drop-down closes with its first entry selected.
        /// </summary>
        public event Action OnSaveButtonClick;
        /// <summary>
        /// Raised when the save drop-down closes with its second entry selected.
        /// </summary>
        public event Action OnSaveButtonAllClick;
        /// <summary>
        /// Runs each time the drop-down closes. SelectedIndex 0 raises OnSaveButtonClick, 1 raises
        /// OnSaveButtonAllClick, and -1 (no selection) or any higher index raises neither. The
        /// selection is not reset, so closing again with the same entry selected raises the same
        /// event again.
        /// </summary>
        private void cb_save_DropDownClosed(object sender, EventArgs e)
        {
            if (this.cb_save.SelectedIndex == 0)
            {
                OnSaveButtonClick?.Invoke();
            }
            if (this.cb_save.SelectedIndex == 1)
            {
                OnSaveButtonAllClick?.Invoke();
            }
            // Turns off keyboard focus for the combo box after every close, whichever branch ran.
            this.cb_save.Focusable = false;
        }
    }
}
