using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace SELRIRA.GUI_Elements
{
    /// <summary>
    /// Interaction logic for ChannelLockLoggerUC.xaml: the log of channel-lock reports of the
    /// running BER test, with one summary row per channel.
    /// </summary>
    public partial class ChannelLockLoggerUC : UserControl
    {
        /// <summary>
        /// Every report in arrival order.
        /// </summary>
        public ObservableCollection<ChannelLockModel> Log { get; } = new ObservableCollection<ChannelLockModel>();

        /// <summary>
        /// One row per channel, in channel order: the channel number and its summary.
        /// </summary>
        public ObservableCollection<KeyValuePair<int, SummaryOfChannelLockModel>> Summary { get; } = new ObservableCollection<KeyValuePair<int, SummaryOfChannelLockModel>>();

        public ChannelLockLoggerUC()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        /// <summary>
        /// Logs one report. A zero Duration marks a loss of lock and counts in the channel's
        /// Counter; MaxTime keeps the longest unlock period reported for the channel.
        /// </summary>
        public void Add(ChannelLockModel lockEvent)
        {
            Log.Add(lockEvent);

            SummaryOfChannelLockModel summary = Summary.FirstOrDefault(s => s.Key == lockEvent.ChannelID).Value;
            if (summary == null)
            {
                summary = new SummaryOfChannelLockModel();
                int index = 0;
                while (index < Summary.Count && Summary[index].Key < lockEvent.ChannelID)
                    index++;
                Summary.Insert(index, new KeyValuePair<int, SummaryOfChannelLockModel>(lockEvent.ChannelID, summary));
            }

            if (lockEvent.Duration == TimeSpan.Zero)
                summary.Counter++;
            if (lockEvent.Duration > summary.MaxTime)
                summary.MaxTime = lockEvent.Duration;
        }

        /// <summary>
        /// Empties the log and the summary; called when a new BER test starts.
        /// </summary>
        public void Clear()
        {
            Log.Clear();
            Summary.Clear();
        }
    }
}
