/*
 * Defines a void callback type receiving a combinedChannel flag and a List of int named channels.
 */
using Microsoft.Win32;
using SELRIRA.GUI_Elements.MeasurementLayout;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    public delegate void ChannelSelectionEventHandler(bool combinedChannel, List<int> channels);
}
