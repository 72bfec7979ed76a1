// Stand-in for the commercial chart library (namespace SciChart.Charting.ChartModifiers): the mouse
// modifiers of a surface. They keep their settings; the stand-in does no mouse zooming or panning.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using SciChart.Charting.Visuals.Annotations;

namespace SciChart.Charting.ChartModifiers
{
    public interface IChartModifier
    {
    }

    public enum ExecuteOn
    {
        MouseLeftButton,
        MouseRightButton
    }

    public abstract class ChartModifierBase : FrameworkElement, IChartModifier
    {
        public ExecuteOn ExecuteOn { get; set; }
    }

    /// <summary>Several modifiers set on a surface together.</summary>
    public class ModifierGroup : ChartModifierBase
    {
        public ModifierGroup(params IChartModifier[] childModifiers)
        {
            ChildModifiers = new ReadOnlyCollection<IChartModifier>(childModifiers);
        }

        internal IList<IChartModifier> ChildModifiers { get; private set; }
    }

    public class RubberBandXyZoomModifier : ChartModifierBase
    {
        public bool IsXAxisOnly { get; set; }
        public bool ZoomExtentsY { get; set; }
        public bool IsAnimated { get; set; }
    }

    public class ZoomPanModifier : ChartModifierBase
    {
        public ClipMode ClipModeX { get; set; }
    }

    public class MouseWheelZoomModifier : ChartModifierBase
    {
    }

    public class ZoomExtentsModifier : ChartModifierBase
    {
    }

    public class DataPointSelectionModifier : ChartModifierBase
    {
    }

    public class SeriesSelectionModifier : ChartModifierBase
    {
        /// <summary>
        /// This stub never raises SelectionChanged; the library raises it when the selected series
        /// change.
        /// </summary>
        public event EventHandler SelectionChanged;

        public Style SelectedSeriesStyle { get; set; }
    }

    /// <summary>Vertical lines that mark X positions on the chart.</summary>
    public class VerticalSliceModifier : ChartModifierBase
    {
        public ObservableCollection<VerticalLineAnnotation> VerticalLines { get; } = new ObservableCollection<VerticalLineAnnotation>();
    }

    /// <summary>Tooltip settings, attached to each series.</summary>
    public class TooltipModifier : ChartModifierBase
    {
        private static readonly DependencyProperty IncludeSeriesProperty =
            DependencyProperty.RegisterAttached("IncludeSeries", typeof(bool), typeof(TooltipModifier), new PropertyMetadata(true));
        private static readonly DependencyProperty TooltipTemplateProperty =
            DependencyProperty.RegisterAttached("TooltipTemplate", typeof(DataTemplate), typeof(TooltipModifier), new PropertyMetadata(null));
        private static readonly DependencyProperty TooltipContainerStyleProperty =
            DependencyProperty.RegisterAttached("TooltipContainerStyle", typeof(Style), typeof(TooltipModifier), new PropertyMetadata(null));

        public static void SetIncludeSeries(DependencyObject element, bool include)
        {
            element.SetValue(IncludeSeriesProperty, include);
        }

        public static void SetTooltipTemplate(DependencyObject element, DataTemplate template)
        {
            element.SetValue(TooltipTemplateProperty, template);
        }

        public static void SetTooltipContainerStyle(DependencyObject element, Style style)
        {
            element.SetValue(TooltipContainerStyleProperty, style);
        }
    }
}
