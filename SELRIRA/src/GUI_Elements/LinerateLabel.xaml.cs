/*
 * Shows a numeric rate and its unit in two text elements, driven by two dependency properties,
 * Linerate and Unit. Both properties register the same static change callback. That callback hands
 * the change to the owning instance, which copies the new value into the matching text element by
 * property name.
 */
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA.GUI_Elements
{
    /// <summary>
    /// Interaction logic for LinerateLabel.xaml
    /// </summary>
    public partial class LinerateLabel : UserControl
    {
        /// <summary>
        /// The default is 0.0, and WPF does not run the change callback for a default value. So the
        /// value text is first written when Linerate is set to something different.
        /// </summary>
        public static readonly DependencyProperty LinerateProperty
            = DependencyProperty.Register(
                        "Linerate", // property name
                        typeof(double), // property type
                        typeof(LinerateLabel), // property owner
                        new PropertyMetadata
                        {
                            DefaultValue = 0.0,
                            PropertyChangedCallback = OnDependencyChangeWrapper
                        }
                   );

        public double Linerate
        {
            get { return (double)GetValue(LinerateProperty); }
            set { SetValue(LinerateProperty, value); }
        }

        public static readonly DependencyProperty UnitProperty
            = DependencyProperty.Register(
                        "Unit", // property name
                        typeof(string), // property type
                        typeof(LinerateLabel), // property owner
                        new PropertyMetadata
                        {
                            DefaultValue = "Gbps",
                            PropertyChangedCallback = OnDependencyChangeWrapper
                        }
                   );

        public string Unit
        {
            get { return (string)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }


        public LinerateLabel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// PropertyMetadata needs a static callback, so this one is static; d is the control whose
        /// property changed, and the cast recovers that instance.
        /// </summary>
        private static void OnDependencyChangeWrapper(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as LinerateLabel).OnDependencyChanged(e);
        }

        private void OnDependencyChanged(DependencyPropertyChangedEventArgs e)
        {
            switch (e.Property.Name)
            {
                case "Linerate":
                    // Uses the plain double ToString of the current culture, so 10.3125 shows as
                    // "10.3125", with no rounding and no unit.
                    lbl_value.Text = e.NewValue.ToString();
                    break;
                case "Unit":
                    lbl_unit.Text = (string)e.NewValue;
                    break;
                default:
                    break;
            }
        }
    }
}
