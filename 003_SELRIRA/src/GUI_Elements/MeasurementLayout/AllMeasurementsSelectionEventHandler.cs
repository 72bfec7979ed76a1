using ML.BERT;
using ML.Core.Serialization;
using ML.Core.Serialization.Channels;
using DataManager.Net.Utilities;
using GraphManager;
using GraphManager.DataConversion;
using GraphManager.Drawing;
using GraphManager.Drawing.BERT;
using GraphManager.Models;
using GraphManager.ViewModels.BERT;
using Microsoft.Win32;
using SELRIRA.GUI_Elements.MeasurementLayout;
using SELRIRA.GUI_Elements.ModelLayout;
using SELRIRA.UserSetting;
using SELRIRA.Utilities;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    /// <summary>
    /// Signature for handlers of ticking all measurements at once. A single flag carries the check
    /// state, and handlers return nothing.
    /// </summary>
    public delegate void AllMeasurementsSelectionEventHandler(bool isChecked);
}
