/*
 * WPF user control that pairs a label with a text box and exposes their text, widths, corner
 * radius, border width, read-only flag and casing as plain properties. Each setter stores the
 * value and raises PropertyChanged with the property's name. The constructor makes the control its
 * own DataContext, so bindings in its markup that give no explicit source read and update these
 * properties.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA
{
    /// <summary>
    /// Interaction logic for TextBoxUserControl.xaml
    /// </summary>
    public partial class TextBoxUserControl : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no listener is attached; setters call it on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Each name constant must match its property's name exactly, or bound elements will not
        /// refresh.
        /// </summary>
        private const string LABELCONTENT = "LabelContent";
        public string LabelContent
        {
            get { return LblContent_; }
            set
            {
                LblContent_ = value;
                OnPropertyChanged(LABELCONTENT);
            }
        }
        private string LblContent_ = "";

        private const string TEXTBOXCONTENT = "TextBoxContent";
        public string TextBoxContent
        {
            get { return TextBoxContent_; }
            set
            {
                TextBoxContent_ = value;
                OnPropertyChanged(TEXTBOXCONTENT);
            }
        }
        private string TextBoxContent_ = "";

        private const string LBLTXTRADIUS = "CornerRadius";
        private double CornerRadius_ = 0;
        public double CornerRadius
        {
            get { return CornerRadius_; }
            set
            {
                CornerRadius_ = value;
                OnPropertyChanged(LBLTXTRADIUS);
            }
        }

        
        private const string LABELWIDTH = "LabelWidth";
        /// <summary>
        /// If this is bound to a Width, NaN means WPF Auto sizing until a number is set.
        /// </summary>
        private double LabelWidth_ = double.NaN;
        public double LabelWidth
        {
            get { return LabelWidth_; }
            set
            {
                LabelWidth_ = value;
                OnPropertyChanged(LABELWIDTH);
            }
        }

        private const string TEXTBOXWIDTH = "TextBoxWidth";
        private double TextBoxWidth_ = double.NaN;
        public double TextBoxWidth
        {
            get { return TextBoxWidth_; }
            set
            {
                TextBoxWidth_ = value;
                OnPropertyChanged(TEXTBOXWIDTH);
            }
        }

        private const string TEXTBORDERWIDTH = "TextBoxBorderWidth";
        private double TextBoxBorderWidth_ = 0;
        public double TextBoxBorderWidth
        {
            get { return TextBoxBorderWidth_; }
            set
            {
                TextBoxBorderWidth_ = value;
                OnPropertyChanged(TEXTBORDERWIDTH);
            }
        }

        private const string TEXTBOXREADONLY = "TextBoxReadOnly";
        /// <summary>
        /// Defaults to true, while the other settings start empty, zero or NaN.
        /// </summary>
        private bool TextBoxReadOnly_ = true;
        public bool TextBoxReadOnly
        {
            get { return TextBoxReadOnly_; }
            set
            {
                TextBoxReadOnly_ = value;
                OnPropertyChanged(TEXTBOXREADONLY);
            }
        }

        public TextBoxUserControl()
        {
            InitializeComponent();
            // Set after InitializeComponent. Because the DataContext is the control itself, a
            // binding a parent places on this control without a source also resolves here rather
            // than against the parent's data.
            this.DataContext = this;

        }

        /// <summary>
        /// Until it is set, this holds CharacterCasing.Normal, the enum's zero value.
        /// </summary>
        private CharacterCasing characterCasing_;
        public CharacterCasing CharacterCasing
        {
            get { return characterCasing_; }
            set
            {
                characterCasing_ = value;
                OnPropertyChanged("CharacterCasing");
            }
        }
    }
}
