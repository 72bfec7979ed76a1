/*
 * Wraps a toggle button as a gray-mapping switch. isGrayMappingChecked reads and writes the
 * toggle's state, and each toggle change is passed on through OnGrayMappingChanged.
 */
using IXROREL.BERT2;
using System;
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA.GUI_Elements.BoardView.Popups
{
    /// <summary>
    /// Interaction logic for GrayMappingSelectionPopup.xaml
    /// </summary>
    public partial class GrayMappingSelectionPopup : UserControl
    {

        /// <summary>
        /// Constructor that initializes the UI.
        /// </summary>
        public GrayMappingSelectionPopup()
        {
            this.InitializeComponent();
            GrayMappingToggleButton.OnToggleButtonChanged += GrayMappingToggleButton_OnToggleButtonChanged;
        }

        private void GrayMappingToggleButton_OnToggleButtonChanged(bool value)
        {
            // The toggle's own argument is ignored, and the event carries the state read back
            // through isGrayMappingChecked instead.
            OnGrayMappingChanged?.Invoke(isGrayMappingChecked);
        }

        public event Action<bool> OnGrayMappingChanged;

        public bool isGrayMappingChecked
        {
            get
            {
                return GrayMappingToggleButton.ToggleButtonIsChecked;
            }
            set
            {
                GrayMappingToggleButton.ToggleButtonIsChecked = value;
            }
        }
    }
}
