using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BriroZo
{
    /// <summary>
    /// Holds the graphs of one view, stacked one under another, and hands calls on to each of them.
    /// </summary>
    public class GraphManager : UserControl
    {
        private static GraphManager instance;

        private readonly UniformGrid panel = new UniformGrid { Columns = 1 };

        public List<IGraph> graphs = new List<IGraph>();

        public event MarkerDragEventHandler OnMarkerDrag;

        public GraphManager()
        {
            Content = panel;
        }

        /// <summary>
        /// A graph manager of its own, made on first use and shown in no view: the module's monitor
        /// section sets its GraphSections (one per transceiver link), which re-splits no shown chart.
        /// </summary>
        public static GraphManager Instance
        {
            get { return instance ?? (instance = new GraphManager()); }
        }

        /// <summary>
        /// Number of equal rows the area is split into, one graph per row; 0 gives one row for each
        /// graph.
        /// </summary>
        public int GraphSections
        {
            get { return panel.Rows; }
            set { panel.Rows = value; }
        }

        /// <summary>
        /// Adds a graph below the existing ones. The arguments set the graph's properties of the
        /// same names, in this order; the graph's marker drags are passed on through OnMarkerDrag.
        /// </summary>
        public void AddGraph(string graphTitle, string xUnit, string yUnit, string x2Unit = null, double x2Factor = 1, bool isPeriodic = false,
                             bool isColorGraded = false, bool light = false)
        {
            var graph = new SciChartGraph
            {
                GraphTitle = graphTitle,
                XUnit = xUnit,
                YUnit = yUnit,
                X2Unit = x2Unit,
                X2Factor = x2Factor,
                IsPeriodic = isPeriodic,
                IsColorGraded = isColorGraded,
                LightTheme = light
            };
            graph.OnMarkerDrag += x => OnMarkerDrag?.Invoke(x);
            panel.Children.Add(graph);
            graphs.Add(graph);
        }

        public void Refresh(AutoScaleInfo info)
        {
            foreach (IGraph graph in graphs)
                graph.Refresh(info);
        }

        public void SuspendGraphUpdate(bool suspend)
        {
            foreach (IGraph graph in graphs)
                graph.SuspendGraphUpdate(suspend);
        }

        public void RemoveMarker()
        {
            foreach (IGraph graph in graphs)
                graph.RemoveMarker();
        }

        public void RefreshGraphWithoutAxisChange()
        {
            foreach (IGraph graph in graphs)
                graph.RefreshGraphWithoutAxisChange();
        }

        public void EnableMarker(bool enable)
        {
            foreach (IGraph graph in graphs)
                graph.EnableMarker(enable);
        }

        public void EnableRolloverModifier(bool enable)
        {
            foreach (IGraph graph in graphs)
                graph.EnableRolloverModifier(enable);
        }

        public void UpdateGraphFrameRate(double maxRate)
        {
            foreach (IGraph graph in graphs)
                graph.UpdateGraphFrameRate(maxRate);
        }

        public void EnablePanAndZoom()
        {
            foreach (IGraph graph in graphs)
                graph.EnablePanAndZoom();
        }
    }
}
