// Stand-in for the commercial chart library (namespaces SciChart.Core, SciChart.Core.Framework,
// SciChart.Core.Extensions): export formats, update suspension, string helper.
using System;

namespace SciChart.Core
{
    /// <summary>Image format of SciChartSurface.ExportToFile.</summary>
    public enum ExportType
    {
        Png,
        Bmp
    }
}

namespace SciChart.Core.Framework
{
    /// <summary>Token returned by SuspendUpdates; disposing it ends that suspension.</summary>
    public interface IUpdateSuspender : IDisposable
    {
    }
}

namespace SciChart.Core.Extensions
{
    public static class StringExtensions
    {
        /// <summary>True for null or "".</summary>
        public static bool IsEmpty(this string text)
        {
            return string.IsNullOrEmpty(text);
        }
    }
}
