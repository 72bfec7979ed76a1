/*
 * Popup with phase and frequency modulation toggles. Each bool property stores its value, raises
 * PropertyChanged and pushes the value to its toggle button. When the user flips a toggle, its
 * handler sets the matching property and then raises OnPMChanged or OnFMChanged with the new
 * state.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA.GUI_Elements.BoardView.Popups
{
    /// <summary>
    /// Interaction logic for PMFMPopup.xaml
    /// </summary>
    public partial class PMFMPopup : UserControl, INotifyPropertyChanged
    {
        public PMFMPopup()
        {
            InitializeComponent();
            ScrollViewer bodyscroll= new ScrollViewer();
            bodyscroll.Content = gridModulations;
            this.DataContext = this;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
        bool isPhaseModulationChecked_ = false;

        /// <summary>
        /// Setting this from code also sets the phase toggle button, so the two stay in step.
        /// </summary>
        public bool IsPhaseModulationChecked
        {
            set
            {
                isPhaseModulationChecked_ = value;
                OnPropertyChanged("IsPhaseModulationChecked");
                phaseModulationToggleButton.ToggleButtonIsChecked= value;
            }
            get
            {
                return isPhaseModulationChecked_;
            }
        }

        bool isFrequencyModulationChecked_ = false;

        public bool IsFrequencyModulationChecked
        {
            set
            {
                isFrequencyModulationChecked_ = value;
                OnPropertyChanged("IsFrequencyModulationChecked");
                frequencyModulationToggleButton.ToggleButtonIsChecked= value;
            }
            get
            {
                return isFrequencyModulationChecked_;
            }
        }

        public event Action<bool> OnPMChanged;
        public event Action<bool> OnFMChanged;
        /// <summary>
        /// The property is updated before OnPMChanged fires, so subscribers that read
        /// IsPhaseModulationChecked see the new state.
        /// </summary>
        private void phaseModulationToggleButton_OnToggleButtonChanged(bool obj)
        {
            IsPhaseModulationChecked = obj;
            if (OnPMChanged != null) OnPMChanged(obj);
        }

        /// <summary>
        /// Same order as the phase handler: the property first, then OnFMChanged.
        /// </summary>
        private void frequencyModulationToggleButton_OnToggleButtonChanged(bool obj)
        {
            IsFrequencyModulationChecked = obj;
            if (OnFMChanged != null) OnFMChanged(obj);
        }
    }
}
