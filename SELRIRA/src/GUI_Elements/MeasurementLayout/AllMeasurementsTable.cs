/*
 * Turns the base measurement layout into a table view: the constructor strips the graph area,
 * wires the jitter-tolerance control events to local handlers and then builds the table. Each
 * handler parses one text box of the passed UC_JtolControls into a base-class field, keeps that
 * control in UC_JtolCon and re-raises BaseMeasurementLayout_OnValueChnaged with it. The public
 * dictionaries group per-key lists of BER, FEC, SER, Jtol and Itol values.
 */
using SELRIRA.GUI_Elements.BoardModel;
using SELRIRA.GUI_Elements.Interfaces;
using BriroZo;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Timers;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    /// <summary>
    /// Extended version of the MeasurementLayout_Error. Holds same behaivors, but added the following:
    /// 1. Measurements Table
    /// 2. Export csv file logs measurements results into a csv file
    /// </summary>
    public partial class AllMeasurementsTable : BaseMeasurementLayout, IGraphUpdater
    {
        /// <summary>
        /// Both overrides return false, so this layout turns off the history navigation and
        /// moving-window options that the base class reads through these properties.
        /// </summary>
        protected override bool AddHistoryNavigation
        {
            get { return false; }
        }
        protected override bool AddMovingWindowOption
        {
            get { return false; }
        }
        /// <summary>
        /// Each dictionary maps a string key to that key's list of values; all six start empty.
        /// </summary>
        public Dictionary<string, List<double>> BERDictionary = new Dictionary<string, List<double>>();
        public Dictionary<string, List<double>> FECDictionary = new Dictionary<string, List<double>>();
        public Dictionary<string, List<double>> SERSymbolsDictionary = new Dictionary<string, List<double>>();
        public Dictionary<string, List<double>> SERValDictionary = new Dictionary<string, List<double>>();
        public Dictionary<string, List<double>> JtolDictionary = new Dictionary<string, List<double>>();
        public Dictionary<string, List<double>> ItolDictionary = new Dictionary<string, List<double>>();
        /// <summary>
        /// PassedPoints and PassedBER each hold 16 slots, indexed 0 to 15, where null means no
        /// value has been recorded yet.
        /// </summary>
        private List<JtolJoints> PassedPoints = new List<JtolJoints>() { null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };
        private List<double?> PassedBER = new List<double?>() { null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };
        private int FileRowSize = 0x0fFFfA;

        public AllMeasurementsTable(BoardModel.MeasurementViewInfo measurementInfo, MeasurementView measView)
            : base(measurementInfo, measView)
        {
            // Sets all 16 slots back to null, matching the 16 entries created by the field
            // initializer.
            for (int i = 0; i < 16; i++)
            {
                PassedPoints[i] = null;
            }

            // Removes the first child of the graph grid and the expander so the table takes the
            // place of the graph: the control panel stays child 0 and the table's ScrollViewer is child 1.
            graphControlGrid.Children.RemoveAt(0);
            graphControl.ShowWarningMessage = false;
            graphControl.AxisSelectionMsgGrid.Visibility = Visibility.Collapsed;
            graphControlGrid.Children.Remove(expander);
            measurementsView_ = measurementInfo;
            // Subscribes after the graph parts are removed and before CreateTable, so changes to
            // the jitter-tolerance controls reach the handlers below.
            jtol.OnBERTimeChanged += OnBERTimeChangedTable;
            jtol.OnFrequencyChanged += OnFrequencyChangedTable;
            jtol.OnTargetBERChanged += OnTargetBERChangedTable;
            jtol.OnUiFinishChanged += OnUiFinishChangedTable;
            jtol.OnUiStartChanged += OnUiStartChangedTable;
            jtol.OnUiStepsChanged += OnUiStepsChangedTable;

            CreateTable();
        }
        /// <summary>
        /// The text must parse as an int, so empty or fractional text throws. Math.Abs turns "-5"
        /// into 5 seconds, and the timer interval is set to that many seconds.
        /// </summary>
        protected void OnBERTimeChangedTable(UC_JtolControls val)
        {
            berTimeJtol = Convert.ToDouble(Math.Abs(Convert.ToInt32(val.tb_time.Text)));
            timer.Interval = TimeSpan.FromSeconds(berTimeJtol);
            UC_JtolCon = val;
            BaseMeasurementLayout_OnValueChnaged?.Invoke(val);
        }
        protected void OnFrequencyChangedTable(UC_JtolControls val)
        {
            // Empty text counts as 0. Any other text is parsed as a double using the current
            // culture, and non-numeric text throws.
            frequencyJtol = Convert.ToDouble(val.tb_frequency.Text == "" ? "0" : val.tb_frequency.Text);
            UC_JtolCon = val;
            BaseMeasurementLayout_OnValueChnaged?.Invoke(val);
        }
        protected void OnTargetBERChangedTable(UC_JtolControls val)
        {
            // When the target box is empty, the earlier targetBerJtol is kept rather than reset.
            if (val.tb_target.Text != "")
            {
                targetBerJtol = Convert.ToDouble(val.tb_target.Text == "" ? "0" : val.tb_target.Text);
            }
            UC_JtolCon = val;
            BaseMeasurementLayout_OnValueChnaged?.Invoke(val);
        }
        protected void OnUiFinishChangedTable(UC_JtolControls val)
        {
            uiFinishJtol = Convert.ToDouble(val.tb_finish.Text == "" ? "0" : val.tb_finish.Text);
            UC_JtolCon = val;
            BaseMeasurementLayout_OnValueChnaged?.Invoke(val);
        }
        protected void OnUiStartChangedTable(UC_JtolControls val)
        {
            uiStartJtol = Convert.ToDouble(val.tb_start.Text == "" ? "0" : val.tb_start.Text);
            UC_JtolCon = val;
            BaseMeasurementLayout_OnValueChnaged?.Invoke(val);
        }
        protected void OnUiStepsChangedTable(UC_JtolControls val)
        {
            uiStepsJtol = Convert.ToDouble(val.tb_steps.Text == "" ? "0" : val.tb_steps.Text);
            UC_JtolCon = val;
            // The null-conditional call means nothing is raised when no listener is attached;
            // listeners get the same control that was just stored in UC_JtolCon.
            BaseMeasurementLayout_OnValueChnaged?.Invoke(val);
        }
    }
}
