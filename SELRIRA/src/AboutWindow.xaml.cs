using System;
using System.Reflection;
using System.Windows;

namespace SELRIRA
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        /// <summary>
        /// Raised when the user flips the theme toggle; true means the light theme was chosen.
        /// </summary>
        public event Action<bool> OnThemeChanged;

        public AboutWindow()
        {
            InitializeComponent();
            var name = Assembly.GetExecutingAssembly().GetName();
            Text_ProductName.Text = name.Name;
            Text_VersionInfo.Text = string.Format("Version {0}", name.Version);
            // The toggle starts at the theme in use: checked for light.
            ThemeConverting.IsChecked = !Appearance.DarkTheme;
        }

        private void ThemeConverting_Click(object sender, RoutedEventArgs e)
        {
            OnThemeChanged?.Invoke(ThemeConverting.IsChecked == true);
        }

        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
