/*
 * Holds a receive channel's bindable settings: three flags, an amplitude and two cursor values.
 * Each setter stores the value and then calls OnPropertyChanged with the matching name constant.
 * The constructor sets this channel's type and its feature set.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace SELRIRA
{
    public class RxChannel : BaseChannel, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Each name constant must match its property name exactly, or bound views will not
        /// refresh.
        /// </summary>
        private const string ISOUTPUTDISABLED = "IsOutputDisabled";
        private bool isOutputDisabled_ = false;
        public bool IsOutputDisabled
        {
            get
            {
                return isOutputDisabled_;
            }
            set
            {
                // The setter raises a change notification even when the new value equals the old
                // one. The other setters below do the same.
                isOutputDisabled_ = value;
                OnPropertyChanged(ISOUTPUTDISABLED);
            }
        }
        private const string ISPOLARITYFLIPPED = "IsPolarityFlipped";
        private bool isPolarityFlipped_ = false;
        public bool IsPolarityFlipped
        {
            get
            {
                return isPolarityFlipped_;
            }
            set
            {
                isPolarityFlipped_ = value;
                OnPropertyChanged(ISPOLARITYFLIPPED);
            }
        }
        private const string ISSQUELCHDISABLED = "IsSquelchDisabled";
        private bool isSquelchDisabled_ = false;
        public bool IsSquelchDisabled
        {
            get
            {
                return isSquelchDisabled_;
            }
            set
            {
                isSquelchDisabled_ = value;
                OnPropertyChanged(ISSQUELCHDISABLED);
            }
        }
        private const string AMPLITUDE = "Amplitude";
        private int amplitude_ = 0;
        /// <summary>
        /// There is no range check here, so any int passes through to listeners.
        /// </summary>
        public int Amplitude
        {
            get
            {
                return amplitude_;
            }
            set
            {
                amplitude_ = value;
                OnPropertyChanged(AMPLITUDE);
            }
        }

        private const string PRECURSOR = "PreCursor";
        private int preCursor_ = 0;

        public int PreCursor
        {
            get
            {
                return preCursor_;
            }
            set
            {
                preCursor_ = value;
                OnPropertyChanged(PRECURSOR);
            }
        }
        private const string POSTCURSOR = "PostCursor";
        private int postCursor_ = 0;

        public int PostCursor
        {
            get
            {
                return postCursor_;
            }
            set
            {
                postCursor_ = value;
                OnPropertyChanged(POSTCURSOR);
            }
        }
        #endregion
        /// <summary>
        /// Passes the RXCHANNEL type and the index to the base class, then hides grid_amplitude.
        /// </summary>
        public RxChannel(int chIndex)
            : base(CHANNELTYPE.RXCHANNEL, chIndex)
        {
            grid_amplitude.Visibility = Visibility.Collapsed;

            // Replaces features with two entries: pattern invert is off and equalisation is on.
            features = new Dictionary<CHANNELFEATURE, bool>()
            {
                {CHANNELFEATURE.PATTERNINVERT, false },
                {CHANNELFEATURE.EQUALISATION, true}
            };
        }
    }
}
