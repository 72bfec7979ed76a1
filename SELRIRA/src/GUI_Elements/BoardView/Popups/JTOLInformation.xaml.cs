/*
 * Bindable information panel for a JTOL measurement. It exposes the channel index, amplitude text,
 * JTOL type and a collection of JTOLData as properties that raise change notifications. It sets
 * itself as its own DataContext, so its XAML binds to them directly.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Media;
using SELRIRA.GUI_Elements.MeasurementLayout;

namespace SELRIRA.GUI_Elements.BoardView.Popups
{
    /// <summary>
    /// Interaction logic for JTOLInformation.xaml
    /// </summary>
    public partial class JTOLInformation : UserControl, INotifyPropertyChanged
    {
        public JTOLInformation()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        private string _channelIndex;
        private string _amplitudeText;
        private string _jtoltype;
        private ObservableCollection<JTOLData> _jTOLCollection = new ObservableCollection<JTOLData>();

        public string JTOLType
        {
            get { return _jtoltype; }
            set
            {
                _jtoltype = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Read from Appearance.DarkTheme on every get: white in the dark theme, black otherwise.
        /// No change is raised for it, so a theme switch shows only when the binding reads it
        /// again.
        /// </summary>
        public SolidColorBrush FontColor
        {
            get
            {
                return (Appearance.DarkTheme ? Brushes.White : Brushes.Black);
            }
        }

        public string AmplitudeText
        {
            get
            {
                return _amplitudeText;
            }
            set
            {
                _amplitudeText = value; OnPropertyChanged();
            }
        }

        public string ChannelIndex
        {
            get
            {
                return _channelIndex;
            }
            set
            {
                _channelIndex = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Replacing the whole collection raises a change for JTOLCollection, while adding or
        /// removing items is reported by ObservableCollection itself.
        /// </summary>
        public ObservableCollection<JTOLData> JTOLCollection
        {
            get
            {
                return _jTOLCollection;
            }
            set
            {
                _jTOLCollection = value;
                OnPropertyChanged();
            }
        }

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling setter's name, so each setter calls this with no
        /// argument and notifies under its own property name.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string PropName = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(PropName));
            }
        }

        #endregion
    }
}
