/*
 * Defines a void callback type whose handlers receive one MeasurementControl instance as argument.
 */
using Microsoft.Win32;
using SELRIRA.GUI_Elements.MeasurementLayout;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    public delegate void MeasurementDragEventHandler(MeasurementControl measurement);
}
