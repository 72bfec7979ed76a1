/*
 * A tab header control made of an image and an optional text label, described by three dependency
 * properties: LabelEnabled, ImageSource and LabelText. The constructor makes the control its own
 * DataContext so its XAML can bind to these properties. The properties carry no change callbacks,
 * so updates reach the view only through those bindings. TemperatureTabIcon derives from this
 * control and sets these properties to show a temperature.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SELRIRA.GUI_Elements
{
    /// <summary>
    /// Interaction logic for TabItemIcon.xaml
    /// </summary>
    public partial class TabItemIcon : UserControl, INotifyPropertyChanged
    {
        #region Public Properties
        /// <summary>
        /// Defaults to true, so the label stays enabled unless a caller turns it off.
        /// </summary>
        private static readonly DependencyProperty LabelEnabledProperty
           = DependencyProperty.Register(
                      "LabelEnabled", // property name
                      typeof(bool), // property type
                      typeof(TabItemIcon), // property owner
                      new PropertyMetadata
                      {
                          DefaultValue = true
                      });

        public bool LabelEnabled
        {
            get { return (bool)GetValue(LabelEnabledProperty); }
            set { SetValue(LabelEnabledProperty, value); }
        }

        /// <summary>
        /// Holds the image as a string path; the empty default means there is no path until a
        /// caller sets one, as TemperatureTabIcon does in its constructor.
        /// </summary>
        private static readonly DependencyProperty ImageSourceProperty
            = DependencyProperty.Register(
                      "ImageSource", // property name
                      typeof(string), // property type
                      typeof(TabItemIcon), // property owner
                      new PropertyMetadata
                      {
                          DefaultValue = ""
                      });

        public string ImageSource
        {
            get { return (string)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        private static readonly DependencyProperty LabelTextProperty
            = DependencyProperty.Register(
                      "LabelText", // property name
                      typeof(string), // property type
                      typeof(TabItemIcon), // property owner
                      new PropertyMetadata
                      {
                          DefaultValue = ""
                      });

        public string LabelText
        {
            get { return (string)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }
        #endregion

        #region Implementation
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        private const string PROPHASLBL = "LabelEnabled";
        private const string PROPLBLTXT = "LabelText";
        private const string PROPIMGSRC = "ImageSource";
        #endregion


        #region Functions
        /// <summary>
        /// InitializeComponent must run first so the named elements exist. Derived classes such as
        /// TemperatureTabIcon rely on this, because the base constructor runs before their own.
        /// </summary>
        public TabItemIcon()
        {
            InitializeComponent();
            this.DataContext = this;
        }
        #endregion
    }
}
