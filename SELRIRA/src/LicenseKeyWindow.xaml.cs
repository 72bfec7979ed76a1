using System;
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA
{
    /// <summary>
    /// Interaction logic for LicenseKeyWindow.xaml. The window only collects the key the user
    /// types; the board checks and applies it.
    /// </summary>
    public partial class LicenseKeyWindow : Window
    {
        /// <summary>
        /// Raised with the entered key (trimmed) when the user presses Apply.
        /// </summary>
        public event Action<string> OnLicenseKeyUpdate;

        public LicenseKeyWindow()
        {
            InitializeComponent();
            txt_licenseKey.Focus();
        }

        private void txt_licenseKey_TextChanged(object sender, TextChangedEventArgs e)
        {
            btn_apply.IsEnabled = !string.IsNullOrWhiteSpace(txt_licenseKey.Text);
        }

        /// <summary>
        /// Closes the window first, so the board's result message is not hidden behind it.
        /// </summary>
        private void btn_apply_Click(object sender, RoutedEventArgs e)
        {
            string key = txt_licenseKey.Text.Trim();
            this.Close();
            OnLicenseKeyUpdate?.Invoke(key);
        }
    }
}
