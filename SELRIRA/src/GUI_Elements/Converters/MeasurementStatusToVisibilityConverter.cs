/*
 * Shows a warning element only while the bound measurement state is UNAVAILABLE, and collapses it
 * for every other state.
 */
using System;
using System.Windows;
using System.Windows.Data;
using SELRIRA.GUI_Elements.BoardModel;

namespace SELRIRA.GUI_Elements.Converters
{
    /// <summary>
    /// Takes MEASUREMENTSTATE value and prepares Visibility enum value for component visibility
    /// Intended for measurement warning messages
    /// </summary>
    public class MeasurementStatusToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not a MEASUREMENTSTATE, including null, keeps the target's current
            // visibility through Binding.DoNothing.
            if(value is MEASUREMENTSTATE && value != null)
            {
                MEASUREMENTSTATE measurementState = (MEASUREMENTSTATE)value;
                if(measurementState == MEASUREMENTSTATE.UNAVAILABLE)
                {
                    return Visibility.Visible;
                }
                // Collapsed is used rather than Hidden, so the hidden warning takes no layout
                // space.
                return Visibility.Collapsed;
            }
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
