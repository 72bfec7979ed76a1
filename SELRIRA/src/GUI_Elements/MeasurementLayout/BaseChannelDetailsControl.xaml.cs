/*
 * A WPF user control that builds one expandable ChannelDetails panel for each requested channel,
 * each panel holding one ChannelDetailsContent row per available measurement, plus a column of
 * checkboxes that filter which measurement rows are shown. The constructor builds everything from
 * a ChannelDetailsSettings value. UpdateChannelDetails then pushes ChannelFrame values into the
 * rows, matching each row by the channel number kept in its Tag. Checkbox clicks and the ToggleAll
 * property both work on the filter grid and the MainGrid panels, and each raises a change for
 * ToggleAll so bindings re-read the combined state. A toggle button click passes
 * EnableHistoryNavigation on to OnHistoryNavigationEnabled subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SELRIRA.GUI_Elements.BoardModel;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    /// <summary>
    /// Interaction logic for BaseChannelDetailsControl.xaml
    /// </summary>
    public partial class BaseChannelDetailsControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Input to the constructor: channels holds channel numbers rather than positions, and
        /// combineChannels switches the panel headers between "Link" and "Channel".
        /// </summary>
        public struct ChannelDetailsSettings
        {
            public List<MEASUREMENTSCONTROL> availableMeasurements;
            public List<int> channels;

            public bool combineChannels;
            public bool addHistoryNavigation;
        }

        /// <summary>
        /// A list of all measurements that are shown in the control
        /// </summary>
        public List<MEASUREMENTSCONTROL> AvailableMeasurements;

        /// <summary>
        /// Is history navigation dots enabled in the measurements?
        /// </summary>
        private bool enableHistoryNavigation_;

        public bool EnableHistoryNavigation
        {
            get { return enableHistoryNavigation_; }
            set
            {
                enableHistoryNavigation_ = value;
                OnPropertyChanged("EnableHistoryNavigation");
            }
        }

        private bool addHistoryNavigation_ = true;
        /// <summary>
        /// The true default is replaced in the constructor by settings.addHistoryNavigation.
        /// </summary>
        public bool AddHistoryNavigation
        {
            get { return addHistoryNavigation_; }
            set
            {
                addHistoryNavigation_ = value;
                OnPropertyChanged("AddHistoryNavigation");
            }
        }
        
        /// <summary>
        /// Setting for enabling all measurements
        /// </summary>
        public bool ToggleAll
        {
            // Returns true only when every filter checkbox is checked, so an empty filter grid
            // yields true; each child is assumed to be a CheckBox.
            get
            {
                bool result = true;

                for (int row = 0; row < filterGrid.Children.Count; row++)
                {
                    CheckBox meas = filterGrid.Children[row] as CheckBox;
                    meas.Style = this.FindResource("CheckBoxStyle") as Style;
                    result = result && meas.IsChecked.Value;
                }

                return result;
            }

            set
            {
                // Checks or unchecks every filter box; setting IsChecked in code does not raise
                // Click, so Meas_Click is not run and visibility is applied below instead.
                for (int row = 0; row < filterGrid.Children.Count; row++)
                {
                    CheckBox meas = filterGrid.Children[row] as CheckBox;
                    meas.Style = this.FindResource("CheckBoxStyle") as Style;
                    meas.IsChecked = value;
                }

                // Shows or collapses every measurement row in every channel panel at once,
                // matching the new state of all the checkboxes.
                foreach (ChannelDetails srd in MainGrid.Children)
                {
                    foreach (ChannelDetailsContent content in srd.channelDetailsContent.Children)
                    {
                        content.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                    }
                }

                OnPropertyChanged(SELECTALLBINDING);
            }
        }

        private const string SELECTALLBINDING = "ToggleAll";

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="settings">The active channels and the available measurements</param>
        public BaseChannelDetailsControl(ChannelDetailsSettings settings)
        {
            // DataContext is set to the control itself so its XAML bindings resolve against these
            // properties.
            InitializeComponent();
            this.DataContext = this;

            AvailableMeasurements = settings.availableMeasurements;
            AddHistoryNavigation = settings.addHistoryNavigation;
            
            // ch is the row position and settings.channels[ch] the channel number, e.g. channels
            // {0, 2} gives rows 0 and 1 headed "Channel 1" and "Channel 3".
            for (int ch = 0; ch < settings.channels.Count; ch++)
            {
                //ch cannot be used as channel number when some channels are deactivated
                AddChannelDetailsControls(ch, settings.channels[ch], settings.availableMeasurements, settings.combineChannels);
            }

            // Runs after the panels exist, and every checkbox starts checked to match the rows,
            // which are visible when created.
            AddMeasurmentsToFilter(settings.availableMeasurements);
        }

        private void AddMeasurmentsToFilter(List<MEASUREMENTSCONTROL> availableMeasurements)
        {
            // Only the children are cleared here, not the row definitions.
            filterGrid.Children.Clear();

            for (int i = 0; i < availableMeasurements.Count; i++)
            {
                CheckBox cb = new CheckBox();
                TextBlock tb = new TextBlock()
                {
                    Text = MeasurementDetails.MeasurementsControlMapping[availableMeasurements[i]].GetName(),
                    TextWrapping = TextWrapping.Wrap
                };

                cb.Content = tb;
                // Tag keeps the measurement enum so Meas_Click can map a clicked box back to its
                // measurement.
                cb.Tag = availableMeasurements[i];
                cb.Style = this.FindResource("CheckBoxStyle") as Style;
                cb.Click += Meas_Click;
                cb.IsChecked = true;
                cb.Margin = new Thickness(3);

                // Each checkbox gets row i, and one auto-height row is added for each, so rows
                // follow the order of availableMeasurements.
                Grid.SetRow(cb, i);
                filterGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                filterGrid.Children.Add(cb);

            }
        }

        private void Meas_Click(object sender, RoutedEventArgs e)
        {

            // By the time Click fires, IsChecked already holds the new state, so it can be applied
            // directly.
            CheckBox selectedMeas = sender as CheckBox;
            MEASUREMENTSCONTROL selectedMeasCont = (MEASUREMENTSCONTROL)selectedMeas.Tag;

            foreach (ChannelDetails srd in MainGrid.Children)
            {
                foreach (ChannelDetailsContent content in srd.channelDetailsContent.Children)
                {
                    // Rows are matched by display name from MeasurementsControlMapping, so the
                    // same measurement is shown or hidden in every channel panel.
                    if (content.MeasureName.Equals(MeasurementDetails.MeasurementsControlMapping[selectedMeasCont].GetName()))
                    {
                        content.Visibility = selectedMeas.IsChecked.Value ? Visibility.Visible : Visibility.Collapsed;
                    }
                }
            }

            // Notifies ToggleAll so a bound select-all box recalculates whether all boxes are now
            // checked.
            OnPropertyChanged(SELECTALLBINDING);
        }

        /// <summary>
        /// Adds the channel detail controls to the layout
        /// </summary>
        /// <param name="index"></param>
        /// <param name="channelIndex"></param>
        /// <param name="availableMeasurements"></param>
        /// <param name="combineChannels"></param>
        private void AddChannelDetailsControls(int index, int channelIndex, List<MEASUREMENTSCONTROL> availableMeasurements, bool combineChannels )
        {
            // If any step throws ArgumentOutOfRangeException, it is caught and ignored and the
            // panel is not added to MainGrid.
            try
            {
                MainGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                ChannelDetails chandtls = new ChannelDetails() { Margin = new Thickness(0.0, 0.0, 0.0, 5.0) };

                // channelIndex is zero-based and shown one-based: channelIndex 2 gives "Link 3" or
                // "Channel 3".
                chandtls.channel_expander.Header =
                    combineChannels ?
                    String.Format("Link {0}", channelIndex + 1) :
                    String.Format("Channel {0}", channelIndex + 1);

                chandtls.channel_expander.Foreground = Brushes.White;
                

                for (int i = 0; i < availableMeasurements.Count; i++)
                {
                    chandtls.channelDetailsContent.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    ChannelDetailsContent cdcont = new ChannelDetailsContent(availableMeasurements[i]);
                    // The channel number is stored on each row so UpdateChannelDetails can find
                    // its data even when the panel's position differs from its channel.
                    cdcont.Tag = channelIndex;
                    // Rows show zero until the first update supplies a value.
                    cdcont.MeasurementValue = 0;

                    Grid.SetRow(cdcont, i);
                    chandtls.channelDetailsContent.Children.Add(cdcont);
                }

                Grid.SetRow(chandtls, index);
                MainGrid.Children.Add(chandtls);
            }
            catch (ArgumentOutOfRangeException) { }
        }
        

        /// <summary>
        /// Updates the channel details with the most recent data
        /// </summary>
        /// <param name="dataValues"></param>
        public void UpdateChannelDetails(ChannelFrame[] dataValues)
        {
            // Relies on each panel's content children being in the same order as
            // AvailableMeasurements, which holds because AddChannelDetailsControls adds them in
            // that order.
            foreach (ChannelDetails conties in MainGrid.Children)
            {
                for (int c = 0; c < AvailableMeasurements.Count; c++)
                {
                    ChannelDetailsContent cc = conties.channelDetailsContent.Children[c] as ChannelDetailsContent;

                    //need to make sure we get the right data (if some channels have been disabled, we cannot use the channel index nested loop)
                    int channel = (int)cc.Tag;
                    // Channels past the end of dataValues are skipped, and a measurement missing
                    // from a frame keeps the row's previous value.
                    if (dataValues.Length > channel)
                    {
                        if (dataValues[channel].ContainsKey(AvailableMeasurements[c]))
                        {
                            cc.MeasurementValue = dataValues[channel][AvailableMeasurements[c]];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when history navigation have been enabled / disabled
        /// </summary>
        public event HistoryNavigationEventHandler OnHistoryNavigationEnabled;
        /// <summary>
        /// Passes the current EnableHistoryNavigation value to subscribers; nothing happens when
        /// none are attached.
        /// </summary>
        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            if (OnHistoryNavigationEnabled != null)
                OnHistoryNavigationEnabled(EnableHistoryNavigation);
        }
    }
}
