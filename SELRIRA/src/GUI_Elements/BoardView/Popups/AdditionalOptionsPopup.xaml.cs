/*
 * Popup for the board's configuration and external adapter mode options; it hands its results to
 * its owner through events. Save only raises OnConfigurationSave. Load asks for an XML file,
 * deserializes it into ConfigurationSettings and passes the object to OnConfigurationLoad. Reset
 * restores defaults through the board held by MainElements and then raises OnConfigurationReset.
 * For external mode, the owner calls UpdateExternalModeLayout to set the warning and the button
 * label, and a click reads that label to choose the requested state before raising
 * OnExternalModeChange.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using SELRIRA.GUI_Elements.BoardModel;
using System.Xml.Serialization;
using System.IO;
using System.ComponentModel;

namespace SELRIRA.GUI_Elements.BoardView.Popups
{
    /// <summary>
    /// Interaction logic for AdditionalOptionsPopup.xaml
    /// </summary>
    public partial class AdditionalOptionsPopup : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Name passed to PropertyChanged when IsAdapterSupported is set, so a binding sees that
        /// change only under this name, not under the property's own name.
        /// </summary>
        public const string ADAPTERMODEPROP = "IsAdapterMode";

        private bool isAdapterSupported_ = false;
        /// <summary>
        /// Holds the adapter state that the owner last set or the user last requested;
        /// UpdateExternalModeLayout reads it to choose the label text.
        /// </summary>
        private bool isExternalModeEnabled_ = false;

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        public delegate void saveConfigEventHandler();
        public event saveConfigEventHandler OnConfigurationSave;

        public delegate void loadConfigEventHandler(IXROREL.BERT2.ConfigurationSettings loadedConf);
        public event loadConfigEventHandler OnConfigurationLoad;

        public delegate void ResetConfigEventHandler();
        public event ResetConfigEventHandler OnConfigurationReset;

        public delegate void setExternalModeEventHandler(bool isExternal);
        public event setExternalModeEventHandler OnExternalModeChange;

        public AdditionalOptionsPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting this always raises a change under ADAPTERMODEPROP, even when the value is
        /// unchanged.
        /// </summary>
        public bool IsAdapterSupported
        {
            set
            {
                isAdapterSupported_ = value;
                OnPropertyChanged(ADAPTERMODEPROP);
            }
            get
            {
                return isAdapterSupported_;
            }
        }

        /// <summary>
        /// Raises no change notification; the label follows this value only when
        /// UpdateExternalModeLayout runs.
        /// </summary>
        public bool IsExternalModeEnabled
        {
            set
            {
                isExternalModeEnabled_ = value;
            }
            get
            {
                return isExternalModeEnabled_;
            }
        }

        private void saveConfigButton_Click(object sender, RoutedEventArgs e)
        {
            // Copying the event to a local before the null check means a subscriber removed in
            // between cannot lead to a call on null.
            var handler = OnConfigurationSave;
            if (handler != null) handler();
        }

        private void loadConfigButton_Click(object sender, RoutedEventArgs e)
        {
            // Stays at its default unless deserializing succeeds, and it is passed on only after
            // that.
            IXROREL.BERT2.ConfigurationSettings loadedSettings = default(IXROREL.BERT2.ConfigurationSettings);

            // Configure open file dialog box 
            var openFileDlg = new Microsoft.Win32.OpenFileDialog
            {
                Title = "Open Configurations Settings File",
                RestoreDirectory = true,
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                AddExtension = true,
                Filter = "XML|*.xml", // Filter files by extension 
                FilterIndex = 0,
            };

            // Show open file dialog box 
            bool? result = openFileDlg.ShowDialog();

            // Process open file dialog box results 
            if (result == true)
            {        
                // Open document 
                string filename = openFileDlg.FileName;
                // Any failure in opening, reading or deserializing the file, or in an
                // OnConfigurationLoad subscriber, ends in the same error message, and a bad file
                // raises no load event.
                try
                {
                    using (StreamReader sr = new StreamReader(filename))
                    {
                        // The file's XML must match what XmlSerializer expects for
                        // ConfigurationSettings; otherwise Deserialize throws and the catch below
                        // reports it.
                        XmlSerializer serializer = new XmlSerializer(typeof(IXROREL.BERT2.ConfigurationSettings));
                        loadedSettings = (IXROREL.BERT2.ConfigurationSettings)serializer.Deserialize(sr);
                        // Raised while the reader is still open, so subscribers run inside both
                        // the using block and the try.
                        if (OnConfigurationLoad != null) OnConfigurationLoad(loadedSettings);
                    }
                }
                catch
                {
                    MessageBoxUserControl.Show("Failed to load the configuration settings file!","ThunderBERT");
                }
            }
        }

        /// <summary>
        /// Defaults are applied before subscribers are told, so OnConfigurationReset handlers see
        /// the reset state. Only exceptions from those subscribers reach the message below, since
        /// the reset call comes before the try.
        /// </summary>
        private void ResetConfigButton_Click(object sender, RoutedEventArgs e)
        {
            // Reset the configuration setting to default configurations
            MainElements.GetInstance().BaseBoard.bertAcqMgr.ResetConfigToDefault(true);
            try
            {
                if (OnConfigurationReset != null) OnConfigurationReset();
            }
            catch
            {
                MessageBoxUserControl.Show("Failed to reset the configuration settings file!","ThunderBERT");
            }
        }

        /// <summary>
        /// READY_DISABLE shows the warning panel, READY_ENABLE and NO_ADAPTER hide it, and any
        /// other value leaves its visibility as it was. The label is rewritten on every call from
        /// IsExternalModeEnabled, so the owner sets that property before calling.
        /// </summary>
        public void UpdateExternalModeLayout(IXROREL.BERT2.ADAPTER_EXTERNALMODE mode)
        {
            switch (mode)
            {
                case IXROREL.BERT2.ADAPTER_EXTERNALMODE.READY_ENABLE:
                    sp_externalModeWarningMessage.Visibility = Visibility.Collapsed;
                    break;
                case IXROREL.BERT2.ADAPTER_EXTERNALMODE.READY_DISABLE:
                    sp_externalModeWarningMessage.Visibility = Visibility.Visible;
                    break;
                case IXROREL.BERT2.ADAPTER_EXTERNALMODE.NO_ADAPTER:
                    sp_externalModeWarningMessage.Visibility = Visibility.Collapsed;
                    break;
                default:
                    break;
            }
            externalModeLabel.Content = IsExternalModeEnabled ? "Disable External Adapter Mode" : "Enable External Adapter Mode";
        }

        /// <summary>
        /// The label text stands for the state: if it reads "Enable External Adapter Mode", the
        /// request is true, otherwise false. For example, that label gives IsExternalModeEnabled
        /// true and OnExternalModeChange(true). The label is not changed here; it changes on the
        /// next UpdateExternalModeLayout call.
        /// </summary>
        private void enableExternalMode_Click(object sender, RoutedEventArgs e)
        {
            IsExternalModeEnabled = externalModeLabel.Content.ToString() == "Enable External Adapter Mode";
            if (OnExternalModeChange != null) OnExternalModeChange(IsExternalModeEnabled);
        }
    }
}
