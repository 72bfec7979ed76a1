/*
 * Turns DSPMODE enum values into display strings for WPF data binding, and turns those strings
 * back into values. Convert takes either one value or a sequence of values and sends each through
 * GetDSPName. GetDSPName prefers the text held in keysMapping and falls back to the enum member
 * name. ConvertBack sends a string through ParseDSPValue, which searches keysMapping by either
 * stored name before falling back to enum parsing. A displayed string maps back to the same
 * DSPMODE only while these two paths agree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Data;
using IXROREL.BERT2;
using System;
using System.Collections.Generic;

namespace SELRIRA {
  internal class DSPModeConverter : IValueConverter {
    /// <summary>
    /// Lookup from mode to display text. Every entry here uses the two-argument constructor, so
    /// HasAlias is true and the alias is what Convert shows. Modes missing from this table still
    /// convert through their enum name.
    /// </summary>
    private Dictionary<DSPMODE, DSPMapping> keysMapping = new Dictionary<DSPMODE, DSPMapping>() {
      {DSPMODE.POR_DSP_MODE_DFE1,

        new DSPMapping("POR_DSP_MODE_DFE1", "POR_DSP_MODE_DFE1") },

      {DSPMODE.POR_DSP_MODE_DFE1_MPICAN_DFE2,

        new DSPMapping("POR_DSP_MODE_DFE1_MPICAN_DFE2", "POR_DSP_MODE_DFE1_MPICAN_DFE2") },

      {DSPMODE.POR_DSP_MODE_DFE1_RC_DFE2,

        new DSPMapping("POR_DSP_MODE_DFE1_RC_DFE2", "POR_DSP_MODE_DFE1_RC_DFE2") },

      {DSPMODE.POR_DSP_MODE_DFE1_RC_MPICAN_DFE2,

        new DSPMapping("POR_DSP_MODE_DFE1_RC_MPICAN_DFE2", "POR_DSP_MODE_DFE1_RC_MPICAN_DFE2") },

      {DSPMODE.POR_DSP_MODE_SLC1,

        new DSPMapping("POR_DSP_MODE_SLC1", "POR_DSP_MODE_SLC1") },

      {DSPMODE.POR_DSP_MODE_SLC1_LDEQ,

        new DSPMapping("POR_DSP_MODE_SLC1_LDEQ", "POR_DSP_MODE_SLC1_LDEQ") },

      {DSPMODE.POR_DSP_MODE_SLC1_MPICAN_LDEQ,

        new DSPMapping("POR_DSP_MODE_SLC1_MPICAN_LDEQ", "POR_DSP_MODE_SLC1_MPICAN_LDEQ") },

      {DSPMODE.POR_DSP_MODE_SLC1_MPICAN_SLC2,

        new DSPMapping("POR_DSP_MODE_SLC1_MPICAN_SLC2", "POR_DSP_MODE_SLC1_MPICAN_SLC2") },

      {DSPMODE.POR_DSP_MODE_SLC1_RC_LDEQ,

        new DSPMapping("POR_DSP_MODE_SLC1_RC_LDEQ", "POR_DSP_MODE_SLC1_RC_LDEQ") },

      {DSPMODE.POR_DSP_MODE_SLC1_RC_MPICAN_LDEQ,

        new DSPMapping("POR_DSP_MODE_SLC1_RC_MPICAN_LDEQ", "POR_DSP_MODE_SLC1_RC_MPICAN_LDEQ") },

      {DSPMODE.POR_DSP_MODE_SLC1_RC_MPICAN_SLC2,

        new DSPMapping("POR_DSP_MODE_SLC1_RC_MPICAN_SLC2", "POR_DSP_MODE_SLC1_RC_MPICAN_SLC2") },

      {DSPMODE.POR_DSP_MODE_SLC1_RC_SLC2,

        new DSPMapping("POR_DSP_MODE_SLC1_RC_SLC2", "POR_DSP_MODE_SLC1_RC_SLC2") },

      {DSPMODE.POR_DSP_MODE_SLC1_BWE_SLC2,

        new DSPMapping("POR_DSP_MODE_SLC1_BWE_SLC2", "POR_DSP_MODE_SLC1_BWE_SLC2") },

      {DSPMODE.POR_DSP_MODE_SLC1_BWE_RC_SLC2,

        new DSPMapping("POR_DSP_MODE_SLC1_BWE_RC_SLC2", "POR_DSP_MODE_SLC1_BWE_RC_SLC2 ") },

      {DSPMODE.POR_DSP_MODE_DFE1_BWE_DFE2,

        new DSPMapping("POR_DSP_MODE_DFE1_BWE_DFE2", "POR_DSP_MODE_DFE1_BWE_DFE2") },

      {DSPMODE.POR_DSP_MODE_DFE1_BWE_RC_DFE2,

        new DSPMapping("POR_DSP_MODE_DFE1_BWE_RC_DFE2", "POR_DSP_MODE_DFE1_BWE_RC_DFE2") },

      {DSPMODE.POR_DSP_MODE_SLC1_MLSE,

        new DSPMapping("POR_DSP_MODE_SLC1_MLSE", "POR_DSP_MODE_SLC1_MLSE") },

      {DSPMODE.POR_DSP_MODE_SLC1_RC_SLC2_MLSE,

        new DSPMapping("POR_DSP_MODE_SLC1_RC_SLC2_MLSE", "POR_DSP_MODE_SLC1_RC_SLC2_MLSE") },

      {DSPMODE.POR_DSP_MODE_DFE1_MLSE,

        new DSPMapping("POR_DSP_MODE_DFE1_MLSE", "POR_DSP_MODE_DFE1_MLSE") },

      {DSPMODE.POR_DSP_MODE_SLC1_BWE_SLC2_MLSE,

        new DSPMapping("POR_DSP_MODE_SLC1_BWE_SLC2_MLSE", "POR_DSP_MODE_SLC1_BWE_SLC2_MLSE") },

      {DSPMODE.POR_DSP_MODE_SLC1_BWE_RC_SLC2_MLSE,

        new DSPMapping("POR_DSP_MODE_SLC1_BWE_RC_SLC2_MLSE", "POR_DSP_MODE_SLC1_BWE_RC_SLC2_MLSE") },

      {DSPMODE.POR_DSP_MODE_DFE1_RC_DFE2_MLSE,

        new DSPMapping("POR_DSP_MODE_DFE1_RC_DFE2_MLSE", "POR_DSP_MODE_DFE1_RC_DFE2_MLSE") },

      {DSPMODE.POR_DSP_MODE_DFE1_BWE_DFE2_MLSE,

        new DSPMapping("POR_DSP_MODE_DFE1_BWE_DFE2_MLSE", "POR_DSP_MODE_DFE1_BWE_DFE2_MLSE") },

      {DSPMODE.POR_DSP_MODE_DFE1_BWE_RC_DFE2_MLSE,

        new DSPMapping("POR_DSP_MODE_DFE1_BWE_RC_DFE2_MLSE", "POR_DSP_MODE_DFE1_BWE_RC_DFE2_MLSE") }
        };

    /// <summary>
    /// Holds a primary name and an optional alias. ParseDSPValue accepts either name, while
    /// GetDSPName returns only one of them, the alias when present.
    /// </summary>
    struct DSPMapping {
      public string Key;
      public bool HasAlias;
      public string AliasKey;

      /// <summary>
      /// Single-name form: HasAlias stays false, so GetDSPName returns Key.
      /// </summary>
      public DSPMapping(string key) {
        Key = key;
        HasAlias = false;
        AliasKey = null;
      }

      public DSPMapping(string key, string aliasKey) {
        Key = key;
        HasAlias = true;
        AliasKey = aliasKey;
      }
    }
    /// <summary>
    /// Unboxes value as DSPMODE, so any other type, or null, throws instead of returning a string.
    /// </summary>
    protected string GetDSPName(object value, CultureInfo culture) {
      var v = (DSPMODE)value;
      if (keysMapping.ContainsKey(v)) {
        var mapped = keysMapping[v];
        if (!mapped.HasAlias) {
          return mapped.Key;
        } else {
          return mapped.AliasKey;
        }
      } else {
        // Used for a DSPMODE with no table entry. For a number that is not a defined enum member,
        // Enum.GetName yields null.
        return Enum.GetName(typeof(DSPMODE), value);
      }
    }

    public object ParseDSPValue(string name, CultureInfo culture) {
      foreach (var kv in keysMapping) {
        // Exact, case-sensitive comparison against both names. The first matching entry in
        // dictionary enumeration order wins, so two entries sharing a name would make the result
        // depend on that order. The text must match the stored name character for character.
        if (kv.Value.Key == name || (kv.Value.HasAlias && kv.Value.AliasKey == name)) {
          return kv.Key;
        }
      }
      // Enum.Parse here is case-sensitive and also accepts numeric strings and comma-separated
      // names. An unrecognised name throws ArgumentException.
      return Enum.Parse(typeof(DSPMODE), name);
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      // A sequence yields a new ObservableCollection with one converted string per element, in
      // input order. Any other value is treated as a single DSPMODE.
      var e = value as IEnumerable<DSPMODE>;
      if (e != null) {
        var strings = new ObservableCollection<string>();
        foreach (var v in e) {
          strings.Add(GetDSPName(v, culture));
        }
        return strings;
      } else {
        return GetDSPName(value, culture);
      }
    }

    /// <summary>
    /// Only strings are accepted. The result is the boxed DSPMODE, whatever targetType asks for.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
      var v = value as string;
      if (v != null) {
        return ParseDSPValue(v, culture);
      } else {
        throw new ArgumentException("Invalid value");
      }
    }
  }
}
