/*
 * A WPF binding converter that scales a double by a fixed factor; converting back throws.
 */
using System;
using System.Windows.Data;

namespace SELRIRA.CyreRen
{
    class CTLEValueConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType,
                              object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast needs a boxed double, for example 10.0 gives 1.38; any other type
            // throws InvalidCastException.
            return (double)value * 0.138;
        }

        public object ConvertBack(object value, Type targetType,
                                  object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion IValueConverter Members
    }
}
