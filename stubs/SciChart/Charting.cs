// Stand-in for the commercial chart library (namespace SciChart.Charting): shared enums and the
// theme registry. A theme is remembered on the element it is set on; no theme resources are drawn.
using System.Collections.Generic;
using System.Windows;

namespace SciChart.Charting
{
    /// <summary>How far a pan may move past the data.</summary>
    public enum ClipMode
    {
        None
    }

    public enum ScientificNotation
    {
        Normalized,
        E
    }

    public static class ThemeManager
    {
        private static readonly DependencyProperty ThemeProperty =
            DependencyProperty.RegisterAttached("Theme", typeof(string), typeof(ThemeManager), new PropertyMetadata(null));

        /// <summary>Names of the themes, in the order of BriroZo's GraphTheme.</summary>
        public static IList<string> AllThemes { get; } = new List<string>
        {
            "BlackSteel", "BrightSpark", "Chrome", "Electric", "ExpressionDark", "ExpressionLight", "Oscilloscope", "SciChartv4Dark"
        }.AsReadOnly();

        /// <summary>Applies a theme named in AllThemes to the element; other names throw.</summary>
        public static void SetTheme(DependencyObject element, string themeName)
        {
            if (!AllThemes.Contains(themeName))
                throw new System.ArgumentException("Unknown theme: " + themeName, nameof(themeName));
            element.SetValue(ThemeProperty, themeName);
        }
    }
}
