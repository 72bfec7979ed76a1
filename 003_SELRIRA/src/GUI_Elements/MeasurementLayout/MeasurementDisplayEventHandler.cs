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
    /// Takes no arguments, so a handler of a shown measurement must find which measurement from its
    /// own state.
    /// </summary>
    public delegate void MeasurementDisplayEventHandler();
}
