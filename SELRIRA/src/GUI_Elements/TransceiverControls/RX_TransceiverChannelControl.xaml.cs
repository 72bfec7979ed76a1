/*
 * Drives one receive channel's panel of output and equalization controls: three checkboxes, an
 * amplitude combobox, pre- and post-cursor sliders and comboboxes, and a monitor button, all bound
 * to the control's own properties. On boards where BaseBoard.isALB2 is set, slider and amplitude
 * changes are looked up in per-channel tables and written to the board as main tap, pre-emphasis
 * or post-emphasis. The tables are chosen by ALBtype and, for ALB1, by line rate. On other boards
 * these changes are raised as events carrying the RxChannel. The cursor comboboxes write through
 * the tables on every board. Each lookup takes the amplitude combobox index as its range and
 * Channel.IndexChannel as its row.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SELRIRA.GUI_Elements.BoardView;
using static SELRIRA.GUI_Elements.TransceiverControls.RX_TransceiverChannelControl;

namespace SELRIRA.GUI_Elements.TransceiverControls
{
    /// <summary>
    /// Interaction logic for RX_TransceiverChannelControl.xaml
    /// </summary>
    public partial class RX_TransceiverChannelControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// The value is the raw slider position for the cursor events and Amplitude for
        /// OnAmplitudeChanged.
        /// </summary>
        public delegate void OnValueChangedEvent(RxChannel channel, int value);
        /// <summary>
        /// Raised with the sender that btn_monitor_Click received, which is the element that raised
        /// Click, not this control. The delegate carries no RxChannel, unlike the value and
        /// checkbox delegates. A subscriber that handles several channel controls has to know from
        /// its own subscription which channel pressed monitor.
        /// </summary>
        public delegate void OnMonitorButtonPressedEventHandler(object sender);
        
        /// <summary>
        /// The field is typed BaseChannel, but only this setter assigns it. The cast therefore
        /// yields the RxChannel given, or null before one is set.
        /// </summary>
        public RxChannel Channel
        {
            get { return associatedChannel_ as RxChannel; }

            // Stores whatever is given, including null, and neither refreshes a bound control nor
            // re-runs a lookup. The four slider handlers and the two cursor combobox handlers read
            // Channel.IndexChannel or pass Channel on without testing it. Only the amplitude
            // handler returns early on null, so assign the channel before the user can move a
            // slider or pick an entry.
            set { associatedChannel_ = value; }
        }

        private BaseChannel associatedChannel_;

        /// <summary>
        /// Raised only by btn_monitor_Click, because C# lets an event be invoked only inside its
        /// declaring class. With no subscriber the null-conditional invoke does nothing and the
        /// click goes nowhere.
        /// </summary>
        public event OnMonitorButtonPressedEventHandler OnMonitorButtonPressed;

        /// <summary>
        /// Shared by the three checkbox events. The bool is that checkbox's own bound property, for
        /// example IsPolarityFlipped for OnPolarityFlipped.
        /// </summary>
        public delegate void OutputCheckboxClickedEvent(RxChannel channel, bool isDisabled);

        /// <summary>
        /// Raised only by chb_OutputDisable_Click, carrying IsOutputDisabled after the toggle. This
        /// control writes nothing to the board for output disable; acting on the flag is left to
        /// subscribers. The constructor collapses this checkbox on ALB2 boards, and a collapsed
        /// element receives no clicks, so there the event does not fire from the user interface.
        /// </summary>
        public event OutputCheckboxClickedEvent OnOutputDisabled;

        /// <summary>
        /// Raised only by chb_PolarityFlip_Click. Its checkbox is the one of the three that the
        /// constructor leaves visible on ALB2 boards, so this is the only checkbox event a user can
        /// still trigger there. As with the other two, the board changes only if a subscriber acts
        /// on it.
        /// </summary>
        public event OutputCheckboxClickedEvent OnPolarityFlipped;
        /// <summary>
        /// Raised only by chb_SquelchDisable_Click, whose checkbox the constructor collapses on
        /// ALB2 boards. The bool passed is IsSquelchDisabled as it stands when the click is
        /// handled.
        /// </summary>
        public event OutputCheckboxClickedEvent OnSquelchDisabled;
        /// <summary>
        /// Raised only from the two pre-cursor slider handlers, only when isALB2 is false, and with
        /// the raw slider position. PreCursor_Combobox_SelectionChanged never raises it. A
        /// pre-cursor chosen from the combobox on a non-ALB2 board therefore reaches the board
        /// through the lookup tables but not the subscribers.
        /// </summary>
        public event OnValueChangedEvent OnPreCursorChanged;
        /// <summary>
        /// Post-cursor counterpart of OnPreCursorChanged. It is raised only from the two
        /// post-cursor slider handlers on non-ALB2 boards. It is never raised from
        /// PostCursor_Combobox_SelectionChanged, nor when PostCursor is set from code.
        /// </summary>
        public event OnValueChangedEvent OnPostCursorChanged;
        /// <summary>
        /// Raised only from OutputAmplitude_Combobox_SelectionChanged, and only after three gates
        /// pass: Channel is set, Channel.isTransceiverMode is true, and isALB2 is false. It passes
        /// the Amplitude property rather than reading the combobox index itself.
        /// </summary>
        public event OnValueChangedEvent OnAmplitudeChanged;

        /// <summary>
        /// Each name constant must match its property name exactly. A PropertyChanged raised with
        /// any other string leaves the bound control unrefreshed.
        /// </summary>
        private const string ISOUTPUTDISABLED = "IsOutputDisabled";
        /// <summary>
        /// Written only by the IsOutputDisabled setter, which raises PropertyChanged. Assigning the
        /// field directly would leave the bound checkbox showing the old state, so new code should
        /// go through the property.
        /// </summary>
        private bool isOutputDisabled_;

        private const string ISPOLARITYFLIPPED = "IsPolarityFlipped";
        /// <summary>
        /// Backing store for IsPolarityFlipped. Like the other two flags it starts false, as a bool
        /// field does until something sets it.
        /// </summary>
        private bool isPolarityFlipped_;

        private const string ISSQUELCHDISABLED = "IsSquelchDisabled";
        /// <summary>
        /// Backing store for IsSquelchDisabled. The setter stores and notifies even on ALB2 boards,
        /// where its checkbox is collapsed.
        /// </summary>
        private bool isSquelchDisabled_;

        private const string AMPLITUDE = "Amplitude";
        private int amplitude_;

        private const string PRECURSOR = "PreCursor";
        private int preCursor_;

        private const string POSTCURSOR = "PostCursor";
        private int postCursor_;

        #region INotifyPropertyChange members

        /// <summary>
        /// Listeners receive only the property name and read the new value back through the getter,
        /// which is why each setter stores its field before raising. The constructor's DataContext
        /// assignment is what lets the XAML bindings subscribe here.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Takes one of the name constants. It is protected, so a derived control can raise the
        /// same notification for these properties without touching the fields.
        /// </summary>
        protected void OnPropertyChanged(string propName)
        {
            // The event has no subscribers until bindings attach, so it can be null here.
            if(PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// The control never acts on this value itself. Its only reader in this class is
        /// chb_OutputDisable_Click, which forwards it through OnOutputDisabled. Setting it from
        /// code updates the checkbox but tells no subscriber.
        /// </summary>
        public bool IsOutputDisabled
        {
            get
            {
                return isOutputDisabled_;
            }

            // Notification is raised on every set, including a set to the same value.
            set
            {
                isOutputDisabled_ = value;
                // Raised after the field is stored, so a listener that reads IsOutputDisabled
                // inside the notification already sees the new value.
                OnPropertyChanged(ISOUTPUTDISABLED);
            }
        }

        /// <summary>
        /// Read only by chb_PolarityFlip_Click in this class. Setting it from code moves the
        /// checkbox through PropertyChanged but raises no OnPolarityFlipped, because that event
        /// follows Click alone.
        /// </summary>
        public bool IsPolarityFlipped
        {
            get
            {
                return isPolarityFlipped_;
            }

            set
            {
                isPolarityFlipped_ = value;
                // Stores before notifying, as IsOutputDisabled does, so a bound checkbox that
                // re-reads the property gets the value just set.
                OnPropertyChanged(ISPOLARITYFLIPPED);
            }
        }


        /// <summary>
        /// Read only by chb_SquelchDisable_Click. On ALB2 boards the checkbox is collapsed, yet the
        /// setter still stores the value and raises PropertyChanged when code sets it.
        /// </summary>
        public bool IsSquelchDisabled
        {
            get
            {
                return isSquelchDisabled_;
            }

            set
            {
                isSquelchDisabled_ = value;
                OnPropertyChanged(ISSQUELCHDISABLED);
            }
        }

        /// <summary>
        /// Carries the amplitude index that OnAmplitudeChanged reports on non-ALB2 boards. The
        /// table lookups never read it; they take OutputAmplitude_Combobox.SelectedIndex directly.
        /// On an ALB2 board a value set here from code therefore reaches the next lookup only if
        /// the combobox also shows it.
        /// </summary>
        public int Amplitude
        {
            get
            {
                return amplitude_;
            }
            set
            {
                amplitude_ = value;
                // On ALB2 boards no change notification is raised, so setting Amplitude from code
                // does not move the bound amplitude combobox, although the stored value still
                // changes.
                if (!MainElements.GetInstance().BaseBoard.isALB2)
                {
                    OnPropertyChanged(AMPLITUDE);
                }
            }
        }

        /// <summary>
        /// The setter stores the slider position as given, and the getter reads it back.
        /// </summary>
        public int PreCursor
        {
            // Nothing in this control caches the position: each read goes to
            // PreCursor_slider.Value. The getter therefore reflects whatever the slider currently
            // holds, whether the user or code set it.
            get
            {
                return PreCursor_slider.Value;
            }
            set
            {
                int t = value;
                // Applying a value set here on an ALB2 board takes an explicit call to
                // SetPreCursorALB1 or SetPreCursorALB2. Pass it this position,
                // OutputAmplitude_Combobox.SelectedIndex and Channel.IndexChannel, which is what
                // the slider handlers do.
                PreCursor_slider.Value = t;
            }
        }

        public int PostCursor
        {
            get
            {
                // Reads and writes the slider position one to one, as PreCursor does.
                return PostCursor_slider.Value;
            }
            set
            {
                int t = value;
                // As with PreCursor, applying a position set here on an ALB2 board needs a call to
                // SetPostCursorALB1 or SetPostCursorALB2. On non-ALB2 boards nothing reaches
                // OnPostCursorChanged subscribers, since the event is not raised.
                PostCursor_slider.Value = t;
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// The BaseBoard from MainElements must exist before this control is constructed, because
        /// isALB2 is read here.
        /// </summary>
        public RX_TransceiverChannelControl()
        {
            // Must come first: PreCursor_slider, gb_signals and the other named elements used
            // below are created by InitializeComponent and are null before it runs. Subscribing or
            // setting visibility earlier would throw.
            InitializeComponent();
            // Bindings in the XAML resolve against this control's own properties.
            this.DataContext = this;
            // Only mouse-up and text key-down are subscribed, not a value-changed event. Setting
            // PreCursor or PostCursor from code therefore sends nothing to the board and raises no
            // event.
            PreCursor_slider.OnTextKeyDownEvent += PreCursor_slider_OnTextKeyDownEvent;
            // Mouse-up and text key-down are the two user paths that send a pre-cursor value. Both
            // handlers take the same three branches, so either way the slider position reaches the
            // same table entry or the same event.
            PreCursor_slider.OnSliderPreviewMouseUp += PreCursor_slider_OnSliderPreviewMouseUp;
            // The post-cursor slider gets the matching pair, routed to the post-cursor tables and
            // OnPostCursorChanged.
            PostCursor_slider.OnTextKeyDownEvent += PostCursor_slider_OnTextKeyDownEvent;
            PostCursor_slider.OnSliderPreviewMouseUp += PostCursor_slider_OnSliderPreviewMouseUp;

            // Visibility is decided once here from isALB2 and not revisited. ALB2 boards hide the
            // signals group, output disable and squelch disable, but keep polarity flip.
            if (MainElements.GetInstance().BaseBoard.isALB2)
            {
                // Collapsed rather than Hidden, so the three elements also give up their layout
                // space and the remaining controls close up around them.
                gb_signals.Visibility = Visibility.Collapsed;
                chb_OutputDisable.Visibility = Visibility.Collapsed;
                chb_SquelchDisable.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Set explicitly on this branch too, so the result does not depend on the
                // visibility declared in the XAML for these elements.
                gb_signals.Visibility = Visibility.Visible;
                chb_OutputDisable.Visibility = Visibility.Visible;
                chb_SquelchDisable.Visibility = Visibility.Visible;
            }
        }

        

        /// <summary>
        /// On ALB2 boards the slider value goes straight to the board through the tap tables. On
        /// other boards it is only reported through OnPostCursorChanged.
        /// </summary>
        private void PostCursor_slider_OnSliderPreviewMouseUp(object sender, MouseButtonEventArgs e, int Value)
        {
            // isALB2 is read again on each release instead of relying on the constructor's
            // decision. The path taken follows the board held by MainElements at the moment of the
            // event.
            if (MainElements.GetInstance().BaseBoard.isALB2)
            {
                // ALBtype 1 and 4 share the ALB1 tables; any other ALBtype uses the ALB2 tables.
                if ((MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype == 1) ||(MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype == 4))
                {
                    // The amplitude combobox index is the range argument, so the entry chosen
                    // depends on the amplitude currently selected.
                    SetPostCursorALB1(Value, OutputAmplitude_Combobox.SelectedIndex, Channel.IndexChannel,
                        MainElements.GetInstance().BaseBoard.configUser.LineRate);
                }
                else
                {
                    // Worked case: slider at 3 with amplitude index 2 on channel 0 selects 65455
                    // from the ALB2 post-cursor table. Since 65536 - 65455 = 81, -81 goes to
                    // setPostEmphasis. A position outside 0 to 7 matches no entry and writes 0.
                    SetPostCursorALB2(Value, OutputAmplitude_Combobox.SelectedIndex, Channel.IndexChannel,
                        MainElements.GetInstance().BaseBoard.configUser.LineRate);
                }
            }
            else
            {
                // The raw position goes out unchanged. No table is consulted and nothing is
                // written to the board here, so on non-ALB2 boards the board changes only if a
                // subscriber acts on the event.
                OnPostCursorChanged?.Invoke(Channel, Value);
            }
        }

        /// <summary>
        /// Same path as the mouse-up handler, taken when a value is entered in the slider's text
        /// box.
        /// </summary>
        private void PostCursor_slider_OnTextKeyDownEvent(object sender, KeyEventArgs e, int Value)
        {
            // This decision tree repeats the mouse-up handler's. The same ALBtype test also
            // appears in the pre-cursor handlers, the amplitude handler and both cursor combobox
            // handlers, so changing which ALBtype values use the ALB1 tables means changing every
            // copy.
            if (MainElements.GetInstance().BaseBoard.isALB2)
            {
                if ((MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype == 1) ||(MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype == 4))
                {
                    // Worked case on an ALB1 board below a line rate of 30: value 4 with amplitude
                    // index 1 on channel 2 selects 65444. That is 65536 - 92, so -92 is written.
                    SetPostCursorALB1(Value, OutputAmplitude_Combobox.SelectedIndex, Channel.IndexChannel,
                        MainElements.GetInstance().BaseBoard.configUser.LineRate);
                }
                else
                {
                    // Worked case: value 2 with amplitude index 0 on channel 5 selects 65505 from
                    // the ALB2 post-cursor table, i.e. -31. On channel 0 the same inputs give
                    // 65499, i.e. -37.
                    SetPostCursorALB2(Value, OutputAmplitude_Combobox.SelectedIndex, Channel.IndexChannel,
                        MainElements.GetInstance().BaseBoard.configUser.LineRate);
                }
            }
            else
            {
                // On non-ALB2 boards this event is the only way a typed-in post-cursor value
                // leaves the control.
                OnPostCursorChanged?.Invoke(Channel, Value);
            }
        }

        /// <summary>
        /// Passes the raw slider position to the tables and the event.
        /// </summary>
        private void PreCursor_slider_OnSliderPreviewMouseUp(object sender, MouseButtonEventArgs e, int Value)
        {
            // Pre-cursor values take the same three-way route as post-cursor ones: ALB1 table,
            // ALB2 table, or the event. The table write goes to setPreEmphasis rather than
            // setPostEmphasis.
            if (MainElements.GetInstance().BaseBoard.isALB2)
            {
                if ((MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype == 1) ||(MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype == 4))
                {
                    // Worked case on an ALB1 board below 30: position 2 with amplitude index 1 on
                    // channel 0 selects 65512, i.e. -24 (65536 - 65512), which setPreEmphasis
                    // receives. At 30 or above the same inputs select 65510, i.e. -26.
                    SetPreCursorALB1(Value, OutputAmplitude_Combobox.SelectedIndex, Channel.IndexChannel,
                        MainElements.GetInstance().BaseBoard.configUser.LineRate);
                }
                else
                {
                    // Worked case: position 5 with amplitude index 2 on channel 3 selects 65468
                    // from the ALB2 pre-cursor table, i.e. -68.
                    SetPreCursorALB2(Value, OutputAmplitude_Combobox.SelectedIndex, Channel.IndexChannel,
                        MainElements.GetInstance().BaseBoard.configUser.LineRate);
                }
            }
            else
            {
                // Non-ALB2 boards get the raw position. None of this control's tables are
                // consulted on this branch, so subscribers do their own mapping.
                OnPreCursorChanged?.Invoke(Channel, Value);
            }
        }


        /// <summary>
        /// Same path as the pre-cursor mouse-up handler, for the text box. It also passes the raw
        /// position.
        /// </summary>
        private void PreCursor_slider_OnTextKeyDownEvent(object sender, KeyEventArgs e, int Value)
        {
            // Mirrors the mouse-up handler, with the same three outcomes, applied to the value the
            // slider reports for the typed entry.
            if (MainElements.GetInstance().BaseBoard.isALB2)
            {
                if ((MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype == 1) ||(MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype == 4))
                {
                    // Worked case on an ALB1 board at a line rate of 30 or more: value 1 with
                    // amplitude index 0 on channel 4 selects 65526, i.e. -10. Below 30 the same
                    // inputs select 65527, i.e. -9.
                    SetPreCursorALB1(Value, OutputAmplitude_Combobox.SelectedIndex, Channel.IndexChannel,
                        MainElements.GetInstance().BaseBoard.configUser.LineRate);
                }
                else
                {
                    // Worked case: value 7 with amplitude index 3 on channel 7 selects 65418 from
                    // the ALB2 pre-cursor table, i.e. -118.
                    SetPreCursorALB2(Value, OutputAmplitude_Combobox.SelectedIndex, Channel.IndexChannel,
                        MainElements.GetInstance().BaseBoard.configUser.LineRate);
                }
            }
            else
            {
                OnPreCursorChanged?.Invoke(Channel, Value);
            }
        }
        #endregion

        #region Callbacks
        /// <summary>
        /// Adds nothing of its own: the button's sender is passed straight to
        /// OnMonitorButtonPressed.
        /// </summary>
        private void btn_monitor_Click(object sender, RoutedEventArgs e)
        {
            OnMonitorButtonPressed?.Invoke(sender);
        }

        /// <summary>
        /// Click is raised after the toggle, once the two-way IsChecked binding has written back,
        /// so the event carries the state just chosen. Click is not raised when the property is set
        /// from code, so programmatic changes do not fire the event.
        /// </summary>
        private void chb_OutputDisable_Click(object sender, RoutedEventArgs e)
        {
            OnOutputDisabled?.Invoke(Channel, IsOutputDisabled);
        }

        /// <summary>
        /// Same timing as the output-disable Click: IsPolarityFlipped has already been written back
        /// when this runs, so the event carries the state just chosen.
        /// </summary>
        private void chb_PolarityFlip_Click(object sender, RoutedEventArgs e)
        {
            OnPolarityFlipped?.Invoke(Channel, IsPolarityFlipped);
        }

        /// <summary>
        /// Squelch counterpart of the output-disable handler. It cannot run from the user interface
        /// on ALB2 boards, where its checkbox is collapsed.
        /// </summary>
        private void chb_SquelchDisable_Click(object sender, RoutedEventArgs e)
        {
            OnSquelchDisabled?.Invoke(Channel, IsSquelchDisabled);
        }

        /// <summary>
        /// On ALB2 boards a new amplitude index rewrites only the main tap. The pre- and
        /// post-cursor taps keep the values chosen for the previous index until their own controls
        /// are used again.
        /// </summary>
        private void OutputAmplitude_Combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire before a Channel is assigned, while the bound
            // SelectedIndex first applies.
            if (Channel == null)
            {
                return;
            }
            // Channels not in transceiver mode ignore amplitude changes on every board type:
            // nothing is written and no event is raised.
            if (Channel.isTransceiverMode == false)
            {
                return;
            }
            // The ALB2 branch writes only the main tap. The index it uses is the same one the next
            // cursor lookup will read as its range.
            if (MainElements.GetInstance().BaseBoard.isALB2)
            {
                if ((MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype == 1) ||(MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype == 4))
                {
                    // Worked case on an ALB1 board: amplitude index 2 on channel 3 writes 525
                    // below a line rate of 30 and 546 at 30 or above.
                    SetMainCursorALB1(OutputAmplitude_Combobox.SelectedIndex, Channel.IndexChannel,
                        MainElements.GetInstance().BaseBoard.configUser.LineRate);
                }
                else
                {
                    // Worked case: amplitude index 2 writes 487 on channel 3 and 475 on channel 0
                    // from the ALB2 main-tap table.
                    SetMainCursorALB2(OutputAmplitude_Combobox.SelectedIndex, Channel.IndexChannel,
                        MainElements.GetInstance().BaseBoard.configUser.LineRate);
                }
            }
            else
            {
                // On other boards the new index reaches listeners only through this event.
                // Amplitude holds the index written back by the SelectedIndex binding.
                OnAmplitudeChanged?.Invoke(Channel, Amplitude);
            }
        }
        /// <summary>
        /// Looks up the main-tap value for one channel in a per-channel calibrated table, indexed
        /// by line rate, channel and amplitude index, then writes it to the board. Only channels 0
        /// to 7 and indexes 0 to 3 have entries.
        /// </summary>
        public void SetMainCursorALB1(int range, int channel, double linerate)
        {
            // Stays 0 for any channel or index outside the table, including -1 from a combobox
            // with nothing selected, and that 0 is written.
            int MainValue = 0;
            // Line rates below 30 use the first table and 30 or more the second. The second holds
            // larger values: channel 0 index 0 is 320 below 30 and 336 at 30 or more.
            if (MainElements.GetInstance().BaseBoard.configUser.LineRate < 30)
            {
                // Rows differ per channel, so one amplitude index gives a different tap on each
                // channel. Index 3 is 640 on channel 0 but 605 on channel 5.
                if (channel == 0)
                {
                    if (range == 0)
                    {
                        MainValue = 320;
                    }
                    else if (range == 1)
                    {
                        MainValue = 416;
                    }
                    else if (range == 2)
                    {
                        MainValue = 528;
                    }
                    else if (range == 3)
                    {
                        MainValue = 640;
                    }
                }
                else if (channel == 1)
                {
                    // Channel 1 repeats channel 0's row exactly below 30 (320, 416, 528 and 640),
                    // so the two channels get the same main tap at every amplitude index.
                    if (range == 0)
                    {
                        MainValue = 320;
                    }
                    else if (range == 1)
                    {
                        MainValue = 416;
                    }
                    else if (range == 2)
                    {
                        MainValue = 528;
                    }
                    else if (range == 3)
                    {
                        MainValue = 640;
                    }
                }
                else if (channel == 2)
                {
                    // Channel 2 starts lower, at 305, and climbs by 100, 105 and 110 to 620. At 30
                    // or above the same channel runs from 330 to 666.
                    if (range == 0)
                    {
                        MainValue = 305;
                    }
                    else if (range == 1)
                    {
                        MainValue = 405;
                    }
                    else if (range == 2)
                    {
                        MainValue = 510;
                    }
                    else if (range == 3)
                    {
                        MainValue = 620;
                    }
                }
                else if (channel == 3)
                {
                    // Channel 3 runs 314, 415, 525, 630, rising by 101, 110 and 105. Its index 2
                    // value is 3 below channel 0's 528.
                    if (range == 0)
                    {
                        MainValue = 314;
                    }
                    else if (range == 1)
                    {
                        MainValue = 415;
                    }
                    else if (range == 2)
                    {
                        MainValue = 525;
                    }
                    else if (range == 3)
                    {
                        MainValue = 630;
                    }
                }
                else if (channel == 4)
                {
                    // Channel 4 starts at 320 like channels 0 and 1. Its index 1 is 425 against
                    // their 416 and its index 2 is 530 against 528, and it ends at the same 640.
                    if (range == 0)
                    {
                        MainValue = 320;
                    }
                    else if (range == 1)
                    {
                        MainValue = 425;
                    }
                    else if (range == 2)
                    {
                        MainValue = 530;
                    }
                    else if (range == 3)
                    {
                        MainValue = 640;
                    }
                }
                else if (channel == 5)
                {
                    // Channel 5 has the lowest index 0 value below 30, 300, and ends at 605. At 30
                    // or above its values jump to 340 and 696.
                    if (range == 0)
                    {
                        MainValue = 300;
                    }
                    else if (range == 1)
                    {
                        MainValue = 405;
                    }
                    else if (range == 2)
                    {
                        MainValue = 505;
                    }
                    else if (range == 3)
                    {
                        MainValue = 605;
                    }
                }
                else if (channel == 6)
                {
                    // Channel 6 ends at 645, the largest main tap in the below-30 table, after
                    // steps of 100, 115 and 110 from 320.
                    if (range == 0)
                    {
                        MainValue = 320;
                    }
                    else if (range == 1)
                    {
                        MainValue = 420;
                    }
                    else if (range == 2)
                    {
                        MainValue = 535;
                    }
                    else if (range == 3)
                    {
                        MainValue = 645;
                    }
                }
                else if (channel == 7)
                {
                    // Channel 7 has the smallest index 3 value below 30, 600, reached in steps of
                    // 85, 100 and 100 from 315.
                    if (range == 0)
                    {
                        MainValue = 315;
                    }
                    else if (range == 1)
                    {
                        MainValue = 400;
                    }
                    else if (range == 2)
                    {
                        MainValue = 500;
                    }
                    else if (range == 3)
                    {
                        MainValue = 600;
                    }
                }
            }
            else
            {
                // At 30 and above, channel 0 steps evenly by 112 per index: 336, 448, 560, 672.
                // Below 30 the steps are 96, 112 and 112.
                if (channel == 0)
                {
                    if (range == 0)
                    {
                        MainValue = 336;
                    }
                    else if (range == 1)
                    {
                        MainValue = 448;
                    }
                    else if (range == 2)
                    {
                        MainValue = 560;
                    }
                    else if (range == 3)
                    {
                        MainValue = 672;
                    }
                }
                else if (channel == 1)
                {
                    // At 30 or above channel 1 again repeats channel 0 (336, 448, 560 and 672),
                    // each 16 or 32 above its below-30 value.
                    if (range == 0)
                    {
                        MainValue = 336;
                    }
                    else if (range == 1)
                    {
                        MainValue = 448;
                    }
                    else if (range == 2)
                    {
                        MainValue = 560;
                    }
                    else if (range == 3)
                    {
                        MainValue = 672;
                    }
                }
                else if (channel == 2)
                {
                    // Channel 2 runs 330, 440, 553, 666, stepping by 110, 113 and 113.
                    if (range == 0)
                    {
                        MainValue = 330;
                    }
                    else if (range == 1)
                    {
                        MainValue = 440;
                    }
                    else if (range == 2)
                    {
                        MainValue = 553;
                    }
                    else if (range == 3)
                    {
                        MainValue = 666;
                    }
                }
                else if (channel == 3)
                {
                    // Channel 3 starts at 320, below channel 0's 336, but climbs faster, by 112,
                    // 114 and 114. It ends at 660, the smallest index 3 value at 30 or above.
                    if (range == 0)
                    {
                        MainValue = 320;
                    }
                    else if (range == 1)
                    {
                        MainValue = 432;
                    }
                    else if (range == 2)
                    {
                        MainValue = 546;
                    }
                    else if (range == 3)
                    {
                        MainValue = 660;
                    }
                }
                else if (channel == 4)
                {
                    // Channel 4 runs 340, 458, 576, 700: two steps of 118 and then one of 124.
                    if (range == 0)
                    {
                        MainValue = 340;
                    }
                    else if (range == 1)
                    {
                        MainValue = 458;
                    }
                    else if (range == 2)
                    {
                        MainValue = 576;
                    }
                    else if (range == 3)
                    {
                        MainValue = 700;
                    }
                }
                else if (channel == 5)
                {
                    // Channel 5 shares 340 and 458 with channel 4 but diverges at index 2 (570
                    // against 576) and index 3 (696 against 700). Its index 3 value is 91 above
                    // the 605 it has below 30.
                    if (range == 0)
                    {
                        MainValue = 340;
                    }
                    else if (range == 1)
                    {
                        MainValue = 458;
                    }
                    else if (range == 2)
                    {
                        MainValue = 570;
                    }
                    else if (range == 3)
                    {
                        MainValue = 696;
                    }
                }
                else if (channel == 6)
                {
                    // Channel 6 reaches 704 at index 3, the largest main tap in either ALB1 table.
                    if (range == 0)
                    {
                        MainValue = 340;
                    }
                    else if (range == 1)
                    {
                        MainValue = 458;
                    }
                    else if (range == 2)
                    {
                        MainValue = 580;
                    }
                    else if (range == 3)
                    {
                        MainValue = 704;
                    }
                }
                else if (channel == 7)
                {
                    // Channel 7 matches channel 0 for indexes 0 to 2 and differs only at index 3,
                    // 677 against 672.
                    if (range == 0)
                    {
                        MainValue = 336;
                    }
                    else if (range == 1)
                    {
                        MainValue = 448;
                    }
                    else if (range == 2)
                    {
                        MainValue = 560;
                    }
                    else if (range == 3)
                    {
                        MainValue = 677;
                    }
                }
            }

            // Reached on every path, so an unmatched channel or index writes 0 as the main tap.
            MainElements.GetInstance().BaseBoard.setMainTap(channel, MainValue, false);
        }
        /// <summary>
        /// Maps a pre-cursor notch Pre (0 to 7) to a signed tap for one channel and amplitude index
        /// range (0 to 3). Line rates below 30 and at or above 30 have separate table sets.
        /// </summary>
        public void SetPreCursorALB1(int Pre, int range, int channel, double linerate)
        {
            // Stays 0 for notch 0 and for any Pre, range or channel outside the tables.
            int preCursor = 0;
            // Every table hit below 30 returns at once, and a return inside try still runs the
            // finally, so setPreEmphasis receives the looked-up value exactly once. The entries at
            // 30 and above do not return; they reach the same finally by falling off the end of
            // the try. If reading LineRate threw, the finally would still write preCursor, then
            // still 0, before the exception propagated.
            try
            {
            // Line rates below 30 select the first table set, and 30 and above the second.
            if (MainElements.GetInstance().BaseBoard.configUser.LineRate < 30)
            {
                // The test reads configUser.LineRate from the board at call time. A LineRate of
                // 29.9 takes the first table set, while exactly 30.0 fails the comparison and
                // takes the second.
                if (channel == 0)
                {
                    // The step per notch grows with the amplitude index. On channel 0 it is about
                    // 9 for range 0, 12 for range 1, 15 for range 2 and 18 for range 3, so notch 7
                    // reaches -64, -86, -105 and -127.
                    if (range == 0)
                    {
                        // Notch 0 gives 0 on every channel and amplitude index in both table sets.
                        // The return still passes through the finally, which writes that 0.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            // Nonzero entries are 16-bit two's complement words, 65536 minus the
                            // magnitude, which the -N notes record. For this entry 65536 - 65527 =
                            // 9, so it stands for -9.
                            preCursor = 65527; //-9
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65518;//-18
                            return;
                        }
                        else if (Pre == 3)
                        {
                            // 65508 is 65536 - 28, i.e. -28. This step is 10 where the rest of the
                            // row steps by 9, so the row reads -9, -18, -28, -37, -46, -55, -64.
                            preCursor = 65508;
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65499;
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65490;//-46
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65481;//-55
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65472;//-64
                            return;
                        }
                    }
                    else if (range == 1)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            // 65524 is 65536 - 12, i.e. -12. It opens a row that then adds 11 or
                            // 12 per notch until the last step.
                            preCursor = 65524;
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65512; //-24
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65500;//-36
                            return;
                        }
                        else if (Pre == 4)
                        {
                            // 65488 is -48, four equal steps of 12 from notch 0.
                            preCursor = 65488;
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65477;//-59
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65465;//-71
                            return;
                        }
                        else if (Pre == 7)
                        {
                            // The last step in this row is 15, from -71 to -86, larger than the 11
                            // or 12 between the earlier notches.
                            preCursor = 65450;//-86
                            return;
                        }
                    }
                    else if (range == 2)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65521;//-15
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65506;//-30
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65491;//-45
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65475;//-61
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65461; //-75
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65446;//-90
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65431;//-105
                            return;
                        }
                    }
                    else if (range == 3)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65518;  //-18
                            return;
                        }
                        else if (Pre == 2)
                        {
                            // Notches 2 to 6 here carry no -N notes. 65499, 65481, 65463, 65445
                            // and 65427 are -37, -55, -73, -91 and -109: 18 per notch after a step
                            // of 19 from notch 1 to 2.
                            preCursor = 65499;
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65481;
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65463;
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65445;
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65427;
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65409; //-127
                            return;
                        }
                    }
                }
                else if (channel == 1)
                {
                    // Channel 1's four rows below 30 repeat channel 0's entry for entry, so for
                    // any notch and amplitude index the two channels get the same pre-emphasis.
                    if (range == 0)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65527;   //-9
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65518; //-18
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65508;//-28
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65499; //-37
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65490; //-46
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65481; //-55
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65472; //-64
                            return;
                        }
                    }
                    else if (range == 1)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65524; //-12
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65512; //-24
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65500;//-36
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65488;
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65477; //-59
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65465; //-71
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65450;//-86
                            return;
                        }
                    }
                    else if (range == 2)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65521; //-15
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65506;//-30
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65491;//-45
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65475;//-61
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65461;//-75
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65446;//-90
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65431; //-105
                            return;
                        }
                    }
                    else if (range == 3)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65518;//-18
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65499; //-37
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65481; //-55
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65463; //-73
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65445;//-91
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65427;//-109
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65409; //-127
                            return;
                        }
                    }
                }
                else if (channel == 2)
                {
                    // Channel 2 departs from channels 0 and 1 from notch 3 on. Notch 7 at range 0
                    // is -61 (65475) here, against -64 on channel 0.
                    if (range == 0)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65527;  //-9
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65518; //-18
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65510;//-26
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65499; //-37
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65492; //-44
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65484;//-52
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65475;//-61
                            return;
                        }
                    }
                    else if (range == 1)
                    {
                        // Channel 2 range 1 alternates steps of 12 and 11: -12, -23, -35, -46,
                        // -58, -69, -81. It ends 5 short of channel 0's -86.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65524; //-12
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65513; //-23
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65501;//-35
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65490; //-46
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65478; //-58
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65467; //-69
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65455; //-81
                            return;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 2 range 2 steps by 14 or 15: -15, -29, -44, -58, -73, -87, -101.
                        // It ends 4 short of channel 0's -105.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65521;//-15
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65507;//-29
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65492; //-44
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65478; //-58
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65463; //-73
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65449;//-87
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65435;//-101
                            return;
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 2 range 3 steps by 17 or 18 to -123 (65413), four short of
                        // channel 0's -127.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65518; //-18
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65500; //-36
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65483;//-53
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65465;//-71
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65447;//-89
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65430;//-106
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65413;//-123
                            return;
                        }
                    }
                }
                else if (channel == 3)
                {
                    // Channel 3 range 0 steps by exactly 9 up to notch 6 (-54) and then by 8 to
                    // -62 (65474).
                    if (range == 0)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65527; //-9
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65518; //-18
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65509; //-27
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65500; //-36
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65491; //-45
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65482;//-54
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65474;//-62
                            return;
                        }
                    }
                    else if (range == 1)
                    {
                        // Channel 3 range 1 steps by 12 through notch 4 (-48), then by 11 or 12 to
                        // -82 (65454).
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65524; //-12
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65512; //-24
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65500; //-36
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65488;//-48
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65477; //-59
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65465;//-71
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65454;//-82
                            return;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 3 range 2 steps by exactly 15 to -90 at notch 6, then by 14 to
                        // -104 (65432).
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65521; //-15
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65506;//-30
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65491;//-45
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65476;//-60
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65461;//-75
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65446; //-90
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65432;//-104
                            return;
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 3 range 3 steps by exactly 18 to -108 at notch 6, then by 17 to
                        // -125 (65411).
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65518;//-18
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65500;//-36
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65482;//-54
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65464; //-72
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65446;//-90
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65428; //-108
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65411;//-125
                            return;
                        }
                    }
                }
                else if (channel == 4)
                {
                    // Channel 4 range 0 is the same row as channel 0 range 0, ending at -64
                    // (65472).
                    if (range == 0)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65527; //-9
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65518;//-18
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65508;//-28
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65499;//-37
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65490; //-46
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65481; //-55
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65472; //-64
                            return;
                        }
                    }
                    else if (range == 1)
                    {
                        // Channel 4 range 1 follows channel 0 to notch 2. It then goes to -37
                        // (65499) where channel 0 has -36, and ends at -84 (65452).
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65524; //-12
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65512; //-24
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65499; //-37
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65487; //-49
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65475;//-61
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65463;//-73
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65452;//-84
                            return;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 4 range 2 has -46 at notch 3 and -76, -91 at notches 5 and 6,
                        // one deeper than channel 0 each time. Notches 4 and 7 match channel 0 at
                        // -61 and -105.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65521; //-15
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65506; //-30
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65490;//-46
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65475; //-61
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65460;//-76
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65445;//-91
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65431;//-105
                            return;
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 4 range 3 is identical to channel 0 range 3, from -18 down to
                        // -127 (65409).
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65518; //-18
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65499; //-37
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65481; //-55
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65463;//-73
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65445;//-91
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65427;//-109
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65409;//-127
                            return;
                        }
                    }
                }
                else if (channel == 5)
                {
                    // Channel 5 alternates steps of 9 and 8: -9, -17, -26, -34, -43, -51, -60
                    // (65476). It is the shallowest range 0 row below 30.
                    if (range == 0)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65527; //-9
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65519; //-17
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65510; //-26
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65502;//-34
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65493; //-43
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65485;//-51
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65476;//-60
                            return;
                        }
                    }
                    else if (range == 1)
                    {
                        // Channel 5 range 1 is the same row as channel 2 range 1, ending at -81
                        // (65455).
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65524; //-12
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65513; //-23
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65501;//-35
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65490; //-46
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65478;//-58
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65467;//-69
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65455;//-81
                            return;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 5 range 2 runs -15, -29, -43, -58, -72, -86, -100 (65436), in
                        // steps of 14 or 15.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65521;//-15
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65507;//-29
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65493;//-43
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65478;//-58
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65464;//-72
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65450;//-86
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65436; //-100
                            return;
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 5 range 3 opens with -17 (65519) rather than the -18 that five
                        // of the eight channels use, and ends at -120 (65416).
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65519; //-17
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65501;//-35
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65484;//-52
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65467; //-69
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65450;//-86
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65433; //-103
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65416;//-120
                            return;
                        }
                    }
                }
                else if (channel == 6)
                {
                    // Channel 6 range 0 matches channel 0 range 0 entry for entry.
                    if (range == 0)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65527; //-9
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65518; //-18
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65508; //-28
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65499;//-37
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65490; //-46
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65481; //-55
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65472; //-64
                            return;
                        }
                    }
                    else if (range == 1)
                    {
                        // Channel 6 range 1 steps by exactly 12 through notch 6 (-72) and ends at
                        // -83 (65453).
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65524; //-12
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65512; //-24
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65500; //-36
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65488; //-48
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65476;//-60
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65464; //-72
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65453;//-83
                            return;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 6 range 2 runs -15, -31, -46, -61, -76, -91, -106 (65430). This
                        // is the deepest range 2 end below 30.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65521;//-15
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65505;//-31
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65490;//-46
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65475; //-61
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65460;//-76
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65445;//-91
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65430; //-106
                            return;
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 6 range 3 opens at -19 (65517), the largest first notch below
                        // 30. It then steps by 18 or 19 to the -128 noted at notch 7.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65517;//-19
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65499;//-37
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65480;//-56
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65462; //-74
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65444;//-92
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65426;//-110
                            return;
                        }
                        else if (Pre == 7)
                        {
                            // 65408 is -128, the largest magnitude among the pre-cursor entries
                            // below 30.
                            preCursor = 65408;//-128
                            return;
                        }
                    }
                }
                else if (channel == 7)
                {
                    // Channel 7 range 0 steps by exactly 9 throughout, from -9 to -63 (65473).
                    if (range == 0)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65527; //-9
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65518; //-18
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65509; //-27
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65500; //-36
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65491; //-45
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65482;//-54
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65473;//-63
                            return;
                        }
                    }
                    else if (range == 1)
                    {
                        // Channel 7 range 1 runs -12, -23, -34, -46, -57, -68, -80 (65456), in
                        // steps of 11 or 12.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65524; //-12
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65513; //-23
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65502;//-34
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65490; //-46
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65479;//-57
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65468;//-68
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65456;//-80
                            return;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 7 range 2 opens at -14 (65522) rather than -15. It ends at -99
                        // (65437), the shallowest range 2 end below 30.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65522;//-14
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65507; //-29
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65493;//-43
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65479;//-57
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65465; //-71
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65451;//-85
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor =
                                65437; //-99
                            return;
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 7 range 3 ends at -119 (65417), the shallowest range 3 end below
                        // 30.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                            return;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65519; //-17
                            return;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65501;//-35
                            return;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65484; //-52
                            return;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65466;//-70
                            return;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65449;//-87
                            return;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65432;//-104
                            return;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65417;//-119
                            return;
                        }
                    }
                }
            }
            else
            {
                // At 30 and above the steps are wider. Channel 0 range 0 notch 1 is -10 here
                // against -9 below 30, and range 3 notch 7 reaches -134 (65402).
                if (channel == 0)
                {
                    if (range == 0)
                    {
                        // From here on entries do not return. After one assignment the remaining
                        // else-if tests are skipped and control leaves the try at its end. The
                        // finally then writes the value, just as the returns do below 30.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65526; //-10
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65517; //-19
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65507; //-29
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65497; //-39
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65488; //-48
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65479; //-57
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65469; //-67
                        }
                    }
                    else if (range == 1)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65523; //-13
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65510; //-26
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65497; //-39
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65485; //-51
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65472; //-64
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65459; //-77
                        }
                        else if (Pre == 7)
                        {
                            // 65447 is -89. It continues this row's step of roughly 13 per notch:
                            // -13, -26, -39, -51, -64, -77, -89.
                            preCursor = 65447;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 0 range 2 steps by exactly 16 through notch 6 (-96, 65440).
                        // Notch 7 is 65425, i.e. -111, a step of 15.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65520; //-16
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65504; //-32
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65488; //-48
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65472; //-64
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65456; //-80
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65440; //-96
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65425;
                        }
                    }
                    else if (range == 3)
                    {
                        // This row has no -N notes. 65517, 65497, 65478, 65459, 65440, 65421 and
                        // 65402 are -19, -39, -58, -77, -96, -115 and -134. The steps are 19,
                        // apart from 20 from notch 1 to 2.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65517;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65497;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65478;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65459;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65440;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65421;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65402;
                        }
                    }
                }
                else if (channel == 1)
                {
                    if (range == 0)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65523;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65510;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65507;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65497;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65488;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65479;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65469;
                        }
                    }
                    else if (range == 1)
                    {
                        // Channel 1 ranges 1 to 3 repeat channel 0's rows at 30 and above; range 3
                        // notch 7 is again 65402, i.e. -134.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65523;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65510;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65497;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65485;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65472;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65459;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65447;
                        }
                    }
                    else if (range == 2)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65520;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65504;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65488;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65472;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65456;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65440;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65425;
                        }
                    }
                    else if (range == 3)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65517;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65497;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65478;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65459;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65440;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65421;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65402;
                        }
                    }
                }
                else if (channel == 2)
                {
                    // Channel 2 range 0 opens at -9 (65527), the same first notch as below 30. It
                    // then runs -19, -28, -38, -47, -56, -66 (65470).
                    if (range == 0)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65527;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65517;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65508;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65498;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65489;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65480;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65470;
                        }
                    }
                    else if (range == 1)
                    {
                        // Channel 2 range 1 runs -13, -25, -38, -50, -63, -75, -87 (65449), in
                        // steps of 12 and 13.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65523;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65511;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65498;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65486;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65473;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65461;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65449;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 2 range 2 follows channel 0 for notches 1 to 3 (-16, -32, -48).
                        // It then sits one shallower at each later notch: -63, -79, -95, -110.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65520;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65504;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65488;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65473;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65457;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65441;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65426;
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 2 range 3 steps by 19 to -114 at notch 6 and then by 18 to -132
                        // (65404).
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65517;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65498;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65479;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65460;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65441;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65422;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65404;
                        }
                    }
                }
                else if (channel == 3)
                {
                    if (range == 0)
                    {
                        // Channel 3 range 0 is the same row as channel 2 range 0, ending at -66
                        // (65470).
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65527;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65517;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65508;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65498;
                            ;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65489;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65480;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65470;
                        }
                    }
                    else if (range == 1)
                    {
                        // Channel 3 range 1 is the only range 1 row at 30 and above that opens at
                        // -12 (65524) rather than -13. It then runs -25, -37, -50, -62, -74, -86
                        // (65450).
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65524;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65511;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65499;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65486;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65474;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65462;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65450;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 3 range 2 runs -16, -31, -47, -63, -78, -93, -109 (65427), in
                        // steps of 15 or 16.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65520;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65505;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65489;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65473;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65458;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65443;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65427;
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 3 range 3 follows channel 2's range 3 to notch 4 (-76) and then
                        // goes -94, -113, -131 (65405).
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65517;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65498;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65479;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65460;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65442;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65423;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65405;
                        }
                    }
                }
                else if (channel == 4)
                {
                    // Channel 4 range 0 opens at -10 like channel 0 but reaches -68 (65468), one
                    // deeper than channel 0's -67.
                    if (range == 0)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65526;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65516;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65507;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65497;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65487;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65478;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65468;
                        }
                    }
                    else if (range == 1)
                    {
                        // Channel 4 range 1 steps by exactly 13: -13, -26, -39, -52, -65, -78, -91
                        // (65445).
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65523;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65510;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65497;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65484;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65471;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65458;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65445;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 4 range 2 runs -17, -33, -50, -66, -82, -98, -115 (65421). It
                        // opens one deeper than channel 0's -16.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65519;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65503;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65486;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65470;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65454;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65438;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65421;
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 4 range 3 steps by exactly 20 through notch 6 (-120, 65416)
                        // before the -139 at notch 7.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65516;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65496;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65476;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65456;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65436;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65416;
                        }
                        else if (Pre == 7)
                        {
                            // 65397 is -139, beyond the -128 floor of the table set below 30.
                            preCursor = 65397;
                        }
                    }
                }
                else if (channel == 5)
                {
                    // Channel 5 ranges 0 and 1 repeat channel 4's rows at 30 and above, so notch 7
                    // there is -68 and -91.
                    if (range == 0)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65526;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65516;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65507;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65497;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65487;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65478;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65468;
                        }
                    }
                    else if (range == 1)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65523;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65510;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65497;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65484;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65471;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65458;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65445;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 5 range 2 runs -16, -33, -49, -65, -81, -97, -113 (65423), in
                        // steps of 16 or 17.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65520;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65503;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65487;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65471;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65455;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65439;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65423;
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 5 range 3 matches channel 4 through notch 4 (-80) and then goes
                        // -99, -119, -138 (65398).
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65516;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65496;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65476;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65456;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65437;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65417;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65398;
                        }
                    }
                }
                else if (channel == 6)
                {
                    // Channel 6 ranges 0 and 1 also repeat channel 4's rows.
                    if (range == 0)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65526;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65516;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65507;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65497;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65487;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65478;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65468;
                        }
                    }
                    else if (range == 1)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65523;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65510;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65497;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65484;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65471;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65458;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65445;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 6 range 2 matches channel 4 except at notch 5: 65453, i.e. -83,
                        // against 65454, i.e. -82.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65519;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65503;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65486;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65470;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65453;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65437;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65421;
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 6 range 3 goes -20, -40, -61, -81, -101, -120 and ends at 65396,
                        // i.e. -140. That is the deepest entry in either ALB1 pre-cursor table
                        // set.
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65516;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65496;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65475;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65455;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65435;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65416;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65396;
                        }
                    }
                }
                else if (channel == 7)
                {
                    // Channel 7 ranges 0 to 2 repeat channel 0's rows at 30 and above.
                    if (range == 0)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65526;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65517;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65507;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65497;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65488;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65479;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65469;
                        }
                    }
                    else if (range == 1)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65523;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65510;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65497;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65485;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65472;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65459;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65447;
                        }
                    }
                    else if (range == 2)
                    {
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65520;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65504;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65488;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65472;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65456;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65440;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65425;
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 7 range 3 follows channel 0 to notch 3 (-58), then goes -78,
                        // -97, -116, -135 (65401).
                        if (Pre == 0)
                        {
                            preCursor = 0;
                        }
                        else if (Pre == 1)
                        {
                            preCursor = 65517;
                        }
                        else if (Pre == 2)
                        {
                            preCursor = 65497;
                        }
                        else if (Pre == 3)
                        {
                            preCursor = 65478;
                        }
                        else if (Pre == 4)
                        {
                            preCursor = 65458;
                        }
                        else if (Pre == 5)
                        {
                            preCursor = 65439;
                        }
                        else if (Pre == 6)
                        {
                            preCursor = 65420;
                        }
                        else if (Pre == 7)
                        {
                            preCursor = 65401;
                        }
                    }
                }
            }
            }
            finally
            {
                // Passed on exactly as looked up. The table already holds the two's complement
                // form, so no sign conversion happens here.
                MainElements.GetInstance().BaseBoard.setPreEmphasis(channel, preCursor, false);
            }
        }
        /// <summary>
        /// Post-cursor counterpart of SetPreCursorALB1. It uses the same Post 0 to 7, range 0 to 3
        /// and channel 0 to 7 indexing and the same split at a line rate of 30.
        /// </summary>
        public void SetPostCursorALB1(int Post, int range, int channel, double linerate)
        {
            // Stays 0 for notch 0 and for any index outside the tables.
            int postCuror = 0;
            // Same try/finally shape as SetPreCursorALB1: each return below 30 and the
            // fall-through at 30 and above both end in the finally. setPostEmphasis is therefore
            // called once per call with whatever postCuror then holds, 0 if nothing matched.
            try
            {
            if (MainElements.GetInstance().BaseBoard.configUser.LineRate < 30)
            {
                // Worked case below 30: notch 4 with amplitude index 2 on channel 0 matches 65417.
                // Since 65536 - 65417 = 119, -119 is written. At 30 or above the same inputs match
                // 65409, i.e. -127.
                if (channel == 0)
                {
                    // Post-cursor steps are about twice the pre-cursor ones. Channel 0 range 0
                    // notch 1 is 65518, i.e. -18, where the pre-cursor table has -9.
                    if (range == 0)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65518;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65499;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65481;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65464;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65446;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65430;
                            return;
                        }
                        else if (Post == 7)
                        {
                            // Range 0 steps shrink slightly toward the top: -18, -37, -55, -72,
                            // -90, -106, -122.
                            postCuror = 65414;
                            return;
                        }
                    }
                    else if (range == 1)
                    {
                        // Channel 0 range 1 runs -24, -48, -71, -94, -117, -138, -159 (65377), the
                        // step shrinking from 24 to 21.
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65512;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65488;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65465;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65442;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65419;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65398;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65377; ;
                            return;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 0 range 2 runs -30, -61, -90, -119, -148, -175, -202 (65334), in
                        // steps of 27 to 31.
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65506;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65475;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65446;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65417;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65388;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65361;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65334; ;
                            return;
                        }
                    }
                    else if (range == 3)
                    {
                        // After the first -37, channel 0 range 3 steps by 36 to -145 at notch 4,
                        // then by 34, 34 and 32.
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65499;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65463;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65427;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65391;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65357;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65323;
                            return;
                        }
                        else if (Post == 7)
                        {
                            // 65291 is -245, the deepest entry in the channel 0 rows of this table
                            // set.
                            postCuror = 65291; ;
                            return;
                        }
                    }
                }
                else if (channel == 1)
                {
                    // Channel 1's post-cursor rows below 30 repeat channel 0's in every range,
                    // down to 65291 at range 3 notch 7.
                    if (range == 0)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65518;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65499;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65481;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65464;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65446;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65430;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65414;
                            return;
                        }
                    }
                    else if (range == 1)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65512;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65488;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65465;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65442;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65419;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65398;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65377; ;
                            return;
                        }
                    }
                    else if (range == 2)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65506;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65475;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65446;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65417;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65388;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65361;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65334; ;
                            return;
                        }
                    }
                    else if (range == 3)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65499;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65463;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65427;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65391;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65357;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65323;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65291; ;
                            return;
                        }
                    }
                }
                else if (channel == 2)
                {
                    // Channel 2 range 0 runs -18, -35, -52, -69, -85, -101, -117 (65419), in steps
                    // of 16 to 18.
                    if (range == 0)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65518;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65501;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65484;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65467;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65451;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65435;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65419;
                            return;
                        }
                    }
                    else if (range == 1)
                    {
                        // Channel 2 range 1 steps by 23 to -92, then runs -113, -135, -155
                        // (65381).
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65513;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65490;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65467;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65444;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65423;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65401;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65381; ;
                            return;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 2 range 2 runs -29, -58, -87, -115, -143, -169, -195 (65341).
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65507;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65478;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65449;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65421;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65393;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65367;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65341; ;
                            return;
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 2 range 3 opens at -36 (65500), steps by 35 to -106, and ends at
                        // -237 (65299).
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65500;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65465;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65430;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65396;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65362;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65330;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65299; ;
                            return;
                        }
                    }
                }
                else if (channel == 3)
                {
                    // Channel 3 range 0 runs -18, -36, -54, -71, -88, -104, -120 (65416), the
                    // steps shrinking from 18 to 16.
                    if (range == 0)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65518;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65500;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65482;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65465;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65448;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65432;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65416;
                            return;
                        }
                    }
                    else if (range == 1)
                    {
                        // Channel 3 range 1 matches channel 0 range 1 except notch 5, 65420 (-116)
                        // against 65419 (-117).
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65512;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65488;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65465;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65442;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65420;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65398;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65377; ;
                            return;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 3 range 2 runs -30, -60, -90, -119, -147, -174, -201 (65335).
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65506;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65476;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65446;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65417;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65389;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65362;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65335; ;
                            return;
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 3 range 3 runs -36, -72, -108, -143, -176, -209, -241 (65295).
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65500;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65464;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65428;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65393;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65360;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65327;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65295; ;
                            return;
                        }
                    }
                }
                else if (channel == 4)
                {
                    // Channel 4 ranges 0 and 3 repeat channel 0's rows; only ranges 1 and 2
                    // differ.
                    if (range == 0)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65518;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65499;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65481;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65464;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65446;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65430;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65414;
                            return;
                        }
                    }
                    else if (range == 1)
                    {
                        // Channel 4 range 1 runs -24, -49, -73, -96, -119, -141, -163 (65373).
                        // This is the deepest range 1 end below 30.
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65512;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65487;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65463;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65440;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65417;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65395;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65373;
                            return;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 4 range 2 runs -30, -61, -91, -120, -148, -176, -203 (65333).
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65506;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65475;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65445;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65416;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65388;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65360;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65333; ;
                            return;
                        }
                    }
                    else if (range == 3)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65499;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65463;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65427;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65391;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65357;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65323;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65291; ;
                            return;
                        }
                    }
                }
                else if (channel == 5)
                {
                    // Channel 5 range 0 opens at -17 (65519), the only range 0 row below 30 that
                    // does not open at -18. It ends at -115 (65421).
                    if (range == 0)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65519;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65502;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65485;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65468;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65452;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65436;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65421;
                            return;
                        }
                    }
                    else if (range == 1)
                    {
                        // Channel 5 range 1 repeats channel 2 range 1, ending at -155 (65381).
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65513;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65490;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65467;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65444;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65423;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65401;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65381;
                            return;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 5 range 2 runs -29, -58, -86, -114, -141, -168, -193 (65343).
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65507;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65478;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65450;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65422;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65395;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65368;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65343; ;
                            return;
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 5 range 3 runs -35, -69, -103, -137, -169, -201, -231 (65305),
                        // in steps of 30 to 35.
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65501;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65467;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65433;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65399;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65367;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65335;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65305; ;
                            return;
                        }
                    }
                }
                else if (channel == 6)
                {
                    // Channel 6 range 0 repeats channel 0 range 0.
                    if (range == 0)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65518;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65499;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65481;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65464;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65446;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65430;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65414;
                            return;
                        }
                    }
                    else if (range == 1)
                    {
                        // Channel 6 range 1 runs -24, -48, -72, -95, -118, -140, -161 (65375).
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65512;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65488;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65464;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65441;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65418;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65396;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65375; ;
                            return;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 6 range 2 opens at -31 (65505) and reaches -205 (65331), the
                        // deepest range 2 end below 30.
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65505;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65475;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65445;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65415;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65386;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65358;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65331; ;
                            return;
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 6 range 3 ends at 65289, i.e. -247, two deeper than channel 0's
                        // -245. That is the deepest entry in the below-30 post-cursor set.
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65499;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65462;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65426;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65390;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65355 ;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65322;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65289; ;
                            return;
                        }
                    }
                }
                else if (channel == 7)
                {
                    // Channel 7 range 0 runs -18, -36, -54, -71, -88, -105, -120 (65416). It
                    // matches channel 3 except at notch 6, -105 against -104.
                    if (range == 0)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65518;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65500;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65482;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65465;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65448;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65431;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65416;
                            return;
                        }
                    }
                    else if (range == 1)
                    {
                        // Channel 7 range 1 runs -23, -46, -68, -91, -112, -133, -153 (65383).
                        // This is the shallowest range 1 end below 30.
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65513;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65490;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65468;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65445;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65424;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65403;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65383; ;
                            return;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 7 range 2 runs -29, -57, -85, -113, -140, -166, -191 (65345).
                        // This is the shallowest range 2 end below 30.
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65507;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65479;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65451;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65423;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65396;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65370;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65345; ;
                            return;
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 7 range 3 runs -35, -69, -103, -136, -168, -199 and ends at -229
                        // (65307). This is the shallowest range 3 end below 30.
                        if (Post == 0)
                        {
                            postCuror = 0;
                            return;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65501;
                            return;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65467;
                            return;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65433;
                            return;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65400;
                            return;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65368;
                            return;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65337;
                            return;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65307; ;
                            return;
                        }
                    }
                }
            }
            else
            {
                // At 30 and above the post-cursor magnitudes exceed 255. Channel 0 range 3 notch 7
                // is 65279, i.e. -257, so these values need more than a signed byte.
                if (channel == 0)
                {
                    // Entries here assign without returning, and the finally makes the write. In
                    // channel 0 range 0 the unannotated 65442 and 65424 are -94 and -112.
                    if (range == 0)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65517; //-19
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65497;//-39
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65479;//-57
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65460; //-76
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65442;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65424;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65407; //-129
                        }
                    }
                    else if (range == 1)
                    {
                        // Unannotated entries in this row: 65459 is -77, 65411 is -125 and 65365
                        // is -171.
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65510;//-26
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65485; //-51
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65459;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65435; //-101
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65411;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65387;//-149
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65365;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 0 range 2 steps by 32 to -96, then by 31, 30, 29 and 28. The
                        // unannotated 65379 and 65350 are -157 and -186.
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65504; //-32
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65472; //-64
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65440; //-96
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65409; //-127
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65379;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65350;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65322; //-214
                        }
                    }
                    else if (range == 3)
                    {
                        // Unannotated entries: 65459, 65421, 65384, 65348 and 65313 are -77, -115,
                        // -152, -188 and -223. The step falls from 38 to 34 per notch.
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65497; //-39
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65459;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65421;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65384;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65348;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65313;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65279; //-257
                        }
                    }
                }
                else if (channel == 1)
                {
                    // Channel 1's rows at 30 and above are the same as channel 0's in every range.
                    if (range == 0)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65517;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65497;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65479;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65460;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65442;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65424;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65407;
                        }
                    }
                    else if (range == 1)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65510;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65485; //-51
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65459;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65435; //-101
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65411;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65387;//-149
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65365;
                        }
                    }
                    else if (range == 2)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65504; //-32
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65472; //-64
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65440; //-96
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65409; //-127
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65379;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65350;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65322; //-214
                        }
                    }
                    else if (range == 3)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65497; //-39
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65459;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65421;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65384;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65348;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65313;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65279; //-257
                        }
                    }
                }
                else if (channel == 2)
                {
                    // Channel 2 range 0 runs -19, -38, -56, -75, -92, -110, -126 (65410).
                    if (range == 0)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65517;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65498;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65480;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65461;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65444;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65426;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65410;
                        }
                    }
                    else if (range == 1)
                    {
                        // Channel 2 range 1 opens at 65511, i.e. -25. Its unannotated notches 3, 5
                        // and 7 are -75, -123 and -168.
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65511;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65486; //-50
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65461;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65436; //-100
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65413;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65390;//-146
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65368;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 2 range 2's unannotated notches 5 and 6, 65381 and 65352, are
                        // -155 and -184.
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65504; //-32
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65473; //-63
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65441; //-95
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65411; //-125
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65381;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65352;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65324; //-212
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 2 range 3 runs -38, -76, -114, -151, -187, -221 and then -255
                        // (65281).
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65498; //-38
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65460;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65422;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65385;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65349;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65315;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65281; //-255
                        }
                    }
                }
                else if (channel == 3)
                {
                    // Channel 3 range 0 opens at 65517, i.e. -19. Its notches 5 and 6, 65444 and
                    // 65427, are -92 and -109.
                    if (range == 0)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65517;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65498; //-38
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65480; //-56
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65462; //-74
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65444;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65427;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65411; //-125
                        }
                    }
                    else if (range == 1)
                    {
                        // Channel 3 range 1's unannotated notches 5 and 6, 65415 and 65392, are
                        // -121 and -144.
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65511; //-25
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65486; //-50
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65462; //-74
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65438; //-98
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65415;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65392;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65371; //-165
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 3 range 2 opens at 65505, i.e. -31, then follows its notes down
                        // to -209.
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65505;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65473; //-63
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65443;//-93
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65412;//-124
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65383;//-153
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65355;//-181
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65327;//-209
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 3 range 3's unannotated notches 5 and 6, 65351 and 65317, are
                        // -185 and -219.
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65498;//-38
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65460;//-76
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65423;//-113
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65387;//-149
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65351;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65317;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65284; //-252
                        }
                    }
                }
                else if (channel == 4)
                {
                    // Channel 4 range 0 opens at -20, one deeper than channels 0 to 3, and ends at
                    // -130.
                    if (range == 0)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65516; //-20
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65497; //-39
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65478; //-58
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65459;//-77
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65441;//-95
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65423;//-113
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65406;//-130
                        }
                    }
                    else if (range == 1)
                    {
                        // Channel 4 range 1 steps by exactly 26 to -104 and then by 24, 24 and 23.
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65510;//-26
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65484; //-52
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65458;//-78
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65432;//-104
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65408;//-128
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65384; //-152
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65361;//-175
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 4 range 2's unannotated notches 5 and 6, 65375 and 65345, are
                        // -161 and -191.
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65503; //-33
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65470; //-66
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65438; //-98
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65406; //-130
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65375;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65345;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65316;//-220
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 4 range 3 steps by 40 to -120, then by 38. Its notches 5 and 6,
                        // 65340 and 65303, are -196 and -233.
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65496;//-40
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65456; //-80
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65416; //-120
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65378;//-158
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65340;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65303;
                        }
                        else if (Post == 7)
                        {
                            // 65268 is -268. Channel 4 reaches deeper than channel 0 at the same
                            // notch and range.
                            postCuror = 65268; //-268
                        }
                    }
                }
                else if (channel == 5)
                {
                    // Channel 5 ranges 0 and 1 repeat channel 4's rows at 30 and above, without -N
                    // notes.
                    if (range == 0)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65516;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65497;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65478;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65459;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65441;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65423;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65406;
                        }
                    }
                    else if (range == 1)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65510;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65484;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65458;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65432;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65408;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65384;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65361;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 5 range 2 runs -33, -65, -97, -129, -160, -189, -218 (65318).
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65503;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65471;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65439;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65407;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65376;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65347;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65318;
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 5 range 3 runs -40, -80, -119, -157, -195, -231, -266 (65270).
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65496;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65456;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65417;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65379;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65341;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65305;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65270;
                        }
                    }
                }
                else if (channel == 6)
                {
                    // Channel 6 ranges 0 and 1 also repeat channel 4's rows.
                    if (range == 0)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65516;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65497;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65478;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65459;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65441;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65423;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65406;
                        }
                    }
                    else if (range == 1)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65510;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65484;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65458;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65432;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65408;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65384;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65361;
                        }
                    }
                    else if (range == 2)
                    {
                        // Channel 6 range 2 runs -33, -66, -99, -131, -162, -193, -222 (65314).
                        // This is the deepest range 2 end at 30 and above.
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65503;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65470;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65437;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65405;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65374;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65343;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65314;
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 6 range 3 runs -40, -81, -120, -159, -197, -234 and ends at
                        // 65267, i.e. -269. That is one deeper than channel 4's -268 and the
                        // deepest entry in either ALB1 post-cursor set.
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65496;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65455;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65416;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65377;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65339;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65302;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65267;
                        }
                    }
                }
                else if (channel == 7)
                {
                    // Channel 7 ranges 0 to 2 repeat channel 0's rows at 30 and above.
                    if (range == 0)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65517;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65497;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65479;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65460;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65442;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65424;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65407;
                        }
                    }
                    else if (range == 1)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65510;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65485;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65459;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65435;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65411;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65387;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65365;
                        }
                    }
                    else if (range == 2)
                    {
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65504;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65472;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65440;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65409;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65379;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65350;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65322;
                        }
                    }
                    else if (range == 3)
                    {
                        // Channel 7 range 3 runs -39, -78, -116, -153, -190, -225, -259 (65277).
                        if (Post == 0)
                        {
                            postCuror = 0;
                        }
                        else if (Post == 1)
                        {
                            postCuror = 65497;
                        }
                        else if (Post == 2)
                        {
                            postCuror = 65458;
                        }
                        else if (Post == 3)
                        {
                            postCuror = 65420;
                        }
                        else if (Post == 4)
                        {
                            postCuror = 65383;
                        }
                        else if (Post == 5)
                        {
                            postCuror = 65346;
                        }
                        else if (Post == 6)
                        {
                            postCuror = 65311;
                        }
                        else if (Post == 7)
                        {
                            postCuror = 65277;
                        }
                    }
                }
            }
            }
            finally
            {
                // Passed on exactly as looked up. The table already holds the two's complement
                // form.
                MainElements.GetInstance().BaseBoard.setPostEmphasis(channel, postCuror, false);
            }
        }

        /// <summary>
        /// Main-tap table for the boards that do not use the ALB1 tables. There is one table for
        /// every line rate, with entries for channels 0 to 7 and amplitude indexes 0 to 3, and
        /// anything else writes 0. Values run lower than the ALB1 tables: channel 0 index 0 is 300
        /// here, against 320 or 336 there.
        /// </summary>
        public void SetMainCursorALB2(int range, int channel, double linerate)
        {
            // Stays 0 for an unmatched channel or index, and that 0 is written.
            int MainValue = 0;
            // Channels 1 to 7 all use 293 for index 0; only channel 0 differs, at 300.
            if (channel == 0)
            {
                // Channel 0 runs 300, 387, 475, 575. It has the highest index 0 value in this
                // table but the lowest index 3 value.
                if (range == 0)
                {
                    MainValue = 300;
                }
                else if (range == 1)
                {
                    MainValue = 387;
                }
                else if (range == 2)
                {
                    MainValue = 475;
                }
                else if (range == 3)
                {
                    MainValue = 575;
                }
            }
            else if (channel == 1)
            {
                // Channels 1 and 2 share the row 293, 387, 475, 581.
                if (range == 0)
                {
                    MainValue = 293;
                }
                else if (range == 1)
                {
                    MainValue = 387;
                }
                else if (range == 2)
                {
                    MainValue = 475;
                }
                else if (range == 3)
                {
                    MainValue = 581;
                }
            }
            else if (channel == 2)
            {
                if (range == 0)
                {
                    MainValue = 293;
                }
                else if (range == 1)
                {
                    MainValue = 387;
                }
                else if (range == 2)
                {
                    MainValue = 475;
                }
                else if (range == 3)
                {
                    MainValue = 581;
                }
            }
            else if (channel == 3)
            {
                // Channels 3 and 5 share 293, 393, 487, 593; 593 is the largest main tap in this
                // table.
                if (range == 0)
                {
                    MainValue = 293;
                }
                else if (range == 1)
                {
                    MainValue = 393;
                }
                else if (range == 2)
                {
                    MainValue = 487;
                }
                else if (range == 3)
                {
                    MainValue = 593;
                }
            }
            else if (channel == 4)
            {
                // Channel 4 matches channels 3 and 5 except at index 3, 587 against 593.
                if (range == 0)
                {
                    MainValue = 293;
                }
                else if (range == 1)
                {
                    MainValue = 393;
                }
                else if (range == 2)
                {
                    MainValue = 487;
                }
                else if (range == 3)
                {
                    MainValue = 587;
                }
            }
            else if (channel == 5)
            {
                if (range == 0)
                {
                    MainValue = 293;
                }
                else if (range == 1)
                {
                    MainValue = 393;
                }
                else if (range == 2)
                {
                    MainValue = 487;
                }
                else if (range == 3)
                {
                    MainValue = 593;
                }
            }
            else if (channel == 6)
            {
                // Channel 6 mixes the patterns: 387 at index 1 as on channel 1, 487 at index 2 as
                // on channel 3, and 581 at index 3.
                if (range == 0)
                {
                    MainValue = 293;
                }
                else if (range == 1)
                {
                    MainValue = 387;
                }
                else if (range == 2)
                {
                    MainValue = 487;
                }
                else if (range == 3)
                {
                    MainValue = 581;
                }
            }
            else if (channel == 7)
            {
                // Channel 7 has the only 493 at index 2 in this table and ends at 587, like
                // channel 4.
                if (range == 0)
                {
                    MainValue = 293;
                }
                else if (range == 1)
                {
                    MainValue = 393;
                }
                else if (range == 2)
                {
                    MainValue = 493;
                }
                else if (range == 3)
                {
                    MainValue = 587;
                }
            }

            // Worked case: amplitude index 1 on channel 7 writes 393. An ALB1 board below 30 would
            // write 400 for the same choice.
            MainElements.GetInstance().BaseBoard.setMainTap(channel, MainValue, false);
        }
        /// <summary>
        /// Pre-cursor table for the boards that do not use the ALB1 tables, with no line-rate
        /// split. Steps between notches are uneven: channel 0 range 0 goes -6, -18, -25, -37, -43,
        /// -50, -62.
        /// </summary>
        public void SetPreCursorALB2(int Pre, int range, int channel, double linerate)
        {
            // Stays 0 for notch 0 and for any unmatched index, and that 0 is written.
            int preCursor = 0;
            // Unlike SetPreCursorALB1 there is no try/finally, no early return and no line-rate
            // test. After the nested comparisons control reaches the single setPreEmphasis call at
            // the end.
            if (channel == 0)
            {
                if (range == 0)
                {
                    // Worked case: notch 3, range 0, channel 0 matches 65511. Since 65536 - 65511
                    // = 25, -25 is written, against -28 from the ALB1 table below 30.
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65530;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65518;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65499;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65486;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65474;
                    }
                }
                else if (range == 1)
                {
                    // Range 1 runs -12, -25, -31, -43, -56, -68, -75 (65461). Each magnitude here
                    // equals a multiple of 6.25 with the fraction dropped, for example 31 from
                    // 31.25 and 56 from 56.25.
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65524;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65480;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65461;
                    }
                }
                else if (range == 2)
                {
                    // Range 2 shares range 1's first two notches, then runs -43, -56, -68, -81,
                    // -93 (65443).
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65524;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65480;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65455;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65443;
                    }
                }
                else if (range == 3)
                {
                    // Range 3 runs -18, -31, -50, -68, -81, -100, -112 (65424).
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65518;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65486;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65455;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65436;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65424;
                    }
                }
            }
            else if (channel == 1)
            {
                // From channel 1 on, range 0 notch 4 is -31 (65505), where channel 0 has -37
                // (65499).
                if (range == 0)
                {
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65530;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65518;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65486;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65480;
                    }
                }
                else if (range == 1)
                {
                    // Channel 1 range 1 is channel 0's row, and channels 2 and 6 keep it too.
                    // Channels 3, 4, 5 and 7 change only notch 7, to -81 (65455).
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65524;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65480;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65461;
                    }
                }
                else if (range == 2)
                {
                    // Channels 1 and 2 keep channel 0's range 2 row, ending at -93. Channels 3 to
                    // 6 end it at -100 (65436) instead.
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65524;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65480;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65455;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65443;
                    }
                }
                else if (range == 3)
                {
                    // Range 3 keeps channel 0's row on channels 1, 2, 4 and 6. Channels 3 and 5
                    // change notch 5 to -87 (65449), and channel 7 changes notch 7 to -118.
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65518;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65486;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65455;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65436;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65424;
                    }
                }
            }
            else if (channel == 2)
            {
                // Channel 2 range 0 is channel 1's row: -6, -18, -25, -31, -43, -50, -56 (65480).
                if (range == 0)
                {
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65530;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65518;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65486;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65480;
                    }
                }
                else if (range == 1)
                {
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65524;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65480;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65461;
                    }
                }
                else if (range == 2)
                {
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65524;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65480;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65455;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65443;
                    }
                }
                else if (range == 3)
                {
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65518;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65486;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65455;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65436;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65424;
                    }
                }
            }
            else if (channel == 3)
            {
                // Range 0 on channels 3 to 7 is again channel 1's row.
                if (range == 0)
                {
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65530;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65518;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65486;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65480;
                    }
                }
                else if (range == 1)
                {
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65524;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65480;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65455;
                    }
                }
                else if (range == 2)
                {
                    // Channel 3 range 2 ends at 65436, i.e. -100, where channels 0 to 2 end at
                    // -93.
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65524;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65480;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65455;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65436;
                    }
                }
                else if (range == 3)
                {
                    // Channel 3 range 3 has -87 (65449) at notch 5 where channel 0 has -81.
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65518;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65486;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65449;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65436;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65424;
                    }
                }
            }
            else if (channel == 4)
            {
                // Channel 4 matches channel 3 in ranges 0 to 2. Its range 3 returns to channel 0's
                // -81 at notch 5.
                if (range == 0)
                {
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65530;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65518;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65486;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65480;
                    }
                }
                else if (range == 1)
                {
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65524;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65480;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65455;
                    }
                }
                else if (range == 2)
                {
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65524;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65480;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65455;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65436;
                    }
                }
                else if (range == 3)
                {
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65518;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65486;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65455;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65436;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65424;
                    }
                }
            }
            else if (channel == 5)
            {
                // Channel 5 repeats channel 3 in all four ranges.
                if (range == 0)
                {
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65530;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65518;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65486;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65480;
                    }
                }
                else if (range == 1)
                {
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65524;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65480;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65455;
                    }
                }
                else if (range == 2)
                {
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65524;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65480;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65455;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65436;
                    }
                }
                else if (range == 3)
                {
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65518;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65486;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65449;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65436;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65424;
                    }
                }
            }
            else if (channel == 6)
            {
                // Channel 6 uses channel 1's rows for ranges 0, 1 and 3. For range 2 it uses the
                // row ending at -100 that channels 3 to 5 use.
                if (range == 0)
                {
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65530;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65518;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65486;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65480;
                    }
                }
                else if (range == 1)
                {
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65524;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65480;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65461;
                    }
                }
                else if (range == 2)
                {
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65524;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65480;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65455;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65436;
                    }
                }
                else if (range == 3)
                {
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65518;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65486;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65455;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65436;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65424;
                    }
                }
            }
            else if (channel == 7)
            {
                // Channel 7 range 0 is channel 1's row.
                if (range == 0)
                {
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65530;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65518;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65486;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65480;
                    }
                }
                else if (range == 1)
                {
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65524;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65511;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65480;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65455;
                    }
                }
                else if (range == 2)
                {
                    // Channel 7 range 2 differs from every other channel at notches 2 and 6: -31
                    // (65505) and -87 (65449).
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65524;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65493;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65480;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65449;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65436;
                    }
                }
                else if (range == 3)
                {
                    // Channel 7 range 3 ends at 65418, i.e. -118, the deepest entry in this table.
                    if (Pre == 0)
                    {
                        preCursor = 0;
                    }
                    else if (Pre == 1)
                    {
                        preCursor = 65518;
                    }
                    else if (Pre == 2)
                    {
                        preCursor = 65505;
                    }
                    else if (Pre == 3)
                    {
                        preCursor = 65486;
                    }
                    else if (Pre == 4)
                    {
                        preCursor = 65468;
                    }
                    else if (Pre == 5)
                    {
                        preCursor = 65455;
                    }
                    else if (Pre == 6)
                    {
                        preCursor = 65436;
                    }
                    else if (Pre == 7)
                    {
                        preCursor = 65418;
                    }
                }
            }
            // Reached on every path, so an unmatched notch, range or channel writes 0 as the
            // pre-emphasis.
            MainElements.GetInstance().BaseBoard.setPreEmphasis(channel, preCursor, false);
        }
        /// <summary>
        /// Post-cursor table for the boards that do not use the ALB1 tables, one table for all line
        /// rates. Channel 0 range 0 notch 1 is 65518, i.e. -18.
        /// </summary>
        public void SetPostCursorALB2(int Post, int range, int channel, double linerate)
        {
            // Stays 0 for notch 0 and for any unmatched index, and that 0 is written.
            int postCuror = 0;

            // Built like SetPreCursorALB2: nested comparisons, no early return and one
            // setPostEmphasis call at the end.
            if (channel == 0)
            {
                if (range == 0)
                {
                    // Worked case: notch 2, range 0, channel 0 matches 65499, i.e. -37. On
                    // channels 1 to 7 the same notch is 65505, i.e. -31.
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65518;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65499;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65486;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65455;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65436;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65424;
                    }
                }
                else if (range == 1)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65511;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65493;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65449;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65430;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65515;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65512;
                    }
                }
                else if (range == 2)
                {
                    // Range 2 runs -25, -56, -81, -106, -131, -156, -181 (65355). It steps by 25
                    // per notch except for the 31 from notch 1 to 2.
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65511;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65480;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65455;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65430;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65405;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65380;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65355;
                    }
                }
                else if (range == 3)
                {
                    // Channel 0 range 3 runs from -31 (65505) at notch 1 to -218 (65318) at notch
                    // 7.
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65505;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65436;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65405;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65374;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65343;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65318;
                    }
                }
            }
            else if (channel == 1)
            {
                // Channel 1 range 0 is channel 0's row except at notch 2, 65505 (-31) against
                // 65499 (-37). Channels 2 to 7 use this row as well.
                if (range == 0)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65518;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65505;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65486;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65455;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65436;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65424;
                    }
                }
                else if (range == 1)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65511;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65493;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65449;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65430;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65515;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65512;
                    }
                }
                else if (range == 2)
                {
                    // Channel 1 range 2 moves channel 0's notch 5 from -131 to -137 (65399) and
                    // notch 6 from -156 to -162 (65374).
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65511;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65480;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65455;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65430;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65399;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65374;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65355;
                    }
                }
                else if (range == 3)
                {
                    // Channel 1 range 3 ends at 65311, i.e. -225, seven deeper than channel 0's
                    // -218.
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65505;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65436;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65405;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65374;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65343;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65311;
                    }
                }
            }
            else if (channel == 2)
            {
                // Channel 2 repeats channel 1's rows in every range.
                if (range == 0)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65518;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65505;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65486;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65455;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65436;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65424;
                    }
                }
                else if (range == 1)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65511;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65493;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65449;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65430;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65515;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65512;
                    }
                }
                else if (range == 2)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65511;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65480;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65455;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65430;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65399;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65374;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65355;
                    }
                }
                else if (range == 3)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65505;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65436;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65405;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65374;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65343;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65311;
                    }
                }
            }
            else if (channel == 3)
            {
                if (range == 0)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65518;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65505;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65486;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65455;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65436;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65424;
                    }
                }
                else if (range == 1)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65511;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65493;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65449;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65424;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65515;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65512;
                    }
                }
                else if (range == 2)
                {
                    // Channel 3 range 2 has -112 (65424) at notch 4, against -106 on channels 0 to
                    // 2, and then follows channel 1.
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65511;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65480;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65455;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65424;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65399;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65374;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65355;
                    }
                }
                else if (range == 3)
                {
                    // Channels 3 and 5 share a range 3 row with -168 (65368) and -200 (65336) at
                    // notches 5 and 6, against -162 and -193 elsewhere.
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65505;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65436;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65405;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65368;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65336;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65311;
                    }
                }
            }
            else if (channel == 4)
            {
                if (range == 0)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65518;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65505;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65486;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65455;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65436;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65424;
                    }
                }
                else if (range == 1)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65511;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65493;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65449;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65424;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65515;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65512;
                    }
                }
                else if (range == 2)
                {
                    // Channel 4 range 2 follows channel 3's but ends at 65349, i.e. -187. Channels
                    // 5, 6 and 7 share this row.
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65511;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65480;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65455;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65424;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65399;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65374;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65349;
                    }
                }
                else if (range == 3)
                {
                    // Channel 4 range 3 is channel 1's row, ending at -225.
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65505;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65436;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65405;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65374;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65343;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65311;
                    }
                }
            }
            else if (channel == 5)
            {
                // Channel 5 uses the common range 0 row, channel 4's range 2 row and channel 3's
                // range 3 row.
                if (range == 0)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65518;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65505;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65486;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65455;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65436;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65424;
                    }
                }
                else if (range == 1)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65511;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65493;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65449;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65424;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65515;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65512;
                    }
                }
                else if (range == 2)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65511;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65480;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65455;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65424;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65399;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65374;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65349;
                    }
                }
                else if (range == 3)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65505;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65436;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65405;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65368;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65336;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65311;
                    }
                }
            }
            else if (channel == 6)
            {
                // Channel 6 uses the common range 0 row, channel 4's range 2 row and channel 1's
                // range 3 row.
                if (range == 0)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65518;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65505;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65486;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65455;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65436;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65424;
                    }
                }
                else if (range == 1)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65511;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65493;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65449;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65430;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65515;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65512;
                    }
                }
                else if (range == 2)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65511;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65480;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65455;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65424;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65399;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65374;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65349;
                    }
                }
                else if (range == 3)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65505;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65436;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65405;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65374;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65343;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65311;
                    }
                }
            }
            else if (channel == 7)
            {
                // Channel 7 uses the same rows as channel 6 for ranges 0, 2 and 3.
                if (range == 0)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65518;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65505;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65486;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65455;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65436;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65424;
                    }
                }
                else if (range == 1)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65511;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65493;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65449;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65424;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65515;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65512;
                    }
                }
                else if (range == 2)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65511;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65480;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65455;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65424;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65399;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65374;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65349;
                    }
                }
                else if (range == 3)
                {
                    if (Post == 0)
                    {
                        postCuror = 0;
                    }
                    else if (Post == 1)
                    {
                        postCuror = 65505;
                    }
                    else if (Post == 2)
                    {
                        postCuror = 65468;
                    }
                    else if (Post == 3)
                    {
                        postCuror = 65436;
                    }
                    else if (Post == 4)
                    {
                        postCuror = 65405;
                    }
                    else if (Post == 5)
                    {
                        postCuror = 65374;
                    }
                    else if (Post == 6)
                    {
                        postCuror = 65343;
                    }
                    else if (Post == 7)
                    {
                        postCuror = 65311;
                    }
                }
            }
            // Reached on every path, so an unmatched notch, range or channel writes 0 as the
            // post-emphasis.
            MainElements.GetInstance().BaseBoard.setPostEmphasis(channel, postCuror, false);
        }
        /// <summary>
        /// The combobox index is the notch and the amplitude combobox index is the range. ALBtype 1
        /// or 4 picks the ALB1 tables, and every other type the ALB2 tables.
        /// </summary>
        private void PreCursor_Combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected. That matches no table entry.
            int preCursor = PreCursor_Combobox.SelectedIndex;
            // Unlike the slider handlers, this one has no isALB2 test, so a selection writes
            // through the tables on every board type and raises no OnPreCursorChanged.
            // Channel.IndexChannel is read directly, so Channel must already be assigned when a
            // selection is made.
            if ((MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype == 1) ||(MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype == 4))
            {
                // Writes the same board pre-emphasis as the pre-cursor slider. Whichever control
                // was used last sets the value, and neither control is updated to show the other's
                // choice.
                SetPreCursorALB1(preCursor, OutputAmplitude_Combobox.SelectedIndex, Channel.IndexChannel,
                    MainElements.GetInstance().BaseBoard.configUser.LineRate);
            }
            else
            {
                // Worked case: index 4 with amplitude index 0 on channel 1 writes 65505, i.e. -31.
                // On channel 0 it writes 65499, i.e. -37.
                SetPreCursorALB2(preCursor, OutputAmplitude_Combobox.SelectedIndex, Channel.IndexChannel,
                    MainElements.GetInstance().BaseBoard.configUser.LineRate);
            }

        }
        /// <summary>
        /// Same mapping as the pre-cursor combobox: this index is the notch and the amplitude index
        /// is the range.
        /// </summary>
        private void PostCursor_Combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and values outside 0 to 7 match no
            // table entry.
            int postCuror = PostCursor_Combobox.SelectedIndex;
            // Same shape as the pre-cursor combobox handler: no isALB2 test, no event, and Channel
            // must be set.
            if ((MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype == 1) ||(MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype == 4))
            {
                // Worked case on an ALB1 board at a line rate of 30 or more: index 7 with
                // amplitude index 3 on channel 4 writes 65268.
                SetPostCursorALB1(postCuror, OutputAmplitude_Combobox.SelectedIndex, Channel.IndexChannel,
                    MainElements.GetInstance().BaseBoard.configUser.LineRate);
            }
            else
            {
                // Shares the board post-emphasis with the post-cursor slider, so the last control
                // used decides the value sent.
                SetPostCursorALB2(postCuror, OutputAmplitude_Combobox.SelectedIndex, Channel.IndexChannel,
                    MainElements.GetInstance().BaseBoard.configUser.LineRate);
            }
        }
        #endregion
    }
}
