/*
 * A toggle-style control that also acts as its own binding source. Its image path, label flag and
 * two label texts are plain properties backed by private fields. Each setter stores the value and
 * raises PropertyChanged with a constant name. The constructor makes the control its own
 * DataContext, so its XAML bindings see those changes.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SELRIRA.GUI_Elements
{
    public partial class ToggleButtonUserControl : UserControl, INotifyPropertyChanged
    {
        #region Public Properties
        public bool LabelEnabled
        {
            get { return has_label_; }
            set
            {
                has_label_ = value;
                OnPropertyChanged(LABELENABLE);
            }
        }
        public string ImageSource
        {
            get { return image_src_; }
            set
            {
                image_src_ = value;
                OnPropertyChanged(IMAGESOURCE);
            }
        }
        public string ChannelLabelTxt
        {
            get { return ChannelLabelTxt_; }
            set
            {
                ChannelLabelTxt_ = value;
                OnPropertyChanged(CHANNELLABELTXT);
            }
        }
        public string EnableLabelTxt
        {
            get { return EnableLabelTxt_; }
            set
            {
                EnableLabelTxt_ = value;
                OnPropertyChanged(ENABLELABELTXT);
            }
        }
        #endregion

        #region Implementation
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event only when a handler is attached, and does so on every set, even when
        /// the value is the same.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// These strings must match the property names exactly, or bindings will not refresh; for
        /// example, LabelEnabled raises the name held in LABELENABLE.
        /// </summary>
        private const string LABELENABLE = "LabelEnabled";
        private const string CHANNELLABELTXT = "ChannelLabelTxt";
        private const string ENABLELABELTXT = "EnableLabelTxt";
        private const string IMAGESOURCE = "ImageSource";
        private bool has_label_;
        private string image_src_;
        private string ChannelLabelTxt_;
        private string EnableLabelTxt_;
        #endregion






        #region Constants
        private const string THEMELABELENABLE = "ThemeLabelEnabled";
        private const string ThemeLABELTXT = "ThemeLabelTxt";
        private const string THEMEENABLELABELTXT = "ThemeEnableLabelTxt";
        private const string THEMEIMAGESOURCE = "ThemeImageSource";
        #endregion

        #region Functions

        /// <summary>
        /// No defaults are assigned here, so the backing fields start at false and null until a
        /// caller sets them.
        /// </summary>
        public ToggleButtonUserControl()
        {
            InitializeComponent();
            this.DataContext = this;
        }
        #endregion

    }
}
