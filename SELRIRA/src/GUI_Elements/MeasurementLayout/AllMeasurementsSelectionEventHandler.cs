/*
 * Defines a void callback type whose only argument is the boolean isChecked flag.
 */
using Microsoft.Win32;
using SELRIRA.GUI_Elements.MeasurementLayout;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    public delegate void AllMeasurementsSelectionEventHandler(bool isChecked);
}
