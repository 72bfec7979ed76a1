/*
 * Wraps a toggle button as a shallow-loopback switch. IsShallowLoopbackEnabled reads and writes
 * the button's checked state directly, with no field of its own. Each button change raises
 * OnShallowLoopbackChanged with the state read back from the button rather than the handler's
 * argument.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA.GUI_Elements.BoardView.Popups
{
    /// <summary>
    /// Interaction logic for shalloloopbackselectionpopup.xaml
    /// </summary>
    public partial class ShallowLoopbackSelectionPopup : UserControl
    {
        public event Action<bool> OnShallowLoopbackChanged;

        public ShallowLoopbackSelectionPopup()
        {
            InitializeComponent();

            ShallowLoopbackToggleButton.OnToggleButtonChanged += ShallowLoopbackToggleButton_OnToggleButtonChanged;
        }

        private void ShallowLoopbackToggleButton_OnToggleButtonChanged(bool obj)
        {
            OnShallowLoopbackChanged?.Invoke(IsShallowLoopbackEnabled);
        }

        public bool IsShallowLoopbackEnabled 
        { 
            get{ return ShallowLoopbackToggleButton.ToggleButtonIsChecked; }
            set { ShallowLoopbackToggleButton.ToggleButtonIsChecked = value; }
        }
    }
}
