/*
 * Holds a maximum time span and a counter for data binding. Each setter stores the value and
 * raises PropertyChanged with that property's name on every assignment, even when the value is
 * unchanged.
 */
using System;
using System.ComponentModel;

namespace SELRIRA.GUI_Elements
{
    public class SummaryOfChannelLockModel : INotifyPropertyChanged
    {
        private TimeSpan _maxTime;
        private int _counter;

        public event PropertyChangedEventHandler PropertyChanged;

        public TimeSpan MaxTime
        {
            get { return _maxTime; }
            set
            {
                _maxTime = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MaxTime"));
            }
        }
        public int Counter
        {
            get { return _counter; }
            set
            {
                _counter = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Counter"));
            }
        }
    }
}
