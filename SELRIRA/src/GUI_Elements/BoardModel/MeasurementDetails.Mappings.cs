/*
 * Builds, once, the static lookup tables that the measurement screens read: display text for
 * views, acquisition modes and moving-window units; per-FEC-mode names, lock hints and channel and
 * link counts for each modulation; Y-axis labels and number formats; two 17-color palettes;
 * per-modulation measurement counts; and, for each measured control, how its value is calculated,
 * labelled, styled and grouped on plot axes. The static constructor fills every field, so the
 * runtime runs it before the first read of any of them. No table reads another while it is built.
 * MeasurementsControlMapping refers into MeasurementAxisMapping through AxisKey and back into
 * itself through CalculationElements.
 */
using IXROREL.BERT2;
using BriroZo;
using System.Collections.Generic;
using System.Windows.Media;

namespace SELRIRA.GUI_Elements.BoardModel
{
    public static partial class MeasurementDetails
    {
        /// <summary>
        /// Channel count given to the FEC-disabled entry of FECModeMapping, where both NRZ and PAM4
        /// report nChannels 16 with nLinks 4. Because it is const, reading it never triggers the
        /// static constructor. Its value is also copied into every compiled caller, so other
        /// assemblies only see a new value after they are rebuilt. The colors and colorsLight
        /// palettes hold 17 entries, one more than this value, so a palette index taken from 0 to
        /// 16 stays in range; past that the array access throws IndexOutOfRangeException.
        /// </summary>
        public const int MAXCHANNELS = 16;

        /// <summary>
        /// The runtime runs this once per application domain, blocks concurrent first access, and
        /// finishes it before any static field of the class is read. Each table is built with a
        /// collection initializer, which calls Add once per entry. Repeating a key in any
        /// dictionary therefore throws ArgumentException here. The runtime then wraps that in
        /// TypeInitializationException on this and every later access to the class, so every table
        /// becomes unusable. The assignments read nothing but the const MAXCHANNELS and enum
        /// values, so they do not depend on each other and their order can change.
        /// </summary>
        static MeasurementDetails()
        {
            // Nine view keys map to the text shown for them. SKEW and the three MEASUREMENT_ views
            // appear here but have no key in MeasurementCount, so code that goes from a view to
            // its count needs TryGetValue or ContainsKey for those; the indexer throws
            // KeyNotFoundException for any key a dictionary lacks. A MEASUREMENTSVIEW value added
            // later also needs its own line here before anything indexes this dictionary with it.
            MeasurementsMapping = new Dictionary<MEASUREMENTSVIEW, string>
            {
                {MEASUREMENTSVIEW.BER,"BER"},
                {MEASUREMENTSVIEW.FEC,"FEC"},
                {MEASUREMENTSVIEW.SKEW,"SKEW"},
                {MEASUREMENTSVIEW.SER,"SER"},
                {   MEASUREMENTSVIEW.MEASUREMENT_BER,"BER Measurements" },
                {   MEASUREMENTSVIEW.MEASUREMENT_FEC,"FEC Measurements" },
                {   MEASUREMENTSVIEW.MEASUREMENT_SER,"SER Measurements" },
                {   MEASUREMENTSVIEW.JTOL,"JTOL" },
                {   MEASUREMENTSVIEW.ITOL,"ITOL" },
            };

            // Two entries give the text for the CONTINUOUS and TIMER acquisition modes. Any other
            // ACQUISITIONMODE value, including an int cast to the enum, has no text here, and the
            // indexer throws KeyNotFoundException for it.
            AcquisitionModeMapping = new Dictionary<ACQUISITIONMODE, string>
            {
                { ACQUISITIONMODE.CONTINUOUS, "Continuous" },
                { ACQUISITIONMODE.TIMER, "Timer" }
            };

            // Keys are FECMODE values written as integer casts: -1, 0 to 11, 20 to 26 and 40 to
            // 51, 32 entries in all, with nothing in between. Each FECModeInfo holds a display
            // name, a FEC_LINK, lock-hint texts in description, and channelsMapping per
            // modulation. description has keys 1 and 2 for modes 0, 3 and 6, none for -1 and 20 to
            // 26, and only key 1 for the rest. Only -1, 20, 21 and 22 cover both NRZ and PAM4. For
            // example, entry 3 gives NRZ nChannels 1, nLinks 2, while asking it for PAM4 throws
            // KeyNotFoundException.
            FECModeMapping = new Dictionary<FECMODE, FECModeInfo>
            {
                {
                    (FECMODE)(-1),
                    new FECModeInfo
                    {
                        name = "FEC DISABLED",
                        link = FEC_LINK.Disabled,
                        description = new Dictionary<int, string>
                        {

                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.PAM4,new FECModeSettings{ nChannels =MAXCHANNELS,nLinks=4}},
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =MAXCHANNELS,nLinks=4}}
                        }
                    }
                },
                {
                    0,
                    new FECModeInfo
                    {
                        name = "400G Line KP4",
                        link = FEC_LINK.KP4,
                        description = new Dictionary<int, string>
                        {
                            {1,"Lock on RX1, RX2, RX3, and RX4 is required!" },
                            {2,"for link1 lock on RX1, RX2, RX3, RX4 is required,  for link2 lock on RX5, RX6, RX7, RX8 is required!" },
                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =4,nLinks=2}}
                        }
                    }
                },
                {
                    (FECMODE)3,
                    new FECModeInfo
                    {
                        name = "100G Line KP1",
                        link = FEC_LINK.KP1,
                        description = new Dictionary<int, string>
                        {
                            {1,"Lock on RX1 is required!" },
                            {2,"for link1 lock on RX1 is required,  for link2 lock on RX5 is required" },
                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =1,nLinks=2}}
                        }
                    }
                },
                {
                    (FECMODE)6,
                    new FECModeInfo
                    {
                        name = "100G Line KR1",
                        link = FEC_LINK.KR1,
                        description = new Dictionary<int, string>
                        {
                            {1,"Lock on RX1 is required!" },
                            {2,"for link1 lock on RX1 is required,  for link2 lock on RX5 is required" },
                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =1,nLinks=2}}
                        }
                    }
                },
                {
                    (FECMODE)1,
                    new FECModeInfo
                    {
                        name = "200G Line KP2",
                        link = FEC_LINK.KP2,
                        description = new Dictionary<int, string> { { 1, "Lock on RX1 and RX2 is required!" } },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =2,nLinks=2}}
                        }
                    }
                },
                {
                    (FECMODE)2,
                    new FECModeInfo
                    {
                        name = "200G Line KP4 ",
                        link = FEC_LINK.KP4,
                        description = new Dictionary<int, string>
                        {
                            {1,"Lock on RX1, RX2, RX3, and RX4 is required!" }
                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =4,nLinks=2}}
                        }
                    }
                },
                {
                    (FECMODE)4,
                    new FECModeInfo
                    {
                        name = "100G Line KP4",
                        link = FEC_LINK.KP4,
                        description = new Dictionary<int, string>
                        {
                            {1,"Lock on RX1, RX2, RX3, and RX4 is required!" }
                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.PAM4,new FECModeSettings{ nChannels =4,nLinks=2}}
                        }
                    }
                },
                {
                    (FECMODE)5,
                    new FECModeInfo
                    {
                        name = "100G Line KP2",
                        link = FEC_LINK.KP2,
                        description = new Dictionary<int, string> { { 1, "Lock on RX1 and RX2 is required!" } },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =2,nLinks=2}}
                        }
                    }
                },
                {
                    (FECMODE)7,
                    new FECModeInfo
                    {
                        name = "50G Line KP1",
                        link = FEC_LINK.KP1,
                        description = new Dictionary<int, string>
                        {
                            {1,"Lock on RX1 is required!" }
                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =1,nLinks=2}}
                        }
                    }
                },
                {
                    (FECMODE)8,
                    new FECModeInfo
                    {
                        name = "50G Line KP2",
                        link = FEC_LINK.KP2,
                        description = new Dictionary<int, string> { { 1, "Lock on RX1 and RX2 is required!" } },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.PAM4,new FECModeSettings{ nChannels =2,nLinks=2}}
                        }
                    }
                },
                {
                    (FECMODE)9,
                    new FECModeInfo
                    {
                        name = "50G Line KR1",
                        link = FEC_LINK.KR1,
                        description = new Dictionary<int, string>
                        {
                            {1,"Lock on RX1 is required!" }
                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =1,nLinks=2}}
                        }
                    }
                },
                {
                    (FECMODE)11,
                    new FECModeInfo
                    {
                        name = "25G Line KP1",
                        link = FEC_LINK.KP1,
                        description = new Dictionary<int, string>
                        {
                            {1,"Lock on RX1 is required!" }
                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.PAM4,new FECModeSettings{ nChannels =1,nLinks=2}}
                        }
                    }
                },
                {
                    (FECMODE)10,
                    new FECModeInfo
                    {
                        name = "25G Line KR1",
                        link = FEC_LINK.KR1,
                        description = new Dictionary<int, string>
                        {
                            { 1, "Lock on RX1 is required!" }
                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.PAM4,new FECModeSettings{ nChannels =1,nLinks=2}}
                        }
                    }
                },
                {
                    (FECMODE)22,
                    new FECModeInfo
                    {
                        name = "50G Line KP",
                        link = FEC_LINK.KP,
                        description = new Dictionary<int, string>
                        {

                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.PAM4,new FECModeSettings{ nChannels =2,nLinks=2}},
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =1,nLinks=4}}
                        }
                    }
                },
                {
                    (FECMODE)21,
                    new FECModeInfo
                    {
                        name = "50G Line KR",
                        link = FEC_LINK.KR,
                        description = new Dictionary<int, string>
                        {

                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.PAM4,new FECModeSettings{ nChannels =2,nLinks=2}},
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =1,nLinks=4}}
                        }
                    }
                },
                {
                    (FECMODE)20,
                    new FECModeInfo
                    {
                        name = "50G Line KS",
                        link = FEC_LINK.KS,
                        description = new Dictionary<int, string>
                        {

                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.PAM4,new FECModeSettings{ nChannels =2,nLinks=2}},
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =1,nLinks=4}}
                        }
                    }
                },
                {
                    (FECMODE)24,
                    new FECModeInfo
                    {
                        name = "100G Line KP",
                        link = FEC_LINK.KP,
                        description = new Dictionary<int, string>
                        {

                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =2,nLinks=2}}
                        }
                    }
                },
                {
                    (FECMODE)23,
                    new FECModeInfo
                    {
                        name = "100G Line KR ",
                        link = FEC_LINK.KR,
                        description = new Dictionary<int, string>
                        {

                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.PAM4,new FECModeSettings{ nChannels =4,nLinks=1}}
                        }
                    }
                },
                {
                    (FECMODE)25,
                    new FECModeInfo
                    {
                        name = "200G Line KP",
                        link = FEC_LINK.KP,
                        description = new Dictionary<int, string>
                        {

                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =4,nLinks=1}}
                        }
                    }
                },
                {
                    (FECMODE)26,
                    new FECModeInfo
                    {
                        name = "400G Line KP",
                        link = FEC_LINK.KP,
                        description = new Dictionary<int, string>
                        {

                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =8,nLinks=0}}
                        }
                    }
                },
                {
                    (FECMODE)40,
                    new FECModeInfo
                    {
                        name = "25G Line FC",
                        link = FEC_LINK.FC,
                        description = new Dictionary<int, string>
                        {
                            {1,"Lock on RX1 is required!" }
                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.PAM4,new FECModeSettings{ nChannels =1,nLinks=8}}
                        }
                    }
                },
                {
                    (FECMODE)41,
                    new FECModeInfo
                    {
                        name = "25G Line KR4",
                        link = FEC_LINK.KR4,
                        description = new Dictionary<int, string>
                        {
                            {1,"Lock on RX1 is required!" }
                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.PAM4,new FECModeSettings{ nChannels =1,nLinks=8}}
                        }
                    }
                },
                {
                    (FECMODE)42,
                    new FECModeInfo
                    {
                        name = "25G Line KP4",
                        link = FEC_LINK.KP4,
                        description = new Dictionary<int, string>
                        {
                            {1,"Lock on RX1 is required!" }
                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.PAM4,new FECModeSettings{ nChannels =1,nLinks=8}}
                        }
                    }
                },
                {
                    (FECMODE)43,
                    new FECModeInfo
                    {
                        name = "50G Line FC",
                        link = FEC_LINK.FC,
                        description = new Dictionary<int, string>
                        {
                            {1,"Lock on RX1 is required!" }
                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =1,nLinks=8}}
                        }
                    }
                },
                {
                    (FECMODE)44,
                    new FECModeInfo
                    {
                        name = "50G Line KR4",
                        link = FEC_LINK.KR4,
                        description = new Dictionary<int, string>
                        {
                            {1,"Lock on RX1 is required!" }
                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =1,nLinks=8}}
                        }
                    }
                },
                {
                    (FECMODE)45,
                    new FECModeInfo
                    {
                        name = "50G Line KP4",
                        link = FEC_LINK.KP4,
                        description = new Dictionary<int, string>
                        {
                            {1,"Lock on RX1 is required!" }
                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =1,nLinks=8}}
                        }
                    }
                },
                {
                    (FECMODE)46,
                    new FECModeInfo
                    {
                        name = "100G Line FC",
                        link = FEC_LINK.FC,
                        description = new Dictionary<int, string>
                        {
                            {1,"Lock on RX1 is required!" }
                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =2,nLinks=4}}
                        }
                    }
                },
                {
                    (FECMODE)47,
                    new FECModeInfo
                    {
                        name = "100G Line KR4",
                        link = FEC_LINK.KR4,
                        description = new Dictionary<int, string>
                        {
                            {1,"Lock on RX1 is required!" }
                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =2,nLinks=4}}
                        }
                    }
                },
                {
                    (FECMODE)48,
                    new FECModeInfo
                    {
                        name = "100G Line KP4 ",
                        link = FEC_LINK.KP4,
                        description = new Dictionary<int, string>
                        {
                            {1,"Lock on RX1 is required!"}
                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =2,nLinks=4}}
                        }
                    }
                },
                {
                    (FECMODE)49,
                    new FECModeInfo
                    {
                        name = "200G Line FC",
                        link = FEC_LINK.FC,
                        description = new Dictionary<int, string>
                        {
                            {1,"Lock on RX1 is required!"}
                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =4,nLinks=2}}
                        }
                    }
                },
                {
                    (FECMODE)50,
                    new FECModeInfo
                    {
                        name = "200G Line KR4",
                        link = FEC_LINK.KR4,
                        description = new Dictionary<int, string>
                        {
                            {1,"Lock on RX1 is required!"}
                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =4,nLinks=2}}
                        }
                    }
                },
                {
                    (FECMODE)51,
                    new FECModeInfo
                    {
                        name = "200G Line KP4",
                        link = FEC_LINK.KP4,
                        description = new Dictionary<int, string>
                        {
                            {1,"Lock on RX1 is required!"}
                        },
                        channelsMapping = new Dictionary<SIGMODULATION, FECModeSettings>
                        {
                            { SIGMODULATION.NRZ,new FECModeSettings{ nChannels =4,nLinks=2}}
                        }
                    }
                },
            };

            
            // Twelve axis keys map to a label, a numeric axis type and a format string. As .NET
            // numeric formats, g6 keeps six significant digits (1234567 becomes 1.23457e+06) and
            // g2 keeps two (123 becomes 1.2e+02). 0.0#e-0 gives one integer digit, one or two
            // decimals, and an exponent signed only when negative (0.000123 becomes 1.23e-4; 1500
            // becomes 1.5e3). Only the two error-rate axes are Scientific, and only the two
            // corrected-codeword axes set AutoRange. MEASUREMENTSAXIS.JTOL, the AxisKey of the
            // JTOL and ITOL controls, has no entry here, so indexing with it throws
            // KeyNotFoundException.
            MeasurementAxisMapping = new Dictionary<MEASUREMENTSAXIS, YAxisInfo> {
                { MEASUREMENTSAXIS.TIME, new YAxisInfo {  Name="Time (s)",Type=AxisNumericType.Real,format="g6"} },
                { MEASUREMENTSAXIS.BITCOUNT, new YAxisInfo {  Name="Bit Count",Type=AxisNumericType.Real,format="g6"} },
                { MEASUREMENTSAXIS.REALTIME_BER, new YAxisInfo { Name = "Real Time BER",Type=AxisNumericType.Real,format="0.0#e-0" } },
                { MEASUREMENTSAXIS.INSTANT_BER, new YAxisInfo { Name = "Instant BER",Type=AxisNumericType.Real,format="0.0#e-0" } },
                { MEASUREMENTSAXIS.ACCUMULATED_ERROR_COUNT, new YAxisInfo { Name = "Accumulated Error Count",Type=AxisNumericType.Real,format="0.0#e-0" } },
                { MEASUREMENTSAXIS.INSTANT_ERROR_COUNT, new YAxisInfo {  Name ="Instant Error Count",Type=AxisNumericType.Real,format="0.0#e-0" } },
                { MEASUREMENTSAXIS.INSTANT_ERROR_RATE, new YAxisInfo {  Name="Instant Error Rate",Type=AxisNumericType.Scientific,format="0.0#e-0"  }},
                { MEASUREMENTSAXIS.ACCUMULATED_ERROR_RATE, new YAxisInfo {  Name ="Accumulated Error Rate",Type=AxisNumericType.Scientific,format="0.0#e-0" }},
                { MEASUREMENTSAXIS.CW, new YAxisInfo {  Name="Codeword Symbol",Type=AxisNumericType.Real,format="g2" } },
                { MEASUREMENTSAXIS.INSTANT_CORRECTED_CW, new YAxisInfo {  Name="Instant Corrected Symbols",Type=AxisNumericType.Real,format="0.0#e-0",AutoRange=true } },
                { MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW, new YAxisInfo {  Name="Accumulated Corrected Symbols",Type=AxisNumericType.Real,format="0.0#e-0",AutoRange=true }},
                { MEASUREMENTSAXIS.UI, new YAxisInfo {  Name="UI",Type=AxisNumericType.Real,format="g6"  }},
            };

            // Unit suffixes for the two moving-window kinds: s for Seconds and sym for Symbols. In
            // MeasurementsControlMapping, TimeInMSec uses a Seconds window with minimumSize 1 and
            // factor 0. The two bit-count controls and both accumulated processed-codeword
            // controls use Symbols with minimumSize 1 and factor 10. Entries that give only
            // Enabled = false set no type at all.
            MovingWindowTypeMapping = new Dictionary<MovingWindowType, string>
            {
                { MovingWindowType.Seconds, "s"},
                { MovingWindowType.Symbols, "sym"}
            };

           
            #region Graph default colors      
            // Seventeen colors, indexes 0 to 16, the same length as colorsLight. Positions 0 to 7
            // mix RGB triples with one named color and differ from colorsLight at every position.
            // Positions 8 to 16 are the same nine named System.Windows.Media.Colors values in both
            // arrays. Code that reads the same index from both palettes relies on the two arrays
            // keeping equal length; an index of 17 or more throws IndexOutOfRangeException.
            colors = new Color[]{
                    Color.FromRgb(152,178,230),
                    Color.FromRgb(255,153,153),
                    Color.FromRgb(255,223,128),
                    Color.FromRgb(121,210,166),
                    Colors.MistyRose,
                    Color.FromRgb(189,245,240),
                    Color.FromRgb(166,166,166),
                    Color.FromRgb(224,133,163),
                    Colors.Maroon,
                    Colors.Brown,
                    Colors.Fuchsia,
                    Colors.Gold,
                    Colors.Indigo,
                    Colors.Khaki,
                    Colors.Magenta,
                    Colors.Moccasin,
                    Colors.Olive
            };
            // Second palette of 17 colors. It has its own eight leading colors, again RGB triples
            // mixed with named ones, followed by the same nine named colors that end colors.
            // readonly fixes only the array reference. Writing colorsLight[i] changes that color
            // for every reader in the process, so a per-view change needs a copy of the array.
            colorsLight = new Color[] {
                    Color.FromRgb(0,103,255),
                    Colors.Orange,
                    Color.FromRgb(255,206,43),
                    Color.FromRgb(28,210,119),
                    Colors.Red,
                    Color.FromRgb(0,246,230),
                    Color.FromRgb(111,111,166),
                    Color.FromRgb(35,79,30),
                    Colors.Maroon,
                    Colors.Brown,
                    Colors.Fuchsia,
                    Colors.Gold,
                    Colors.Indigo,
                    Colors.Khaki,
                    Colors.Magenta,
                    Colors.Moccasin,
                    Colors.Olive
            };
            #endregion

            
            // For each modulation, a count for each of five views. NRZ gives BER 15, FEC 25, SER
            // 3, JTOL 1 and ITOL 1. PAM4 gives BER 6, FEC 0, SER 0, JTOL 1 and ITOL 1. Zero is
            // stored as an explicit entry, so looking up FEC or SER under PAM4 succeeds and
            // returns 0. SKEW and the three MEASUREMENT_ views have no key in either inner
            // dictionary, so the indexer throws for them. NRZ and PAM4 are the only outer keys,
            // the same two modulations that FECModeMapping uses.
            MeasurementCount = new Dictionary<SIGMODULATION, Dictionary<MEASUREMENTSVIEW,int>>
            {
                {
                    SIGMODULATION.NRZ,new Dictionary<MEASUREMENTSVIEW,int>() {
                        { MEASUREMENTSVIEW.BER,15 },
                        { MEASUREMENTSVIEW.FEC,25 },
                        { MEASUREMENTSVIEW.SER,3 },
                        { MEASUREMENTSVIEW.JTOL,1 },
                        { MEASUREMENTSVIEW.ITOL,1 },
                    }
                },
                {
                    SIGMODULATION.PAM4,new Dictionary<MEASUREMENTSVIEW,int>() {
                        { MEASUREMENTSVIEW.BER,6 },
                        { MEASUREMENTSVIEW.FEC,0 },
                        { MEASUREMENTSVIEW.SER,0 },
                        { MEASUREMENTSVIEW.JTOL,1 },
                        { MEASUREMENTSVIEW.ITOL,1 },
                    }
                }
            };

            // Each MEASUREMENTSCONTROL key gets a MeasurementDetailInfo: label, value format,
            // CalculationMode, AxisType and AxisKey, curve style, and the COMBINATIONSGRP groups
            // where it sits on the X axis (XGroups) or the Y axis (YGroups). Each of Group1 to
            // Group17 appears in the XGroups of exactly one entry. TimeInMSec alone takes Group1,
            // Group6 and Group15, and AccumulatedErrorCount takes Group3. BOTHAXES entries never
            // list their own X group among their Y groups. INTERVAL_COMBINED entries name a
            // Numerator and a Denominator control; InstantExactBER, for example, names
            // AccumulatedErrorCount and BitCountLSB. Each of those named controls is itself a key
            // here.
            MeasurementsControlMapping = new MeasurementDetailMapping
            {
                {
                    MEASUREMENTSCONTROL.BitCountMSB, new MeasurementDetailInfo
                    {
                        NameKey = "Bit Count MSB/LSB",
                        ValueFormat="g6",
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        AxisType = AXISTYPE.XAXIS ,
                        AxisKey = MEASUREMENTSAXIS.BITCOUNT,
                        XGroups = new COMBINATIONSGRP[]{ COMBINATIONSGRP.Group17 },
                        MovingWindowSettings = new MovingWindowInfo { Enabled = true,type = MovingWindowType.Symbols,minimumSize = 1,factor=10 },
                        YGroups = new COMBINATIONSGRP[]{ },
                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Square)
                    }
                },
                {
                    MEASUREMENTSCONTROL.BitCountLSB, new MeasurementDetailInfo
                    {
                        NameKey = "Total Bit Count",
                        ValueFormat="g6",
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        AxisType = AXISTYPE.XAXIS ,
                        AxisKey = MEASUREMENTSAXIS.BITCOUNT,
                        XGroups = new COMBINATIONSGRP[]{ COMBINATIONSGRP.Group2 },
                        MovingWindowSettings = new MovingWindowInfo { Enabled = true,type = MovingWindowType.Symbols,minimumSize = 1,factor=10 },
                        YGroups = new COMBINATIONSGRP[]{ },
                        curveInfo = new CurveInfo(AnnotationType.Bubble ,PointShape.Square)
                    }
                },
                {
                    MEASUREMENTSCONTROL.InstantErrorCountMSB,new MeasurementDetailInfo {
                        NameKey = "Instant Error Count MSB",
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.INSTANT_ERROR_COUNT,
                        AxisType = AXISTYPE.YAXIS ,
                        YGroups = new COMBINATIONSGRP[]{ COMBINATIONSGRP.Group1 ,COMBINATIONSGRP.Group2
                            ,COMBINATIONSGRP.Group3 ,COMBINATIONSGRP.Group4 ,COMBINATIONSGRP.Group17
                        },
                        XGroups = new COMBINATIONSGRP[]{  },
                        curveInfo = new CurveInfo(AnnotationType.Column),
                        CalculationMode =  MEASUREMENTMODE.INTERVAL_ACCUMULATED
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedErrorCountMSB, new MeasurementDetailInfo {
                        NameKey = "Accumulated Error Count MSB",
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.ACCUMULATED_ERROR_COUNT,
                        AxisType = AXISTYPE.BOTHAXES ,
                        YGroups = new COMBINATIONSGRP[]{ COMBINATIONSGRP.Group1 ,COMBINATIONSGRP.Group2
                            ,COMBINATIONSGRP.Group3 ,COMBINATIONSGRP.Group17},
                        XGroups =new COMBINATIONSGRP[]{ COMBINATIONSGRP.Group4 },
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        curveInfo = new CurveInfo(AnnotationType.Line,PointShape.Star,new double[]{6,3},null,255,false ),
                    }
                },
                {
                        MEASUREMENTSCONTROL.InstantErrorCountLSB,
                        new MeasurementDetailInfo {
                            NameKey="Instant Error Count LSB" ,
                            ValueFormat="g6" ,
                            AxisKey =  MEASUREMENTSAXIS.INSTANT_ERROR_COUNT,
                            AxisType = AXISTYPE.YAXIS ,
                            YGroups = new COMBINATIONSGRP[]{ COMBINATIONSGRP.Group1 ,COMBINATIONSGRP.Group2 ,
                                COMBINATIONSGRP.Group3 ,COMBINATIONSGRP.Group5,COMBINATIONSGRP.Group17  },
                                XGroups = new COMBINATIONSGRP[]{ },
                                curveInfo = new CurveInfo(AnnotationType.Column) ,
                            CalculationMode =  MEASUREMENTMODE.INTERVAL_ACCUMULATED
                        }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedErrorCountLSB, new MeasurementDetailInfo {
                       NameKey =  "Accumulated Error Count LSB",
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.ACCUMULATED_ERROR_COUNT,
                        AxisType = AXISTYPE.BOTHAXES ,
                        YGroups = new COMBINATIONSGRP[]{ COMBINATIONSGRP.Group1 ,COMBINATIONSGRP.Group2
                            ,COMBINATIONSGRP.Group3 ,COMBINATIONSGRP.Group17 },
                        XGroups = new COMBINATIONSGRP[]{ COMBINATIONSGRP.Group5 },
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        curveInfo =new CurveInfo(AnnotationType.Line,PointShape.Verticle,new double[]{6,3},null,255,false ),
                    }
                },
                {
                    MEASUREMENTSCONTROL.InstantErrorCount ,
                    new MeasurementDetailInfo
                    {
                        NameKey = "Instant Error Count" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.INSTANT_ERROR_COUNT,
                        AxisType = AXISTYPE.YAXIS ,
                        YGroups=new COMBINATIONSGRP[]{ COMBINATIONSGRP.Group1 ,COMBINATIONSGRP.Group2,COMBINATIONSGRP.Group3 },
                        XGroups = new COMBINATIONSGRP[]{ },
                        curveInfo = new CurveInfo(AnnotationType.Column) ,
                        CalculationMode =  MEASUREMENTMODE.INTERVAL_ACCUMULATED
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedErrorCount,
                    new MeasurementDetailInfo {
                        NameKey = "Accumulated Error Count" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.ACCUMULATED_ERROR_COUNT,
                        AxisType = AXISTYPE.BOTHAXES,
                        YGroups = new COMBINATIONSGRP[]{ COMBINATIONSGRP.Group1 ,COMBINATIONSGRP.Group2},
                        XGroups = new COMBINATIONSGRP[]{ COMBINATIONSGRP.Group3 },
                        curveInfo = new CurveInfo(AnnotationType.Line,PointShape.Circle,new double[]{6,3} ),
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        MovingWindowSettings = new MovingWindowInfo { Enabled = false }
                    }
                },
                {
                    MEASUREMENTSCONTROL.TimeInMSec,
                    new MeasurementDetailInfo {
                        NameKey = "Time",
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        MeasurementUnitKey="s",
                        factor=(1000),
                        AxisType =AXISTYPE.XAXIS,
                        AxisKey = MEASUREMENTSAXIS.TIME ,
                        XGroups=new COMBINATIONSGRP[]{COMBINATIONSGRP.Group1 ,COMBINATIONSGRP.Group6 ,COMBINATIONSGRP.Group15},
                        YGroups = new COMBINATIONSGRP[]{  },
                        MovingWindowSettings = new MovingWindowInfo { Enabled = true,type = MovingWindowType.Seconds,minimumSize = 1,factor=0 },
                        ValueFormat="g6" ,
                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Square) ,
                    }
                },
                {
                    MEASUREMENTSCONTROL.InstantBERMSB ,
                    new MeasurementDetailInfo {
                        NameKey = "Instant BER MSB" ,
                        ValueFormat="e4" ,
                        AxisKey =  MEASUREMENTSAXIS.INSTANT_BER,
                        AxisType = AXISTYPE.YAXIS ,
                        YGroups = new COMBINATIONSGRP[]{ COMBINATIONSGRP.Group1 ,COMBINATIONSGRP.Group2
                            ,COMBINATIONSGRP.Group3 ,COMBINATIONSGRP.Group4,
                            COMBINATIONSGRP.Group17},
                        XGroups = new COMBINATIONSGRP[]{ },
                        curveInfo = new CurveInfo( AnnotationType.Bubble ,PointShape.Star ,null,null,255,false),
                        CalculationMode = MEASUREMENTMODE.INTERVAL_COMBINED,
                        CalculationElements = new FractionParts {
                            Numerator = MEASUREMENTSCONTROL.AccumulatedErrorCountMSB,
                            Denominator = MEASUREMENTSCONTROL.BitCountMSB
                        }
                    }
                },
                {
                    MEASUREMENTSCONTROL.RealTimeBERMSB ,
                    new MeasurementDetailInfo
                    {
                        NameKey = "Realtime BER MSB",
                        ValueFormat="e4",
                        AxisKey =  MEASUREMENTSAXIS.REALTIME_BER,
                        AxisType = AXISTYPE.YAXIS,
                        YGroups=new COMBINATIONSGRP[]{ COMBINATIONSGRP.Group1 ,COMBINATIONSGRP.Group2 ,COMBINATIONSGRP.Group17},
                        XGroups = new COMBINATIONSGRP[]{ },
                        curveInfo = new CurveInfo(AnnotationType.Line,PointShape.Star,null,null,255,false),
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                    }
                },
                {
                    MEASUREMENTSCONTROL.InstantBERLSB ,
                    new MeasurementDetailInfo{
                        NameKey = "Instant BER LSB",
                        ValueFormat="e4",
                        AxisKey =  MEASUREMENTSAXIS.INSTANT_BER,
                        AxisType = AXISTYPE.YAXIS,
                        YGroups = new COMBINATIONSGRP[]{ COMBINATIONSGRP.Group1 ,COMBINATIONSGRP.Group2 ,
                            COMBINATIONSGRP.Group3 ,COMBINATIONSGRP.Group5  ,COMBINATIONSGRP.Group17},
                        XGroups = new COMBINATIONSGRP[]{ },
                        curveInfo = new CurveInfo(AnnotationType.Bubble ,PointShape.Verticle ,null,null,255,false),
                        CalculationMode =  MEASUREMENTMODE.INTERVAL_COMBINED,
                        CalculationElements = new FractionParts {
                            Numerator = MEASUREMENTSCONTROL.AccumulatedErrorCountLSB,
                            Denominator = MEASUREMENTSCONTROL.BitCountMSB
                        }
                    }
                },
                {
                    MEASUREMENTSCONTROL.RealTimeBERLSB ,
                    new MeasurementDetailInfo
                    {
                        NameKey = "Realtime BER LSB",
                        ValueFormat="e4",
                        AxisKey =  MEASUREMENTSAXIS.REALTIME_BER,
                        AxisType = AXISTYPE.YAXIS,
                        YGroups=new COMBINATIONSGRP[]{ COMBINATIONSGRP.Group1 ,COMBINATIONSGRP.Group2,COMBINATIONSGRP.Group17 },
                        XGroups = new COMBINATIONSGRP[]{ },
                        curveInfo = new CurveInfo(AnnotationType.Line,PointShape.Verticle,null,null,255,false),
                        CalculationMode =  MEASUREMENTMODE.REALTIME
                    }
                },
                {
                    MEASUREMENTSCONTROL.InstantExactBER ,
                    new MeasurementDetailInfo
                    {
                        NameKey ="Instant BER",
                        ValueFormat ="e4" ,
                        AxisKey =  MEASUREMENTSAXIS.INSTANT_BER,
                        AxisType = AXISTYPE.YAXIS,
                        YGroups=new COMBINATIONSGRP[]{COMBINATIONSGRP.Group1,
                            COMBINATIONSGRP.Group2 ,COMBINATIONSGRP.Group3 } ,
                        XGroups = new COMBINATIONSGRP[]{ },
                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Square ),
                        CalculationMode = MEASUREMENTMODE.INTERVAL_COMBINED,
                        CalculationElements = new FractionParts
                        {
                            Numerator = MEASUREMENTSCONTROL.AccumulatedErrorCount,
                            Denominator = MEASUREMENTSCONTROL.BitCountLSB
                        }
                    }
                },
                {
                    MEASUREMENTSCONTROL.RealTimeExactBER ,
                    new MeasurementDetailInfo
                    {
                        NameKey="Realtime BER" ,
                        ValueFormat="e4" ,
                        AxisKey =  MEASUREMENTSAXIS.REALTIME_BER,
                        AxisType = AXISTYPE.YAXIS,
                        YGroups=new COMBINATIONSGRP[]{COMBINATIONSGRP.Group1,COMBINATIONSGRP.Group2 },
                        XGroups = new COMBINATIONSGRP[]{ },
                        curveInfo = new CurveInfo(AnnotationType.Line,PointShape.Circle) ,
                        CalculationMode =  MEASUREMENTMODE.REALTIME
                    }
                },
                {
                    MEASUREMENTSCONTROL.Skew , new MeasurementDetailInfo
                    {
                        NameKey="Skew" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_AVERAGED ,
                        AxisType = AXISTYPE.YAXIS,
                        XGroups = new COMBINATIONSGRP[]{ },
                        YGroups = new COMBINATIONSGRP[] { }
                    }
                },
                {
                    MEASUREMENTSCONTROL.InstantFecCorrectedOneCount,
                    new MeasurementDetailInfo
                    {
                        NameKey="Instant Corrected One Count" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.INSTANT_ERROR_COUNT,
                        AxisType = AXISTYPE.YAXIS,
                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Square),
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7,
                            COMBINATIONSGRP.Group8,COMBINATIONSGRP.Group9,COMBINATIONSGRP.Group10 ,
                            COMBINATIONSGRP.Group11,COMBINATIONSGRP.Group12,COMBINATIONSGRP.Group13,COMBINATIONSGRP.Group14}
                    }
                },
                {
                    MEASUREMENTSCONTROL.InstantFecCorrectedZeroCount,
                    new MeasurementDetailInfo
                    {
                        NameKey="Instant Corrected Zero Count" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.INSTANT_ERROR_COUNT,
                        AxisType = AXISTYPE.YAXIS,
                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Triangle,null,null,255,false),
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7,
                            COMBINATIONSGRP.Group8,COMBINATIONSGRP.Group9,COMBINATIONSGRP.Group10 ,
                            COMBINATIONSGRP.Group11,COMBINATIONSGRP.Group12,COMBINATIONSGRP.Group13,COMBINATIONSGRP.Group14}
                    }
                },
                {
                    MEASUREMENTSCONTROL.InstantFecCorrectedBitCount,
                    new MeasurementDetailInfo
                    {
                        NameKey="Instant Corrected Bit Count" ,
                        ValueFormat="g6",
                        AxisKey =  MEASUREMENTSAXIS.INSTANT_ERROR_COUNT,
                        AxisType = AXISTYPE.YAXIS ,
                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Diamond,null,null,255,false),
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7,
                                COMBINATIONSGRP.Group8,COMBINATIONSGRP.Group9,COMBINATIONSGRP.Group10 ,
                                COMBINATIONSGRP.Group11,COMBINATIONSGRP.Group12,COMBINATIONSGRP.Group13,COMBINATIONSGRP.Group14}
                    }
                },
                {
                    MEASUREMENTSCONTROL.InstantFecSymbolErrorCount,
                    new MeasurementDetailInfo
                    {
                        NameKey="Instant FEC Symbol Error Count" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.INSTANT_ERROR_COUNT,
                        AxisType = AXISTYPE.YAXIS,
                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Verticle,null,null,255,false),
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7,
                            COMBINATIONSGRP.Group8,COMBINATIONSGRP.Group9,COMBINATIONSGRP.Group10 ,
                            COMBINATIONSGRP.Group11,COMBINATIONSGRP.Group12,COMBINATIONSGRP.Group13,COMBINATIONSGRP.Group14
                        }
                    }
                },
                {
                    MEASUREMENTSCONTROL.InstantFecCorrectedBitRate,
                    new MeasurementDetailInfo
                    {
                        NameKey="Instant Corrected Bit Count" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.INSTANT_ERROR_COUNT,
                        AxisType = AXISTYPE.YAXIS ,
                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Star,null,null,255,false),
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7,
                            COMBINATIONSGRP.Group8,COMBINATIONSGRP.Group9,COMBINATIONSGRP.Group10 ,
                            COMBINATIONSGRP.Group11,COMBINATIONSGRP.Group12,COMBINATIONSGRP.Group13,COMBINATIONSGRP.Group14}
                    }
                },
                {
                    MEASUREMENTSCONTROL.InstantFecSymbolErrorRate,
                    new MeasurementDetailInfo
                    {
                        NameKey="Instant FEC Symbol Error Rate" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.INSTANT_ERROR_RATE,
                        AxisType = AXISTYPE.YAXIS ,
                        curveInfo = new CurveInfo( AnnotationType.Bubble,PointShape.Triangle),
                        CalculationMode = MEASUREMENTMODE.INTERVAL_AVERAGED,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7,
                            COMBINATIONSGRP.Group8,COMBINATIONSGRP.Group9,COMBINATIONSGRP.Group10 ,
                            COMBINATIONSGRP.Group11,COMBINATIONSGRP.Group12,COMBINATIONSGRP.Group13,COMBINATIONSGRP.Group14}
                    }
                },
                {
                    MEASUREMENTSCONTROL.InstantFecCorrectedBitErrorRate,
                    new MeasurementDetailInfo
                    {
                        NameKey="Instant FEC Corrected Bit Rate" ,
                        ValueFormat="g6",
                        AxisKey =  MEASUREMENTSAXIS.INSTANT_ERROR_RATE,
                        AxisType = AXISTYPE.YAXIS,
                        curveInfo = new CurveInfo(  AnnotationType.Bubble,PointShape.Diamond),
                        CalculationMode = MEASUREMENTMODE.INTERVAL_AVERAGED,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7,
                            COMBINATIONSGRP.Group8,COMBINATIONSGRP.Group9,COMBINATIONSGRP.Group10 ,
                            COMBINATIONSGRP.Group11,COMBINATIONSGRP.Group12,COMBINATIONSGRP.Group13,COMBINATIONSGRP.Group14}
                    }
                },
                {
                    MEASUREMENTSCONTROL.InstantCodewordErrorRate,
                    new MeasurementDetailInfo
                    {
                        NameKey ="Instant Codeword Error Rate",
                        ValueFormat ="g6",
                        AxisKey =  MEASUREMENTSAXIS.INSTANT_ERROR_RATE,
                        AxisType = AXISTYPE.YAXIS,
                        curveInfo = new CurveInfo(AnnotationType.Bubble ,PointShape.X),
                        CalculationMode = MEASUREMENTMODE.INTERVAL_AVERAGED,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7,
                            COMBINATIONSGRP.Group8,COMBINATIONSGRP.Group9,COMBINATIONSGRP.Group10 ,
                            COMBINATIONSGRP.Group11,COMBINATIONSGRP.Group12,COMBINATIONSGRP.Group13,COMBINATIONSGRP.Group14}
                    }
                },
                {
                    MEASUREMENTSCONTROL.InstantFecUncorrectedCwCount,
                    new MeasurementDetailInfo
                    {
                        NameKey="Instant UnCorrected Codeword Count" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.INSTANT_ERROR_COUNT,
                        AxisType = AXISTYPE.YAXIS,
                        curveInfo = new CurveInfo(AnnotationType.Column),
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7,
                            COMBINATIONSGRP.Group8,COMBINATIONSGRP.Group9,COMBINATIONSGRP.Group10 ,
                            COMBINATIONSGRP.Group11,COMBINATIONSGRP.Group12,COMBINATIONSGRP.Group13,COMBINATIONSGRP.Group14}
                    }
                },
                {
                    MEASUREMENTSCONTROL.InstantFecCorrectedCwCount,
                    new MeasurementDetailInfo
                    {
                        NameKey="Instant Corrected Codeword Count" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.INSTANT_ERROR_COUNT,
                        AxisType = AXISTYPE.YAXIS,
                        curveInfo = new CurveInfo(AnnotationType.Column),
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7,
                            COMBINATIONSGRP.Group8,COMBINATIONSGRP.Group9,COMBINATIONSGRP.Group10 ,
                            COMBINATIONSGRP.Group11,COMBINATIONSGRP.Group12,COMBINATIONSGRP.Group13,COMBINATIONSGRP.Group14}
                    }
                },
                {
                    MEASUREMENTSCONTROL.InstantFecProcessedCWCount,
                    new MeasurementDetailInfo
                    {
                        NameKey="Instant Processed Codeword Count" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.INSTANT_ERROR_COUNT,
                        AxisType = AXISTYPE.YAXIS,
                        curveInfo = new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,255,false),
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7,COMBINATIONSGRP.Group8 },
                        Opacity= 0.5
                    }
                },
                {
                    MEASUREMENTSCONTROL.InstantFecUnCorrectedCwErrorRate,
                    new MeasurementDetailInfo
                    {
                        NameKey="Instant Codeword UnCorrected Error Rate" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.INSTANT_ERROR_RATE,
                        AxisType = AXISTYPE.YAXIS,
                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.X,null,null,255,false),
                        CalculationMode = MEASUREMENTMODE.INTERVAL_COMBINED,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7,
                            COMBINATIONSGRP.Group8,COMBINATIONSGRP.Group9,COMBINATIONSGRP.Group10 ,
                            COMBINATIONSGRP.Group11,COMBINATIONSGRP.Group12,COMBINATIONSGRP.Group13,COMBINATIONSGRP.Group14},
                        CalculationElements = new FractionParts {
                            Numerator = MEASUREMENTSCONTROL.AccumulatedFecUnCorrectedCwCount,
                            Denominator = MEASUREMENTSCONTROL.AccumulatedFecCorrectedCWCount
                        },
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedFecCorrectedCountOne,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Corrected Ones Count" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.ACCUMULATED_ERROR_COUNT,
                        AxisType = AXISTYPE.BOTHAXES,
                        curveInfo = new CurveInfo( AnnotationType.Line,PointShape.Circle,new double[]{6,3} ),
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        XGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group11 },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7,COMBINATIONSGRP.Group8,COMBINATIONSGRP.Group9,COMBINATIONSGRP.Group10 ,
                            COMBINATIONSGRP.Group12,COMBINATIONSGRP.Group13,COMBINATIONSGRP.Group14},
                        MovingWindowSettings = new MovingWindowInfo { Enabled = false }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedFecCorrectedCountZero,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Corrected Zeros Count" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.ACCUMULATED_ERROR_COUNT,
                        AxisType = AXISTYPE.BOTHAXES,
                        curveInfo = new CurveInfo(  AnnotationType.Line,PointShape.Triangle,new double[]{6,3},null,255,false),
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        XGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group12 },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7,COMBINATIONSGRP.Group8,COMBINATIONSGRP.Group9,COMBINATIONSGRP.Group10 ,
                            COMBINATIONSGRP.Group11,COMBINATIONSGRP.Group13,COMBINATIONSGRP.Group14},
                        MovingWindowSettings = new MovingWindowInfo { Enabled = false }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedFecCorrectedCountBits,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Corrected Bit Count" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.ACCUMULATED_ERROR_COUNT,
                        AxisType = AXISTYPE.BOTHAXES,
                        curveInfo = new CurveInfo(  AnnotationType.Line,PointShape.Diamond,new double[]{6,3},null,255,false),
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        XGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group9 },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7,COMBINATIONSGRP.Group8,COMBINATIONSGRP.Group10 ,
                            COMBINATIONSGRP.Group11,COMBINATIONSGRP.Group12,COMBINATIONSGRP.Group13,COMBINATIONSGRP.Group14},
                        MovingWindowSettings = new MovingWindowInfo { Enabled = false }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedFecSymbolErrorCount,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated FEC Symbol Error Count" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.ACCUMULATED_ERROR_COUNT,
                        AxisType = AXISTYPE.BOTHAXES,
                        curveInfo = new CurveInfo(AnnotationType.Line , PointShape.Verticle  , new double[]{6,3},null,255,false),
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        XGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group8 },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7,COMBINATIONSGRP.Group9,COMBINATIONSGRP.Group10 ,
                            COMBINATIONSGRP.Group11,COMBINATIONSGRP.Group12,COMBINATIONSGRP.Group13,COMBINATIONSGRP.Group14},
                        MovingWindowSettings = new MovingWindowInfo { Enabled =false}
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedFecCorrectedBitCount,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Corrected Bit Count" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.ACCUMULATED_ERROR_COUNT,
                        AxisType = AXISTYPE.BOTHAXES,
                        curveInfo = new CurveInfo( AnnotationType.Line , PointShape.Star  , new double[]{6,3},null,255,false),
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        XGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group10 },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7,COMBINATIONSGRP.Group8,COMBINATIONSGRP.Group9 ,
                            COMBINATIONSGRP.Group11,COMBINATIONSGRP.Group12,COMBINATIONSGRP.Group13,COMBINATIONSGRP.Group14},
                        MovingWindowSettings = new MovingWindowInfo { Enabled =false}
                    }
                },
                {
                    MEASUREMENTSCONTROL.AveragedFecSymbolErrorRate,
                    new MeasurementDetailInfo
                    {
                        NameKey="Averaged FEC Symbol Error Rate" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.ACCUMULATED_ERROR_RATE,
                        AxisType = AXISTYPE.YAXIS,
                        curveInfo = new CurveInfo( AnnotationType.Line,PointShape.Triangle),
                        CalculationMode = MEASUREMENTMODE.REALTIME_AVERAGED,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7 },
                    }
                },
                {
                    MEASUREMENTSCONTROL.AveragedFecCorrectedBitRate,
                    new MeasurementDetailInfo
                    {
                        NameKey="Averaged FEC Corrected Bit Rate" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.ACCUMULATED_ERROR_RATE,
                        AxisType = AXISTYPE.YAXIS,
                        curveInfo = new CurveInfo( AnnotationType.Line,PointShape.Diamond),
                        CalculationMode = MEASUREMENTMODE.REALTIME_AVERAGED,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7 },
                    }
                },
                {
                    MEASUREMENTSCONTROL.AveragedFecCodewordErrorRate,
                    new MeasurementDetailInfo
                    {
                        NameKey="Averaged Codeword Error Rate" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.ACCUMULATED_ERROR_RATE,
                        AxisType = AXISTYPE.YAXIS,
                        curveInfo = new CurveInfo( AnnotationType.Line,PointShape.Hexagon),
                        CalculationMode = MEASUREMENTMODE.REALTIME_AVERAGED,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7 },
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedFecUnCorrectedCwCount,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated UnCorrected Codeword Count" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.ACCUMULATED_ERROR_COUNT,
                        AxisType = AXISTYPE.BOTHAXES,
                        curveInfo = new CurveInfo( AnnotationType.Line,PointShape.Circle),
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        XGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group14 },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7,COMBINATIONSGRP.Group8,COMBINATIONSGRP.Group9,COMBINATIONSGRP.Group10 ,
                            COMBINATIONSGRP.Group11,COMBINATIONSGRP.Group12,COMBINATIONSGRP.Group13,},
                        MovingWindowSettings = new MovingWindowInfo { Enabled = false }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedFecCorrectedCwCount,
                    new MeasurementDetailInfo {
                         NameKey="Accumulated Corrected Codeword Count" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.ACCUMULATED_ERROR_COUNT,
                        AxisType = AXISTYPE.BOTHAXES,
                        curveInfo = new CurveInfo( AnnotationType.Line,PointShape.Triangle,null,null,255,false),
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        XGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group13 },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7,COMBINATIONSGRP.Group8,COMBINATIONSGRP.Group9,COMBINATIONSGRP.Group10 ,
                            COMBINATIONSGRP.Group11,COMBINATIONSGRP.Group12,COMBINATIONSGRP.Group14},
                        MovingWindowSettings = new MovingWindowInfo { Enabled = false }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedFecCorrectedCWCount,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Processed Codeword Count" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.ACCUMULATED_ERROR_COUNT,
                        AxisType = AXISTYPE.BOTHAXES,
                        curveInfo = new CurveInfo(AnnotationType.Line,PointShape.Diamond,null,null,255,false),
                        CalculationMode = MEASUREMENTMODE.REALTIME ,
                        XGroups = new COMBINATIONSGRP[]{ COMBINATIONSGRP.Group7 },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group8 },
                        MovingWindowSettings = new MovingWindowInfo
                        {
                            Enabled = true,
                            type = MovingWindowType.Symbols,
                            minimumSize = 1,
                            factor = 10
                        }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AveragedFecUnCorrectedCwErrorRate,
                    new MeasurementDetailInfo
                    {
                        NameKey="Averaged UnCorrected Codeword Rate" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.ACCUMULATED_ERROR_RATE,
                        AxisType = AXISTYPE.YAXIS,
                        curveInfo = new CurveInfo(AnnotationType.Line,PointShape.X,null,null,255,false),
                        CalculationMode = MEASUREMENTMODE.REALTIME_AVERAGED,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group6,COMBINATIONSGRP.Group7 }
                    }
                },
                {
                    MEASUREMENTSCONTROL.SerInstantProcessedCWCount ,
                    new MeasurementDetailInfo
                    {
                        NameKey="Instant Processed Codeword Count" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.INSTANT_ERROR_COUNT,
                        AxisType = AXISTYPE.YAXIS,
                        curveInfo = new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,255,false),
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group15,COMBINATIONSGRP.Group16 },
                    }
                },
                {
                    MEASUREMENTSCONTROL.SerAccumulatedProcessedCWCount ,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Processed Codeword Count" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.ACCUMULATED_ERROR_COUNT,
                        AxisType = AXISTYPE.BOTHAXES,
                        curveInfo = new CurveInfo(AnnotationType.Line,PointShape.Diamond,null,null,255,false),
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        XGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group16 },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group15 },
                        MovingWindowSettings = new MovingWindowInfo
                        {
                            Enabled = true,
                            type = MovingWindowType.Symbols,
                            minimumSize = 1,
                            factor = 10
                        }
                    }
                },
                {
                    MEASUREMENTSCONTROL.SerInstantCorrectedBitCount,
                    new MeasurementDetailInfo
                    {
                        NameKey="Instant Corrected Bit Error Count" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.INSTANT_ERROR_COUNT,
                        AxisType = AXISTYPE.YAXIS ,
                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Star,null,null,255,false),
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group15,COMBINATIONSGRP.Group16 },
                    }
                },
                {
                    MEASUREMENTSCONTROL.SerAccumulatedCorrectedBitCount,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Corrected Bit Error Count" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.ACCUMULATED_ERROR_COUNT,
                        AxisType = AXISTYPE.BOTHAXES,
                        curveInfo = new CurveInfo(AnnotationType.Line,PointShape.Star , new double[]{6,3},null,255,false),
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group15,COMBINATIONSGRP.Group16 },
                    }
                },
                {
                    MEASUREMENTSCONTROL.SerInstantSaturatedBlockCount ,
                    new MeasurementDetailInfo
                    {
                        NameKey="Instant Saturated FEC Blocks" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.INSTANT_ERROR_COUNT,
                        AxisType = AXISTYPE.YAXIS ,
                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Verticle,null,null,255,false),
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group15,COMBINATIONSGRP.Group16 },
                    }
                },
                {
                    MEASUREMENTSCONTROL.SerAccumulatedSaturatedBlockCount ,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Saturated FEC Blocks" ,
                        ValueFormat="g6" ,
                        AxisKey =  MEASUREMENTSAXIS.ACCUMULATED_ERROR_COUNT,
                        AxisType = AXISTYPE.BOTHAXES,
                        curveInfo = new CurveInfo( AnnotationType.Line, PointShape.Verticle, new double[]{6,3},null,255,false ),
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{COMBINATIONSGRP.Group15,COMBINATIONSGRP.Group16 },
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrors,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword" ,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        AxisType = AXISTYPE.XAXIS ,
                        AxisKey = MEASUREMENTSAXIS.CW ,
                        ValueFormat = "g6",
                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Square),
                        XGroups = new COMBINATIONSGRP[]{ },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected1,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 1 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{  }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected1,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 1 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        curveInfo = new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        StrokeThickness = 15,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{  }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected2,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 2 Corrected  Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected2,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 2 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected3,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 3 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected3,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 3 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected4,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 4 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected4,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 4 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected5,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 5 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected5,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 5 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected6,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 6 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected6,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 6 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected7,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 7 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected7,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 7 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected8,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 8 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected8,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 8 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected9,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 9 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected9,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 9 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected10,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 10 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected10,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 10 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected11,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 11 Corrected  Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected11,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 11 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected12,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 12 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected12,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 12 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected13,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 13 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected13,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 13 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected14,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 14 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected14,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 14 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected15,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 15 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected15,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 15 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected16,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 16 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected16,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 16 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected17,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 17 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected17,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 17 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected18,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 18 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected18,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 18 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected19,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 19 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected19,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 19 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected20,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 20 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected20,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 20 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected21,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 21 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected21,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 21 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected22,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 22 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected22,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 22 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected23,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 23 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected23,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 23 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected24,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 24 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected24,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 24 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected25,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 25 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected25,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 25 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected26,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 26 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected26,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 26 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected27,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 27 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected27,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 27 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected28,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 28 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected28,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 28 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected29,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 29 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected29,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 29 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected30,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 30 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected30,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 30 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsCorrected31,
                    new MeasurementDetailInfo
                    {
                        NameKey="Codeword Symbol 31 Corrected Count" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,

                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected31,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol 31 Corrected Count" ,
                        ValueFormat="g6" ,
                        Opacity = 0.6,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        StrokeThickness = 15,
                        curveInfo=new CurveInfo(AnnotationType.Column,PointShape.Circle,null,null,120),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.CodewordErrorsNOOFFSET,
                    new MeasurementDetailInfo
                    {
                        NameKey="Instant Codeword Symbol" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        curveInfo = new CurveInfo(AnnotationType.Column,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.INSTANT_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.NOOFFSETAccumulatedCodewordErrors,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Codeword Symbol" ,
                        ValueFormat="g6" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,
                        curveInfo = new CurveInfo(AnnotationType.Column,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_CORRECTED_CW,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.NOOFFSETAccumulatedCodewordErrorsExact,
                    new MeasurementDetailInfo
                    {
                        NameKey="Accumulated Symbol Error (%)" ,
                        ValueFormat="" ,
                        CalculationMode = MEASUREMENTMODE.INTERVAL_ACCUMULATED,
                        curveInfo = new CurveInfo(AnnotationType.Column,PointShape.Circle),
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.ACCUMULATED_ERROR_COUNT,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ }
                    }
                },
                {
                    MEASUREMENTSCONTROL.MeasuredJTolAmpPlot,
                    new MeasurementDetailInfo
                    {
                        NameKey="Amplitude (mV)" ,
                        ValueFormat="" ,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.JTOL,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ },
                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Square)
                    }
                },
                {
                    MEASUREMENTSCONTROL.JTolBERResult,
                    new MeasurementDetailInfo
                    {
                        NameKey="BER" ,
                        ValueFormat="" ,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.JTOL,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ },
                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Square)
                    }
                },
                {
                    MEASUREMENTSCONTROL.JToLAmpRate,
                    new MeasurementDetailInfo
                    {
                        NameKey="Frequency (KHz)" ,
                        ValueFormat="" ,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.JTOL,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ },
                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Square)
                    }
                },
                {
                    MEASUREMENTSCONTROL.MeasuredJTolResult,
                    new MeasurementDetailInfo
                    {
                        NameKey="JTOL Result" ,
                        ValueFormat="" ,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.JTOL,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ },
                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Square)
                    }
                },
                {
                    MEASUREMENTSCONTROL.ElasticityMarginResult,
                    new MeasurementDetailInfo
                    {
                        NameKey="JTOL Margin (%)" ,
                        ValueFormat="" ,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.JTOL,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ },
                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Square)
                    }
                },
                {
                    MEASUREMENTSCONTROL.MeasuredITolBERResult,
                    new MeasurementDetailInfo
                    {
                        NameKey="BER" ,
                        ValueFormat="" ,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.JTOL,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ },
                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Square)
                    }
                },
                {
                    MEASUREMENTSCONTROL.MeasuredNoiseAmpPlot,
                    new MeasurementDetailInfo
                    {
                        NameKey="Noise (mV rms)" ,
                        ValueFormat="" ,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.JTOL,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ },
                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Square)
                    }
                },
                {
                    MEASUREMENTSCONTROL.ITolElasticityMarginResult,
                    new MeasurementDetailInfo
                    {
                        NameKey="ITOL Margin (%)" ,
                        ValueFormat="" ,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.JTOL,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ },
                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Square)
                    }
                },
                {
                    MEASUREMENTSCONTROL.MeasuredITolResult,
                    new MeasurementDetailInfo
                    {
                        NameKey="ITOL Result" ,
                        ValueFormat="" ,
                        CalculationMode = MEASUREMENTMODE.REALTIME,
                        AxisType = AXISTYPE.YAXIS,
                        AxisKey = MEASUREMENTSAXIS.JTOL,
                        XGroups = new COMBINATIONSGRP[]{  },
                        YGroups = new COMBINATIONSGRP[]{ },
                        curveInfo = new CurveInfo(AnnotationType.Bubble,PointShape.Square)
                    }
                }
            };
        }

        /// <summary>
        /// View key to display text, with nine entries: BER, FEC, SKEW, SER, the three MEASUREMENT_
        /// views, JTOL and ITOL. readonly stops the reference from being replaced after the static
        /// constructor, but the Dictionary itself stays mutable. An Add or Remove from anywhere
        /// therefore changes the text every caller sees.
        /// </summary>
        public static readonly Dictionary<MEASUREMENTSVIEW, string> MeasurementsMapping;

        /// <summary>
        /// Text for each acquisition mode, filled with CONTINUOUS and TIMER only. The reference is
        /// fixed, but any code in the process can still change the entries.
        /// </summary>
        public static readonly Dictionary<ACQUISITIONMODE, string> AcquisitionModeMapping;
        
        /// <summary>
        /// Label, numeric axis type and format string for each MEASUREMENTSAXIS. Unlike the
        /// neighbouring tables, this field is not readonly, so other code can assign a whole new
        /// dictionary. Anything holding the earlier reference keeps seeing the earlier entries.
        /// MeasurementsControlMapping stores only AxisKey values, so the axis settings a control
        /// gets come from whichever dictionary this field holds when the lookup runs.
        /// </summary>
        public static Dictionary<MEASUREMENTSAXIS, YAxisInfo> MeasurementAxisMapping;

        /// <summary>
        /// FEC mode settings keyed by FECMODE. Any int can be cast to an enum, so a lookup can be
        /// tried with values that have no entry here. TryGetValue returns false for anything
        /// outside -1, 0 to 11, 20 to 26 and 40 to 51, while the indexer throws
        /// KeyNotFoundException for them.
        /// </summary>
        public static readonly Dictionary<FECMODE, FECModeInfo> FECModeMapping;

        /// <summary>
        /// Kinds of moving window. Symbols is pinned to 0, so it equals default(MovingWindowType)
        /// and is the value any unassigned field of this type holds. Seconds follows as 1. The enum
        /// is nested in this class, so outside code names it MeasurementDetails.MovingWindowType.
        /// Renumbering the members would change what an int cast to this enum means.
        /// </summary>
        public enum MovingWindowType { Symbols = 0, Seconds }

        /// <summary>
        /// Suffix text for each moving-window kind, s and sym. Both enum members have an entry, so
        /// indexing with either never throws. Indexing with a value cast from any other int does
        /// throw.
        /// </summary>
        public static readonly Dictionary<MovingWindowType, string> MovingWindowTypeMapping;

        /// <summary>
        /// First palette, 17 entries, indexes 0 to 16. readonly pins the array reference, not its
        /// elements.
        /// </summary>
        public static readonly Color[] colors;
        /// <summary>
        /// Second palette, the same length as colors. Entries 8 to 16 match colors position for
        /// position.
        /// </summary>
        public static readonly Color[] colorsLight;
        /// <summary>
        /// Outer key is the modulation, inner key is the view, and the value is a count (the
        /// numbers are set in the static constructor). The NRZ and PAM4 inner dictionaries are
        /// separate instances, so editing one leaves the other unchanged.
        /// </summary>
        public static readonly Dictionary<SIGMODULATION, Dictionary<MEASUREMENTSVIEW, int>> MeasurementCount;

        /// <summary>
        /// Per-control measurement descriptions. Because MeasurementDetailMapping is filled through
        /// a collection initializer, it provides an Add that takes a MEASUREMENTSCONTROL and a
        /// MeasurementDetailInfo. Most entries are 31 pairs. CodewordErrorsCorrected1 to 31 are
        /// INTERVAL_ACCUMULATED on INSTANT_CORRECTED_CW. AccumulatedCodewordErrorsCorrected1 to 31
        /// are REALTIME column curves with Opacity 0.6 and StrokeThickness 15 on
        /// ACCUMULATED_CORRECTED_CW. All of these have empty group arrays. Labels are not unique:
        /// InstantFecProcessedCWCount and SerInstantProcessedCWCount share one, so the key, not
        /// NameKey, identifies a control.
        /// </summary>
        public static readonly MeasurementDetailMapping MeasurementsControlMapping;
    }
}
