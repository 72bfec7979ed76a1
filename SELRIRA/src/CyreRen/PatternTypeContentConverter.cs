/*
 * Converts a pattern enum value into its member name for display in WPF bindings. Enum.GetName
 * returns null when the value matches no member, and converting back is not supported.
 */
using System;
using System.Windows.Data;
namespace SELRIRA.CyreRen
{
    class PatternTypeContentConverter: IValueConverter
    {
        #region IValueConvertor Methods

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            return Enum.GetName(typeof(IXROREL.BERT2.PATTERN), value);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
