/*
 * Picks a lock image for a bound true value and an unlock image for false. Binding back is
 * unsupported.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace SELRIRA
{
    class StateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The relative paths resolve against the application. A null or non-bool value makes
            // the cast throw.
            return new BitmapImage(new Uri(
                (bool)value
                ? "/Images/Lock.PNG"
                : "/Images/Unlock.PNG", UriKind.Relative));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
