/*
 * Converts pattern enum values to display names for WPF bindings, and converts names back to enum
 * values. Convert accepts either one value or a sequence of values. The isPAM4 flag is true only
 * when the converter parameter is a boxed bool true. Both directions search the same keysMapping
 * table, so a name shown by Convert parses back to the same value. Values and names missing from
 * the table fall back to the enum's own member names.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;

namespace SELRIRA
{
    class PatternContentConverter : IValueConverter
    {
        /// <summary>
        /// Only PRBS13, PRBS15 and PRBS31 have an alias, and the alias replaces Key when isPAM4 is
        /// set.
        /// </summary>
        private Dictionary<IXROREL.BERT2.PATTERN, PatternMapping> keysMapping = new Dictionary<IXROREL.BERT2.PATTERN, PatternMapping>()
        {
            {IXROREL.BERT2.PATTERN.PRBS9,                new PatternMapping("PRBS9") },
            {IXROREL.BERT2.PATTERN.PRBS13,               new PatternMapping("PRBS13", "PRBS13Q") },
            {IXROREL.BERT2.PATTERN.PRBS15,               new PatternMapping("PRBS15", "PRBS15Q") },
            {IXROREL.BERT2.PATTERN.PRBS31,               new PatternMapping("PRBS31", "PRBS31Q") },
            {IXROREL.BERT2.PATTERN.USER_DEFINED,         new PatternMapping("User-defined")},
            {IXROREL.BERT2.PATTERN.IEEE802_3bs_Linearity,new PatternMapping("IEEE 802.3bs Linearity") },
            {IXROREL.BERT2.PATTERN.OIFCEI31,             new PatternMapping("OIF-CEI-3.1") },
            {IXROREL.BERT2.PATTERN.AUTO,                 new PatternMapping("Auto-detect") },
            {IXROREL.BERT2.PATTERN.IEEE802_3bs_JP03B,    new PatternMapping("IEEE 802.3bs JP03B") }
        };
        /// <summary>
        /// HasAlias marks whether AliasKey applies, so a null alias is never compared by mistake.
        /// </summary>
        private struct PatternMapping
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

        /// <summary>
        /// Example: PRBS13 with isPAM4 gives "PRBS13Q" and without it gives "PRBS13", while PRBS9
        /// gives "PRBS9" either way because it has no alias. The unboxing cast throws if value is
        /// not this enum type.
        /// </summary>
        protected string GetPatternName(object value, bool isPAM4, System.Globalization.CultureInfo culture)
        {
            IXROREL.BERT2.PATTERN enumVal = (IXROREL.BERT2.PATTERN)value;

            if (keysMapping.ContainsKey(enumVal))
            {
                PatternMapping mapping = keysMapping[enumVal];

                if (isPAM4 && mapping.HasAlias)
                {
                    return mapping.AliasKey;
                }
                else
                    return mapping.Key;
            }

            // Values outside the table show their enum member name.
            return Enum.GetName(typeof(IXROREL.BERT2.PATTERN), value);
        }

        /// <summary>
        /// Scans in table order: Key matches in either mode, but AliasKey matches only in isPAM4
        /// mode, so "PRBS13Q" without the flag reaches Enum.Parse instead.
        /// </summary>
        protected object ParsePatternValue(string name, bool isPAM4, System.Globalization.CultureInfo culture)
        {
            foreach (var kvp in keysMapping)
            {
                if (kvp.Value.Key == name || (isPAM4 && kvp.Value.HasAlias && kvp.Value.AliasKey == name))
                    return kvp.Key;
            }

            // This overload is case-sensitive and throws when no member has that name.
            return Enum.Parse(typeof(IXROREL.BERT2.PATTERN), name); //fallback on global string
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            IEnumerable<IXROREL.BERT2.PATTERN> listPatt = value as IEnumerable<IXROREL.BERT2.PATTERN>;

            // The sequence case runs first so that a bound list becomes a list of names rather
            // than one failed cast.
            if (listPatt != null)
            {
                // A parameter given as the string "True" is not a bool, so it counts as false.
                bool isPAM4 = parameter is bool && (bool)parameter == true;

                ObservableCollection<string> result = new ObservableCollection<string>();

                foreach (IXROREL.BERT2.PATTERN patVal in listPatt)
                {
                    result.Add(GetPatternName(patVal, isPAM4, culture));
                }
                return result;
            }

            return GetPatternName(value, (parameter is bool && (bool)parameter == true), culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string val = value as string;

            if (val != null)
            {
                return ParsePatternValue(val, (parameter is bool && (bool)parameter == true), culture);
            }

            // A null or non-string value cannot be parsed back to a pattern.
            throw new ArgumentException("Invalid value");
        }
    }
}
