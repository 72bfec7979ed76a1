/*
 * Translates FEC mode enum values to and from the display names held in
 * MeasurementDetails.FECModeMapping. Convert accepts either a whole sequence of modes, producing a
 * list of names for a selection control, or a single mode. ConvertBack recovers the mode by
 * matching the name.
 */
using IXROREL.BERT2;
using SELRIRA.GUI_Elements.BoardModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Data;

namespace SELRIRA.GUI_Elements.Converters
{
    public class FecModeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A sequence of modes becomes a new ObservableCollection of names, kept in the
            // sequence's order.
            var fecModes = value as IEnumerable<FECMODE>;
            if (fecModes != null)
            {
                var result = new ObservableCollection<string>();
                foreach (var fecMode in fecModes)
                {
                    result.Add(MeasurementDetails.FECModeMapping[fecMode].GetName());
                }
                return result;
            }
            // if it's not an IEnumerable, simply return the value
            return GetFecModeName(value, culture);
        }

        protected string GetFecModeName(object value, CultureInfo culture)
        {
            // The unboxing cast fails on null or on any value that is not a FECMODE. A mode
            // missing from the mapping raises ArgumentException instead of falling back to the
            // enum name.
            var fecMode = (FECMODE)value;
            if (MeasurementDetails.FECModeMapping.ContainsKey(fecMode))
            {
                return MeasurementDetails.FECModeMapping[fecMode].GetName();
            }
            throw new ArgumentException("Invalid value");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var fecModeName = value as string;
            // This is a linear search, and the first entry whose name equals the string wins, so
            // names must be distinct. A non-string value is compared as null.
            foreach (var fecModeItem in MeasurementDetails.FECModeMapping)
            {
                if (fecModeItem.Value.GetName() == fecModeName)
                {
                    return fecModeItem.Key;
                }
            }

            // no other conversion is desired - i.e. from list of strings
            throw new ArgumentException("Invalid value");
        }
    }
}
