/*
 * Handles the measurement table's side of the graph control panel: hiding table rows or SER symbol
 * columns when a measurement is removed, restoring row styles and selection from a state map,
 * responding to the all-measurements checkbox, and keeping the JTOL parameters parsed from their
 * text boxes. Selection is shared through the static lists
 * MeasurementControl.AllSelectedMeasurement and AllSerSelectedMeasurement, and through the static
 * per-view flags on MeasurementView, which the checkbox handler writes and
 * AdjustTableMeasurementsControlState reads back. Both of these methods route each measurement
 * through AddMeasurement or RemoveMeasurement. JTOLData is a bindable row of strings that raises
 * PropertyChanged on every set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SELRIRA.GUI_Elements.BoardModel;
using SELRIRA.GUI_Elements.Converters;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows;
using SELRIRA.GUI_Elements.Interfaces;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.XPath;
using SciChart;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    public partial class AllMeasurementsTable : BaseMeasurementLayout, IGraphUpdater
    {
        public static Dictionary<string, List<double>> StaticSERSymbolsDictionary = new Dictionary<string, List<double>>();
        public static Dictionary<string, List<double>> StaticSERValDictionary = new Dictionary<string, List<double>>();
        public static Dictionary<string, List<double>> StaticJtolDictionary = new Dictionary<string, List<double>>();
        public static Dictionary<string, List<double>> StaticItolDictionary = new Dictionary<string, List<double>>();

        public static Dictionary<MEASUREMENTSVIEW, Grid> StaticGraphControlGrid = new Dictionary<MEASUREMENTSVIEW, Grid>();
        protected override void RemoveMeasurement(MeasurementControl measurement)
        {
            // JTOL and ITOL tables are left untouched, so removal in those views changes neither
            // the grid, the checkbox nor any state.
            if (measurementsView_.measurement == MEASUREMENTSVIEW.JTOL || measurementsView_.measurement == MEASUREMENTSVIEW.ITOL)
            { return; } //Avoid removing measurement if JTOL || ITOL
            // The table grid is taken as the content of the ScrollViewer that is the second child
            // of graphControlGrid; this layout must hold for the casts below to find it.
            Grid grid = ((graphControlGrid.Children[1]) as ScrollViewer).Content as Grid;
            // In the SER view every child is a per-symbol control, and one measurement type is a
            // column group (title plus 16 channel values) that is hidden in every symbol that
            // currently shows it.
            if (measurementsView_.measurement == MEASUREMENTSVIEW.SER)
            {
                // Holds the control whose SymbolText is "Symbol 1", so the checkbox below is
                // judged from that symbol alone. The placeholder instance keeps the later property
                // reads from dereferencing null if no such symbol exists.
                SERMeasurementControls symbolControl = new SERMeasurementControls();

                for (int i = 0; i < grid.Children.Count; i++)
                {
                    SERMeasurementControls control = grid.Children[i] as SERMeasurementControls;
                    if (control.SymbolText == "Symbol 1")
                    {
                        symbolControl = control;
                    }
                    // Only symbols whose dictionary has an entry for this measurement type are
                    // changed; the entry is then set to false so the dictionary records that the
                    // column is hidden.
                    if (control.MeasurementControlDict.Keys.Contains(measurement.MeasurementEnum))
                    {
                        switch (measurement.MeasurementEnum)
                        {
                            case MEASUREMENTSCONTROL.Instantaneous:
                                control.titleInstantTxt.Visibility = Visibility.Collapsed;
                                control.valueChan1Inst.Visibility = Visibility.Collapsed;
                                control.valueChan2Inst.Visibility = Visibility.Collapsed;
                                control.valueChan3Inst.Visibility = Visibility.Collapsed;
                                control.valueChan4Inst.Visibility = Visibility.Collapsed;
                                control.valueChan5Inst.Visibility = Visibility.Collapsed;
                                control.valueChan6Inst.Visibility = Visibility.Collapsed;
                                control.valueChan7Inst.Visibility = Visibility.Collapsed;
                                control.valueChan8Inst.Visibility = Visibility.Collapsed;
                                control.valueChan9Inst.Visibility = Visibility.Collapsed;
                                control.valueChan10Inst.Visibility = Visibility.Collapsed;
                                control.valueChan11Inst.Visibility = Visibility.Collapsed;
                                control.valueChan12Inst.Visibility = Visibility.Collapsed;
                                control.valueChan13Inst.Visibility = Visibility.Collapsed;
                                control.valueChan14Inst.Visibility = Visibility.Collapsed;
                                control.valueChan15Inst.Visibility = Visibility.Collapsed;
                                control.valueChan16Inst.Visibility = Visibility.Collapsed;
                                break;
                            case MEASUREMENTSCONTROL.Accumulative:
                                control.titleAccumulatedTxt.Visibility = Visibility.Collapsed;
                                control.valueChan1Accu.Visibility = Visibility.Collapsed;
                                control.valueChan2Accu.Visibility = Visibility.Collapsed;
                                control.valueChan3Accu.Visibility = Visibility.Collapsed;
                                control.valueChan4Accu.Visibility = Visibility.Collapsed;
                                control.valueChan5Accu.Visibility = Visibility.Collapsed;
                                control.valueChan6Accu.Visibility = Visibility.Collapsed;
                                control.valueChan7Accu.Visibility = Visibility.Collapsed;
                                control.valueChan8Accu.Visibility = Visibility.Collapsed;
                                control.valueChan9Accu.Visibility = Visibility.Collapsed;
                                control.valueChan10Accu.Visibility = Visibility.Collapsed;
                                control.valueChan11Accu.Visibility = Visibility.Collapsed;
                                control.valueChan12Accu.Visibility = Visibility.Collapsed;
                                control.valueChan13Accu.Visibility = Visibility.Collapsed;
                                control.valueChan14Accu.Visibility = Visibility.Collapsed;
                                control.valueChan15Accu.Visibility = Visibility.Collapsed;
                                control.valueChan16Accu.Visibility = Visibility.Collapsed;
                                break;
                            case MEASUREMENTSCONTROL.Percentage:
                                control.titleCumulativePercent.Visibility = Visibility.Collapsed;
                                control.valueChan1CumuPerc.Visibility = Visibility.Collapsed;
                                control.valueChan2CumuPerc.Visibility = Visibility.Collapsed;
                                control.valueChan3CumuPerc.Visibility = Visibility.Collapsed;
                                control.valueChan4CumuPerc.Visibility = Visibility.Collapsed;
                                control.valueChan5CumuPerc.Visibility = Visibility.Collapsed;
                                control.valueChan6CumuPerc.Visibility = Visibility.Collapsed;
                                control.valueChan7CumuPerc.Visibility = Visibility.Collapsed;
                                control.valueChan8CumuPerc.Visibility = Visibility.Collapsed;
                                control.valueChan9CumuPerc.Visibility = Visibility.Collapsed;
                                control.valueChan10CumuPerc.Visibility = Visibility.Collapsed;
                                control.valueChan11CumuPerc.Visibility = Visibility.Collapsed;
                                control.valueChan12CumuPerc.Visibility = Visibility.Collapsed;
                                control.valueChan13CumuPerc.Visibility = Visibility.Collapsed;
                                control.valueChan14CumuPerc.Visibility = Visibility.Collapsed;
                                control.valueChan15CumuPerc.Visibility = Visibility.Collapsed;
                                control.valueChan16CumuPerc.Visibility = Visibility.Collapsed;
                                break;
                        }
                        control.MeasurementControlDict[measurement.MeasurementEnum] = false;
                    }

                }
                graphControl.cb_allMeasurements.IsChecked = symbolControl.titleAccumulatedTxt.Visibility == Visibility.Collapsed ?
                                                            symbolControl.titleCumulativePercent.Visibility == Visibility.Collapsed ?
                                                            symbolControl.titleInstantTxt.Visibility == Visibility.Collapsed ? false : true : true : true;
            }
            else
            {
                // Outside SER, each child is one row bound to a single measurement type; only the
                // first matching row is collapsed, and the loop stops there.
                for (int i = 0; i < grid.Children.Count; i++)
                {
                    AllMeasurementsControls control = grid.Children[i] as AllMeasurementsControls;
                    if (control.MeasurementsControl == measurement.MeasurementEnum)
                    {
                        control.Visibility = Visibility.Collapsed;
                        break;
                    }
                }
            }


            // Removing any measurement means not all are selected, so the checkbox and the shared
            // static flag are both cleared. The measurement itself returns to AVAILABLE so it can
            // be picked again.
            graphControl.cb_allMeasurements.IsChecked = false;
            measurement.MeasurementState = MEASUREMENTSTATE.AVAILABLE;
            BaseGraphControlPanel.AllMeasurementSelected = false;
            // The zero value of the view enum is the view whose state is kept in the BER
            // dictionary and flag. The per-view flag copies the checkbox value just set to false,
            // so AdjustTableMeasurementsControlState will restore it unchecked.
            if (measurementsView_.measurement == 0)
            {
                View.BERMeasurementControlState[measurement.MeasurementEnum] = MEASUREMENTSTATE.AVAILABLE;
                MeasurementView.isAllBERMeasurementsSelected = graphControl.cb_allMeasurements.IsChecked.Value;
            }
            if (measurementsView_.measurement == MEASUREMENTSVIEW.FEC)
            {
                View.FECMeasurementControlState[measurement.MeasurementEnum] = MEASUREMENTSTATE.AVAILABLE;
                MeasurementView.isAllFECMeasurementsSelected = graphControl.cb_allMeasurements.IsChecked.Value;
            }
            if (measurementsView_.measurement == MEASUREMENTSVIEW.JTOL)
            {
                View.JTOLMeasurementControlState[measurement.MeasurementEnum] = MEASUREMENTSTATE.AVAILABLE;
                MeasurementView.isAllJTOLMeasurementsSelected = graphControl.cb_allMeasurements.IsChecked.Value;
            }
        }

        /// <summary>
        /// Rebuilds the non-SER table from the shared selection and the given target states; the
        /// SER view is skipped entirely. Measurements that appear in the global selection list are
        /// restyled as taken and added again. The others are styled as free, and they clear the
        /// static all-selected flag.
        /// </summary>
        public void AdjustTableMeasurementsControlState(Dictionary<MEASUREMENTSCONTROL, MEASUREMENTSTATE> measurementStates)
        {
            if (measurementsView_.measurement != MEASUREMENTSVIEW.SER)
            {
                BaseGraphControlPanel cfg = null;
                // Finds the panel whose GroupId text equals this view's groupKey text; cfg stays
                // null when no panel matches, and the checkbox writes below rely on a match.
                for (int j = 0; j < AllGraphControl.Count; j++)
                {
                    if (AllGraphControl[j].GroupId.ToString() == measurementsView_.groupKey.ToString())
                    {
                        cfg = AllGraphControl[j];
                        break;
                    }
                }

                for (int i = 0; i < graphControl.MeasurementsControls.Count; i++)
                {
                    MeasurementControl meas = graphControl.MeasurementsControls[i];

                    // Matching is by measurement type, not by instance, so a control from another
                    // panel with the same enum value counts as selected here.
                    MeasurementControl tmpMeasCont = MeasurementControl.AllSelectedMeasurement
                        .Where(m => m.MeasurementEnum == meas.MeasurementEnum).FirstOrDefault();

                    if (tmpMeasCont != null)
                    {
                        // The converter is called directly with a state and axis type pair to
                        // obtain the row style. UNAVAILABLE is the style used for a measurement
                        // that is already in use.
                        graphControl.MeasurementsControls[i].MeasurementControlTextBlock.Style =
                        (Style)new MeasurementStatusToStyleConverter().Convert(new object[] { MEASUREMENTSTATE.UNAVAILABLE, tmpMeasCont.AxisType }, null, null, null);

                        AddMeasurement(meas);
                    }
                    else
                    {
                        graphControl.MeasurementsControls[i].MeasurementControlTextBlock.Style =
                        (Style)new MeasurementStatusToStyleConverter().Convert(new object[] { MEASUREMENTSTATE.AVAILABLE, graphControl.MeasurementsControls[i].AxisType }, null, null, null);

                        BaseGraphControlPanel.AllMeasurementSelected = false;
                    }

                    // When the requested state differs from the control's current one, the control
                    // is toggled. A control now AVAILABLE is added, and one now UNAVAILABLE is
                    // removed. The continue skips the checkbox step for a toggled control.
                    if (measurementStates.ContainsKey(meas.MeasurementEnum) && meas.MeasurementState != measurementStates[meas.MeasurementEnum])
                    {
                        if (meas.MeasurementState == MEASUREMENTSTATE.AVAILABLE)
                        {
                            AddMeasurement(meas);
                            continue;
                        }
                        if (meas.MeasurementState == MEASUREMENTSTATE.UNAVAILABLE)
                        {
                            RemoveMeasurement(meas);
                            continue;
                        }
                    }

                    // Any measurement still free means the set is not complete, so the panel's
                    // checkbox is unchecked.
                    if (meas.MeasurementState == MEASUREMENTSTATE.AVAILABLE)
                    {
                        cfg.cb_allMeasurements.IsChecked = false;
                    }
                }

                // After the loop, the stored per-view flag has the last word on the checkbox and
                // overrides any value set inside the loop.
                if (measurementsView_.measurement == 0)
                {
                    cfg.cb_allMeasurements.IsChecked = MeasurementView.isAllBERMeasurementsSelected;
                }
                if (measurementsView_.measurement == MEASUREMENTSVIEW.FEC)
                {
                    cfg.cb_allMeasurements.IsChecked = MeasurementView.isAllFECMeasurementsSelected;
                }
                if (measurementsView_.measurement == MEASUREMENTSVIEW.JTOL)
                {
                    cfg.cb_allMeasurements.IsChecked = MeasurementView.isAllJTOLMeasurementsSelected;
                }
            }

        }

        /// <summary>
        /// Applies the checkbox to every MeasurementControl among the panel's button children;
        /// other child types are skipped. SER uses its own selection list, and all other views
        /// share AllSelectedMeasurement.
        /// </summary>
        protected override void GraphControl_OnAllMeasurementsSelected(bool isChecked)
        {
            for (int i = 0; i < graphControl.graphBtnControl.Children.Count; i++)
            {
                MeasurementControl control = graphControl.graphBtnControl.Children[i] as MeasurementControl;
                if (control != null)
                {
                    if (isChecked)
                    {
                        if (measurementsView_.measurement != MEASUREMENTSVIEW.SER)
                        {
                            // The membership test is by enum value, so pressing the checkbox again
                            // adds no duplicate entry, yet AddMeasurement still runs for each
                            // control.
                            if (!MeasurementControl.AllSelectedMeasurement.Select(mea => mea.MeasurementEnum).Contains(control.MeasurementEnum))
                            {
                                MeasurementControl.AllSelectedMeasurement.Add(control);
                            }
                            AddMeasurement(control);
                        }
                        else
                        {
                            if (!MeasurementControl.AllSerSelectedMeasurement.Select(mea => mea.MeasurementEnum).Contains(control.MeasurementEnum))
                            {
                                MeasurementControl.AllSerSelectedMeasurement.Add(control);
                            }
                            AddMeasurement(control);
                        }


                    }
                    else
                    {
                        if (measurementsView_.measurement != MEASUREMENTSVIEW.SER)
                        {
                            // Unchecking clears the entire shared list, including entries from
                            // other panels, before each removal. Clearing on every iteration is
                            // repeated but has no further effect after the first.
                            MeasurementControl.AllSelectedMeasurement.Clear();
                            RemoveMeasurement(control);
                        }
                        else
                        {
                            MeasurementControl.AllSerSelectedMeasurement.Clear();
                            RemoveMeasurement(control);
                        }

                    }
                }
            }
            // The flag for the current view is stored so that AdjustTableMeasurementsControlState
            // can restore the checkbox later.
            if (measurementsView_.measurement == 0)
            {
                MeasurementView.isAllBERMeasurementsSelected = isChecked;
            }
            if (measurementsView_.measurement == MEASUREMENTSVIEW.FEC)
            {
                MeasurementView.isAllFECMeasurementsSelected = isChecked;
            }
            if (measurementsView_.measurement == MEASUREMENTSVIEW.JTOL)
            {
                MeasurementView.isAllJTOLMeasurementsSelected = isChecked;
            }

        }

        protected override void OnBERTimeChanged(UC_JtolControls val)
        {
            berTimeJtol = Convert.ToDouble(val.tb_time.Text);
        }

        protected override void OnFrequencyChanged(UC_JtolControls val)
        {
            frequencyJtol = Convert.ToDouble(val.tb_frequency.Text);
        }

        protected override void OnTargetBERChanged(UC_JtolControls val)
        {
            // This handler alone skips empty text, keeping the previous target BER instead of
            // failing while the box is cleared.
            if (val.tb_target.Text != "")
                targetBerJtol = Convert.ToDouble(val.tb_target.Text);
        }

        protected override void OnUiFinishChanged(UC_JtolControls val)
        {
            // The finish, start and step values are stored as entered; nothing here checks their
            // order or that the step count is positive.
            uiFinishJtol = Convert.ToDouble(val.tb_finish.Text);
        }

        protected override void OnUiStartChanged(UC_JtolControls val)
        {
            uiStartJtol = Convert.ToDouble(val.tb_start.Text);
        }

        protected override void OnUiStepsChanged(UC_JtolControls val)
        {
            uiStepsJtol = Convert.ToDouble(val.tb_steps.Text);
        }

        /// <summary>
        /// These overridden auto-properties hold the JTOL sweep parameters. They are written only
        /// by the change handlers in this class, from the text boxes on UC_JtolControls.
        /// </summary>
        protected override double frequencyJtol { get; set; }

        protected override double uiFinishJtol { get; set; }

        protected override double uiStartJtol { get; set; }

        protected override double uiStepsJtol { get; set; }

        protected override double berTimeJtol { get; set; }

        protected override double targetBerJtol { get; set; }

        protected override bool modeJtol { get; set; }

        protected override bool automaticModeJtol { get; set; }

        /// <summary>
        /// The two mode flags keep the last enable value sent by their handlers, with no further
        /// checks.
        /// </summary>
        protected override void OnModeChanged(bool enable)
        {
            modeJtol = enable;
        }

        protected override void OnAutomaticMode(bool enable)
        {
            automaticModeJtol = enable;
        }
    }
    /// <summary>
    /// Each setter stores its text and raises PropertyChanged with the property name, so bound
    /// table cells refresh even when the new value equals the old one.
    /// </summary>
    public class JTOLData : INotifyPropertyChanged
    {
        private string time;

        public string Time
        {
            get { return time; }
            set { time = value; OnPropertyChanged("Time"); }
        }

        private string amplitude;

        public string Amplitude
        {
            get { return amplitude; }
            set { amplitude = value; OnPropertyChanged("Amplitude"); }
        }

        private string frequency;

        public string Frequency
        {
            get { return frequency; }
            set { frequency = value; OnPropertyChanged("Frequency"); }
        }

        private string bER;

        public string BER
        {
            get { return bER; }
            set { bER = value; OnPropertyChanged("BER"); }
        }
        private string jTOLResult;

        public string JTOLResult
        {
            get { return jTOLResult; }
            set { jTOLResult = value; OnPropertyChanged("JTOLResult"); }
        }
        private string jTOLMargin;

        public string JTOLMargin
        {
            // A stored margin of exactly "NaN" is shown as "-", while any other text, including
            // null, is returned unchanged. The setter still stores and announces the raw value.
            get { if (jTOLMargin == "NaN") { return "-"; } else { return jTOLMargin; } }
            set { jTOLMargin = value; OnPropertyChanged("JTOLMargin"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the name only when none is passed; the setters above pass it
        /// explicitly. The null-conditional call skips raising when there are no subscribers.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string PropName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropName));
        }
    }
}
