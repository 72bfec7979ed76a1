using System;
using System.Globalization;
using System.Windows.Data;

namespace SELRIRA.GUI_Elements.Converters
{
    /// <summary>
    /// This converter overrides the default tooltip used for validation errors
    ///
    /// Only shows an error, if control has focus (bool parameter[1]), otherwise returns null (do not show error tooltips)
    /// This is done, because otherwise the error is shown when program starts, because validation occurs on startup
    ///
    /// Changing the displayed message is also accomplished by this converter, when setting bitrate to whatever is between 100 and 120 (and it's not zero)
    /// It gets a visible message "Press Enter key to set the frequency value"
    /// It was done to avoid wrongly sent out commands USB when invisible error arrow appeared, because bitrate was about to be changed.
    /// </summary>
    public class ValidationMessageConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0] is the validation message and values[1] the focus flag. The message is
            // returned only when focused and not null.
            if (values[1] is bool && (bool)values[1] && values[0] != null)
            {
                return values[0];       // return validation message, to show error tooltip
            }
            if (values.Length > 2)
            {
                string bitRateText = values[2] as string;   // past the focus value (values[1]), the bitrate text is accessed and its value tested
                double value;
                // Parsed with the thread's current culture, not the culture argument. "110" gives
                // the hint and "99.5" gives null.
                if(bitRateText != null && Double.TryParse(bitRateText, out value) && 
                    (value >= 100 && value <= 120 && value != 0))
                {
                    return "Press Enter key to set the frequency value";
                }
            }
            // Null means no tooltip is shown.
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
