/*
 * Converts values for WPF bindings into display text and back: 64-bit addresses to hex strings,
 * booleans to their inverse or to a Visibility, and pattern settings to preset or pattern names.
 * The two name converters share one shape. A fixed lookup table feeds a Get…Name method for one
 * value and a Parse… method that searches the table in reverse. Convert and ConvertBack accept
 * either one value or a sequence, and a sequence comes back as an ObservableCollection of strings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows;
using IXROREL.BERT2;
using System.Collections.ObjectModel;
using System.Globalization;
using SELRIRA.CyreRen.TM4039FN;

namespace SELRIRA
{
    /// <summary>
    /// Converter for Address/Data of DebugBox which should be converted to
    /// Hex strings to user 
    /// </summary>
    class HexConverter : IValueConverter
    {
        /// <summary>
        /// Formats a boxed UInt64 as uppercase hex with no prefix or padding, e.g. 255 becomes
        /// "FF"; a value of any other type throws InvalidCastException at the unboxing cast.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,
                                                    System.Globalization.CultureInfo culture)
        {
            return ((UInt64)value).ToString("X");
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                                       System.Globalization.CultureInfo culture)
        {
            // A non-string input becomes null here, and parsing null throws, so it also ends in
            // the catch below.
            string hexString = value as string;
            UInt64 resultValue;
            try
            {
                // HexNumber accepts digits of either case and surrounding white space but no "0x"
                // prefix, so "ff" gives 255 while "0xFF" or a value above UInt64.MaxValue fails.
                resultValue = UInt64.Parse(hexString, System.Globalization.NumberStyles.HexNumber); return resultValue;
            }
            catch
            {
                // Any parse failure yields no value, so the binding reports a conversion error.
                return DependencyProperty.UnsetValue;
            }
        }
    }

    class InverseBooleanConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter,
                                                    System.Globalization.CultureInfo culture)
        {
            // Negation undoes itself, so the same expression serves both directions and the
            // converter suits two-way bindings; a null or non-bool value throws.
            return !(bool)(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                                       System.Globalization.CultureInfo culture)
        {
            return !(bool)(value);
        }
    }

    class InverseBoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                                                    System.Globalization.CultureInfo culture)
        {
            // true collapses the element, which then takes no layout space, and false shows it;
            // ConvertBack throws, so only one-way bindings can use it.
            return (bool)(value) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                                       System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class MultiValueVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// Expects values[0] to be a bool and values[1] a MainElements, and shows the element only
        /// when the flag is true and the base board is not a TM4039F_GUI. Because the flag is
        /// checked first, a false flag collapses the element without reading values[1].
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {

            if (!((bool)values[0]))
                return Visibility.Collapsed;

            if ((values[1] as MainElements).BaseBoard is SELRIRA.CyreRen.TM4039FN.TM4039F_GUI)
                return Visibility.Collapsed;

            return Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
    class UserDefinedPresetsConverter : IValueConverter
    {
        /// <summary>
        /// Lookups in both directions depend on UserDefinedPatternDefinition equality and hashing.
        /// Entries from "/ 32" upward share one Pattern1 and differ only in Pattern2.Repetition, so
        /// unless that equality compares Pattern2 the initializer throws ArgumentException for a
        /// duplicate key when the converter is constructed.
        /// </summary>
        Dictionary<IXROREL.BERT2.UserDefinedPatternDefinition, string> keysMapping = new Dictionary<IXROREL.BERT2.UserDefinedPatternDefinition, string>()
        {
            {new UserDefinedPatternDefinition {Pattern1 = new FixedPatternDefinition(){Pattern = 0, Repetition = 0}, Pattern2 = new FixedPatternDefinition(){Pattern = 0, Repetition = 0}}, "Custom Pattern" },
            {new UserDefinedPatternDefinition {Pattern1 = new FixedPatternDefinition(){Pattern = 2290649224, Repetition = 1}, Pattern2 = new FixedPatternDefinition(){Pattern = 0, Repetition = 0}}, "Rate Divider / 2" },
            {new UserDefinedPatternDefinition {Pattern1 = new FixedPatternDefinition(){Pattern = 2694881440, Repetition = 1}, Pattern2 = new FixedPatternDefinition(){Pattern = 0, Repetition = 0}}, "Rate Divider / 4" },
            {new UserDefinedPatternDefinition {Pattern1 = new FixedPatternDefinition(){Pattern = 2852170240, Repetition = 1}, Pattern2 = new FixedPatternDefinition(){Pattern = 0, Repetition = 0}}, "Rate Divider / 8" },
            {new UserDefinedPatternDefinition {Pattern1 = new FixedPatternDefinition(){Pattern = 2863267840, Repetition = 1}, Pattern2 = new FixedPatternDefinition(){Pattern = 0, Repetition = 0}}, "Rate Divider / 16" },
            {new UserDefinedPatternDefinition {Pattern1 = new FixedPatternDefinition(){Pattern = 2863311530, Repetition = 1}, Pattern2 = new FixedPatternDefinition(){Pattern = 0, Repetition = 0}}, "Rate Divider / 32" },
            {new UserDefinedPatternDefinition {Pattern1 = new FixedPatternDefinition(){Pattern = 2863311530, Repetition = 1}, Pattern2 = new FixedPatternDefinition(){Pattern = 0, Repetition = 1}}, "Rate Divider / 64" },
            {new UserDefinedPatternDefinition {Pattern1 = new FixedPatternDefinition(){Pattern = 2863311530, Repetition = 1}, Pattern2 = new FixedPatternDefinition(){Pattern = 0, Repetition = 2}}, "Rate Divider / 128" },
            {new UserDefinedPatternDefinition {Pattern1 = new FixedPatternDefinition(){Pattern = 2863311530, Repetition = 1}, Pattern2 = new FixedPatternDefinition(){Pattern = 0, Repetition = 4}}, "Rate Divider / 256" },
            {new UserDefinedPatternDefinition {Pattern1 = new FixedPatternDefinition(){Pattern = 2863311530, Repetition = 1}, Pattern2 = new FixedPatternDefinition(){Pattern = 0, Repetition = 8}}, "Rate Divider / 512" },
        };

        /// <summary>
        /// Any value that is not a UserDefinedPatternDefinition throws at the cast, while a
        /// definition matching no entry yields an empty string rather than an error.
        /// </summary>
        protected string GetPresetName(object value, bool isPAM4)
        {
            UserDefinedPatternDefinition def = (UserDefinedPatternDefinition)value;

            if (keysMapping.ContainsKey(def))
                return keysMapping[def];

            return "";
        }

        /// <summary>
        /// Scans the table for an exact, case-sensitive name match; an unknown name is returned
        /// unchanged, so the binding target receives the string itself instead of a definition.
        /// </summary>
        public object ParsePresetValue(string name, bool isPAM4)
        {
            foreach (var item in keysMapping)
            {
                if (item.Value == name)
                    return item.Key;
            }
            return name;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            // A sequence is mapped element by element, keeping its order; anything else is treated
            // as a single definition.
            var valueLst = value as IEnumerable<UserDefinedPatternDefinition>;
            // A null parameter counts as false, but a non-bool parameter throws
            // InvalidCastException, including the string "True" that a plain XAML
            // ConverterParameter supplies.
            bool isPAM4 = (bool?)parameter == true;

            if (valueLst != null)
            {
                ObservableCollection<string> resLst = new ObservableCollection<string>();

                foreach (var item in valueLst)
                {
                    resLst.Add(GetPresetName(item, isPAM4));
                }

                return resLst;
            }

            return GetPresetName(value, isPAM4);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string)
            {
                bool isPAM4 = (bool?)parameter == true;
                return ParsePresetValue(value.ToString(), isPAM4);
            }

            throw new ArgumentException("Invalid value");
        }
    }
    class NoisePatternContentConverter : IValueConverter
    {
        /// <summary>
        /// Key is the primary name; when HasAlias is set, AliasKey is shown instead and is also
        /// accepted when parsing.
        /// </summary>
        struct PatternMapping
        {
            public string Key;
            public bool HasAlias;
            public string AliasKey;

            public PatternMapping(string key)
            {
                Key = key;
                HasAlias = false;
                AliasKey = null;
            }

            public PatternMapping(string key, string aliasKey)
            {
                Key = key;
                HasAlias = true;
                AliasKey = aliasKey;
            }
        }

        Dictionary<PATTERN, PatternMapping> keysMapping = new Dictionary<PATTERN, PatternMapping>()
        {
            {PATTERN.PRBS9, new PatternMapping("PRBS9") },
            {PATTERN.PRBS13, new PatternMapping("PRBS13", "PRBS13Q") },
            {PATTERN.PRBS31, new PatternMapping("PRBS31", "Random Noise") },
            {PATTERN.USER_DEFINED, new PatternMapping("USERDEFINED", "Burst Noise")},
            {PATTERN.IEEE802_3bs_Linearity, new PatternMapping("IEEE 802.3bs Linearity")},
            {PATTERN.OIFCEI31, new PatternMapping("OIF-CEI-3.1")},
            {PATTERN.AUTO, new PatternMapping("Auto-detect")},
            {PATTERN.IEEE802_3bs_JP03B, new PatternMapping("IEEE 802.3bs JP03B")},
        };

        protected string GetPatternName(object value, bool isPAM4, CultureInfo culture)
        {
            PATTERN pattern = (PATTERN)value;

            if (keysMapping.ContainsKey(pattern))
                return keysMapping[pattern].HasAlias ? keysMapping[pattern].AliasKey : keysMapping[pattern].Key;
            
            // Patterns missing from the table show their enum member name, and a number with no
            // named member gives null.
            return Enum.GetName(typeof(PATTERN), value);
        }

        protected object ParsePatternValue(string name, bool isPAM4, CultureInfo culture)
        {
            foreach (KeyValuePair<PATTERN, PatternMapping> entry in keysMapping)
            {
                // Both names map back, so "PRBS31" and "Random Noise" each give PATTERN.PRBS31,
                // which lets every name produced by GetPatternName round-trip.
                if (entry.Value.Key == name ||
                    (entry.Value.HasAlias && entry.Value.AliasKey == name))
                {
                    return entry.Key;
                }
            }
            
            // Case-sensitive, and throws ArgumentException for a name that is neither in the table
            // nor an enum member.
            return Enum.Parse(typeof(PATTERN), name);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            var valueLst = value as IEnumerable<PATTERN>;
            bool isPAM4 = (bool?)parameter == true;

            if (valueLst != null)
            {
                ObservableCollection<string> resLst = new ObservableCollection<string>();

                foreach (var item in valueLst)
                {
                    resLst.Add(GetPatternName(item, isPAM4, culture));
                }

                return resLst;
            }

            return GetPatternName(value, isPAM4, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string obj = value as string;
            if (obj != null)
            {
                bool isPAM4 = (bool?)parameter == true;
                return ParsePatternValue(obj, isPAM4, culture);
            }

            throw new ArgumentException("Invalid value");
        }
    }
}
