/*
 * Builds a row of RXAmpButton controls, one per amplitude range, when the control loads, with the
 * threshold values as small labels between them. A button click is passed on as OnRangeSelected
 * with its index. Highlighting changes only when SelectAmplitudeRange is called, which paints the
 * chosen button green and resets the rest. Buttons and labels are built from
 * supportedthresholdValues and SelectedRangeIndex only in the Loaded handler, so both need their
 * values before then.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using SELRIRA.CyreRen.TM4039FN;

namespace SELRIRA.GUI_Elements.BoardView
{
    public partial class RXAmpSelectorControl : UserControl, INotifyPropertyChanged, IAmplitudeRangeSelector
    {
        bool isPressed_;

        public event PropertyChangedEventHandler PropertyChanged;
        
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
        
        public bool isPressed
        {
            get { return isPressed_; }
            set
            {
                this.isPressed_ = value;
                OnPropertyChanged("isPressed");
            }
        }

        /// <summary>
        /// Boundaries between amplitude ranges; N thresholds give N + 1 ranges and buttons.
        /// </summary>
        List<double> supportedthresholdValues_ = new List<double>();
        public List<double> supportedthresholdValues
        {
            get { return supportedthresholdValues_; }
            set
            {
                this.supportedthresholdValues_ = value;
                OnPropertyChanged("supportedthresholdValues");
            }
        }

        int SelectedRangeIndex_;
        public int SelectedRangeIndex
        {
            get { return SelectedRangeIndex_; }
            set
            {
                this.SelectedRangeIndex_ = value;
                OnPropertyChanged("SelectedRangeIndex");
            }
        }

        double minValue_;
        public double minValue
        {
            get { return minValue_; }
            set { this.minValue_ = value; OnPropertyChanged("minValue"); }
        }

        double maxValue_;
        public double maxValue
        {
            get { return maxValue_; }
            set { this.maxValue_ = value; OnPropertyChanged("maxValue"); }
        }

        int parts;
        List<RXAmpButton> buttonList;
        /// <summary>
        /// Same color as the dark-theme default of RXAmpButton; used for unselected buttons in
        /// either theme.
        /// </summary>
        readonly SolidColorBrush DisabledBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF48494E"));


        public RXAmpSelectorControl()
        {
            InitializeComponent();
            this.DataContext = this;
            this.buttonList = new List<RXAmpButton>();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Example: thresholds {1.0, 5.0} give parts = 3, so three buttons and two labels.
            parts = supportedthresholdValues.Count + 1;

            // Rebuilding from an empty list keeps button i at list index i, which
            // SelectAmplitudeRange and CancelSelection index by.
            this.buttonList.Clear();
            this.RXRangeBtnGrid.Children.Clear();

            for (int i = 0; i < parts; i++)
            {
                this.buttonList.Add(new RXAmpButton(i));
 
                ColumnDefinition col = new ColumnDefinition();
                col.Width = new GridLength(0, GridUnitType.Auto);
                this.RXRangeBtnGrid.ColumnDefinitions.Add(col);

                Grid.SetColumn(this.buttonList[i], i);

                // Each button takes an equal share of RXGrid's width.
                this.buttonList[i].Width = this.RXGrid.Width / parts;

                // Only the button at SelectedRangeIndex starts pressed and green; the others keep
                // the constructor's theme color.
                if (i == SelectedRangeIndex)
                {
                    this.buttonList[i].isPressed = true;
                    if (Appearance.DarkTheme)
                    {
                        this.buttonList[i].BackGroundColor = Brushes.Green;
                    }
                    else
                    {
                        this.buttonList[i].BackGroundColor = Brushes.Green;
                    }
                }

                this.RXRangeBtnGrid.Children.Add(this.buttonList[i]);

                // Every button's click goes to this one handler, which receives that button's own
                // index.
                this.buttonList[i].onRangeEvent += UserControl1_onRangeEvent;
            }

            for (int i = 0; i < supportedthresholdValues.Count; i++)
            {
                ColumnDefinition col = new ColumnDefinition();
                // Label column i is one button share plus 7 pixels wide, with its threshold text
                // right-aligned.
                col.Width = new GridLength(this.RXGrid.Width / parts + 7, GridUnitType.Pixel);
                this.rangeLabelGrid.ColumnDefinitions.Add(col);

                Label label = new Label() {
                    Content = this.supportedthresholdValues[i],
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalContentAlignment = HorizontalAlignment.Right,
                    ClipToBounds = false,
                    Margin = new Thickness(0,-10,0,0),
                    FontSize = 7,
                    Foreground = Brushes.White
                };

                Grid.SetColumn(label, i);
                this.rangeLabelGrid.Children.Add(label);
            }

            // Reassigning the same value raises PropertyChanged, so bindings on SelectedRangeIndex
            // refresh once the buttons exist.
            this.SelectedRangeIndex = this.SelectedRangeIndex;
        }

        /// <summary>
        /// Recolors only: the button at rangeIndex turns green and every other one goes through
        /// CancelSelection, while the chosen button's isPressed and SelectedRangeIndex stay
        /// unchanged; the buttons from UserControl_Loaded must already exist, since indexing the
        /// chosen one here has no catch.
        /// </summary>
        public void SelectAmplitudeRange(int rangeIndex)
        { 
            parts = supportedthresholdValues.Count + 1;
            for (int i = 0; i < parts; i++)
            {
                if (rangeIndex.Equals(i))
                {
                    if (Appearance.DarkTheme)
                    {
                        this.buttonList[i].BackGroundColor = Brushes.Green;
                    }
                    else
                    {
                        this.buttonList[i].BackGroundColor = Brushes.Green;
                    }
                }
                else   
                {
                    CancelSelection(i);
                }
            }
        }

        /// <summary>
        /// Marks one button unpressed with DisabledBrush; an index outside the button list is
        /// ignored through the caught ArgumentOutOfRangeException.
        /// </summary>
        public void CancelSelection(int rangeIndex)
        {
            try
            {
                this.buttonList[rangeIndex].isPressed = false;
                this.buttonList[rangeIndex].BackGroundColor = DisabledBrush;
            }
            catch (ArgumentOutOfRangeException)
            {

            }
        }

        public delegate void RangeSelectionHandler(IAmplitudeRangeSelector sender, int rangeIndex);
        public event RangeSelectionHandler OnRangeSelected;

        /// <summary>
        /// Forwards the clicked index to OnRangeSelected and ignores the pressed flag; nothing is
        /// highlighted here.
        /// </summary>
        private void UserControl1_onRangeEvent(int rangeIndex, bool isPressed)
        {
            if (OnRangeSelected != null)
            {
                OnRangeSelected(this, rangeIndex);
            }
        }
    }
}
