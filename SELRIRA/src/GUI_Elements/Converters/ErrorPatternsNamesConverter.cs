using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Data;
using IXROREL.BERT2;

namespace SELRIRA.GUI_Elements.Converters
{
    /// <summary>
    /// Display text for an error pattern, with an optional alternative used only in NRZ mode.
    /// </summary>
    struct ErrorPatternMapping
    {
        public string Key;
        public bool HasAlias;
        public string AliasKey;

        public ErrorPatternMapping(string key)
        {
            Key = key;
            HasAlias = false;
            AliasKey = null;
        }

        public ErrorPatternMapping(string key, string aliasKey)
        {
            Key = key;
            HasAlias = true;
            AliasKey = aliasKey;
        }
    }

    /// <summary>
    /// Converter that allows display of user friendly text for error patterns instead of just the enum names
    /// Usage:
    ///  - from enum to string (when displaying value): <... Converter={StaticResource errorPatternConverter}"/>"
    ///  - from string to enum (initializing defaults when view is already loaded): <... Converter={StaticResource errorPatternConverter} ConverterParameter=x"/>," where x is true/false
    /// </summary>
    class ErrorPatternsNamesConverter : IValueConverter
    {
        /// <summary>
        /// Display names must stay distinct, because ParsePatternValue returns the first entry
        /// whose text matches.
        /// </summary>
        static private readonly Dictionary<ERRORPATTERN, ErrorPatternMapping> ErrorInsertionPatternMapping =
        new Dictionary<ERRORPATTERN, ErrorPatternMapping>()
        {
            { ERRORPATTERN.LSB, new ErrorPatternMapping("Error on LSB", "1 bit error") },
            { ERRORPATTERN.MSB, new ErrorPatternMapping("Error on MSB") },
            { ERRORPATTERN.BOTH, new ErrorPatternMapping("Error on both") },
            { ERRORPATTERN.LSBS, new ErrorPatternMapping("Error on all LSB", "1 error on all bits") },
            { ERRORPATTERN.MSBS, new ErrorPatternMapping("Error on all MSB") },
            { ERRORPATTERN.ALL, new ErrorPatternMapping("Error on all") },
        };

        private string GetPatternName(object value, bool isNRZ, CultureInfo culture)
        {
            var error = (ERRORPATTERN)value;
            if (ErrorInsertionPatternMapping.ContainsKey(error))
            {
                var mapping = ErrorInsertionPatternMapping[error];
                // In NRZ mode aliased patterns show their alias, e.g. LSB shows "1 bit error".
                // Otherwise, or without an alias, Key is shown.
                return isNRZ && mapping.HasAlias ? mapping.AliasKey : mapping.Key;
            }

            // Enum type did not match static mapping - should not happen
            return Enum.GetName(typeof(ERRORPATTERN), error);
        }

        protected object ParsePatternValue(string name, bool isNRZ, CultureInfo culture)
        {
            foreach (var item in ErrorInsertionPatternMapping)
            {
                // In NRZ mode both Key and alias are accepted. Otherwise only Key is accepted.
                if (item.Value.Key == name || (isNRZ && item.Value.HasAlias && item.Value.AliasKey == name))
                    return item.Key;
            }
            
            // Enum.Parse throws ArgumentException for text that is neither a mapped name nor an
            // enum name.
            return Enum.Parse(typeof(ERRORPATTERN), name);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var errorPatterns = value as IEnumerable<ERRORPATTERN>;
            // The parameter must be null or a boolean. Only true selects the NRZ names.
            bool isNRZ = (bool?)parameter == true;
            if (errorPatterns != null)
            {

                var result = new ObservableCollection<string>();
                foreach (var pattern in errorPatterns)
                {
                    result.Add(GetPatternName(pattern, isNRZ, culture));
                }
                return result;
            }

            // if it's not an IEnumerable, simply return the value
            return GetPatternName(value, isNRZ, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var pattern = value as string;
            if (pattern != null)
            {
                bool isNRZ = (bool?)parameter == true;
                return ParsePatternValue(pattern, isNRZ, culture);
            }

            // no other conversion is desired - i.e. from list of strings
            throw new ArgumentException("Invalid value");
        }
    }
}
