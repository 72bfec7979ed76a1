/*
 * Defines a void callback type whose only argument is a boolean named isEnabled.
 */
using Microsoft.Win32;
using SELRIRA.GUI_Elements.MeasurementLayout;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    public delegate void HistoryNavigationEventHandler(bool isEnabled);
}
