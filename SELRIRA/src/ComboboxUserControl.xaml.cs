using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SELRIRA
{
    /// <summary>
    /// Interaction logic for ComboboxUserControl.xaml
    /// </summary>
    public partial class ComboboxUserControl : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Raised before typed text reaches the box, with this control as the sender. Setting
        /// Handled drops the typed text.
        /// </summary>
        public new event TextCompositionEventHandler OnPreviewTextInput;
        /// <summary>
        /// Raised when text is pasted into the box, with this control as the sender.
        /// CancelCommand stops the paste.
        /// </summary>
        public event DataObjectPastingEventHandler OnPaste;

        /// <summary>
        /// The saved addresses: Settings IPHISTORY split at ';', as the connect screen saves it.
        /// </summary>
        public ObservableCollection<string> Items { get; } = new ObservableCollection<string>();

        /// <summary>
        /// The text in the editable box.
        /// </summary>
        public string EditableTextBoxContent
        {
            get { return cmb_combobox.Text; }
            set { cmb_combobox.Text = value; }
        }

        /// <summary>
        /// The selected part of the text in the editable box; empty when nothing is selected.
        /// </summary>
        public string SelectedText
        {
            get
            {
                TextBox textBox = cmb_combobox.Template?.FindName("PART_EditableTextBox", cmb_combobox) as TextBox;
                return textBox == null ? string.Empty : textBox.SelectedText;
            }
        }

        /// <summary>
        /// Selects the item equal to the value; a value not in the list is put in the box as text.
        /// </summary>
        public string SelectedItem
        {
            get { return cmb_combobox.SelectedItem as string; }
            set
            {
                if (value != null && Items.Contains(value))
                    cmb_combobox.SelectedItem = value;
                else
                    cmb_combobox.Text = value ?? string.Empty;
            }
        }

        private const string COMBOBOXREADONLY = "ComboboxReadOnly";
        /// <summary>
        /// When true the box text cannot be typed in; an item can still be picked from the list.
        /// </summary>
        public bool ComboboxReadOnly
        {
            get { return ComboboxReadOnly_; }
            set
            {
                ComboboxReadOnly_ = value;
                OnPropertyChanged(COMBOBOXREADONLY);
            }
        }
        private bool ComboboxReadOnly_ = true;

        public ComboboxUserControl()
        {
            InitializeComponent();
            this.DataContext = this;
            DataObject.AddPastingHandler(cmb_combobox, cmb_combobox_Pasting);
            LoadHistory();
        }

        /// <summary>
        /// Refills the list from the saved history, so an address saved after a connect is offered
        /// the next time the list opens. The box text is kept.
        /// </summary>
        private void LoadHistory()
        {
            string text = cmb_combobox.Text;
            Items.Clear();
            string history = Properties.Settings.Default.IPHISTORY;
            if (!string.IsNullOrEmpty(history))
            {
                foreach (string ip in history.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    Items.Add(ip);
                }
            }
            cmb_combobox.Text = text;
        }

        private void cmb_combobox_DropDownOpened(object sender, EventArgs e)
        {
            LoadHistory();
        }

        private void cmb_combobox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            OnPreviewTextInput?.Invoke(this, e);
        }

        private void cmb_combobox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            OnPaste?.Invoke(this, e);
        }
    }
}
