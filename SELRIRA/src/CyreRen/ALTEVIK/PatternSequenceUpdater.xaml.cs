/*
 * Shows a WPF user control where the user picks a preset or edits a custom bit pattern for a
 * channel, then passes the chosen pattern to subscribers of its set events. The host sets Channel
 * before ChipType, because the ChipType setter and the Loaded handler read the channel's
 * modulation and stored preset index. Loaded picks the preset table from two static lookups keyed
 * by modulation and chip, and fills the combo box. Closing the drop-down writes the chosen index
 * back to the channel, copies that preset into the two child pattern editors and switches between
 * single and dual layout. The child editors call back to rebuild a binary text view, and the Set
 * button raises either the 64-bit event or the two-word event, depending on chip type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Linq;
using IXROREL.BERT2;
using System.ComponentModel;

namespace SELRIRA.CyreRen.ALTEVIK
{
    public partial class PatternSequenceUpdaterUC : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Property names passed to OnPropertyChanged; each must match the public property name
        /// exactly, or XAML bindings bound to that property will not refresh.
        /// </summary>
        private const string PREDEFINEDPATTERNS = "PredefinedPatterns";
        private const string BITSREPRESENTATION = "BitsRepresentation";
        private const string USERDEFINEDPATTERN = "UserDefinedPattern";
        private const string USERDEFINEDPATTERNDOUBLE = "UserDefinedPatternDouble";
        private const string ISGRAYCODING = "IsGrayCoding";
        private const string ISPAM4 = "IsPam4";
        private const string ISDUALPATTERN = "IsDualPattern";
        

        /// <summary>
        /// The control is its own DataContext, so XAML bindings resolve against properties of this
        /// class such as BitsRepresentation and IsDualPattern.
        /// </summary>
        public PatternSequenceUpdaterUC()
        {
            InitializeComponent();
            this.DataContext = this;
            // Both child editors report their pattern and repetition through these handlers, which
            // rebuild the combined binary text shown by this control.
            Pattern1.OnDisplayBitsRepresentation += Pattern1_OnDisplayBitsRepresentation;
            Pattern2.OnDisplayBitsRepresentation += Pattern2_OnDisplayBitsRepresentation;
            // Any text edit in either child editor resets the preset selection to index 0, so an
            // edited pattern no longer shows as a preset.
            Pattern1.OnTextValueChanged += OnTextValueChanged;
            Pattern2.OnTextValueChanged += OnTextValueChanged;
        }

        /// <summary>
        /// Cached from the MainElements singleton only in the Loaded branches for Spica, Lynx,
        /// Alaska and Leo; they stay null for the other chips.
        /// </summary>
        private MainElements mainElements;
        private BaseBoardGUI baseBoard;

        /// <summary>
        /// Preset list for the current modulation and chip, assigned in UserControl_Loaded from
        /// CHIP_SIGMODE_Dict; the combo box's SelectedIndex is used directly as an index into it.
        /// </summary>
        public List<UserDefinedPatternDefinition> PredefinedPatterns
        {
            get { return predefinedPatterns_; }
            set { predefinedPatterns_ = value; }
        }

        /// <summary>
        /// Two-word preset list used only when ChipType is Leo; it is assigned from
        /// CHIP_SIGMODE_Dict_Doubled in UserControl_Loaded.
        /// </summary>
        public List<UserDefinedPatternDoubleDefinition> PredefinedPatternsDoubled
        {
            get { return predefinedPatternsDoubled_; }
            set { predefinedPatternsDoubled_ = value; }
        }

        /// <summary>
        /// Each entry pairs a Pattern1 and a Pattern2 with their repetition counts; position N here
        /// is the preset loaded when item N of the matching combo list is chosen. There are ten
        /// entries, matching the ten items of lstCmbVegaItems, and entry 0 sits at the "Custom
        /// Pattern" position.
        /// </summary>
        static readonly List<UserDefinedPatternDefinition> predefinedPatternsVEGANRZ_ = new List<UserDefinedPatternDefinition>()
        { 
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x00000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAAAAAAAAAA,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x00000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xCCCCCCCCCCCCCCCC,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x00000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xF0F0F0F0F0F0F0F0,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x00000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFF00FF00FF00FF00,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x00000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFF0000FFFF0000,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x00000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFFFFFF00000000,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x00000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFFFFFFFFFFFFFF,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x00000000,Repetition = 1}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFFFFFFFFFFFFFF,Repetition = 2}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x00000000,Repetition = 2}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFFFFFFFFFFFFFF,Repetition = 4}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x00000000,Repetition = 4}}
        };

        /// <summary>
        /// PAM4 tables are stored in one symbol form; when a preset is loaded in PAM4 mode for any
        /// chip but Alaska, cmbPresets_DropDownClosed passes both patterns through swapSymbols,
        /// which applies gray coding or not, before showing them.
        /// </summary>
        static readonly List<UserDefinedPatternDefinition> predefinedPatternsVEGAPAM_ = new List<UserDefinedPatternDefinition>()
        { 
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x00000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0x8888888888888888,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x00000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xA0A0A0A0A0A0A0A0,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x00000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAA00AA00AA00AA00,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x00000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAA0000AAAA0000,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x00000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAA00000000,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x00000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAAAAAAAAAA,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x00000000,Repetition = 1}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAAAAAAAAAA,Repetition = 2}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x00000000,Repetition = 2}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAAAAAAAAAA,Repetition = 4}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x00000000,Repetition = 4}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAAAAAAAAAA,Repetition = 8}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x00000000,Repetition = 8}}
        };

        /// <summary>
        /// Porrima NRZ presets, chosen through the Porrima NRZ item list; in
        /// cmbPresets_DropDownClosed, indices above 5 switch the control to dual-pattern layout.
        /// </summary>
        static readonly List<UserDefinedPatternDefinition> predefinedPatternsPorrimaNRZ_ = new List<UserDefinedPatternDefinition>()
        { 
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAAAAAAAAAA,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xCCCCCCCCCCCCCCCC,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xF0F0F0F0F0F0F0F0,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFF00FF00FF00FF00,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFF0000FFFF0000,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFFFFFF00000000,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFFFFFFFFFFFFFF,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 1}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFFFFFFFFFFFFFF,Repetition = 2}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 2}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFFFFFFFFFFFFFF,Repetition = 4}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 4}}
        };

        /// <summary>
        /// Porrima PAM4 presets; they go through swapSymbols on load like the other PAM4 tables.
        /// </summary>
        static readonly List<UserDefinedPatternDefinition> predefinedPatternsPorrimaPAM_ = new List<UserDefinedPatternDefinition>()
        { 
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0x8888888888888888,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xA0A0A0A0A0A0A0A0,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAA00AA00AA00AA00,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAA0000AAAA0000,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAA00000000,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAAAAAAAAAA,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 1}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAAAAAAAAAA,Repetition = 2}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 2}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAAAAAAAAAA,Repetition = 4}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 4}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAAAAAAAAAA,Repetition = 8}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 8}}
        };

        /// <summary>
        /// Polaris NRZ presets. The Polaris combo list has ten items, so only the entries up to
        /// index 9 can be reached from the drop-down.
        /// </summary>
        static readonly List<UserDefinedPatternDefinition> predefinedPatternsPolarisNRZ_ = new List<UserDefinedPatternDefinition>()
        { 
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAAAAAAAAAA,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xCCCCCCCCCCCCCCCC,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xF0F0F0F0F0F0F0F0,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFF00FF00FF00FF00,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFF0000FFFF0000,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFFFFFF00000000,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFFFFFFFFFFFFFF,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 1}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFFFFFFFFFFFFFF,Repetition = 2}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 2}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFFFFFFFFFFFFFF,Repetition = 4}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 4}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFFFFFFFFFFFFFF,Repetition = 8}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 8}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFFFFFFFFFFFFFF,Repetition = 16}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 16}}
        };

        /// <summary>
        /// Polaris PAM4 presets; same layout as the NRZ table, with the PAM4 symbol conversion
        /// applied on load.
        /// </summary>
        static readonly List<UserDefinedPatternDefinition> predefinedPatternsPolarisPAM_ = new List<UserDefinedPatternDefinition>()
        { 
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0x8888888888888888,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xA0A0A0A0A0A0A0A0,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAA00AA00AA00AA00,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAA0000AAAA0000,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAA00000000,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAAAAAAAAAA,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 1}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAAAAAAAAAA,Repetition = 2}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 2}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAAAAAAAAAA,Repetition = 4}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 4}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAAAAAAAAAA,Repetition = 8}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 8}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAAAAAAAAAA,Repetition = 16}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 16}}
        };

        /// <summary>
        /// Spica NRZ presets, shared with Lynx through CHIP_SIGMODE_Dict; ten entries that line up
        /// with the ten items of lstCmbSpicaItems.
        /// </summary>
        static readonly List<UserDefinedPatternDefinition> predefinedPatternsSpicaNRZ_ = new List<UserDefinedPatternDefinition>()
        { 
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xF0F0F0F0F0F0F0F0,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFF00FF00FF00FF00,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFF0000FFFF0000,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFFFFFF00000000,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFFFFFFFFFFFFFF,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 1}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFFFFFFFFFFFFFF,Repetition = 2}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 2}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFFFFFFFFFFFFFF,Repetition = 4}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 4}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFFFFFFFFFFFFFF,Repetition = 8}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 8}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xFFFFFFFFFFFFFFFF,Repetition = 16}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 16}}
        };

        /// <summary>
        /// Spica PAM4 presets, also shared with Lynx.
        /// </summary>
        static readonly List<UserDefinedPatternDefinition> predefinedPatternsSpicaPAM_ = new List<UserDefinedPatternDefinition>()
        { 
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xA0A0A0A0A0A0A0A0,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAA00AA00AA00AA00,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAA0000AAAA0000,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAA00000000,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 0}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAAAAAAAAAA,Repetition = 1}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 1}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAAAAAAAAAA,Repetition = 2}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 2}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAAAAAAAAAA,Repetition = 4}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 4}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAAAAAAAAAA,Repetition = 8}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 8}},
            new UserDefinedPatternDefinition(){ Pattern1 = new FixedPatternDefinition(){ Pattern = 0xAAAAAAAAAAAAAAAA,Repetition = 16}, Pattern2 = new FixedPatternDefinition(){ Pattern = 0x0000000000000000,Repetition = 16}}
        };

        /// <summary>
        /// Alaska NRZ presets; the Alaska combo lists have no "Custom Pattern" item, so entry 0 is
        /// a real preset. That is why the drop-down handler loads a preset for Alaska even at index
        /// 0. Eight entries match the eight NRZ items.
        /// </summary>
        static readonly List<UserDefinedPatternDefinition> predefinedPatternsAlaskaNRZ_ = new List<UserDefinedPatternDefinition>()
        {
            new UserDefinedPatternDefinition() { Pattern1 = new FixedPatternDefinition() { Pattern = 0x0000000000000002, Repetition = 0 }, Pattern2 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 0 } },
            new UserDefinedPatternDefinition() { Pattern1 = new FixedPatternDefinition() { Pattern = 0x0000000000000004, Repetition = 1 }, Pattern2 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 0 } },
            new UserDefinedPatternDefinition() { Pattern1 = new FixedPatternDefinition() { Pattern = 0x0000000000000008, Repetition = 1 }, Pattern2 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 0 } },
            new UserDefinedPatternDefinition() { Pattern1 = new FixedPatternDefinition() { Pattern = 0x0000000000000010, Repetition = 1 }, Pattern2 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 0 } },
            new UserDefinedPatternDefinition() { Pattern1 = new FixedPatternDefinition() { Pattern = 0x0000000000000020, Repetition = 1 }, Pattern2 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 0 } },
            new UserDefinedPatternDefinition() { Pattern1 = new FixedPatternDefinition() { Pattern = 0x000000000000000A, Repetition = 1 }, Pattern2 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 1 } },
            new UserDefinedPatternDefinition() { Pattern1 = new FixedPatternDefinition() { Pattern = 0x0000000000000014, Repetition = 2 }, Pattern2 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 2 } },
            new UserDefinedPatternDefinition() { Pattern1 = new FixedPatternDefinition() { Pattern = 0x0000000000000028, Repetition = 4 }, Pattern2 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 4 } }
        };
        /// <summary>
        /// Alaska PAM4 presets; six entries match the six items of lstCmbAlaskaPAMItems. Unlike the
        /// other PAM4 tables, these are loaded without swapSymbols.
        /// </summary>
        static readonly List<UserDefinedPatternDefinition> predefinedPatternsAlaskaPAM_ = new List<UserDefinedPatternDefinition>()
        {
            new UserDefinedPatternDefinition() { Pattern1 = new FixedPatternDefinition() { Pattern = 0x0000000000000004, Repetition = 0 }, Pattern2 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 0 } },
            new UserDefinedPatternDefinition() { Pattern1 = new FixedPatternDefinition() { Pattern = 0x0000000000000008, Repetition = 1 }, Pattern2 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 0 } },
            new UserDefinedPatternDefinition() { Pattern1 = new FixedPatternDefinition() { Pattern = 0x0000000000000010, Repetition = 1 }, Pattern2 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 0 } },
            new UserDefinedPatternDefinition() { Pattern1 = new FixedPatternDefinition() { Pattern = 0x0000000000000020, Repetition = 1 }, Pattern2 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 0 } },
            new UserDefinedPatternDefinition() { Pattern1 = new FixedPatternDefinition() { Pattern = 0x0000000000000014, Repetition = 1 }, Pattern2 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 1 } },
            new UserDefinedPatternDefinition() { Pattern1 = new FixedPatternDefinition() { Pattern = 0x0000000000000028, Repetition = 2 }, Pattern2 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 2 } }
        };

        /// <summary>
        /// Leo entries in the 64-bit table; UserControl_Loaded never assigns them for Leo, because
        /// Leo takes the doubled table instead.
        /// </summary>
        static readonly List<UserDefinedPatternDefinition> predefinedPatternsLeoNRZ_ = new List<UserDefinedPatternDefinition>()
        {
            new UserDefinedPatternDefinition() { Pattern1 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 0 }, Pattern2 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 0 } },
            new UserDefinedPatternDefinition() { Pattern1 = new FixedPatternDefinition() { Pattern = 0xFFFFFFFFFFFFFFFF, Repetition = 1 }, Pattern2 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 1 } },
            new UserDefinedPatternDefinition() { Pattern1 = new FixedPatternDefinition() { Pattern = 0xFFFFFFFFFFFFFFFF, Repetition = 2 }, Pattern2 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 2 } }
        };

        static readonly List<UserDefinedPatternDefinition> predefinedPatternsLeoPAM_ = new List<UserDefinedPatternDefinition>()
        {
            new UserDefinedPatternDefinition() { Pattern1 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 0 }, Pattern2 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 0 } },
            new UserDefinedPatternDefinition() { Pattern1 = new FixedPatternDefinition() { Pattern = 0xAAAAAAAAAAAAAAAA, Repetition = 1 }, Pattern2 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 1 } },
            new UserDefinedPatternDefinition() { Pattern1 = new FixedPatternDefinition() { Pattern = 0xAAAAAAAAAAAAAAAA, Repetition = 2 }, Pattern2 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 2 } }
        };

        /// <summary>
        /// Leo presets stored as two 64-bit words per pattern; the drop-down handler shows them as
        /// hexadecimal text built from both words. Three entries match the three items of
        /// lstCmbLeoItems.
        /// </summary>
        static readonly List<UserDefinedPatternDoubleDefinition> predefinedPatternsDoubleLeoNRZ_ = new List<UserDefinedPatternDoubleDefinition>()
        {
            new UserDefinedPatternDoubleDefinition() { Pattern1 = new FixedPatternDoubleDefinition() { Pattern = new ulong[] { 0, 0}, Repetition = 0 }, Pattern2 = new FixedPatternDoubleDefinition() { Pattern = new ulong[] { 0, 0}, Repetition = 0 } },
            new UserDefinedPatternDoubleDefinition() { Pattern1 = new FixedPatternDoubleDefinition() { Pattern = new ulong[] { 0xFFFFFFFFFFFFFFFF, 0xFFFFFFFFFFFFFFFF}, Repetition = 0 }, Pattern2 = new FixedPatternDoubleDefinition() { Pattern = new ulong[] { 0, 0}, Repetition = 0 } },
            new UserDefinedPatternDoubleDefinition() { Pattern1 = new FixedPatternDoubleDefinition() { Pattern = new ulong[] { 0xFFFFFFFFFFFFFFFF, 0xFFFFFFFFFFFFFFFF}, Repetition = 1 }, Pattern2 = new FixedPatternDoubleDefinition() { Pattern = new ulong[] { 0, 0}, Repetition = 1 } }
        };

        /// <summary>
        /// Leo PAM4 two-word presets; no symbol conversion is applied to them on load.
        /// </summary>
        static readonly List<UserDefinedPatternDoubleDefinition> predefinedPatternsDoubleLeoPAM_ = new List<UserDefinedPatternDoubleDefinition>()
        {
            new UserDefinedPatternDoubleDefinition() { Pattern1 = new FixedPatternDoubleDefinition() { Pattern = new ulong[] { 0, 0}, Repetition = 0 }, Pattern2 = new FixedPatternDoubleDefinition() { Pattern = new ulong[] { 0, 0}, Repetition = 0 } },
            new UserDefinedPatternDoubleDefinition() { Pattern1 = new FixedPatternDoubleDefinition() { Pattern = new ulong[] { 0xFFFFFFFFFFFFFFFF, 0xFFFFFFFFFFFFFFFF}, Repetition = 0 }, Pattern2 = new FixedPatternDoubleDefinition() { Pattern = new ulong[] { 0, 0}, Repetition = 0 } },
            new UserDefinedPatternDoubleDefinition() { Pattern1 = new FixedPatternDoubleDefinition() { Pattern = new ulong[] { 0xFFFFFFFFFFFFFFFF, 0xFFFFFFFFFFFFFFFF}, Repetition = 1 }, Pattern2 = new FixedPatternDoubleDefinition() { Pattern = new ulong[] { 0, 0}, Repetition = 1 } }
        };

        static readonly List<UserDefinedPatternDefinition> predefinedPatternsSpicaALB2NRZ_ = new List<UserDefinedPatternDefinition>()
        {
            new UserDefinedPatternDefinition() { Pattern1 = new FixedPatternDefinition() { Pattern = 0xFFFFFFFF00000000,Repetition = 1 }, Pattern2 = new FixedPatternDefinition() { Pattern = 0x0000000000000000,Repetition = 0 }}
        };

        /// <summary>
        /// Single preset for Spica-type boards whose ALB type is 2; the combo list for that case,
        /// lstCmbSpicaALB2Items, also has one item.
        /// </summary>
        static readonly List<UserDefinedPatternDefinition> predefinedPatternsSpicaALB2PAM_ = new List<UserDefinedPatternDefinition>()
        {
            new UserDefinedPatternDefinition() { Pattern1 = new FixedPatternDefinition() { Pattern = 0xAAAAAAAA00000000, Repetition = 1 }, Pattern2 = new FixedPatternDefinition() { Pattern = 0x0000000000000000, Repetition = 0 } }
        };

        /// <summary>
        /// Two-level lookup: modulation first, then chip type. Lynx points at the Spica lists.
        /// UserControl_Loaded indexes both levels directly, so a modulation or chip missing here
        /// throws KeyNotFoundException.
        /// </summary>
        static readonly Dictionary<SIGMODULATION, Dictionary<CHIP_TYPE, List<UserDefinedPatternDefinition>>> CHIP_SIGMODE_Dict = new Dictionary<SIGMODULATION, Dictionary<CHIP_TYPE, List<UserDefinedPatternDefinition>>>
        {
            { SIGMODULATION.NRZ, new Dictionary<CHIP_TYPE, List<UserDefinedPatternDefinition>>
               {
                   { CHIP_TYPE.Polaris, predefinedPatternsPolarisNRZ_},
                   { CHIP_TYPE.Vega, predefinedPatternsVEGANRZ_ },
                   { CHIP_TYPE.Porrima, predefinedPatternsPorrimaNRZ_ },
                   { CHIP_TYPE.Spica, predefinedPatternsSpicaNRZ_ },
                   { CHIP_TYPE.Alaska, predefinedPatternsAlaskaNRZ_ },
                   { CHIP_TYPE.Lynx, predefinedPatternsSpicaNRZ_ },
                   { CHIP_TYPE.Leo, predefinedPatternsLeoNRZ_ }
               }
            },
            { SIGMODULATION.PAM4,new Dictionary<CHIP_TYPE, List<UserDefinedPatternDefinition>>
                {
                    { CHIP_TYPE.Polaris, predefinedPatternsPolarisPAM_},
                    { CHIP_TYPE.Vega, predefinedPatternsVEGAPAM_ },
                    { CHIP_TYPE.Porrima, predefinedPatternsPorrimaPAM_ },
                    { CHIP_TYPE.Spica, predefinedPatternsSpicaPAM_ },
                    { CHIP_TYPE.Alaska, predefinedPatternsAlaskaPAM_ },
                    { CHIP_TYPE.Lynx, predefinedPatternsSpicaPAM_ },
                    { CHIP_TYPE.Leo, predefinedPatternsLeoPAM_ }
                }
            }
        };

        /// <summary>
        /// Leo-only counterpart of CHIP_SIGMODE_Dict for the two-word presets; any other chip
        /// indexed here would throw KeyNotFoundException.
        /// </summary>
        static readonly Dictionary<SIGMODULATION, Dictionary<CHIP_TYPE, List<UserDefinedPatternDoubleDefinition>>> CHIP_SIGMODE_Dict_Doubled = new Dictionary<SIGMODULATION, Dictionary<CHIP_TYPE, List<UserDefinedPatternDoubleDefinition>>>
        {
            { SIGMODULATION.NRZ, new Dictionary<CHIP_TYPE, List<UserDefinedPatternDoubleDefinition>>
               {
                   { CHIP_TYPE.Leo, predefinedPatternsDoubleLeoNRZ_ },
               }
            },
            { SIGMODULATION.PAM4,new Dictionary<CHIP_TYPE, List<UserDefinedPatternDoubleDefinition>>
                {
                    { CHIP_TYPE.Leo, predefinedPatternsDoubleLeoPAM_ }
                }
            }
        };

        /// <summary>
        /// Current preset as loaded by the drop-down handler. The display handlers write repetition
        /// counts back into the object this holds.
        /// </summary>
        public UserDefinedPatternDefinition UserDefinedPattern
        {
            get { return userDefinedPattern_; }
            set 
            {
                userDefinedPattern_ = value;
                // Raises change notification so bindings to this property refresh.
                OnPropertyChanged(USERDEFINEDPATTERN);  
            }
        }

        /// <summary>
        /// Leo counterpart of UserDefinedPattern, holding the two-word preset last loaded.
        /// </summary>
        public UserDefinedPatternDoubleDefinition UserDefinedPatternDouble
        {
            get { return userDefinedPatternDouble_; }
            set
            {
                userDefinedPatternDouble_ = value;
                OnPropertyChanged(USERDEFINEDPATTERNDOUBLE);
            }
        }

        /// <summary>
        /// Created on first read with one entry mapping the channel's current mode to 0, so Channel
        /// must already be set when this getter runs.
        /// </summary>
        public Dictionary<SIGMODULATION, int> UserDefinedSelectedPresetIndex
        {
            get 
            {
                if (userDefinedSelectedPresetIndex_ == null)
                {
                    userDefinedSelectedPresetIndex_ = new Dictionary<SIGMODULATION, int>();
                    userDefinedSelectedPresetIndex_.Add(Channel.ChannelMode, 0);
                }

                return userDefinedSelectedPresetIndex_; 
            }
            set { userDefinedSelectedPresetIndex_ = value; }
        }

        /// <summary>
        /// Setting this pushes the channel's modulation, gray-coding flag and stored preset index
        /// into both child editors and the combo box. The value must be non-null because it is
        /// dereferenced at once.
        /// </summary>
        public BaseChannel Channel
        {
            get { return associatedChannel_; }
            set 
            {
                associatedChannel_ = value;
                Pattern1.IsPAM4 = Pattern2.IsPAM4 = value.ChannelMode.Equals(SIGMODULATION.PAM4);
                Pattern1.IsGrayCoding = Pattern2.IsGrayCoding = value.IsGrayCoding;
                // Chained assignment from right to left: the stored index for the current mode, or
                // 0 if none is stored, goes to Pattern2, Pattern1 and the combo box.
                cmbPresets.SelectedIndex = Pattern1.PresetIndex = Pattern2.PresetIndex = value.UserDefinedSelectedPreset.ContainsKey(value.ChannelMode) ? value.UserDefinedSelectedPreset[value.ChannelMode] : 0;
            }
        }

        /// <summary>
        /// Binary text of Pattern1 repeated by its count followed by Pattern2 repeated by its
        /// count; it is rebuilt by the two display handlers and copied on right-click.
        /// </summary>
        public string BitsRepresentation
        {
            get { return bitsRepresentation_; }
            set
            {
                bitsRepresentation_ = value;
                OnPropertyChanged(BITSREPRESENTATION);
            }
        }

        /// <summary>
        /// Both helpers read Channel on every call, so they reflect later changes to the channel.
        /// </summary>
        private bool IsGrayCoding
        {
            get { return Channel.IsGrayCoding; }
        }

        private bool IsPAM4
        {
            get { return Channel.ChannelMode.Equals(SIGMODULATION.PAM4); }
        }

        /// <summary>
        /// Setting the chip type reconfigures the children and the layout. It reads Channel through
        /// IsPAM4 and the stored preset index, so Channel must be set first.
        /// </summary>
        public CHIP_TYPE ChipType
        {
            get { return chipType_; }
            set 
            {
                chipType_ = value;
                Pattern1.IsPAM4 = Pattern2.IsPAM4 = IsPAM4;
                Pattern1.ChipType = Pattern2.ChipType = chipType_;
                // Despite the name, this holds the NRZ state for every chip; it turns off the
                // two-character grouping in the binary view.
                IsVEGAModeNRZ = !IsPAM4;

                // Whether the stored preset needs a second pattern decides the layout: an index
                // above 5 in PAM4, or above 6 in NRZ, gives the dual layout. For example, NRZ with
                // stored index 7 gives dual at width 380; with index 3 it gives single at width
                // 280.
                if (chipType_ == CHIP_TYPE.Porrima)
                {
                    Is32Bits = false;
                    var val = Channel.UserDefinedSelectedPreset.ContainsKey(Channel.ChannelMode) ? Channel.UserDefinedSelectedPreset[Channel.ChannelMode] : 0;
                    if (val > (IsPAM4 ? 5 : 6) && ChipType == CHIP_TYPE.Porrima)
                    {
                        IsDualPattern = true;
                        Pattern2.Visibility = System.Windows.Visibility.Visible;
                        scrollviewer.Width = 380;
                    }
                    else if (val <= (IsPAM4 ? 5 : 6) && ChipType == CHIP_TYPE.Porrima)
                    {
                        IsDualPattern = false;
                        // In the single-pattern branches, the ChipType setter shifts Pattern1
                        // right by 50 but does not change Pattern2's visibility.
                        Pattern1.Margin = new Thickness(50, 0, 0, 0);
                        scrollviewer.Width = 280;
                    }
                }
                else if (chipType_ == CHIP_TYPE.Spica || chipType_ == CHIP_TYPE.Lynx || chipType_ == CHIP_TYPE.Leo)
                {
                    Is32Bits = false;
                    var val = Channel.UserDefinedSelectedPreset.ContainsKey(Channel.ChannelMode) ? Channel.UserDefinedSelectedPreset[Channel.ChannelMode] : 0;
                    if (val > (IsPAM4 ? 5 : 6))
                    {
                        IsDualPattern = true;
                        Pattern2.Visibility = System.Windows.Visibility.Visible;
                        scrollviewer.Width = 380;
                    }
                    else if (val <= (IsPAM4 ? 5 : 6))
                    {
                        IsDualPattern = false;
                        Pattern1.Margin = new Thickness(50, 0, 0, 0);
                        scrollviewer.Width = 280;
                    }
                }
                else if (chipType_ == CHIP_TYPE.Alaska)
                {
                    Is32Bits = false;
                    IsDualPattern = false;
                    Pattern1.Visibility = System.Windows.Visibility.Collapsed;
                    scrollviewer.Width = 100;
                    PatternGrid.Visibility = System.Windows.Visibility.Collapsed;
                    Txt_pattern.Visibility = System.Windows.Visibility.Collapsed;
                }
                else if (chipType_ == CHIP_TYPE.Polaris)
                {
                    Is32Bits = false;
                    IsDualPattern = true;
                    scrollviewer.Width = 380;

                }
                else if (chipType_ == CHIP_TYPE.Vega)
                {
                    Is32Bits = false;
                    IsDualPattern = true;
                    scrollviewer.Width = 380;
                }
            }
        }

        /// <summary>
        /// Every chip branch of the ChipType setter sets this to false; when false, BitsPadding is
        /// 64 and the binary view is spaced.
        /// </summary>
        public bool Is32Bits
        {
            get { return is32Bits_; }
            set { is32Bits_ = value; }
        }

        /// <summary>
        /// Notifies bindings and also controls whether Pattern2 contributes to the binary view and
        /// to loaded presets.
        /// </summary>
        public bool IsDualPattern
        {
            get { return isDualPattern_; }
            set
            {
                isDualPattern_ = value;
                OnPropertyChanged(ISDUALPATTERN);
            }
        }

        public bool IsVEGAModeNRZ
        {
            get { return isVegaModeNRZ_; }
            set { isVegaModeNRZ_ = value; }
        }

        /// <summary>
        /// Width that hex2binary left-pads each pattern's binary text to: 32 characters in 32-bit
        /// mode, otherwise 64.
        /// </summary>
        private int BitsPadding
        {
            get 
            {
                if (Is32Bits)
                {
                    return 32;
                }
                return 64;
            }
        }

        #region combobox item lists
        /// <summary>
        /// Labels for the combo box; position N selects entry N of the chip's preset table, and
        /// "Custom Pattern" at position 0 means no preset is loaded.
        /// </summary>
        private List<string> lstCmbVegaItems = new List<string>()
        {
            "Custom Pattern",
            "Rate Divider / 2",
            "Rate Divider / 4",
            "Rate Divider / 8",
            "Rate Divider / 16",
            "Rate Divider / 32",
            "Rate Divider / 64",
            "Rate Divider / 128",
            "Rate Divider / 256",
            "Rate Divider / 512"
        };

        private List<string> lstCmbPorrimaNRZItems = new List<string>()
        {
            "Custom Pattern",
            "Rate Divider / 2",
            "Rate Divider / 4",
            "Rate Divider / 8",
            "Rate Divider / 16",
            "Rate Divider / 32",
            "Rate Divider / 64",
            "Rate Divider / 128",
            "Rate Divider / 256",
            "Rate Divider / 512"
        };

        private List<string> lstCmbPorrimaPAMItems = new List<string>()
        {
            "Custom Pattern",
            "Rate Divider / 2",
            "Rate Divider / 4",
            "Rate Divider / 8",
            "Rate Divider / 16",
            "Rate Divider / 32",
            "Rate Divider / 64",
            "Rate Divider / 128",
            "Rate Divider / 256",
            "Rate Divider / 512"
        };

        private List<string> lstCmbPolarisItems = new List<string>()
        {
            "Custom Pattern",
            "Rate Divider / 2",
            "Rate Divider / 4",
            "Rate Divider / 8",
            "Rate Divider / 16",
            "Rate Divider / 32",
            "Rate Divider / 64",
            "Rate Divider / 128",
            "Rate Divider / 256",
            "Rate Divider / 512"
        };

        /// <summary>
        /// The Spica list starts its dividers at 4, matching the Spica tables, which lack the first
        /// divider entry of the Vega and Porrima tables.
        /// </summary>
        private List<string> lstCmbSpicaItems = new List<string>()
        {
            "Custom Pattern",
            "Rate Divider / 4",
            "Rate Divider / 8",
            "Rate Divider / 16",
            "Rate Divider / 32",
            "Rate Divider / 64",
            "Rate Divider / 128",
            "Rate Divider / 256",
            "Rate Divider / 512",
            "Rate Divider / 1024"
        };

        /// <summary>
        /// The Alaska lists have no "Custom Pattern" item, so every position, including 0, is a
        /// preset.
        /// </summary>
        private List<string> lstCmbAlaskaNRZItems = new List<string>()
        {
            "Rate Divider / 2",
            "Rate Divider / 4",
            "Rate Divider / 8",
            "Rate Divider / 16",
            "Rate Divider / 32",
            "Rate Divider / 10",
            "Rate Divider / 20",
            "Rate Divider / 40"
        };

        private List<string> lstCmbAlaskaPAMItems = new List<string>()
        {
            "Rate Divider / 2",
            "Rate Divider / 4",
            "Rate Divider / 8",
            "Rate Divider / 16",
            "Rate Divider / 10",
            "Rate Divider / 20"
        };

        /// <summary>
        /// Used for Spica and Lynx only when the base board's ALB type is 2.
        /// </summary>
        private List<string> lstCmbSpicaALB2Items = new List<string>()
        {
            "Rate Divider / 32"
        };

        private List<string> lstCmbLeoItems = new List<string>()
        {
            "Custom Pattern",
            "Rate Divider / 64",
            "Rate Divider / 128"
        };
        #endregion        
        #region EventHandlers

        /// <summary>
        /// Raised by the Set button for every chip except Leo, carrying both 64-bit patterns and
        /// their repetitions.
        /// </summary>
        public delegate void SetUserDefinedPatternEventHandler(UserDefinedPatternDefinition pattern);
        public event SetUserDefinedPatternEventHandler OnSetUserDefinedPattern;
        /// <summary>
        /// Raised by the Set button for Leo only, carrying the two-word patterns.
        /// </summary>
        public delegate void SetUserDefinedPatternDoubleEventHandler(UserDefinedPatternDoubleDefinition patternDouble);
        public event SetUserDefinedPatternDoubleEventHandler OnSetUserDefinedPatternDouble;

        #endregion

        #region PropertyChanged Event

        public event PropertyChangedEventHandler PropertyChanged;

        // Create the OnPropertyChanged method to raise the event  
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Joins count copies of input. It returns an empty string for null or empty input or for a
        /// count of 0. A negative count gives a negative StringBuilder capacity, which the
        /// constructor rejects with ArgumentOutOfRangeException. Example: Repeat("01", 3) returns
        /// "010101".
        /// </summary>
        public string Repeat(string input, int count)
        {
            if (!string.IsNullOrEmpty(input))
            {
                StringBuilder builder = new StringBuilder(input.Length * count);
                for (int i = 0; i < count; i++) builder.Append(input);
                return builder.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Converts each hex digit to four binary characters, then left-pads the result to
        /// BitsPadding. Example: "A5" becomes "10100101", padded with zeros to 64 characters.
        /// Callers pass ulong.ToString("X"), so every character is a valid hex digit.
        /// </summary>
        string hex2binary(string hexvalue)
        {
            return string.Join(string.Empty,
              hexvalue
                .Select(c => Convert.ToString(Convert.ToInt32(c.ToString(), 16), 2).PadLeft(4, '0'))).PadLeft(BitsPadding, '0');
        }
        /// <summary>
        /// Handler for text edits in either child editor; it switches the selection back to index 0
        /// and keeps the children's PresetIndex in step with it.
        /// </summary>
        void OnTextValueChanged(string val)
        {
            cmbPresets.SelectedIndex = 0;
            Pattern1.PresetIndex = Pattern2.PresetIndex = cmbPresets.SelectedIndex;
        }

        /// <summary>
        /// Inserts a space after every afterXChar characters through a regex replace, which also
        /// leaves a trailing space. Example: "10110100" with 2 becomes "10 11 01 00 ". A value of 0
        /// returns the string unchanged.
        /// </summary>
        string FormatSpaces(string str, int afterXChar)
        {
            if (afterXChar == 0)
                return str;
            return System.Text.RegularExpressions.Regex.Replace(str, @".{" + afterXChar + "}", "$0 ");
        }

        string GetFormatedBitSequence(ulong val)
        {
            string tmp = "00000000";
            tmp = val.ToString("X");
            if (cmbPresets.SelectedIndex > 0 && !IsPAM4 && !Is32Bits)
            {
                tmp = (((val & 0x00000000FFFFFFFF) == 0) ? (val & 0xFFFFFFFF00000000).ToString("X8") : (val & 0x00000000FFFFFFFF).ToString("X")).PadLeft(16, '0');
            }
            return tmp;
        }

        /// <summary>
        /// Pattern1's callback: it takes the new Pattern1 value from the arguments and reads
        /// Pattern2's current value and count from the other editor. With 64-bit padding, pattern
        /// 0xA at repetition 2 and Pattern2 at repetition 0 give two 64-character copies.
        /// </summary>
        void Pattern1_OnDisplayBitsRepresentation(ulong pattern, int repetition)
        {
            var pattern1 = hex2binary(pattern.ToString("X"));
            var pattern2 = hex2binary(Pattern2.BitsSequence.ToString("X"));
            // Pairs of characters are grouped only when not in 32-bit mode and not NRZ, which in
            // practice means PAM4.
            BitsRepresentation = FormatSpaces(Repeat(pattern1, repetition) + Repeat(pattern2, Pattern2.Repetition), (!Is32Bits && !IsVEGAModeNRZ) ? 2 : 0);
            // The repetition is stored as a byte, so counts above 255 wrap.
            userDefinedPattern_.Pattern1.Repetition = (byte)repetition;
        }

        /// <summary>
        /// Pattern2's callback; outside the dual layout it leaves the view unchanged, so a hidden
        /// second pattern does not alter the text.
        /// </summary>
        void Pattern2_OnDisplayBitsRepresentation(ulong pattern, int repetition)
        {
            if (IsDualPattern)
            {
                var pattern1 = hex2binary(Pattern1.BitsSequence.ToString("X"));
                var pattern2 = hex2binary(pattern.ToString("X"));
                BitsRepresentation = FormatSpaces(Repeat(pattern1, Pattern1.Repetition) + Repeat(pattern2, repetition), (!Is32Bits && !IsVEGAModeNRZ) ? 2 : 0); 
                userDefinedPattern_.Pattern2.Repetition = (byte)repetition;
            }
        }
        #endregion
        /// <summary>
        /// Sends the values currently in the child editors, not the last loaded preset, so manual
        /// edits are included; repetitions are cast to byte.
        /// </summary>
        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            if (ChipType == CHIP_TYPE.Leo)
            {
                OnSetUserDefinedPatternDouble?.Invoke(new UserDefinedPatternDoubleDefinition
                {
                    Pattern1 = new FixedPatternDoubleDefinition() { Pattern = Pattern1.BitsSequenceDouble, Repetition = (byte)Pattern1.Repetition },
                    Pattern2 = new FixedPatternDoubleDefinition() { Pattern = Pattern2.BitsSequenceDouble, Repetition = (byte)Pattern2.Repetition}
                });
            } else
            {
                OnSetUserDefinedPattern?.Invoke(new UserDefinedPatternDefinition
            {
                Pattern1 = new FixedPatternDefinition() { Pattern = Pattern1.BitsSequence, Repetition = (byte)Pattern1.Repetition },
                Pattern2 = new FixedPatternDefinition() { Pattern = Pattern2.BitsSequence, Repetition = (byte)Pattern2.Repetition }
                });
            }
            
        }

        /// <summary>
        /// Rebuilds the combo box for the current chip and modulation, and selects the preset
        /// tables that the drop-down handler will index. It needs Channel and ChipType to be set
        /// before the control loads.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            cmbPresets.Items.Clear();
            cmbPresets.SelectedIndex = Channel.UserDefinedSelectedPreset.ContainsKey(Channel.ChannelMode) ? Channel.UserDefinedSelectedPreset[Channel.ChannelMode] : 0;
            Pattern1.IsPAM4 = Pattern2.IsPAM4 = IsPAM4;
            Pattern1.IsGrayCoding = Pattern2.IsGrayCoding = IsGrayCoding;


            // Leo uses only the two-word tables, so PredefinedPatterns keeps whatever list it held
            // before for Leo.
            if (ChipType == CHIP_TYPE.Leo)
            {
                PredefinedPatternsDoubled = CHIP_SIGMODE_Dict_Doubled[Channel.ChannelMode][ChipType];
            } else
            {
                PredefinedPatterns = CHIP_SIGMODE_Dict[Channel.ChannelMode][ChipType];
            }
            
            switch (ChipType)
            {
                case CHIP_TYPE.Vega:
                    foreach (var item in lstCmbVegaItems)
                    {
                        cmbPresets.Items.Add(item);
                    }
                    break;
                case CHIP_TYPE.Porrima:
                    foreach (var item in IsPAM4 ? lstCmbPorrimaPAMItems : lstCmbPorrimaNRZItems)
                    {
                        cmbPresets.Items.Add(item);
                    }
                    break;
                case CHIP_TYPE.Polaris:
                    foreach (var item in lstCmbPolarisItems)
                    {
                        cmbPresets.Items.Add(item);
                    }
                    break;
                case CHIP_TYPE.Spica:
                case CHIP_TYPE.Lynx:
                    // Spica and Lynx choose their item list from the base board's ALB type, read
                    // through the MainElements singleton.
                    mainElements = MainElements.GetInstance();
                    baseBoard = mainElements.BaseBoard;
                    if (mainElements.BaseBoard.myFWOptions.ALBtype == 2)
                    {
                        foreach (var item in lstCmbSpicaALB2Items)
                        {
                            cmbPresets.Items.Add(item);
                        }
                    }
                    else
                    {
                        foreach (var item in lstCmbSpicaItems)
                        {
                            cmbPresets.Items.Add(item);
                        }
                    }
                    break;
                case CHIP_TYPE.Alaska:
                    mainElements = MainElements.GetInstance();
                    baseBoard = mainElements.BaseBoard;
                    foreach (var item in IsPAM4 ? lstCmbAlaskaPAMItems : lstCmbAlaskaNRZItems)
                    {
                        cmbPresets.Items.Add(item);
                    }
                    break;
                case CHIP_TYPE.Leo:
                    mainElements = MainElements.GetInstance();
                    baseBoard = mainElements.BaseBoard;
                    foreach (var item in lstCmbLeoItems)
                    {
                        cmbPresets.Items.Add(item);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Rewrites each of the 32 two-bit symbols of a 64-bit pattern. Without gray coding, every
        /// symbol equal to 2 becomes 3. With gray coding, every 3 becomes 2. Examples: 0x8 (binary
        /// 1000) becomes 0xC without gray coding, and 0xC becomes 0x8 with it. The other symbol
        /// values are left alone.
        /// </summary>
        private ulong swapSymbols(ulong myPattern, bool grayCoding = false)
        {
            ulong two_bit_mask = 0x3ul;
            ulong symbol_2 = 0x2ul;
            ulong swap_redirection = grayCoding ? 0x3ul : 0x2ul;

            // The mask, target value and replacement value all shift left by two bits per step, so
            // each step tests one symbol from least to most significant.
            for (int idx = 0; idx < 32; idx++)
            {
                if ((myPattern & two_bit_mask) == swap_redirection)
                {
                    myPattern = grayCoding ? ((myPattern & ~two_bit_mask) | symbol_2) : (myPattern | two_bit_mask);
                }
                two_bit_mask <<= 2;
                symbol_2 <<= 2;
                swap_redirection <<= 2;
            }

            return myPattern;
        }

        /// <summary>
        /// Stores the choice in the channel and, for a real preset, sets the layout and loads the
        /// preset into the children. Index 0 is custom for every chip except Alaska; for those
        /// chips it only records the index.
        /// </summary>
        private void cmbPresets_DropDownClosed(object sender, EventArgs e)
        {
            Pattern1.PresetIndex = Pattern2.PresetIndex = cmbPresets.SelectedIndex;
            // The dictionary is cleared first, so only the current modulation's preset index is
            // kept.
            Channel.UserDefinedSelectedPreset.Clear();
            Channel.UserDefinedSelectedPreset.Add(Channel.ChannelMode, cmbPresets.SelectedIndex);
            //This is a custom pattern. The user needs to customize the pattern to match it's own needs.
            if (cmbPresets.SelectedIndex > 0 || ChipType == CHIP_TYPE.Alaska)
            {
                // Layout thresholds by chip: Porrima is dual above 5. Spica and Lynx are single
                // below 4 and dual from 5, while index 4 keeps the current layout. Leo is dual
                // from 5, else single. Leo's list has three items, so Leo always gets the single
                // layout. Polaris, Vega and Alaska keep the layout set by ChipType.
                if (cmbPresets.SelectedIndex > 5 && ChipType == CHIP_TYPE.Porrima)
                {
                    IsDualPattern = true;
                    Pattern2.Visibility = System.Windows.Visibility.Visible;
                    scrollviewer.Width = 380;
                }
                else if (cmbPresets.SelectedIndex <= 5 && ChipType == CHIP_TYPE.Porrima)
                {
                    IsDualPattern = false;
                    Pattern2.Visibility = System.Windows.Visibility.Collapsed;
                    scrollviewer.Width = 280;
                }
                else if (cmbPresets.SelectedIndex < 4 && ChipType == CHIP_TYPE.Spica)
                {
                    IsDualPattern = false;
                    Pattern2.Visibility = System.Windows.Visibility.Collapsed;
                    scrollviewer.Width = 280;
                }
                else if (cmbPresets.SelectedIndex < 4 && ChipType == CHIP_TYPE.Lynx)
                {
                    IsDualPattern = false;
                    Pattern2.Visibility = System.Windows.Visibility.Collapsed;
                    scrollviewer.Width = 280;
                }
                else if (cmbPresets.SelectedIndex >= 5 && ChipType == CHIP_TYPE.Leo)
                    {
                        IsDualPattern = true;
                        Pattern2.Visibility = System.Windows.Visibility.Visible;
                        scrollviewer.Width = 380;
                    }
                else if (ChipType == CHIP_TYPE.Leo)
                {
                    IsDualPattern = false;
                    Pattern2.Visibility = System.Windows.Visibility.Collapsed;
                    scrollviewer.Width = 280;
                }
                else if (cmbPresets.SelectedIndex >= 5 && ChipType == CHIP_TYPE.Spica)
                {
                    IsDualPattern = true;
                    Pattern2.Visibility = System.Windows.Visibility.Visible;
                    scrollviewer.Width = 380;
                }
                else if (cmbPresets.SelectedIndex >= 5 && ChipType == CHIP_TYPE.Lynx)
                {
                    IsDualPattern = true;
                    Pattern2.Visibility = System.Windows.Visibility.Visible;
                    scrollviewer.Width = 380;
                }

                

                // Non-Leo chips read the 64-bit table; SelectedIndex must be within
                // PredefinedPatterns, which holds for the lists whose length equals the combo
                // list's.
                if (ChipType != CHIP_TYPE.Leo)
                {
                    UserDefinedPatternDefinition val = PredefinedPatterns[cmbPresets.SelectedIndex];

                    // PAM4 presets except Alaska's pass through swapSymbols with the channel's
                    // gray-coding flag before display.
                    if (IsPAM4)
                    {
                        val.Pattern1.Pattern = ChipType != CHIP_TYPE.Alaska ? swapSymbols(val.Pattern1.Pattern, IsGrayCoding) : val.Pattern1.Pattern;
                        val.Pattern2.Pattern = ChipType != CHIP_TYPE.Alaska ? swapSymbols(val.Pattern2.Pattern, IsGrayCoding) : val.Pattern2.Pattern;
                    }

                    UserDefinedPattern = val;
                    Pattern1.Repetition = UserDefinedPattern.Pattern1.Repetition;
                    Pattern1.BitsSequenceText = UserDefinedPattern.Pattern1.Pattern.ToString("X");
                    Pattern1.BitsSequence = UserDefinedPattern.Pattern1.Pattern;
                    // In the single layout, Pattern2 is zeroed in the editor, whatever the preset
                    // holds, so the Set button sends an empty second pattern.
                    Pattern2.Repetition = IsDualPattern ? UserDefinedPattern.Pattern2.Repetition : 0;
                    Pattern2.BitsSequenceText = IsDualPattern ? UserDefinedPattern.Pattern2.Pattern.ToString("X") : 0.ToString("X");
                    Pattern2.BitsSequence = (UInt64)(IsDualPattern ? UserDefinedPattern.Pattern2.Pattern : 0);
                } else
                {
                    
                    // Leo reads the two-word table and shows each pattern as hex text of both
                    // words.
                    UserDefinedPatternDoubleDefinition val = PredefinedPatternsDoubled[cmbPresets.SelectedIndex];

                    UserDefinedPatternDouble = val;
                    Pattern1.Repetition = UserDefinedPatternDouble.Pattern1.Repetition;
                    // Pattern1's first word is not zero-padded but the second is padded to 16
                    // digits. Example: {0, 0} gives "0" followed by sixteen zeros, 17 characters,
                    // and two all-F words give 32 F's.
                    Pattern1.BitsSequenceText = UserDefinedPatternDouble.Pattern1.Pattern[0].ToString("X") + UserDefinedPatternDouble.Pattern1.Pattern[1].ToString("X16");
                    Pattern1.BitsSequenceDouble = UserDefinedPatternDouble.Pattern1.Pattern;
                    Pattern2.Repetition = UserDefinedPatternDouble.Pattern2.Repetition;
                    // Pattern2 pads both words to 16 digits, so {0, 0} gives 32 zeros.
                    Pattern2.BitsSequenceText = UserDefinedPatternDouble.Pattern2.Pattern[0].ToString("X16") + UserDefinedPatternDouble.Pattern2.Pattern[1].ToString("X16");
                    Pattern2.BitsSequenceDouble = UserDefinedPatternDouble.Pattern2.Pattern;
                }
            }
        }

        /// <summary>
        /// Backing fields for Is32Bits, IsDualPattern and IsVEGAModeNRZ; the latter two are set by
        /// the ChipType setter and by the drop-down handler.
        /// </summary>
        private bool is32Bits_;
        private bool isDualPattern_;
        private bool isVegaModeNRZ_;

        /// <summary>
        /// A right-click on the binary view copies its text to the clipboard and confirms with a
        /// message box.
        /// </summary>
        private void lblBitsRepresentation_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            Clipboard.SetText(BitsRepresentation);
            
            SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Pattern bits copied to clipboard.",
                    "ThunderBERT", GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
        }

        /// <summary>
        /// Starts as an empty list, so the drop-down handler's index lookup would throw until
        /// UserControl_Loaded assigns a real table.
        /// </summary>
        List<UserDefinedPatternDefinition> predefinedPatterns_ = new List<UserDefinedPatternDefinition>();
        /// <summary>
        /// Null until a preset is loaded through the drop-down; the display handlers write
        /// repetition counts into it.
        /// </summary>
        private UserDefinedPatternDefinition userDefinedPattern_;
        /// <summary>
        /// Lazily created by the UserDefinedSelectedPresetIndex getter; the layout and preset logic
        /// in this class reads Channel.UserDefinedSelectedPreset instead.
        /// </summary>
        private Dictionary<SIGMODULATION, int> userDefinedSelectedPresetIndex_;
        BaseChannel associatedChannel_;
        string bitsRepresentation_;
        /// <summary>
        /// Read by btnSet_Click, UserControl_Loaded and the drop-down handler to choose between the
        /// 64-bit and two-word paths and the chip's tables.
        /// </summary>
        CHIP_TYPE chipType_;
        private void Label_DragEnter(object sender, DragEventArgs e)
        {

        }
        #region double registers
        /// <summary>
        /// Leo's two-word preset list and current preset, mirroring predefinedPatterns_ and
        /// userDefinedPattern_.
        /// </summary>
        List<UserDefinedPatternDoubleDefinition> predefinedPatternsDoubled_ = new List<UserDefinedPatternDoubleDefinition>();
        private UserDefinedPatternDoubleDefinition userDefinedPatternDouble_;
        #endregion
    }
}
