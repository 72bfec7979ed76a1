/*
 * Carries a slider window's start, width and whether it is being maximized as event data.
 */
using System;
using System.Windows.Controls;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    public class SliderChangedEventArgs : EventArgs
    {
        public long WindowStart { get; set; }
        public long WindowWidth { get; set; }
        public bool Maximizing { get; set; }
    }
}
