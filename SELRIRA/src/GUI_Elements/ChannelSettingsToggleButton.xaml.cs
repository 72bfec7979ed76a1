using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Input;

namespace SELRIRA.GUI_Elements
{
    /// <summary>
    /// Interaction logic for ChannelSettingsToggleButton.xaml
    /// </summary>
    public partial class ChannelSettingsToggleButton : UserControl
    {

        /// <summary>
        /// Only Label and ToggleButtonIsChecked have a change callback. Setting an image path does
        /// not refresh the icon; the new path is picked up on the next load, check change or mouse
        /// leave.
        /// </summary>
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(ChannelSettingsToggleButton), new PropertyMetadata("", OnDependencyChangeWrapper));

        public static readonly DependencyProperty ToggleButtonIsCheckedProperty = DependencyProperty.Register("ToggleButtonIsChecked", typeof(bool), typeof(ChannelSettingsToggleButton), new PropertyMetadata(false, OnDependencyChangeWrapper));

        private static readonly DependencyProperty ToggleEnabledImageProperty = DependencyProperty.Register("ToggleEnabledImage", typeof(string), typeof(ChannelSettingsToggleButton), new PropertyMetadata() { DefaultValue = "" });

        private static readonly DependencyProperty ToggleDisabledImageProperty = DependencyProperty.Register("ToggleDisabledImage", typeof(string), typeof(ChannelSettingsToggleButton), new PropertyMetadata() { DefaultValue = "" });

        private static readonly DependencyProperty ToggleHoverImageProperty = DependencyProperty.Register("ToggleHoverImage", typeof(string), typeof(ChannelSettingsToggleButton), new PropertyMetadata() { DefaultValue = "" });

        public ChannelSettingsToggleButton()
        {
            InitializeComponent();
            Loaded += ChannelSettingsToggleButton_Loaded;
        }

        /// <summary>
        /// If ToggleButtonIsChecked stays at its default false, its change callback never fires.
        /// Loading is then the only point where the initial icon gets set.
        /// </summary>
        private void ChannelSettingsToggleButton_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateToggleImage();
        }

        public event Action<bool> OnToggleButtonChanged;

        /// <summary>
        /// Dependency property callbacks must be static, so this forwards to the instance. The
        /// as-cast with ?. ignores any object that is not this control type.
        /// </summary>
        private static void OnDependencyChangeWrapper(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ChannelSettingsToggleButton)?.OnDependencyChanged(e);
        }

        private void OnDependencyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Cases switch on the registered property names, so renaming a Register call without
            // updating its case silently drops the update.
            switch (e.Property.Name)
            {

                case "Label":
                    // Setting Label to null throws here because ToString is called on the new
                    // value.
                    toggleButtonLabelText.Content = e.NewValue.ToString();
                    break;

                case "ToggleButtonIsChecked":
                    // This keeps the inner ToggleButton in step when the property is set from code
                    // or a binding rather than by a click.
                    toggleButton.IsChecked = (bool)e.NewValue;
                    UpdateToggleImage();
                    break;

                default:
                     break;
            }
        }

        /// <summary>
        /// Property for the label of the Toggle Button.
        /// </summary>
        public string Label
        {
            get
            {
                return (string)GetValue(LabelProperty);
            }
            set
            {
                SetValue(LabelProperty, value);
            }
        }



        /// <summary>
        /// Property to determine whether the toggle button is checked or not.
        /// </summary>
        public bool ToggleButtonIsChecked
        {
            get
            {
                return (bool)GetValue(ToggleButtonIsCheckedProperty);
            }
            set
            {
                SetValue(ToggleButtonIsCheckedProperty, value);
            }
        }


        /// <summary>
        /// Property to get the link to the resource for the icon that will be used as the toggle icon when the button is enabled.
        /// </summary>
        public string ToggleEnabledImage
        {
            get
            {
                return (string)GetValue(ToggleEnabledImageProperty);
            }
            set
            {
                SetValue(ToggleEnabledImageProperty, value);
            }
        }

       
        /// <summary>
        /// Property to get the link to the resource for the icon that will be used as the toggle icon when the button is disabled.
        /// </summary>
        public string ToggleDisabledImage
        {
            get
            {
                return (string)GetValue(ToggleDisabledImageProperty);
            }
            set
            {
                SetValue(ToggleDisabledImageProperty, value);
            }
        }

        
        /// <summary>
        /// Property to get the link to the resource for the icon that will be used as the toggle icon when the cursor hovers above the button
        /// </summary>
        public string ToggleHoverImage
        {
            get
            {
                return (string)GetValue(ToggleHoverImageProperty);
            }
            set
            {
                SetValue(ToggleHoverImageProperty, value);
            }
        }

        /// <summary>
        /// A null or empty path leaves the current icon unchanged instead of clearing it. Paths are
        /// always resolved as relative URIs.
        /// </summary>
        private void UpdateToggleImage()
        {

            string imageToDisplay = ToggleButtonIsChecked ? ToggleEnabledImage : ToggleDisabledImage;

            if (imageToDisplay != null && imageToDisplay != String.Empty)
            {
                toggleButtonIcon.Source = new BitmapImage(new Uri(imageToDisplay, UriKind.Relative));
            }
        }

        /// <summary>
        /// The hover image only replaces the icon while the mouse is over the control; MouseLeave
        /// restores the image for the checked state.
        /// </summary>
        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {

            if (ToggleHoverImage != null && ToggleHoverImage != String.Empty)
            {
                toggleButtonIcon.Source = new BitmapImage(new Uri(ToggleHoverImage, UriKind.Relative));
            }
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            UpdateToggleImage();
        }


        /// <summary>
        /// A null IsChecked counts as unchecked. OnToggleButtonChanged fires only on user clicks,
        /// never when ToggleButtonIsChecked is set from code.
        /// </summary>
        private void toggleButton_Click(object sender, RoutedEventArgs e)
        {
            ToggleButtonIsChecked = toggleButton.IsChecked == true;

            // The property callback has already refreshed the icon whenever the value changed.
            UpdateToggleImage();
            OnToggleButtonChanged?.Invoke(ToggleButtonIsChecked);
        }
    }
}
