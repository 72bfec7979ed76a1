/*
 * Defines a parameterless void callback type, so its handlers receive no arguments.
 */
using Microsoft.Win32;
using SELRIRA.GUI_Elements.MeasurementLayout;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    public delegate void MeasurementDisplayEventHandler();
}
