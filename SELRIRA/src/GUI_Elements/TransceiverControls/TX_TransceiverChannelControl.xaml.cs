/*
 * Drives one transmit channel's settings panel. Bindable properties mirror the checkboxes and the
 * amplitude selection, and checkbox clicks, monitor presses and equalization slider releases or
 * key presses are raised again as events that carry the assigned TxChannel. The constructor makes
 * the control its own DataContext and uses the board's isALB2 flag to show either the
 * equalization, data path and output-disable controls or the signal integrity group. Amplitude,
 * pre-cursor and post-cursor selections go through lookup methods that map channel index,
 * amplitude step and cursor step to a constant, then write it with setMainTap, setPreEmphasis or
 * setPostEmphasis on the board from MainElements.GetInstance(). ALBtype picks the ALB1 or ALB2
 * tables, and the ALB1 tables also split on the configured line rate. Because the cursor taps use
 * Amplitude as their row, a cursor tap reflects the amplitude that was current when its own combo
 * box last changed.
 */
namespace SELRIRA.GUI_Elements.TransceiverControls
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using SELRIRA.GUI_Elements.BoardView;

    /// <summary>
    /// Interaction logic for TX_TransceiverChannelControl.xaml
    /// </summary>
    public partial class TX_TransceiverChannelControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when the equalization value changes
        /// </summary>
        public delegate void OnEqualizationValueChangedEvent(TxChannel channel, int value);
        /// <summary>
        /// Raised when the monitor button is pressed
        /// </summary>
        public delegate void OnMonitorButtonPressedEventHandler(object sender);
        /// <summary>
        /// Raised when an output checkbox is clicked
        /// </summary>
        public delegate void OutputCheckboxClickedEvent(TxChannel channel, bool isDisabled);

        // Make control for channel an independent control to assign properties for.
        private BaseChannel associatedChannel_;
        /// <summary>
        /// Transceiver Channel Associated
        /// </summary>
        public TxChannel Channel { get { return associatedChannel_ as TxChannel; } set { associatedChannel_ = value; } }

        //Bindings
        /// <summary>
        /// Property Changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// On Property Changed
        /// </summary>
        /// <param name="propName"></param>
        protected void OnPropertyChanged(string propName)
        {
            // With no subscribers the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// The string must match the property name exactly, or the XAML binding won't refresh when
        /// the value is set from code.
        /// </summary>
        string AMPLITUDE = "Amplitude";
        /// <summary>
        /// Backing field for Amplitude. It starts at 0, so until the amplitude combo box writes a
        /// value, every lookup uses row 0 of its channel's table. For example, the pre-cursor
        /// handler on an ALB1 board below rate 30, channel 0, Pre 2, sends -65536 | 65518 = -18,
        /// which is the range 0 entry.
        /// </summary>
        int amplitude_;
        /// <summary>
        /// Amplitudes for Transmitter
        /// </summary>
        public int Amplitude
        {
            // All three combo box handlers read this getter and pass the result as the range
            // argument. This one number therefore picks the table row for the main tap and for
            // both emphasis taps.
            get { return amplitude_; }
            // No bounds check is made. A value outside 0..3 is stored as it is and later matches
            // no row in any lookup, so the main tap is written as 0 and an emphasis tap as -65536.
            set
            {
                // The field is assigned before the notification, so a PropertyChanged listener
                // that reads Amplitude during the callback sees the new value rather than the old
                // one.
                amplitude_ = value;
                // Raised on every set, even when the value is unchanged. The bound combo box then
                // re-reads SelectedIndex.
                OnPropertyChanged(AMPLITUDE);
            }
        }
        

        /// <summary>
        /// Must match the property name used in the XAML binding.
        /// </summary>
        string ISOUTPUTDISABLED = "IsOutputDisabled";
        /// <summary>
        /// Backing field for IsOutputDisabled. It starts false, so the bound checkbox shows
        /// unchecked until a click or a caller sets the property.
        /// </summary>
        bool isOutputDisabled_;
        /// <summary>
        /// Toggle for Output Disable on Transmitter
        /// </summary>
        public bool IsOutputDisabled
        {
            // Read by chb_OutputDisable_Click to build the event argument. By then the binding has
            // already stored the clicked state.
            get { return isOutputDisabled_; }
            // Written from two places: the TwoWay binding when the user clicks, and any caller
            // restoring state. The setter only stores and notifies; nothing here talks to the
            // board.
            set
            {
                isOutputDisabled_ = value;
                OnPropertyChanged(ISOUTPUTDISABLED);
            }
        }

        /// <summary>
        /// Key passed to OnPropertyChanged by the IsPolarityFlipped setter. If it drifts from the
        /// property name, code-side sets stop refreshing the checkbox, while clicks still reach the
        /// field through the TwoWay binding.
        /// </summary>
        string ISPOLARITYFLIPPED = "IsPolarityFlipped";
        /// <summary>
        /// Starts false. The only place a change in this flag becomes an OnPolarityFlipped event is
        /// the Click handler, so a value assigned from code is never forwarded to listeners.
        /// </summary>
        bool isPolarityFlipped_;
        /// <summary>
        /// Toggle for Polarity Flip on Transmitter
        /// </summary>
        public bool IsPolarityFlipped
        {
            get { return isPolarityFlipped_; }
            // No equality check guards the notification here. Assigning the value the field
            // already holds still raises PropertyChanged and makes the checkbox re-read it.
            set
            {
                isPolarityFlipped_ = value;
                OnPropertyChanged(ISPOLARITYFLIPPED);
            }
        }

        string ISSQUELCHDISABLED = "IsSquelchDisabled";
        /// <summary>
        /// Starts false. Squelch disable and force squelch live in separate fields, and nothing in
        /// this class clears one when the other is set, so both can be true together.
        /// </summary>
        bool isSquelchDisabled_;
        /// <summary>
        /// Toggle for Squelch Disable on Transmitter
        /// </summary>
        public bool IsSquelchDisabled
        {
            // Read when the squelch-disable checkbox is clicked, after the binding has stored the
            // new state, so the event reports the state the user just chose.
            get { return isSquelchDisabled_; }
            set
            {
                isSquelchDisabled_ = value;
                OnPropertyChanged(ISSQUELCHDISABLED);
            }
        }

        string ISFORCESQUELCH = "IsForceSquelch";
        /// <summary>
        /// Starts false. In this class its only consumer is chb_ForceSquelch_Click, which forwards
        /// it to OnForceSquelch together with Channel.
        /// </summary>
        bool isForceSquelch_;
        /// <summary>
        /// Toggle for Force Squelch on Transmitter
        /// </summary>
        public bool IsForceSquelch
        {
            get { return isForceSquelch_; }
            set
            {
                isForceSquelch_ = value;
                OnPropertyChanged(ISFORCESQUELCH);
            }
        }

        string ISDATAPATHDEINIT = "IsDataPathDeinit";
        /// <summary>
        /// Starts false. The bound checkbox or a caller changes it, and only a user click turns the
        /// change into an OnDataPathDeInit event.
        /// </summary>
        bool isDataPathDeinit_;

        /// <summary>
        /// Toggle for Data Path On Transmitter
        /// </summary>
        public bool IsDataPathDeinit
        {
            get { return isDataPathDeinit_; }
            // Assigning from code redraws the checkbox through PropertyChanged but sends no
            // OnDataPathDeInit. A restore that must also reach the board has to raise that path
            // separately.
            set
            {
                isDataPathDeinit_ = value;
                OnPropertyChanged(ISDATAPATHDEINIT);
            }
        }

   

        string EQUALIZATION = "Equalization";
        int equalization_;
        /// <summary>
        /// Handlers receive the monitor button itself as sender, not this control and not Channel.
        /// A subscriber that needs the channel must keep its own link to it.
        /// </summary>
        public event OnMonitorButtonPressedEventHandler OnMonitorButtonPressed;

        /// <summary>
        /// Equalization on transmitter
        /// </summary>
        public int Equalization
        {
            // There is no separate stored value. The property reads and writes the slider's Value
            // directly, so it reflects whatever the slider shows.
            get { return Equalization_slider.Value; }
            // Assigning moves the slider, but this setter raises no event itself.
            // OnEqualizationChanged is raised only from the two slider callbacks wired in the
            // constructor, so setting Equalization from code does not by itself notify listeners
            // of this control.
            set
            {
                int newValue = value;
                // The value goes to the slider with no range check by this control, so any limit
                // comes from the slider.
                Equalization_slider.Value = newValue;
            }
        }

        /// <summary>
        /// Event for On Output Disabled
        /// </summary>
        public event OutputCheckboxClickedEvent OnOutputDisabled;
        /// <summary>
        /// Event for On Polarity Flipped
        /// </summary>
        public event OutputCheckboxClickedEvent OnPolarityFlipped;
        /// <summary>
        /// Event for Squelch Disabled
        /// </summary>
        public event OutputCheckboxClickedEvent OnSquelchDisabled;
        /// <summary>
        /// Event for Force Squelch
        /// </summary>
        public event OutputCheckboxClickedEvent OnForceSquelch;
        /// <summary>
        /// Event for Data Path De-Init
        /// </summary>
        public event OutputCheckboxClickedEvent OnDataPathDeInit;
        /// <summary>
        /// Event for Equalization changed
        /// </summary>
        public event OnEqualizationValueChangedEvent OnEqualizationChanged;

        /// <summary>
        /// Transmitter control constructor
        /// </summary>
        public TX_TransceiverChannelControl()
        {
            // Creates the named elements declared in XAML, such as Equalization_slider and the
            // group boxes. Every later line in the constructor uses them, so no statement touching
            // them may move above this call.
            InitializeComponent();
            // Bindings in the XAML use this control as their source, so IsOutputDisabled,
            // Amplitude and the other properties resolve against it. They only resolve after this
            // line, because InitializeComponent runs first.
            DataContext = this;

            // Only these two slider events are forwarded. The control raises OnEqualizationChanged
            // on mouse release over the slider and on the slider's text key-down event, not for
            // each position during a drag.
            Equalization_slider.OnTextKeyDownEvent += Equalization_slider_OnTextKeyDownEvent;
            // Both slider callbacks receive the slider's Value as their own third argument and
            // forward that number. They do not read the Equalization property again.
            Equalization_slider.OnSliderPreviewMouseUp += Equalization_slider_OnSliderPreviewMouseUp;
            // Board type is read once here, so it must be known before this control is built. A
            // later change to isALB2 does not rerun this layout switch.
            if (MainElements.GetInstance().BaseBoard.isALB2)
            {
                // The Signal Integrity group shares a Grid cell with the StackPanel holding
                // equalization and data path, so they draw over each other. Exactly one of the two
                // is made visible. Hidden, unlike Collapsed, keeps each group's layout space.
                gb_Datapath.Visibility = Visibility.Hidden;
                gb_equalization.Visibility = Visibility.Hidden;
                // With isALB2 true the output-disable checkbox cannot be clicked, so
                // OnOutputDisabled is not raised from this panel on those boards.
                chb_OutputDisable.Visibility = Visibility.Hidden;
                // On ALB2-flagged boards the output-disable checkbox is hidden, and amplitude,
                // pre-cursor and post-cursor are shown instead.
                gb_Signalintegrity.Visibility = Visibility.Visible;

            }
            else
            {
                // Branch for isALB2 false, the mirror of the branch above. Each of the four
                // controls is set explicitly, so the result does not depend on how the XAML
                // declares their visibility.
                gb_Datapath.Visibility = Visibility.Visible;
                gb_equalization.Visibility = Visibility.Visible;
                chb_OutputDisable.Visibility = Visibility.Visible;
                // Hiding this group puts the amplitude and cursor combo boxes out of the user's
                // reach. The amplitude handler also returns without writing when isALB2 is false,
                // so this panel writes no main tap on such boards.
                gb_Signalintegrity.Visibility = Visibility.Hidden;

            } 
        }

        /// <summary>
        /// The event arguments are not inspected. Each call forwards Value with the current
        /// Channel, even when Value equals the last number sent, so subscribers may see repeats.
        /// </summary>
        private void Equalization_slider_OnSliderPreviewMouseUp(object sender, MouseButtonEventArgs e, int Value)
        {
            // Channel may be null if no TxChannel was assigned. It is passed through unchecked.
            OnEqualizationChanged?.Invoke(Channel, Value);
        }

        /// <summary>
        /// Key-down path: it forwards whatever Value the slider supplies. Repeated key presses
        /// raise OnEqualizationChanged once per callback, even when the number has not changed.
        /// </summary>
        private void Equalization_slider_OnTextKeyDownEvent(object sender, KeyEventArgs e, int Value)
        {
            OnEqualizationChanged?.Invoke(Channel, Value);
        }

        /// <summary>
        /// Wired from the XAML button. It performs no board write and leaves any monitor action to
        /// the subscribers of OnMonitorButtonPressed.
        /// </summary>
        private void btn_monitor_Click(object sender, RoutedEventArgs e)
        {
            OnMonitorButtonPressed?.Invoke(sender);
        }

        /// <summary>
        /// Handled as Click rather than Checked or Unchecked. WPF raises Click only for user
        /// interaction, so a programmatic change to IsOutputDisabled does not reach
        /// OnOutputDisabled.
        /// </summary>
        private void chb_OutputDisable_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is bound TwoWay, and WPF toggles the checkbox before raising Click. The
            // property already holds the new state here, so listeners get the state just chosen.
            OnOutputDisabled?.Invoke(Channel, IsOutputDisabled);
        }

        /// <summary>
        /// All five checkbox handlers pass the same Channel. A subscriber attached to several of
        /// these events can tell them apart only by which event invoked it.
        /// </summary>
        private void chb_PolarityFlip_Click(object sender, RoutedEventArgs e)
        {
            // Same order as output disable: IsPolarityFlipped already carries the toggled value
            // when Click is raised.
            OnPolarityFlipped?.Invoke(Channel, IsPolarityFlipped);
        }

        /// <summary>
        /// Only this handler's own flag is forwarded. IsForceSquelch is left as it is, so both
        /// squelch events can report true for the same channel.
        /// </summary>
        private void chb_SquelchDisable_Click(object sender, RoutedEventArgs e)
        {
            // IsSquelchDisabled is updated by the TwoWay binding before this Click handler runs.
            OnSquelchDisabled?.Invoke(Channel, IsSquelchDisabled);
        }

        /// <summary>
        /// Raises OnForceSquelch with the bound value. No other flag is read or changed, and
        /// nothing is written to the board from this control.
        /// </summary>
        private void chb_ForceSquelch_Click(object sender, RoutedEventArgs e)
        {
            // IsForceSquelch already holds the new checked state when this runs.
            OnForceSquelch?.Invoke(Channel, IsForceSquelch);
        }

        /// <summary>
        /// Same pattern as the other checkboxes: the binding stores the state, Click forwards it,
        /// and the board is updated only if a subscriber does so.
        /// </summary>
        private void chb_dataPathDeInit_Click(object sender, RoutedEventArgs e)
        {
            // IsDataPathDeinit already holds the new checked state when this runs. Listeners
            // receive Channel, which is null if no TxChannel is assigned.
            OnDataPathDeInit?.Invoke(Channel, IsDataPathDeinit);
        }

        /// <summary>
        /// Maps an amplitude step (range 0..3) and channel index 0..7 to a calibrated main-tap
        /// value and writes it to the board. Each channel has its own constants. Example: channel
        /// 2, range 1 gives 405 below line rate 30 and 440 at 30 or above.
        /// </summary>
        public void SetMainCursorALB1(int range, int channel, double linerate)
        {
            // Stays 0 when channel is outside 0..7 or range outside 0..3, and 0 is then written as
            // the main tap.
            int data = 0;
            // A line rate below 30 uses the first table, and 30 or above, including exactly 30,
            // uses the second. The rate is read from configUser on the board at call time.
            if (MainElements.GetInstance().BaseBoard.configUser.LineRate < 30)
            {
                // Channels 0 and 1 hold identical entries in this table. Each is still its own
                // block, so editing one does not change the other.
                if (channel == 0)
                {
                    // Channel 0 below rate 30: ranges 0 to 3 give 320, 416, 528 and 640. For
                    // example, Amplitude 2 at rate 25 writes 528, while the same input at rate 30
                    // takes the second table and writes 560.
                    if (range == 0)
                        data = 320;
                    else if (range == 1)
                        data = 416;
                    else if (range == 2)
                        data = 528;
                    else if (range == 3)
                        data = 640;
                }
                else if (channel == 1)
                {
                    // Channel 1 below 30: 320, 416, 528, 640. Amplitude 3 writes 640, the same as
                    // on channel 0, and Amplitude 4 matches no test and writes 0.
                    if (range == 0)
                        data = 320;
                    else if (range == 1)
                        data = 416;
                    else if (range == 2)
                        data = 528;
                    else if (range == 3)
                        data = 640;
                }
                else if (channel == 2)
                {
                    // Channel 2 below 30: 305, 405, 510, 620. Range 0 is 15 below channel 0's 320,
                    // and range 3 is 20 below channel 0's 640.
                    if (range == 0)
                        data = 305;
                    else if (range == 1)
                        data = 405;
                    else if (range == 2)
                        data = 510;
                    else if (range == 3)
                        data = 620;
                }
                else if (channel == 3)
                {
                    // Channel 3 below 30: 314, 415, 525, 630. Amplitude 1 writes 415, one less
                    // than channel 0's 416.
                    if (range == 0)
                        data = 314;
                    else if (range == 1)
                        data = 415;
                    else if (range == 2)
                        data = 525;
                    else if (range == 3)
                        data = 630;
                }
                else if (channel == 4)
                {
                    // Channel 4 below 30: 320, 425, 530, 640. Ranges 0 and 3 equal channel 0,
                    // while ranges 1 and 2 differ (425 against 416, 530 against 528).
                    if (range == 0)
                        data = 320;
                    else if (range == 1)
                        data = 425;
                    else if (range == 2)
                        data = 530;
                    else if (range == 3)
                        data = 640;
                }
                else if (channel == 5)
                {
                    // Channel 5 below 30: 300, 405, 505, 605. Its range 0 value, 300, is the
                    // lowest range 0 entry in this table.
                    if (range == 0)
                        data = 300;
                    else if (range == 1)
                        data = 405;
                    else if (range == 2)
                        data = 505;
                    else if (range == 3)
                        data = 605;
                }
                else if (channel == 6)
                {
                    // Channel 6 below 30: 320, 420, 535, 645. Range 3 here, 645, is the largest
                    // value in the below-30 main-tap table.
                    if (range == 0)
                        data = 320;
                    else if (range == 1)
                        data = 420;
                    else if (range == 2)
                        data = 535;
                    else if (range == 3)
                        data = 645;
                }
                else if (channel == 7)
                {
                    // Channel 7 below 30: 315, 400, 500, 600. Range 3 writes 600, the smallest
                    // range 3 value below 30, and a channel index of 8 skips every block and
                    // writes 0.
                    if (range == 0)
                        data = 315;
                    else if (range == 1)
                        data = 400;
                    else if (range == 2)
                        data = 500;
                    else if (range == 3)
                        data = 600;
                }
            }
            else
            {
                // Channels 0 and 1 share identical values in this table too, but are edited
                // separately.
                if (channel == 0)
                {
                    // Channel 0 at 30 or above: 336, 448, 560, 672, evenly spaced by 112.
                    // Amplitude 0 writes 336, which is 16 more than the 320 used below 30 for the
                    // same channel.
                    if (range == 0)
                        data = 336;
                    else if (range == 1)
                        data = 448;
                    else if (range == 2)
                        data = 560;
                    else if (range == 3)
                        data = 672;
                }
                else if (channel == 1)
                {
                    // Channel 1 at 30 or above: 336, 448, 560, 672, the same row as channel 0. For
                    // example, Amplitude 1 at rate 32 writes 448.
                    if (range == 0)
                        data = 336;
                    else if (range == 1)
                        data = 448;
                    else if (range == 2)
                        data = 560;
                    else if (range == 3)
                        data = 672;
                }
                else if (channel == 2)
                {
                    // Channel 2 at 30 or above: 330, 440, 553, 666. Amplitude 1 gives 440, and
                    // Amplitude 3 gives 666, six below channel 0.
                    if (range == 0)
                        data = 330;
                    else if (range == 1)
                        data = 440;
                    else if (range == 2)
                        data = 553;
                    else if (range == 3)
                        data = 666;
                }
                else if (channel == 3)
                {
                    // Channel 3 at 30 or above: 320, 432, 546, 660. Its range 0 equals channel 0's
                    // range 0 below 30, but its other ranges differ from every below-30 entry.
                    if (range == 0)
                        data = 320;
                    else if (range == 1)
                        data = 432;
                    else if (range == 2)
                        data = 546;
                    else if (range == 3)
                        data = 660;
                }
                else if (channel == 4)
                {
                    // Channel 4 at 30 or above: 340, 458, 576, 700. Ranges 0 and 1 match channels
                    // 5 and 6, while ranges 2 and 3 differ among those three channels.
                    if (range == 0)
                        data = 340;
                    else if (range == 1)
                        data = 458;
                    else if (range == 2)
                        data = 576;
                    else if (range == 3)
                        data = 700;
                }
                else if (channel == 5)
                {
                    // Channel 5 at 30 or above: 340, 458, 570, 696. Amplitude 2 writes 570, six
                    // below channel 4's 576.
                    if (range == 0)
                        data = 340;
                    else if (range == 1)
                        data = 458;
                    else if (range == 2)
                        data = 570;
                    else if (range == 3)
                        data = 696;
                }
                else if (channel == 6)
                {
                    // Channel 6 at 30 or above: 340, 458, 580, 704. Range 3 here, 704, is the
                    // largest main-tap value in either ALB1 table.
                    if (range == 0)
                        data = 340;
                    else if (range == 1)
                        data = 458;
                    else if (range == 2)
                        data = 580;
                    else if (range == 3)
                        data = 704;
                }
                else if (channel == 7)
                {
                    // Channel 7 at 30 or above: 336, 448, 560, 677. Only range 3 differs from
                    // channel 0 (677 against 672).
                    if (range == 0)
                        data = 336;
                    else if (range == 1)
                        data = 448;
                    else if (range == 2)
                        data = 560;
                    else if (range == 3)
                        data = 677;
                }
            }
            // Called even when no table entry matched, so an out-of-range input still writes 0 to
            // the main tap.
            MainElements.GetInstance().BaseBoard.setMainTap(channel, data, false);
        }

        /// <summary>
        /// Maps a pre-cursor step 0..7, an amplitude range 0..3 and a channel index 0..7 to a
        /// per-channel calibrated pre-emphasis tap and writes it. Example: line rate below 30,
        /// channel 0, range 0, Pre 3 gives -65536 | 65508 = -28.
        /// </summary>
        public void SetPreCursorALB1(int Pre, int range, int channel, double linerate)
        {
            // -65536 is 0xFFFF0000. OR-ing in a table entry from 0..65535 fills the low 16 bits
            // and keeps the high 16 set, so the tap sent is a negative 32-bit value. Example:
            // -65536 | 65527 = 0xFFFFFFF7 = -9, and -65536 | 65472 = -64. If channel is outside
            // 0..7, range outside 0..3 or Pre outside 0..7, no branch matches and -65536 itself
            // goes to setPreEmphasis.
            int preemphasis = -65536;
            // Same line-rate split as the main cursor: below 30 uses the first table set, 30 and
            // above the second.
            if (MainElements.GetInstance().BaseBoard.configUser.LineRate < 30)
            {
                // Channel 0 below 30. Each range row covers Pre 0 to 7, and the magnitude rises
                // with both Pre and range. For example, Pre 7 sends -64, -86, -105 and -127 for
                // ranges 0 to 3.
                if (channel == 0)
                {
                    // Range 0 row: magnitudes 9, 18, 28, 37, 46, 55, 64 for Pre 1 to 7, in steps
                    // of 9 or 10. For example, Pre 4 sends -65536 | 65499 = -37.
                    if (range == 0)
                    {
                        // Pre 0 assigns zero rather than OR-ing. OR with 0 would keep 0xFFFF0000
                        // and send -65536 instead of a zero tap. The same rule holds for every Pre
                        // 0 and Post 0 branch below.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65527;
                        else if (Pre == 2)
                            preemphasis |= 65518;
                        else if (Pre == 3)
                            preemphasis |= 65508;
                        else if (Pre == 4)
                            preemphasis |= 65499;
                        else if (Pre == 5)
                            preemphasis |= 65490;
                        else if (Pre == 6)
                            preemphasis |= 65481;
                        else if (Pre == 7)
                            preemphasis |= 65472;
                    }
                    else if (range == 1)
                    {
                        // Range 1 row: magnitudes 12, 24, 36, 48, 59, 71, 86. Pre 4 sends -65536 |
                        // 65488 = -48. The last step, to Pre 7, is 15, while the earlier steps are
                        // 11 or 12.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65524;
                        else if (Pre == 2)
                            preemphasis |= 65512;
                        else if (Pre == 3)
                            preemphasis |= 65500;
                        else if (Pre == 4)
                            preemphasis |= 65488;
                        else if (Pre == 5)
                            preemphasis |= 65477;
                        else if (Pre == 6)
                            preemphasis |= 65465;
                        else if (Pre == 7)
                            preemphasis |= 65450;
                    }
                    else if (range == 2)
                    {
                        // Range 2 row: steps of about 15, with magnitudes 15, 30, 45, 61, 75, 90,
                        // 105. For example, Pre 3 sends -65536 | 65491 = -45.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65521;
                        else if (Pre == 2)
                            preemphasis |= 65506;
                        else if (Pre == 3)
                            preemphasis |= 65491;
                        else if (Pre == 4)
                            preemphasis |= 65475;
                        else if (Pre == 5)
                            preemphasis |= 65461;
                        else if (Pre == 6)
                            preemphasis |= 65446;
                        else if (Pre == 7)
                            preemphasis |= 65431;
                    }
                    else if (range == 3)
                    {
                        // Range 3 row: steps of about 18, from -18 at Pre 1 to -65536 | 65409 =
                        // -127 at Pre 7.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65518;
                        else if (Pre == 2)
                            preemphasis |= 65499;
                        else if (Pre == 3)
                            preemphasis |= 65481;
                        else if (Pre == 4)
                            preemphasis |= 65463;
                        else if (Pre == 5)
                            preemphasis |= 65445;
                        else if (Pre == 6)
                            preemphasis |= 65427;
                        else if (Pre == 7)
                            preemphasis |= 65409;
                    }
                }
                else if (channel == 1)
                {
                    // Channel 1 below 30 repeats channel 0's four rows entry for entry. Range 0,
                    // Pre 5 sends -65536 | 65490 = -46, as on channel 0.
                    if (range == 0)
                    {
                        // Pre 0 sends 0 here as in every row. A Pre of 8 or -1 fails all eight
                        // tests and leaves -65536.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65527;
                        else if (Pre == 2)
                            preemphasis |= 65518;
                        else if (Pre == 3)
                            preemphasis |= 65508;
                        else if (Pre == 4)
                            preemphasis |= 65499;
                        else if (Pre == 5)
                            preemphasis |= 65490;
                        else if (Pre == 6)
                            preemphasis |= 65481;
                        else if (Pre == 7)
                            preemphasis |= 65472;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 1: Pre 6 sends -65536 | 65465 = -71 and Pre 7 sends
                        // -86, the same as channel 0.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65524;
                        else if (Pre == 2)
                            preemphasis |= 65512;
                        else if (Pre == 3)
                            preemphasis |= 65500;
                        else if (Pre == 4)
                            preemphasis |= 65488;
                        else if (Pre == 5)
                            preemphasis |= 65477;
                        else if (Pre == 6)
                            preemphasis |= 65465;
                        else if (Pre == 7)
                            preemphasis |= 65450;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 1: Pre 2 sends -65536 | 65506 = -30, and Pre 7 sends
                        // -105.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65521;
                        else if (Pre == 2)
                            preemphasis |= 65506;
                        else if (Pre == 3)
                            preemphasis |= 65491;
                        else if (Pre == 4)
                            preemphasis |= 65475;
                        else if (Pre == 5)
                            preemphasis |= 65461;
                        else if (Pre == 6)
                            preemphasis |= 65446;
                        else if (Pre == 7)
                            preemphasis |= 65431;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 1: Pre 2 sends -65536 | 65499 = -37, double the -18
                        // of Pre 1 plus one.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65518;
                        else if (Pre == 2)
                            preemphasis |= 65499;
                        else if (Pre == 3)
                            preemphasis |= 65481;
                        else if (Pre == 4)
                            preemphasis |= 65463;
                        else if (Pre == 5)
                            preemphasis |= 65445;
                        else if (Pre == 6)
                            preemphasis |= 65427;
                        else if (Pre == 7)
                            preemphasis |= 65409;
                    }
                }
                else if (channel == 2)
                {
                    // Channel 2 below 30 matches channel 0 at Pre 1 and 2 in range 0, then runs
                    // slightly smaller. Pre 3 gives -26 against channel 0's -28, and Pre 7 gives
                    // -61 against -64.
                    if (range == 0)
                    {
                        // Full trace for channel 2, Amplitude 0, Pre 5 at rate 20: the rate test
                        // passes, channel 2 and range 0 match, and 65492 is ORed into 0xFFFF0000,
                        // which sends -44.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65527;
                        else if (Pre == 2)
                            preemphasis |= 65518;
                        else if (Pre == 3)
                            preemphasis |= 65510;
                        else if (Pre == 4)
                            preemphasis |= 65499;
                        else if (Pre == 5)
                            preemphasis |= 65492;
                        else if (Pre == 6)
                            preemphasis |= 65484;
                        else if (Pre == 7)
                            preemphasis |= 65475;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 2: magnitudes 12, 23, 35, 46, 58, 69, 81. For
                        // example, Pre 2 sends -65536 | 65513 = -23.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65524;
                        else if (Pre == 2)
                            preemphasis |= 65513;
                        else if (Pre == 3)
                            preemphasis |= 65501;
                        else if (Pre == 4)
                            preemphasis |= 65490;
                        else if (Pre == 5)
                            preemphasis |= 65478;
                        else if (Pre == 6)
                            preemphasis |= 65467;
                        else if (Pre == 7)
                            preemphasis |= 65455;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 2: Pre 4 sends -65536 | 65478 = -58, and Pre 7 sends
                        // -101.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65521;
                        else if (Pre == 2)
                            preemphasis |= 65507;
                        else if (Pre == 3)
                            preemphasis |= 65492;
                        else if (Pre == 4)
                            preemphasis |= 65478;
                        else if (Pre == 5)
                            preemphasis |= 65463;
                        else if (Pre == 6)
                            preemphasis |= 65449;
                        else if (Pre == 7)
                            preemphasis |= 65435;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 2: magnitudes 18, 36, 53, 71, 89, 106, 123. Pre 7
                        // sends -65536 | 65413 = -123.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65518;
                        else if (Pre == 2)
                            preemphasis |= 65500;
                        else if (Pre == 3)
                            preemphasis |= 65483;
                        else if (Pre == 4)
                            preemphasis |= 65465;
                        else if (Pre == 5)
                            preemphasis |= 65447;
                        else if (Pre == 6)
                            preemphasis |= 65430;
                        else if (Pre == 7)
                            preemphasis |= 65413;
                    }
                }
                else if (channel == 3)
                {
                    // Channel 3 below 30, range 0: steps of 9 up to -36 at Pre 4, then -45 and
                    // -54, ending at -65536 | 65474 = -62 for Pre 7.
                    if (range == 0)
                    {
                        // Pre 0 here writes 0 and also replaces the starting -65536 with a plain
                        // zero tap.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65527;
                        else if (Pre == 2)
                            preemphasis |= 65518;
                        else if (Pre == 3)
                            preemphasis |= 65509;
                        else if (Pre == 4)
                            preemphasis |= 65500;
                        else if (Pre == 5)
                            preemphasis |= 65491;
                        else if (Pre == 6)
                            preemphasis |= 65482;
                        else if (Pre == 7)
                            preemphasis |= 65474;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 3 matches channel 0 through Pre 6 (-71) and differs
                        // only at Pre 7: -82 here against -86.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65524;
                        else if (Pre == 2)
                            preemphasis |= 65512;
                        else if (Pre == 3)
                            preemphasis |= 65500;
                        else if (Pre == 4)
                            preemphasis |= 65488;
                        else if (Pre == 5)
                            preemphasis |= 65477;
                        else if (Pre == 6)
                            preemphasis |= 65465;
                        else if (Pre == 7)
                            preemphasis |= 65454;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 3: magnitudes 15, 30, 45, 60, 75, 90, 104. Pre 4
                        // sends -65536 | 65476 = -60.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65521;
                        else if (Pre == 2)
                            preemphasis |= 65506;
                        else if (Pre == 3)
                            preemphasis |= 65491;
                        else if (Pre == 4)
                            preemphasis |= 65476;
                        else if (Pre == 5)
                            preemphasis |= 65461;
                        else if (Pre == 6)
                            preemphasis |= 65446;
                        else if (Pre == 7)
                            preemphasis |= 65432;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 3: steps of 18. Pre 5 sends -65536 | 65446 = -90,
                        // and Pre 7 sends -125.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65518;
                        else if (Pre == 2)
                            preemphasis |= 65500;
                        else if (Pre == 3)
                            preemphasis |= 65482;
                        else if (Pre == 4)
                            preemphasis |= 65464;
                        else if (Pre == 5)
                            preemphasis |= 65446;
                        else if (Pre == 6)
                            preemphasis |= 65428;
                        else if (Pre == 7)
                            preemphasis |= 65411;
                    }
                }
                else if (channel == 4)
                {
                    // Channel 4 below 30: ranges 0 and 3 repeat channel 0's rows. Ranges 1 and 2
                    // differ from Pre 3 on; for example, range 1, Pre 3 gives -37 here against
                    // -36.
                    if (range == 0)
                    {
                        // For channel 4, range 0, Pre 6 sends -65536 | 65481 = -55, the same as
                        // channel 0.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65527;
                        else if (Pre == 2)
                            preemphasis |= 65518;
                        else if (Pre == 3)
                            preemphasis |= 65508;
                        else if (Pre == 4)
                            preemphasis |= 65499;
                        else if (Pre == 5)
                            preemphasis |= 65490;
                        else if (Pre == 6)
                            preemphasis |= 65481;
                        else if (Pre == 7)
                            preemphasis |= 65472;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 4: magnitudes 12, 24, 37, 49, 61, 73, 84. Pre 7
                        // sends -65536 | 65452 = -84.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65524;
                        else if (Pre == 2)
                            preemphasis |= 65512;
                        else if (Pre == 3)
                            preemphasis |= 65499;
                        else if (Pre == 4)
                            preemphasis |= 65487;
                        else if (Pre == 5)
                            preemphasis |= 65475;
                        else if (Pre == 6)
                            preemphasis |= 65463;
                        else if (Pre == 7)
                            preemphasis |= 65452;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 4: magnitudes 15, 30, 46, 61, 76, 91, 105. Pre 5
                        // sends -65536 | 65460 = -76.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65521;
                        else if (Pre == 2)
                            preemphasis |= 65506;
                        else if (Pre == 3)
                            preemphasis |= 65490;
                        else if (Pre == 4)
                            preemphasis |= 65475;
                        else if (Pre == 5)
                            preemphasis |= 65460;
                        else if (Pre == 6)
                            preemphasis |= 65445;
                        else if (Pre == 7)
                            preemphasis |= 65431;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 4 equals channel 0's range 3. Pre 4 sends -65536 |
                        // 65463 = -73.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65518;
                        else if (Pre == 2)
                            preemphasis |= 65499;
                        else if (Pre == 3)
                            preemphasis |= 65481;
                        else if (Pre == 4)
                            preemphasis |= 65463;
                        else if (Pre == 5)
                            preemphasis |= 65445;
                        else if (Pre == 6)
                            preemphasis |= 65427;
                        else if (Pre == 7)
                            preemphasis |= 65409;
                    }
                }
                else if (channel == 5)
                {
                    // Channel 5 below 30, range 0: steps alternate 8 and 9, giving 9, 17, 26, 34,
                    // 43, 51, 60. Pre 2 sends -65536 | 65519 = -17.
                    if (range == 0)
                    {
                        // Pre 7 in this row sends -65536 | 65476 = -60, the smallest range 0 Pre 7
                        // magnitude below 30.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65527;
                        else if (Pre == 2)
                            preemphasis |= 65519;
                        else if (Pre == 3)
                            preemphasis |= 65510;
                        else if (Pre == 4)
                            preemphasis |= 65502;
                        else if (Pre == 5)
                            preemphasis |= 65493;
                        else if (Pre == 6)
                            preemphasis |= 65485;
                        else if (Pre == 7)
                            preemphasis |= 65476;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 5 holds the same entries as channel 2's range 1. Pre
                        // 4 sends -65536 | 65490 = -46.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65524;
                        else if (Pre == 2)
                            preemphasis |= 65513;
                        else if (Pre == 3)
                            preemphasis |= 65501;
                        else if (Pre == 4)
                            preemphasis |= 65490;
                        else if (Pre == 5)
                            preemphasis |= 65478;
                        else if (Pre == 6)
                            preemphasis |= 65467;
                        else if (Pre == 7)
                            preemphasis |= 65455;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 5: magnitudes 15, 29, 43, 58, 72, 86, 100. Pre 7
                        // sends -65536 | 65436 = -100.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65521;
                        else if (Pre == 2)
                            preemphasis |= 65507;
                        else if (Pre == 3)
                            preemphasis |= 65493;
                        else if (Pre == 4)
                            preemphasis |= 65478;
                        else if (Pre == 5)
                            preemphasis |= 65464;
                        else if (Pre == 6)
                            preemphasis |= 65450;
                        else if (Pre == 7)
                            preemphasis |= 65436;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 5 begins at -17 for Pre 1, one less than the -18
                        // most channels use, and ends at -65536 | 65416 = -120.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65519;
                        else if (Pre == 2)
                            preemphasis |= 65501;
                        else if (Pre == 3)
                            preemphasis |= 65484;
                        else if (Pre == 4)
                            preemphasis |= 65467;
                        else if (Pre == 5)
                            preemphasis |= 65450;
                        else if (Pre == 6)
                            preemphasis |= 65433;
                        else if (Pre == 7)
                            preemphasis |= 65416;
                    }
                }
                else if (channel == 6)
                {
                    // Channel 6 below 30: range 0 repeats channel 0. Range 3 runs one deeper, with
                    // Pre 7 giving -65536 | 65408 = -128 against -127.
                    if (range == 0)
                    {
                        // Range 0 trace for channel 6, Pre 3: 65508 is ORed in, and -28 is sent.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65527;
                        else if (Pre == 2)
                            preemphasis |= 65518;
                        else if (Pre == 3)
                            preemphasis |= 65508;
                        else if (Pre == 4)
                            preemphasis |= 65499;
                        else if (Pre == 5)
                            preemphasis |= 65490;
                        else if (Pre == 6)
                            preemphasis |= 65481;
                        else if (Pre == 7)
                            preemphasis |= 65472;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 6 matches channel 0 up to Pre 4 (-48), then sends
                        // -60, -72 and -83 for Pre 5 to 7.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65524;
                        else if (Pre == 2)
                            preemphasis |= 65512;
                        else if (Pre == 3)
                            preemphasis |= 65500;
                        else if (Pre == 4)
                            preemphasis |= 65488;
                        else if (Pre == 5)
                            preemphasis |= 65476;
                        else if (Pre == 6)
                            preemphasis |= 65464;
                        else if (Pre == 7)
                            preemphasis |= 65453;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 6: magnitudes 15, 31, 46, 61, 76, 91, 106. Pre 2
                        // sends -65536 | 65505 = -31.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65521;
                        else if (Pre == 2)
                            preemphasis |= 65505;
                        else if (Pre == 3)
                            preemphasis |= 65490;
                        else if (Pre == 4)
                            preemphasis |= 65475;
                        else if (Pre == 5)
                            preemphasis |= 65460;
                        else if (Pre == 6)
                            preemphasis |= 65445;
                        else if (Pre == 7)
                            preemphasis |= 65430;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 6 opens at -19 (65517) for Pre 1, the deepest Pre 1
                        // entry in the below-30 range 3 rows.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65517;
                        else if (Pre == 2)
                            preemphasis |= 65499;
                        else if (Pre == 3)
                            preemphasis |= 65480;
                        else if (Pre == 4)
                            preemphasis |= 65462;
                        else if (Pre == 5)
                            preemphasis |= 65444;
                        else if (Pre == 6)
                            preemphasis |= 65426;
                        else if (Pre == 7)
                            preemphasis |= 65408;
                    }
                }
                else if (channel == 7)
                {
                    // Channel 7 below 30, range 0: magnitudes 9, 18, 27, 36, 45, 54, 63. Pre 7
                    // sends -65536 | 65473 = -63.
                    if (range == 0)
                    {
                        // If the channel index is 8 or more, none of the eight channel tests match
                        // and setPreEmphasis receives -65536 for that index.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65527;
                        else if (Pre == 2)
                            preemphasis |= 65518;
                        else if (Pre == 3)
                            preemphasis |= 65509;
                        else if (Pre == 4)
                            preemphasis |= 65500;
                        else if (Pre == 5)
                            preemphasis |= 65491;
                        else if (Pre == 6)
                            preemphasis |= 65482;
                        else if (Pre == 7)
                            preemphasis |= 65473;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 7: magnitudes 12, 23, 34, 46, 57, 68, 80. Pre 3
                        // sends -65536 | 65502 = -34.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65524;
                        else if (Pre == 2)
                            preemphasis |= 65513;
                        else if (Pre == 3)
                            preemphasis |= 65502;
                        else if (Pre == 4)
                            preemphasis |= 65490;
                        else if (Pre == 5)
                            preemphasis |= 65479;
                        else if (Pre == 6)
                            preemphasis |= 65468;
                        else if (Pre == 7)
                            preemphasis |= 65456;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 7 opens at -14 for Pre 1 (65522), the only below-30
                        // range 2 row that does not start at -15.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65522;
                        else if (Pre == 2)
                            preemphasis |= 65507;
                        else if (Pre == 3)
                            preemphasis |= 65493;
                        else if (Pre == 4)
                            preemphasis |= 65479;
                        else if (Pre == 5)
                            preemphasis |= 65465;
                        else if (Pre == 6)
                            preemphasis |= 65451;
                        else if (Pre == 7)
                            preemphasis |= 65437;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 7: Pre 7 sends -65536 | 65417 = -119, the smallest
                        // Pre 7 magnitude among the below-30 range 3 rows.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65519;
                        else if (Pre == 2)
                            preemphasis |= 65501;
                        else if (Pre == 3)
                            preemphasis |= 65484;
                        else if (Pre == 4)
                            preemphasis |= 65467;
                        else if (Pre == 5)
                            preemphasis |= 65450;
                        else if (Pre == 6)
                            preemphasis |= 65433;
                        else if (Pre == 7)
                            preemphasis |= 65417;
                    }
                }
            }
            else
            {
                // In this table channel 1 range 0 differs from channel 0 range 0, while their
                // ranges 1 to 3 match.
                if (channel == 0)
                {
                    // Channel 0 at 30 or above, range 0: magnitudes 10, 19, 29, 39, 48, 57, 67,
                    // each about one above the below-30 row. Pre 1 sends -65536 | 65526 = -10
                    // instead of -9.
                    if (range == 0)
                    {
                        // Full trace at rate 30 exactly: the test LineRate < 30 fails, so this
                        // second table is used. Channel 0, Amplitude 0, Pre 2 then sends -65536 |
                        // 65517 = -19.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65526;
                        else if (Pre == 2)
                            preemphasis |= 65517;
                        else if (Pre == 3)
                            preemphasis |= 65507;
                        else if (Pre == 4)
                            preemphasis |= 65497;
                        else if (Pre == 5)
                            preemphasis |= 65488;
                        else if (Pre == 6)
                            preemphasis |= 65479;
                        else if (Pre == 7)
                            preemphasis |= 65469;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 0: magnitudes 13, 26, 39, 51, 64, 77, 89. Pre 4
                        // sends -65536 | 65485 = -51.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65523;
                        else if (Pre == 2)
                            preemphasis |= 65510;
                        else if (Pre == 3)
                            preemphasis |= 65497;
                        else if (Pre == 4)
                            preemphasis |= 65485;
                        else if (Pre == 5)
                            preemphasis |= 65472;
                        else if (Pre == 6)
                            preemphasis |= 65459;
                        else if (Pre == 7)
                            preemphasis |= 65447;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 0 steps by 16: -16, -32, -48, -64, -80, -96, then
                        // -111 at Pre 7.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65520;
                        else if (Pre == 2)
                            preemphasis |= 65504;
                        else if (Pre == 3)
                            preemphasis |= 65488;
                        else if (Pre == 4)
                            preemphasis |= 65472;
                        else if (Pre == 5)
                            preemphasis |= 65456;
                        else if (Pre == 6)
                            preemphasis |= 65440;
                        else if (Pre == 7)
                            preemphasis |= 65425;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 0: magnitudes 19, 39, 58, 77, 96, 115, 134. Pre 7
                        // sends -65536 | 65402 = -134.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65517;
                        else if (Pre == 2)
                            preemphasis |= 65497;
                        else if (Pre == 3)
                            preemphasis |= 65478;
                        else if (Pre == 4)
                            preemphasis |= 65459;
                        else if (Pre == 5)
                            preemphasis |= 65440;
                        else if (Pre == 6)
                            preemphasis |= 65421;
                        else if (Pre == 7)
                            preemphasis |= 65402;
                    }
                }
                else if (channel == 1)
                {
                    // Channel 1, range 0: Pre 1 sends -65536 | 65523 = -13 and Pre 2 sends -26,
                    // then Pre 3 to 7 send -29, -39, -48, -57 and -67, as channel 0 does.
                    if (range == 0)
                    {
                        // Pre 0 for channel 1 still sends 0, so only Pre 1 and Pre 2 separate this
                        // row from channel 0's.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65523;
                        else if (Pre == 2)
                            preemphasis |= 65510;
                        else if (Pre == 3)
                            preemphasis |= 65507;
                        else if (Pre == 4)
                            preemphasis |= 65497;
                        else if (Pre == 5)
                            preemphasis |= 65488;
                        else if (Pre == 6)
                            preemphasis |= 65479;
                        else if (Pre == 7)
                            preemphasis |= 65469;
                    }
                    else if (range == 1)
                    {
                        // Ranges 1 to 3 for channel 1 repeat channel 0. For example, range 1, Pre
                        // 7 sends -65536 | 65447 = -89.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65523;
                        else if (Pre == 2)
                            preemphasis |= 65510;
                        else if (Pre == 3)
                            preemphasis |= 65497;
                        else if (Pre == 4)
                            preemphasis |= 65485;
                        else if (Pre == 5)
                            preemphasis |= 65472;
                        else if (Pre == 6)
                            preemphasis |= 65459;
                        else if (Pre == 7)
                            preemphasis |= 65447;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 1: Pre 5 sends -65536 | 65456 = -80, as on channel
                        // 0.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65520;
                        else if (Pre == 2)
                            preemphasis |= 65504;
                        else if (Pre == 3)
                            preemphasis |= 65488;
                        else if (Pre == 4)
                            preemphasis |= 65472;
                        else if (Pre == 5)
                            preemphasis |= 65456;
                        else if (Pre == 6)
                            preemphasis |= 65440;
                        else if (Pre == 7)
                            preemphasis |= 65425;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 1: Pre 3 sends -65536 | 65478 = -58.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65517;
                        else if (Pre == 2)
                            preemphasis |= 65497;
                        else if (Pre == 3)
                            preemphasis |= 65478;
                        else if (Pre == 4)
                            preemphasis |= 65459;
                        else if (Pre == 5)
                            preemphasis |= 65440;
                        else if (Pre == 6)
                            preemphasis |= 65421;
                        else if (Pre == 7)
                            preemphasis |= 65402;
                    }
                }
                else if (channel == 2)
                {
                    // Channel 2, range 0, at 30 or above: Pre 1 sends -65536 | 65527 = -9, the
                    // same as below 30, and Pre 7 sends -66.
                    if (range == 0)
                    {
                        // Row for channel 2: magnitudes 9, 19, 28, 38, 47, 56, 66. Pre 4 sends
                        // -38.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65527;
                        else if (Pre == 2)
                            preemphasis |= 65517;
                        else if (Pre == 3)
                            preemphasis |= 65508;
                        else if (Pre == 4)
                            preemphasis |= 65498;
                        else if (Pre == 5)
                            preemphasis |= 65489;
                        else if (Pre == 6)
                            preemphasis |= 65480;
                        else if (Pre == 7)
                            preemphasis |= 65470;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 2: magnitudes 13, 25, 38, 50, 63, 75, 87. Pre 2
                        // sends -65536 | 65511 = -25.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65523;
                        else if (Pre == 2)
                            preemphasis |= 65511;
                        else if (Pre == 3)
                            preemphasis |= 65498;
                        else if (Pre == 4)
                            preemphasis |= 65486;
                        else if (Pre == 5)
                            preemphasis |= 65473;
                        else if (Pre == 6)
                            preemphasis |= 65461;
                        else if (Pre == 7)
                            preemphasis |= 65449;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 2: matches channel 0 for Pre 1 to 3 (-16, -32, -48),
                        // then sends -63, -79, -95 and -110.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65520;
                        else if (Pre == 2)
                            preemphasis |= 65504;
                        else if (Pre == 3)
                            preemphasis |= 65488;
                        else if (Pre == 4)
                            preemphasis |= 65473;
                        else if (Pre == 5)
                            preemphasis |= 65457;
                        else if (Pre == 6)
                            preemphasis |= 65441;
                        else if (Pre == 7)
                            preemphasis |= 65426;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 2: magnitudes 19, 38, 57, 76, 95, 114, 132. Pre 7
                        // sends -65536 | 65404 = -132.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65517;
                        else if (Pre == 2)
                            preemphasis |= 65498;
                        else if (Pre == 3)
                            preemphasis |= 65479;
                        else if (Pre == 4)
                            preemphasis |= 65460;
                        else if (Pre == 5)
                            preemphasis |= 65441;
                        else if (Pre == 6)
                            preemphasis |= 65422;
                        else if (Pre == 7)
                            preemphasis |= 65404;
                    }
                }
                else if (channel == 3)
                {
                    // Channel 3, range 0, repeats channel 2's row, -9 through -66. For example,
                    // Pre 6 sends -65536 | 65480 = -56.
                    if (range == 0)
                    {
                        // Pre 0 in this row writes 0, the same as every Pre 0 branch in this
                        // method.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65527;
                        else if (Pre == 2)
                            preemphasis |= 65517;
                        else if (Pre == 3)
                            preemphasis |= 65508;
                        else if (Pre == 4)
                            preemphasis |= 65498;
                        else if (Pre == 5)
                            preemphasis |= 65489;
                        else if (Pre == 6)
                            preemphasis |= 65480;
                        else if (Pre == 7)
                            preemphasis |= 65470;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 3: Pre 1 sends -12, one less than the -13 of
                        // channels 0, 1 and 2. Pre 7 sends -65536 | 65450 = -86.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65524;
                        else if (Pre == 2)
                            preemphasis |= 65511;
                        else if (Pre == 3)
                            preemphasis |= 65499;
                        else if (Pre == 4)
                            preemphasis |= 65486;
                        else if (Pre == 5)
                            preemphasis |= 65474;
                        else if (Pre == 6)
                            preemphasis |= 65462;
                        else if (Pre == 7)
                            preemphasis |= 65450;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 3: magnitudes 16, 31, 47, 63, 78, 93, 109. Pre 3
                        // sends -65536 | 65489 = -47.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65520;
                        else if (Pre == 2)
                            preemphasis |= 65505;
                        else if (Pre == 3)
                            preemphasis |= 65489;
                        else if (Pre == 4)
                            preemphasis |= 65473;
                        else if (Pre == 5)
                            preemphasis |= 65458;
                        else if (Pre == 6)
                            preemphasis |= 65443;
                        else if (Pre == 7)
                            preemphasis |= 65427;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 3: magnitudes 19, 38, 57 and 76 for Pre 1 to 4, then
                        // -94, -113 and -131.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65517;
                        else if (Pre == 2)
                            preemphasis |= 65498;
                        else if (Pre == 3)
                            preemphasis |= 65479;
                        else if (Pre == 4)
                            preemphasis |= 65460;
                        else if (Pre == 5)
                            preemphasis |= 65442;
                        else if (Pre == 6)
                            preemphasis |= 65423;
                        else if (Pre == 7)
                            preemphasis |= 65405;
                    }
                }
                else if (channel == 4)
                {
                    // Channel 4, range 0: magnitudes 10, 20, 29, 39, 49, 58, 68. Channels 5 and 6
                    // hold the same row.
                    if (range == 0)
                    {
                        // Pre 1 trace for channel 4 at rate 35, Amplitude 0: 65526 is ORed in, and
                        // -10 is sent.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65526;
                        else if (Pre == 2)
                            preemphasis |= 65516;
                        else if (Pre == 3)
                            preemphasis |= 65507;
                        else if (Pre == 4)
                            preemphasis |= 65497;
                        else if (Pre == 5)
                            preemphasis |= 65487;
                        else if (Pre == 6)
                            preemphasis |= 65478;
                        else if (Pre == 7)
                            preemphasis |= 65468;
                    }
                    else if (range == 1)
                    {
                        // Range 1 is one row shared by channels 4, 5 and 6: Pre 4 sends -65536 |
                        // 65484 = -52 and Pre 7 sends -91.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65523;
                        else if (Pre == 2)
                            preemphasis |= 65510;
                        else if (Pre == 3)
                            preemphasis |= 65497;
                        else if (Pre == 4)
                            preemphasis |= 65484;
                        else if (Pre == 5)
                            preemphasis |= 65471;
                        else if (Pre == 6)
                            preemphasis |= 65458;
                        else if (Pre == 7)
                            preemphasis |= 65445;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 4: magnitudes 17, 33, 50, 66, 82, 98, 115. Pre 7
                        // sends -65536 | 65421 = -115.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65519;
                        else if (Pre == 2)
                            preemphasis |= 65503;
                        else if (Pre == 3)
                            preemphasis |= 65486;
                        else if (Pre == 4)
                            preemphasis |= 65470;
                        else if (Pre == 5)
                            preemphasis |= 65454;
                        else if (Pre == 6)
                            preemphasis |= 65438;
                        else if (Pre == 7)
                            preemphasis |= 65421;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 4 steps by 20 up to Pre 6 (-120), then sends -139 at
                        // Pre 7.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65516;
                        else if (Pre == 2)
                            preemphasis |= 65496;
                        else if (Pre == 3)
                            preemphasis |= 65476;
                        else if (Pre == 4)
                            preemphasis |= 65456;
                        else if (Pre == 5)
                            preemphasis |= 65436;
                        else if (Pre == 6)
                            preemphasis |= 65416;
                        else if (Pre == 7)
                            preemphasis |= 65397;
                    }
                }
                else if (channel == 5)
                {
                    // Channels 5's ranges 0 and 1 repeat channel 4, while ranges 2 and 3 differ
                    // slightly.
                    if (range == 0)
                    {
                        // Range 0, Pre 5 for channel 5 sends -65536 | 65487 = -49, as on channel
                        // 4.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65526;
                        else if (Pre == 2)
                            preemphasis |= 65516;
                        else if (Pre == 3)
                            preemphasis |= 65507;
                        else if (Pre == 4)
                            preemphasis |= 65497;
                        else if (Pre == 5)
                            preemphasis |= 65487;
                        else if (Pre == 6)
                            preemphasis |= 65478;
                        else if (Pre == 7)
                            preemphasis |= 65468;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 5: Pre 6 sends -65536 | 65458 = -78.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65523;
                        else if (Pre == 2)
                            preemphasis |= 65510;
                        else if (Pre == 3)
                            preemphasis |= 65497;
                        else if (Pre == 4)
                            preemphasis |= 65484;
                        else if (Pre == 5)
                            preemphasis |= 65471;
                        else if (Pre == 6)
                            preemphasis |= 65458;
                        else if (Pre == 7)
                            preemphasis |= 65445;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 5: Pre 1 sends -16, one less than channel 4's -17.
                        // The row runs 16, 33, 49, 65, 81, 97, 113.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65520;
                        else if (Pre == 2)
                            preemphasis |= 65503;
                        else if (Pre == 3)
                            preemphasis |= 65487;
                        else if (Pre == 4)
                            preemphasis |= 65471;
                        else if (Pre == 5)
                            preemphasis |= 65455;
                        else if (Pre == 6)
                            preemphasis |= 65439;
                        else if (Pre == 7)
                            preemphasis |= 65423;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 5 matches channel 4 up to Pre 4 (-80), then sends
                        // -99, -119 and -138.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65516;
                        else if (Pre == 2)
                            preemphasis |= 65496;
                        else if (Pre == 3)
                            preemphasis |= 65476;
                        else if (Pre == 4)
                            preemphasis |= 65456;
                        else if (Pre == 5)
                            preemphasis |= 65437;
                        else if (Pre == 6)
                            preemphasis |= 65417;
                        else if (Pre == 7)
                            preemphasis |= 65398;
                    }
                }
                else if (channel == 6)
                {
                    // Channels 6's ranges 0 and 1 repeat channel 4 as well. Range 0, Pre 7 sends
                    // -68.
                    if (range == 0)
                    {
                        // Pre 0 here, like every Pre 0 entry, bypasses the 0xFFFF0000 starting
                        // value and sends a plain 0.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65526;
                        else if (Pre == 2)
                            preemphasis |= 65516;
                        else if (Pre == 3)
                            preemphasis |= 65507;
                        else if (Pre == 4)
                            preemphasis |= 65497;
                        else if (Pre == 5)
                            preemphasis |= 65487;
                        else if (Pre == 6)
                            preemphasis |= 65478;
                        else if (Pre == 7)
                            preemphasis |= 65468;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 6: Pre 3 sends -65536 | 65497 = -39.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65523;
                        else if (Pre == 2)
                            preemphasis |= 65510;
                        else if (Pre == 3)
                            preemphasis |= 65497;
                        else if (Pre == 4)
                            preemphasis |= 65484;
                        else if (Pre == 5)
                            preemphasis |= 65471;
                        else if (Pre == 6)
                            preemphasis |= 65458;
                        else if (Pre == 7)
                            preemphasis |= 65445;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 6 matches channel 4 except at Pre 5 and 6, which
                        // send -83 and -99 instead of -82 and -98.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65519;
                        else if (Pre == 2)
                            preemphasis |= 65503;
                        else if (Pre == 3)
                            preemphasis |= 65486;
                        else if (Pre == 4)
                            preemphasis |= 65470;
                        else if (Pre == 5)
                            preemphasis |= 65453;
                        else if (Pre == 6)
                            preemphasis |= 65437;
                        else if (Pre == 7)
                            preemphasis |= 65421;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 6: Pre 7 sends -65536 | 65396 = -140, the largest
                        // magnitude in this method's tables.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65516;
                        else if (Pre == 2)
                            preemphasis |= 65496;
                        else if (Pre == 3)
                            preemphasis |= 65475;
                        else if (Pre == 4)
                            preemphasis |= 65455;
                        else if (Pre == 5)
                            preemphasis |= 65435;
                        else if (Pre == 6)
                            preemphasis |= 65416;
                        else if (Pre == 7)
                            preemphasis |= 65396;
                    }
                }
                else if (channel == 7)
                {
                    // Channel 7's ranges 0, 1 and 2 repeat channel 0 entry for entry, and only
                    // range 3 differs.
                    if (range == 0)
                    {
                        // Range 0 trace for channel 7, Pre 3: 65507 is ORed in, and -29 is sent.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65526;
                        else if (Pre == 2)
                            preemphasis |= 65517;
                        else if (Pre == 3)
                            preemphasis |= 65507;
                        else if (Pre == 4)
                            preemphasis |= 65497;
                        else if (Pre == 5)
                            preemphasis |= 65488;
                        else if (Pre == 6)
                            preemphasis |= 65479;
                        else if (Pre == 7)
                            preemphasis |= 65469;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 7: Pre 5 sends -65536 | 65472 = -64.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65523;
                        else if (Pre == 2)
                            preemphasis |= 65510;
                        else if (Pre == 3)
                            preemphasis |= 65497;
                        else if (Pre == 4)
                            preemphasis |= 65485;
                        else if (Pre == 5)
                            preemphasis |= 65472;
                        else if (Pre == 6)
                            preemphasis |= 65459;
                        else if (Pre == 7)
                            preemphasis |= 65447;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 7: Pre 7 sends -65536 | 65425 = -111.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65520;
                        else if (Pre == 2)
                            preemphasis |= 65504;
                        else if (Pre == 3)
                            preemphasis |= 65488;
                        else if (Pre == 4)
                            preemphasis |= 65472;
                        else if (Pre == 5)
                            preemphasis |= 65456;
                        else if (Pre == 6)
                            preemphasis |= 65440;
                        else if (Pre == 7)
                            preemphasis |= 65425;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 7 matches channel 0 up to Pre 3 (-58), then sends
                        // -78, -97, -116 and -135.
                        if (Pre == 0)
                            preemphasis = 0x00000000;
                        else if (Pre == 1)
                            preemphasis |= 65517;
                        else if (Pre == 2)
                            preemphasis |= 65497;
                        else if (Pre == 3)
                            preemphasis |= 65478;
                        else if (Pre == 4)
                            preemphasis |= 65458;
                        else if (Pre == 5)
                            preemphasis |= 65439;
                        else if (Pre == 6)
                            preemphasis |= 65420;
                        else if (Pre == 7)
                            preemphasis |= 65401;
                    }
                }
            }

            // Called unconditionally, so unmatched inputs send the -65536 starting value.
            MainElements.GetInstance().BaseBoard.setPreEmphasis(channel, preemphasis, false);
        }

        /// <summary>
        /// Maps a post-cursor step 0..7, an amplitude range 0..3 and a channel index 0..7 to a
        /// calibrated post-emphasis tap and writes it. Example: line rate below 30, channel 0,
        /// range 3, Post 7 gives -65536 | 65291 = -245.
        /// </summary>
        public void SetPostCursorALB1(int Post, int range, int channel, double linerate)
        {
            // Same packing as the pre-cursor value. Example: -65536 | 65518 = -18, and -65536 |
            // 65291 = -245. Post outside 0..7, an unknown channel or an unknown range leaves
            // -65536 to be sent.
            int postemphasis = -65536;
            // Below 30 uses the first post-cursor table set, 30 and above the second.
            if (MainElements.GetInstance().BaseBoard.configUser.LineRate < 30)
            {
                // Channels 0 and 1 carry identical post-cursor entries here. Keep both blocks in
                // step if they must stay equal.
                if (channel == 0)
                {
                    // Channel 0 below 30, range 0: magnitudes 18, 37, 55, 72, 90, 106, 122 for
                    // Post 1 to 7. For example, Post 3 sends -65536 | 65481 = -55.
                    if (range == 0)
                    {
                        // Post 0 sends 0 rather than -65536. Post 8 or -1 falls past all eight
                        // tests and sends -65536.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65518;
                        else if (Post == 2)
                            postemphasis |= 65499;
                        else if (Post == 3)
                            postemphasis |= 65481;
                        else if (Post == 4)
                            postemphasis |= 65464;
                        else if (Post == 5)
                            postemphasis |= 65446;
                        else if (Post == 6)
                            postemphasis |= 65430;
                        else if (Post == 7)
                            postemphasis |= 65414;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 0: magnitudes 24, 48, 71, 94, 117, 138, 159. Post 4
                        // sends -65536 | 65442 = -94.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65512;
                        else if (Post == 2)
                            postemphasis |= 65488;
                        else if (Post == 3)
                            postemphasis |= 65465;
                        else if (Post == 4)
                            postemphasis |= 65442;
                        else if (Post == 5)
                            postemphasis |= 65419;
                        else if (Post == 6)
                            postemphasis |= 65398;
                        else if (Post == 7)
                            postemphasis |= 65377;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 0: magnitudes 30, 61, 90, 119, 148, 175, 202. Post 5
                        // sends -65536 | 65388 = -148.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65506;
                        else if (Post == 2)
                            postemphasis |= 65475;
                        else if (Post == 3)
                            postemphasis |= 65446;
                        else if (Post == 4)
                            postemphasis |= 65417;
                        else if (Post == 5)
                            postemphasis |= 65388;
                        else if (Post == 6)
                            postemphasis |= 65361;
                        else if (Post == 7)
                            postemphasis |= 65334;
                    }
                    else if (range == 3)
                    {
                        // Range 3 is the deepest row, in steps of about 36, from -37 at Post 1 to
                        // -65536 | 65291 = -245 at Post 7.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65499;
                        else if (Post == 2)
                            postemphasis |= 65463;
                        else if (Post == 3)
                            postemphasis |= 65427;
                        else if (Post == 4)
                            postemphasis |= 65391;
                        else if (Post == 5)
                            postemphasis |= 65357;
                        else if (Post == 6)
                            postemphasis |= 65323;
                        else if (Post == 7)
                            postemphasis |= 65291;
                    }
                }
                else if (channel == 1)
                {
                    // Channel 1 repeats all four channel 0 rows. For example, range 2, Post 7
                    // sends -65536 | 65334 = -202.
                    if (range == 0)
                    {
                        // Range 0 trace for channel 1, Post 1: 65518 is ORed in, and -18 is sent.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65518;
                        else if (Post == 2)
                            postemphasis |= 65499;
                        else if (Post == 3)
                            postemphasis |= 65481;
                        else if (Post == 4)
                            postemphasis |= 65464;
                        else if (Post == 5)
                            postemphasis |= 65446;
                        else if (Post == 6)
                            postemphasis |= 65430;
                        else if (Post == 7)
                            postemphasis |= 65414;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 1: Post 6 sends -65536 | 65398 = -138.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65512;
                        else if (Post == 2)
                            postemphasis |= 65488;
                        else if (Post == 3)
                            postemphasis |= 65465;
                        else if (Post == 4)
                            postemphasis |= 65442;
                        else if (Post == 5)
                            postemphasis |= 65419;
                        else if (Post == 6)
                            postemphasis |= 65398;
                        else if (Post == 7)
                            postemphasis |= 65377;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 1: Post 3 sends -65536 | 65446 = -90.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65506;
                        else if (Post == 2)
                            postemphasis |= 65475;
                        else if (Post == 3)
                            postemphasis |= 65446;
                        else if (Post == 4)
                            postemphasis |= 65417;
                        else if (Post == 5)
                            postemphasis |= 65388;
                        else if (Post == 6)
                            postemphasis |= 65361;
                        else if (Post == 7)
                            postemphasis |= 65334;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 1: Post 4 sends -65536 | 65391 = -145.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65499;
                        else if (Post == 2)
                            postemphasis |= 65463;
                        else if (Post == 3)
                            postemphasis |= 65427;
                        else if (Post == 4)
                            postemphasis |= 65391;
                        else if (Post == 5)
                            postemphasis |= 65357;
                        else if (Post == 6)
                            postemphasis |= 65323;
                        else if (Post == 7)
                            postemphasis |= 65291;
                    }
                }
                else if (channel == 2)
                {
                    // Channel 2, range 0: -18 at Post 1, then -35, -52, -69, -85, -101 and -117.
                    if (range == 0)
                    {
                        // Full trace for channel 2, rate 10, Amplitude 0, Post 4: 65467 is ORed
                        // in, and -69 is sent.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65518;
                        else if (Post == 2)
                            postemphasis |= 65501;
                        else if (Post == 3)
                            postemphasis |= 65484;
                        else if (Post == 4)
                            postemphasis |= 65467;
                        else if (Post == 5)
                            postemphasis |= 65451;
                        else if (Post == 6)
                            postemphasis |= 65435;
                        else if (Post == 7)
                            postemphasis |= 65419;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 2: magnitudes 23, 46, 69, 92, 113, 135, 155. Post 2
                        // sends -65536 | 65490 = -46.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65513;
                        else if (Post == 2)
                            postemphasis |= 65490;
                        else if (Post == 3)
                            postemphasis |= 65467;
                        else if (Post == 4)
                            postemphasis |= 65444;
                        else if (Post == 5)
                            postemphasis |= 65423;
                        else if (Post == 6)
                            postemphasis |= 65401;
                        else if (Post == 7)
                            postemphasis |= 65381;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 2: Post 6 sends -65536 | 65367 = -169.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65507;
                        else if (Post == 2)
                            postemphasis |= 65478;
                        else if (Post == 3)
                            postemphasis |= 65449;
                        else if (Post == 4)
                            postemphasis |= 65421;
                        else if (Post == 5)
                            postemphasis |= 65393;
                        else if (Post == 6)
                            postemphasis |= 65367;
                        else if (Post == 7)
                            postemphasis |= 65341;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 2: Post 7 sends -65536 | 65299 = -237, eight less in
                        // magnitude than channel 0's -245.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65500;
                        else if (Post == 2)
                            postemphasis |= 65465;
                        else if (Post == 3)
                            postemphasis |= 65430;
                        else if (Post == 4)
                            postemphasis |= 65396;
                        else if (Post == 5)
                            postemphasis |= 65362;
                        else if (Post == 6)
                            postemphasis |= 65330;
                        else if (Post == 7)
                            postemphasis |= 65299;
                    }
                }
                else if (channel == 3)
                {
                    // Channel 3, range 0: magnitudes 18, 36, 54, 71, 88, 104, 120. Post 7 sends
                    // -65536 | 65416 = -120.
                    if (range == 0)
                    {
                        // Post 0 for channel 3 writes 0, while a range of 4 skips all four rows
                        // and sends -65536 whatever Post is.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65518;
                        else if (Post == 2)
                            postemphasis |= 65500;
                        else if (Post == 3)
                            postemphasis |= 65482;
                        else if (Post == 4)
                            postemphasis |= 65465;
                        else if (Post == 5)
                            postemphasis |= 65448;
                        else if (Post == 6)
                            postemphasis |= 65432;
                        else if (Post == 7)
                            postemphasis |= 65416;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 3 matches channel 0 through Post 4 (-94), then sends
                        // -116 where channel 0 sends -117, and the same -138 and -159 after that.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65512;
                        else if (Post == 2)
                            postemphasis |= 65488;
                        else if (Post == 3)
                            postemphasis |= 65465;
                        else if (Post == 4)
                            postemphasis |= 65442;
                        else if (Post == 5)
                            postemphasis |= 65420;
                        else if (Post == 6)
                            postemphasis |= 65398;
                        else if (Post == 7)
                            postemphasis |= 65377;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 3: Post 2 sends -60 here, against -61 on channel 0,
                        // and Post 7 sends -201.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65506;
                        else if (Post == 2)
                            postemphasis |= 65476;
                        else if (Post == 3)
                            postemphasis |= 65446;
                        else if (Post == 4)
                            postemphasis |= 65417;
                        else if (Post == 5)
                            postemphasis |= 65389;
                        else if (Post == 6)
                            postemphasis |= 65362;
                        else if (Post == 7)
                            postemphasis |= 65335;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 3: magnitudes 36, 72, 108, 143, 176, 209, 241. Post
                        // 4 sends -65536 | 65393 = -143.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65500;
                        else if (Post == 2)
                            postemphasis |= 65464;
                        else if (Post == 3)
                            postemphasis |= 65428;
                        else if (Post == 4)
                            postemphasis |= 65393;
                        else if (Post == 5)
                            postemphasis |= 65360;
                        else if (Post == 6)
                            postemphasis |= 65327;
                        else if (Post == 7)
                            postemphasis |= 65295;
                    }
                }
                else if (channel == 4)
                {
                    // Channel 4's range 0 and range 3 repeat channel 0. For example, range 3, Post
                    // 5 sends -179.
                    if (range == 0)
                    {
                        // Range 0 trace for channel 4, Post 6: 65430 is ORed in, and -106 is sent.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65518;
                        else if (Post == 2)
                            postemphasis |= 65499;
                        else if (Post == 3)
                            postemphasis |= 65481;
                        else if (Post == 4)
                            postemphasis |= 65464;
                        else if (Post == 5)
                            postemphasis |= 65446;
                        else if (Post == 6)
                            postemphasis |= 65430;
                        else if (Post == 7)
                            postemphasis |= 65414;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 4: magnitudes 24, 49, 73, 96, 119, 141, 163. Post 7
                        // sends -65536 | 65373 = -163.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65512;
                        else if (Post == 2)
                            postemphasis |= 65487;
                        else if (Post == 3)
                            postemphasis |= 65463;
                        else if (Post == 4)
                            postemphasis |= 65440;
                        else if (Post == 5)
                            postemphasis |= 65417;
                        else if (Post == 6)
                            postemphasis |= 65395;
                        else if (Post == 7)
                            postemphasis |= 65373;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 4 matches channel 0 for Post 1 and 2, then sends
                        // -91, -120, -148, -176 and -203.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65506;
                        else if (Post == 2)
                            postemphasis |= 65475;
                        else if (Post == 3)
                            postemphasis |= 65445;
                        else if (Post == 4)
                            postemphasis |= 65416;
                        else if (Post == 5)
                            postemphasis |= 65388;
                        else if (Post == 6)
                            postemphasis |= 65360;
                        else if (Post == 7)
                            postemphasis |= 65333;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 4 equals channel 0's range 3, from -37 to -245.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65499;
                        else if (Post == 2)
                            postemphasis |= 65463;
                        else if (Post == 3)
                            postemphasis |= 65427;
                        else if (Post == 4)
                            postemphasis |= 65391;
                        else if (Post == 5)
                            postemphasis |= 65357;
                        else if (Post == 6)
                            postemphasis |= 65323;
                        else if (Post == 7)
                            postemphasis |= 65291;
                    }
                }
                else if (channel == 5)
                {
                    // Channel 5, range 0, opens at -17 (65519), the only below-30 range 0 row that
                    // does not start at -18. It ends at -115.
                    if (range == 0)
                    {
                        // Post 0 for channel 5 writes 0, and Post 3 sends -65536 | 65485 = -51.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65519;
                        else if (Post == 2)
                            postemphasis |= 65502;
                        else if (Post == 3)
                            postemphasis |= 65485;
                        else if (Post == 4)
                            postemphasis |= 65468;
                        else if (Post == 5)
                            postemphasis |= 65452;
                        else if (Post == 6)
                            postemphasis |= 65436;
                        else if (Post == 7)
                            postemphasis |= 65421;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 5 holds the same entries as channel 2's range 1.
                        // Post 7 sends -65536 | 65381 = -155.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65513;
                        else if (Post == 2)
                            postemphasis |= 65490;
                        else if (Post == 3)
                            postemphasis |= 65467;
                        else if (Post == 4)
                            postemphasis |= 65444;
                        else if (Post == 5)
                            postemphasis |= 65423;
                        else if (Post == 6)
                            postemphasis |= 65401;
                        else if (Post == 7)
                            postemphasis |= 65381;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 5: magnitudes 29, 58, 86, 114, 141, 168, 193. Post 4
                        // sends -65536 | 65422 = -114.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65507;
                        else if (Post == 2)
                            postemphasis |= 65478;
                        else if (Post == 3)
                            postemphasis |= 65450;
                        else if (Post == 4)
                            postemphasis |= 65422;
                        else if (Post == 5)
                            postemphasis |= 65395;
                        else if (Post == 6)
                            postemphasis |= 65368;
                        else if (Post == 7)
                            postemphasis |= 65343;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 5: magnitudes 35, 69, 103, 137, 169, 201, 231. Post
                        // 7 sends -65536 | 65305 = -231.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65501;
                        else if (Post == 2)
                            postemphasis |= 65467;
                        else if (Post == 3)
                            postemphasis |= 65433;
                        else if (Post == 4)
                            postemphasis |= 65399;
                        else if (Post == 5)
                            postemphasis |= 65367;
                        else if (Post == 6)
                            postemphasis |= 65335;
                        else if (Post == 7)
                            postemphasis |= 65305;
                    }
                }
                else if (channel == 6)
                {
                    // Channel 6's range 0 repeats channel 0. Its range 3, further down, reaches
                    // -247 at Post 7.
                    if (range == 0)
                    {
                        // Range 0 trace for channel 6, Post 2: 65499 is ORed in, and -37 is sent.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65518;
                        else if (Post == 2)
                            postemphasis |= 65499;
                        else if (Post == 3)
                            postemphasis |= 65481;
                        else if (Post == 4)
                            postemphasis |= 65464;
                        else if (Post == 5)
                            postemphasis |= 65446;
                        else if (Post == 6)
                            postemphasis |= 65430;
                        else if (Post == 7)
                            postemphasis |= 65414;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 6: magnitudes 24, 48, 72, 95, 118, 140, 161. Post 3
                        // sends -65536 | 65464 = -72.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65512;
                        else if (Post == 2)
                            postemphasis |= 65488;
                        else if (Post == 3)
                            postemphasis |= 65464;
                        else if (Post == 4)
                            postemphasis |= 65441;
                        else if (Post == 5)
                            postemphasis |= 65418;
                        else if (Post == 6)
                            postemphasis |= 65396;
                        else if (Post == 7)
                            postemphasis |= 65375;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 6: Post 1 sends -65536 | 65505 = -31, one deeper
                        // than channel 0's -30.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65505;
                        else if (Post == 2)
                            postemphasis |= 65475;
                        else if (Post == 3)
                            postemphasis |= 65445;
                        else if (Post == 4)
                            postemphasis |= 65415;
                        else if (Post == 5)
                            postemphasis |= 65386;
                        else if (Post == 6)
                            postemphasis |= 65358;
                        else if (Post == 7)
                            postemphasis |= 65331;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 6: Post 7 sends -65536 | 65289 = -247, the largest
                        // magnitude in the below-30 post table.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65499;
                        else if (Post == 2)
                            postemphasis |= 65462;
                        else if (Post == 3)
                            postemphasis |= 65426;
                        else if (Post == 4)
                            postemphasis |= 65390;
                        else if (Post == 5)
                            postemphasis |= 65355;
                        else if (Post == 6)
                            postemphasis |= 65322;
                        else if (Post == 7)
                            postemphasis |= 65289;
                    }
                }
                else if (channel == 7)
                {
                    // Channel 7, range 0: magnitudes 18, 36, 54, 71, 88, 105, 120. Post 6 sends
                    // -65536 | 65431 = -105.
                    if (range == 0)
                    {
                        // Pre and post use separate starting values, so a Post miss here sends
                        // -65536 to the post tap without affecting the pre tap.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65518;
                        else if (Post == 2)
                            postemphasis |= 65500;
                        else if (Post == 3)
                            postemphasis |= 65482;
                        else if (Post == 4)
                            postemphasis |= 65465;
                        else if (Post == 5)
                            postemphasis |= 65448;
                        else if (Post == 6)
                            postemphasis |= 65431;
                        else if (Post == 7)
                            postemphasis |= 65416;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 7: magnitudes 23, 46, 68, 91, 112, 133, 153. Post 3
                        // sends -65536 | 65468 = -68.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65513;
                        else if (Post == 2)
                            postemphasis |= 65490;
                        else if (Post == 3)
                            postemphasis |= 65468;
                        else if (Post == 4)
                            postemphasis |= 65445;
                        else if (Post == 5)
                            postemphasis |= 65424;
                        else if (Post == 6)
                            postemphasis |= 65403;
                        else if (Post == 7)
                            postemphasis |= 65383;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 7: Post 7 sends -65536 | 65345 = -191.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65507;
                        else if (Post == 2)
                            postemphasis |= 65479;
                        else if (Post == 3)
                            postemphasis |= 65451;
                        else if (Post == 4)
                            postemphasis |= 65423;
                        else if (Post == 5)
                            postemphasis |= 65396;
                        else if (Post == 6)
                            postemphasis |= 65370;
                        else if (Post == 7)
                            postemphasis |= 65345;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 7: Post 7 sends -65536 | 65307 = -229, the smallest
                        // Post 7 magnitude among the below-30 range 3 rows.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65501;
                        else if (Post == 2)
                            postemphasis |= 65467;
                        else if (Post == 3)
                            postemphasis |= 65433;
                        else if (Post == 4)
                            postemphasis |= 65400;
                        else if (Post == 5)
                            postemphasis |= 65368;
                        else if (Post == 6)
                            postemphasis |= 65337;
                        else if (Post == 7)
                            postemphasis |= 65307;
                    }
                }
            }
            else
            {
                // Channels 0 and 1 carry identical post-cursor entries in this table as well.
                if (channel == 0)
                {
                    // Channel 0 at 30 or above, range 0: Post 1 sends -65536 | 65517 = -19, one
                    // deeper than the -18 used below 30. The row runs 19, 39, 57, 76, 94, 112,
                    // 129.
                    if (range == 0)
                    {
                        // At rate 30 exactly this table applies, so channel 0, Amplitude 0, Post 7
                        // sends -129 rather than -122.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65517;
                        else if (Post == 2)
                            postemphasis |= 65497;
                        else if (Post == 3)
                            postemphasis |= 65479;
                        else if (Post == 4)
                            postemphasis |= 65460;
                        else if (Post == 5)
                            postemphasis |= 65442;
                        else if (Post == 6)
                            postemphasis |= 65424;
                        else if (Post == 7)
                            postemphasis |= 65407;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 0: magnitudes 26, 51, 77, 101, 125, 149, 171. Post 5
                        // sends -65536 | 65411 = -125.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65510;
                        else if (Post == 2)
                            postemphasis |= 65485;
                        else if (Post == 3)
                            postemphasis |= 65459;
                        else if (Post == 4)
                            postemphasis |= 65435;
                        else if (Post == 5)
                            postemphasis |= 65411;
                        else if (Post == 6)
                            postemphasis |= 65387;
                        else if (Post == 7)
                            postemphasis |= 65365;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 0 steps by 32 up to Post 3 (-96), then sends -127,
                        // -157, -186 and -214.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65504;
                        else if (Post == 2)
                            postemphasis |= 65472;
                        else if (Post == 3)
                            postemphasis |= 65440;
                        else if (Post == 4)
                            postemphasis |= 65409;
                        else if (Post == 5)
                            postemphasis |= 65379;
                        else if (Post == 6)
                            postemphasis |= 65350;
                        else if (Post == 7)
                            postemphasis |= 65322;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 0: Post 7 sends -65536 | 65279 = -257.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65497;
                        else if (Post == 2)
                            postemphasis |= 65459;
                        else if (Post == 3)
                            postemphasis |= 65421;
                        else if (Post == 4)
                            postemphasis |= 65384;
                        else if (Post == 5)
                            postemphasis |= 65348;
                        else if (Post == 6)
                            postemphasis |= 65313;
                        else if (Post == 7)
                            postemphasis |= 65279;
                    }
                }
                else if (channel == 1)
                {
                    // Channel 1 repeats channel 0's rows. For example, range 3, Post 4 sends
                    // -65536 | 65384 = -152.
                    if (range == 0)
                    {
                        // Range 0 trace for channel 1, Post 2: 65497 is ORed in, and -39 is sent.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65517;
                        else if (Post == 2)
                            postemphasis |= 65497;
                        else if (Post == 3)
                            postemphasis |= 65479;
                        else if (Post == 4)
                            postemphasis |= 65460;
                        else if (Post == 5)
                            postemphasis |= 65442;
                        else if (Post == 6)
                            postemphasis |= 65424;
                        else if (Post == 7)
                            postemphasis |= 65407;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 1: Post 7 sends -65536 | 65365 = -171.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65510;
                        else if (Post == 2)
                            postemphasis |= 65485;
                        else if (Post == 3)
                            postemphasis |= 65459;
                        else if (Post == 4)
                            postemphasis |= 65435;
                        else if (Post == 5)
                            postemphasis |= 65411;
                        else if (Post == 6)
                            postemphasis |= 65387;
                        else if (Post == 7)
                            postemphasis |= 65365;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 1: Post 6 sends -65536 | 65350 = -186.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65504;
                        else if (Post == 2)
                            postemphasis |= 65472;
                        else if (Post == 3)
                            postemphasis |= 65440;
                        else if (Post == 4)
                            postemphasis |= 65409;
                        else if (Post == 5)
                            postemphasis |= 65379;
                        else if (Post == 6)
                            postemphasis |= 65350;
                        else if (Post == 7)
                            postemphasis |= 65322;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 1: Post 1 sends -65536 | 65497 = -39.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65497;
                        else if (Post == 2)
                            postemphasis |= 65459;
                        else if (Post == 3)
                            postemphasis |= 65421;
                        else if (Post == 4)
                            postemphasis |= 65384;
                        else if (Post == 5)
                            postemphasis |= 65348;
                        else if (Post == 6)
                            postemphasis |= 65313;
                        else if (Post == 7)
                            postemphasis |= 65279;
                    }
                }
                else if (channel == 2)
                {
                    // Channel 2, range 0: magnitudes 19, 38, 56, 75, 92, 110, 126. Post 7 sends
                    // -65536 | 65410 = -126.
                    if (range == 0)
                    {
                        // Post 0 writes 0 here, as in every row of both post tables.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65517;
                        else if (Post == 2)
                            postemphasis |= 65498;
                        else if (Post == 3)
                            postemphasis |= 65480;
                        else if (Post == 4)
                            postemphasis |= 65461;
                        else if (Post == 5)
                            postemphasis |= 65444;
                        else if (Post == 6)
                            postemphasis |= 65426;
                        else if (Post == 7)
                            postemphasis |= 65410;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 2: magnitudes 25, 50, 75, 100, 123, 146, 168. Post 4
                        // sends -65536 | 65436 = -100.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65511;
                        else if (Post == 2)
                            postemphasis |= 65486;
                        else if (Post == 3)
                            postemphasis |= 65461;
                        else if (Post == 4)
                            postemphasis |= 65436;
                        else if (Post == 5)
                            postemphasis |= 65413;
                        else if (Post == 6)
                            postemphasis |= 65390;
                        else if (Post == 7)
                            postemphasis |= 65368;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 2: Post 2 sends -63 here, against -64 on channel 0,
                        // and Post 7 sends -212.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65504;
                        else if (Post == 2)
                            postemphasis |= 65473;
                        else if (Post == 3)
                            postemphasis |= 65441;
                        else if (Post == 4)
                            postemphasis |= 65411;
                        else if (Post == 5)
                            postemphasis |= 65381;
                        else if (Post == 6)
                            postemphasis |= 65352;
                        else if (Post == 7)
                            postemphasis |= 65324;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 2: Post 7 sends -65536 | 65281 = -255.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65498;
                        else if (Post == 2)
                            postemphasis |= 65460;
                        else if (Post == 3)
                            postemphasis |= 65422;
                        else if (Post == 4)
                            postemphasis |= 65385;
                        else if (Post == 5)
                            postemphasis |= 65349;
                        else if (Post == 6)
                            postemphasis |= 65315;
                        else if (Post == 7)
                            postemphasis |= 65281;
                    }
                }
                else if (channel == 3)
                {
                    // Channel 3, range 0, differs from channel 2 at Post 4, 6 and 7, sending -74,
                    // -109 and -125 there.
                    if (range == 0)
                    {
                        // Range 0 trace for channel 3, Post 5: 65444 is ORed in, and -92 is sent,
                        // as on channel 2.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65517;
                        else if (Post == 2)
                            postemphasis |= 65498;
                        else if (Post == 3)
                            postemphasis |= 65480;
                        else if (Post == 4)
                            postemphasis |= 65462;
                        else if (Post == 5)
                            postemphasis |= 65444;
                        else if (Post == 6)
                            postemphasis |= 65427;
                        else if (Post == 7)
                            postemphasis |= 65411;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 3: magnitudes 25, 50, 74, 98, 121, 144, 165. Post 5
                        // sends -65536 | 65415 = -121.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65511;
                        else if (Post == 2)
                            postemphasis |= 65486;
                        else if (Post == 3)
                            postemphasis |= 65462;
                        else if (Post == 4)
                            postemphasis |= 65438;
                        else if (Post == 5)
                            postemphasis |= 65415;
                        else if (Post == 6)
                            postemphasis |= 65392;
                        else if (Post == 7)
                            postemphasis |= 65371;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 3: Post 1 sends -31 and Post 7 sends -65536 | 65327
                        // = -209.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65505;
                        else if (Post == 2)
                            postemphasis |= 65473;
                        else if (Post == 3)
                            postemphasis |= 65443;
                        else if (Post == 4)
                            postemphasis |= 65412;
                        else if (Post == 5)
                            postemphasis |= 65383;
                        else if (Post == 6)
                            postemphasis |= 65355;
                        else if (Post == 7)
                            postemphasis |= 65327;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 3: Post 7 sends -65536 | 65284 = -252.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65498;
                        else if (Post == 2)
                            postemphasis |= 65460;
                        else if (Post == 3)
                            postemphasis |= 65423;
                        else if (Post == 4)
                            postemphasis |= 65387;
                        else if (Post == 5)
                            postemphasis |= 65351;
                        else if (Post == 6)
                            postemphasis |= 65317;
                        else if (Post == 7)
                            postemphasis |= 65284;
                    }
                }
                else if (channel == 4)
                {
                    // Channel 4, range 0: magnitudes 20, 39, 58, 77, 95, 113, 130. Channels 5 and
                    // 6 hold the same row.
                    if (range == 0)
                    {
                        // Range 0 trace for channel 4, Post 1: 65516 is ORed in, and -20 is sent.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65516;
                        else if (Post == 2)
                            postemphasis |= 65497;
                        else if (Post == 3)
                            postemphasis |= 65478;
                        else if (Post == 4)
                            postemphasis |= 65459;
                        else if (Post == 5)
                            postemphasis |= 65441;
                        else if (Post == 6)
                            postemphasis |= 65423;
                        else if (Post == 7)
                            postemphasis |= 65406;
                    }
                    else if (range == 1)
                    {
                        // Range 1 is shared by channels 4, 5 and 6. Post 7 sends -65536 | 65361 =
                        // -175.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65510;
                        else if (Post == 2)
                            postemphasis |= 65484;
                        else if (Post == 3)
                            postemphasis |= 65458;
                        else if (Post == 4)
                            postemphasis |= 65432;
                        else if (Post == 5)
                            postemphasis |= 65408;
                        else if (Post == 6)
                            postemphasis |= 65384;
                        else if (Post == 7)
                            postemphasis |= 65361;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 4: magnitudes 33, 66, 98, 130, 161, 191, 220. Post 4
                        // sends -65536 | 65406 = -130.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65503;
                        else if (Post == 2)
                            postemphasis |= 65470;
                        else if (Post == 3)
                            postemphasis |= 65438;
                        else if (Post == 4)
                            postemphasis |= 65406;
                        else if (Post == 5)
                            postemphasis |= 65375;
                        else if (Post == 6)
                            postemphasis |= 65345;
                        else if (Post == 7)
                            postemphasis |= 65316;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 4 steps by 40 for Post 1 to 3 (-40, -80, -120) and
                        // ends at -65536 | 65268 = -268 for Post 7.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65496;
                        else if (Post == 2)
                            postemphasis |= 65456;
                        else if (Post == 3)
                            postemphasis |= 65416;
                        else if (Post == 4)
                            postemphasis |= 65378;
                        else if (Post == 5)
                            postemphasis |= 65340;
                        else if (Post == 6)
                            postemphasis |= 65303;
                        else if (Post == 7)
                            postemphasis |= 65268;
                    }
                }
                else if (channel == 5)
                {
                    // Channel 5's ranges 0 and 1 repeat channel 4.
                    if (range == 0)
                    {
                        // Range 0 trace for channel 5, Post 4: 65459 is ORed in, and -77 is sent.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65516;
                        else if (Post == 2)
                            postemphasis |= 65497;
                        else if (Post == 3)
                            postemphasis |= 65478;
                        else if (Post == 4)
                            postemphasis |= 65459;
                        else if (Post == 5)
                            postemphasis |= 65441;
                        else if (Post == 6)
                            postemphasis |= 65423;
                        else if (Post == 7)
                            postemphasis |= 65406;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 5: Post 5 sends -65536 | 65408 = -128.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65510;
                        else if (Post == 2)
                            postemphasis |= 65484;
                        else if (Post == 3)
                            postemphasis |= 65458;
                        else if (Post == 4)
                            postemphasis |= 65432;
                        else if (Post == 5)
                            postemphasis |= 65408;
                        else if (Post == 6)
                            postemphasis |= 65384;
                        else if (Post == 7)
                            postemphasis |= 65361;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 5: Post 3 sends -97 here, against channel 4's -98.
                        // The row runs 33, 65, 97, 129, 160, 189, 218.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65503;
                        else if (Post == 2)
                            postemphasis |= 65471;
                        else if (Post == 3)
                            postemphasis |= 65439;
                        else if (Post == 4)
                            postemphasis |= 65407;
                        else if (Post == 5)
                            postemphasis |= 65376;
                        else if (Post == 6)
                            postemphasis |= 65347;
                        else if (Post == 7)
                            postemphasis |= 65318;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 5: Post 7 sends -65536 | 65270 = -266.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65496;
                        else if (Post == 2)
                            postemphasis |= 65456;
                        else if (Post == 3)
                            postemphasis |= 65417;
                        else if (Post == 4)
                            postemphasis |= 65379;
                        else if (Post == 5)
                            postemphasis |= 65341;
                        else if (Post == 6)
                            postemphasis |= 65305;
                        else if (Post == 7)
                            postemphasis |= 65270;
                    }
                }
                else if (channel == 6)
                {
                    // Channel 6's ranges 0 and 1 repeat channel 4 too.
                    if (range == 0)
                    {
                        // Range 0 trace for channel 6, Post 6: 65423 is ORed in, and -113 is sent.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65516;
                        else if (Post == 2)
                            postemphasis |= 65497;
                        else if (Post == 3)
                            postemphasis |= 65478;
                        else if (Post == 4)
                            postemphasis |= 65459;
                        else if (Post == 5)
                            postemphasis |= 65441;
                        else if (Post == 6)
                            postemphasis |= 65423;
                        else if (Post == 7)
                            postemphasis |= 65406;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 6: Post 2 sends -65536 | 65484 = -52.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65510;
                        else if (Post == 2)
                            postemphasis |= 65484;
                        else if (Post == 3)
                            postemphasis |= 65458;
                        else if (Post == 4)
                            postemphasis |= 65432;
                        else if (Post == 5)
                            postemphasis |= 65408;
                        else if (Post == 6)
                            postemphasis |= 65384;
                        else if (Post == 7)
                            postemphasis |= 65361;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 6: magnitudes 33, 66, 99, 131, 162, 193, 222. Post 3
                        // sends -65536 | 65437 = -99.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65503;
                        else if (Post == 2)
                            postemphasis |= 65470;
                        else if (Post == 3)
                            postemphasis |= 65437;
                        else if (Post == 4)
                            postemphasis |= 65405;
                        else if (Post == 5)
                            postemphasis |= 65374;
                        else if (Post == 6)
                            postemphasis |= 65343;
                        else if (Post == 7)
                            postemphasis |= 65314;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 6: Post 7 sends -65536 | 65267 = -269, the largest
                        // post-cursor magnitude in either ALB1 table.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65496;
                        else if (Post == 2)
                            postemphasis |= 65455;
                        else if (Post == 3)
                            postemphasis |= 65416;
                        else if (Post == 4)
                            postemphasis |= 65377;
                        else if (Post == 5)
                            postemphasis |= 65339;
                        else if (Post == 6)
                            postemphasis |= 65302;
                        else if (Post == 7)
                            postemphasis |= 65267;
                    }
                }
                else if (channel == 7)
                {
                    // Channel 7's ranges 0, 1 and 2 repeat channel 0, and only range 3 differs.
                    if (range == 0)
                    {
                        // Range 0 trace for channel 7, Post 3: 65479 is ORed in, and -57 is sent.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65517;
                        else if (Post == 2)
                            postemphasis |= 65497;
                        else if (Post == 3)
                            postemphasis |= 65479;
                        else if (Post == 4)
                            postemphasis |= 65460;
                        else if (Post == 5)
                            postemphasis |= 65442;
                        else if (Post == 6)
                            postemphasis |= 65424;
                        else if (Post == 7)
                            postemphasis |= 65407;
                    }
                    else if (range == 1)
                    {
                        // Range 1 for channel 7: Post 4 sends -65536 | 65435 = -101.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65510;
                        else if (Post == 2)
                            postemphasis |= 65485;
                        else if (Post == 3)
                            postemphasis |= 65459;
                        else if (Post == 4)
                            postemphasis |= 65435;
                        else if (Post == 5)
                            postemphasis |= 65411;
                        else if (Post == 6)
                            postemphasis |= 65387;
                        else if (Post == 7)
                            postemphasis |= 65365;
                    }
                    else if (range == 2)
                    {
                        // Range 2 for channel 7: Post 5 sends -65536 | 65379 = -157.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65504;
                        else if (Post == 2)
                            postemphasis |= 65472;
                        else if (Post == 3)
                            postemphasis |= 65440;
                        else if (Post == 4)
                            postemphasis |= 65409;
                        else if (Post == 5)
                            postemphasis |= 65379;
                        else if (Post == 6)
                            postemphasis |= 65350;
                        else if (Post == 7)
                            postemphasis |= 65322;
                    }
                    else if (range == 3)
                    {
                        // Range 3 for channel 7: magnitudes 39, 78, 116, 153, 190, 225, 259. Post
                        // 7 sends -65536 | 65277 = -259, two deeper than channel 0.
                        if (Post == 0)
                            postemphasis = 0x00000000;
                        else if (Post == 1)
                            postemphasis |= 65497;
                        else if (Post == 2)
                            postemphasis |= 65458;
                        else if (Post == 3)
                            postemphasis |= 65420;
                        else if (Post == 4)
                            postemphasis |= 65383;
                        else if (Post == 5)
                            postemphasis |= 65346;
                        else if (Post == 6)
                            postemphasis |= 65311;
                        else if (Post == 7)
                            postemphasis |= 65277;
                    }
                }
            }

            // Called unconditionally with whatever postemphasis ended as, including -65536 for
            // unmatched inputs.
            MainElements.GetInstance().BaseBoard.setPostEmphasis(channel, postemphasis, false);
        }

        /// <summary>
        /// ALB2 main-tap table with one set of values for all line rates. Example: channel 0, range
        /// 3 gives 575, and channel 1, range 3 gives 581.
        /// </summary>
        public void SetMainCursorALB2(int range, int channel, double linerate)
        {
            // Stays 0 for a channel or range outside the table, and 0 is written.
            int data = 0;

            // Only the range selects the value within a channel. Line rate plays no part on this
            // path.
            if (channel == 0)
            {
                // Channel 0: 300, 387, 475, 575. Range 0 here is 7 above the 293 that every other
                // channel uses.
                if (range == 0)
                    data = 300;
                else if (range == 1)
                    data = 387;
                else if (range == 2)
                    data = 475;
                else if (range == 3)
                    data = 575;
            }
            else if (channel == 1)
            {
                // Channel 1: 293, 387, 475, 581. Channel 2 holds the same four values.
                if (range == 0)
                    data = 293;
                else if (range == 1)
                    data = 387;
                else if (range == 2)
                    data = 475;
                else if (range == 3)
                    data = 581;
            }
            else if (channel == 2)
            {
                // Channel 2: Amplitude 2 writes 475, the same as channels 0 and 1, and Amplitude 3
                // writes 581.
                if (range == 0)
                    data = 293;
                else if (range == 1)
                    data = 387;
                else if (range == 2)
                    data = 475;
                else if (range == 3)
                    data = 581;
            }
            else if (channel == 3)
            {
                // Channel 3: 293, 393, 487, 593. Channel 5 holds the same row.
                if (range == 0)
                    data = 293;
                else if (range == 1)
                    data = 393;
                else if (range == 2)
                    data = 487;
                else if (range == 3)
                    data = 593;
            }
            else if (channel == 4)
            {
                // Channel 4 matches channel 3 except at range 3, where it writes 587 instead of
                // 593.
                if (range == 0)
                    data = 293;
                else if (range == 1)
                    data = 393;
                else if (range == 2)
                    data = 487;
                else if (range == 3)
                    data = 587;
            }
            else if (channel == 5)
            {
                // Channel 5: Amplitude 3 writes 593, the largest ALB2 main-tap value, shared with
                // channel 3.
                if (range == 0)
                    data = 293;
                else if (range == 1)
                    data = 393;
                else if (range == 2)
                    data = 487;
                else if (range == 3)
                    data = 593;
            }
            else if (channel == 6)
            {
                // Channel 6: 293, 387, 487, 581. Ranges 1 and 3 equal channel 1, and range 2
                // equals channel 3.
                if (range == 0)
                    data = 293;
                else if (range == 1)
                    data = 387;
                else if (range == 2)
                    data = 487;
                else if (range == 3)
                    data = 581;
            }
            else if (channel == 7)
            {
                // Channel 7: range 2 gives 493, the only ALB2 range 2 entry above 487. A channel
                // of 8 or more matches none of these blocks and writes 0.
                if (range == 0)
                    data = 293;
                else if (range == 1)
                    data = 393;
                else if (range == 2)
                    data = 493;
                else if (range == 3)
                    data = 587;
            }
            // Called even when no entry matched, writing 0 as the main tap.
            MainElements.GetInstance().BaseBoard.setMainTap(channel, data, false);
        }

        /// <summary>
        /// ALB2 pre-cursor table with no line-rate split. Example: channel 0, range 0, Pre 1 gives
        /// -65536 | 65530 = -6.
        /// </summary>
        public void SetPreCursorALB2(int Pre, int range, int channel, double linerate)
        {
            // Same 0xFFFF0000 packing as the ALB1 tables. Example: -65536 | 65530 = -6. A Pre,
            // range or channel outside the table leaves -65536 in place.
            int preemp = -65536;

            // Channel comes from Channel.IndexChannel. Indexes outside 0..7 match no block.
            if (channel == 0)
            {
                // Channel 0, range 0: magnitudes 6, 18, 25, 37, 43, 50, 62 for Pre 1 to 7. For
                // example, Pre 4 sends -65536 | 65499 = -37.
                if (range == 0)
                {
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65530;
                    else if (Pre == 2) preemp |= 65518;
                    else if (Pre == 3) preemp |= 65511;
                    else if (Pre == 4) preemp |= 65499;
                    else if (Pre == 5) preemp |= 65493;
                    else if (Pre == 6) preemp |= 65486;
                    else if (Pre == 7) preemp |= 65474;
                }
                else if (range == 1)
                {
                    // Range 1 for channel 0: magnitudes 12, 25, 31, 43, 56, 68, 75. Pre 5 sends
                    // -65536 | 65480 = -56.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65524;
                    else if (Pre == 2) preemp |= 65511;
                    else if (Pre == 3) preemp |= 65505;
                    else if (Pre == 4) preemp |= 65493;
                    else if (Pre == 5) preemp |= 65480;
                    else if (Pre == 6) preemp |= 65468;
                    else if (Pre == 7) preemp |= 65461;
                }
                else if (range == 2)
                {
                    // Range 2 for channel 0: magnitudes 12, 25, 43, 56, 68, 81, 93. Pre 2 sends
                    // -25 and Pre 7 sends -93.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65524;
                    else if (Pre == 2) preemp |= 65511;
                    else if (Pre == 3) preemp |= 65493;
                    else if (Pre == 4) preemp |= 65480;
                    else if (Pre == 5) preemp |= 65468;
                    else if (Pre == 6) preemp |= 65455;
                    else if (Pre == 7) preemp |= 65443;
                }
                else if (range == 3)
                {
                    // Range 3 for channel 0: magnitudes 18, 31, 50, 68, 81, 100, 112. Pre 6 sends
                    // -65536 | 65436 = -100.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65518;
                    else if (Pre == 2) preemp |= 65505;
                    else if (Pre == 3) preemp |= 65486;
                    else if (Pre == 4) preemp |= 65468;
                    else if (Pre == 5) preemp |= 65455;
                    else if (Pre == 6) preemp |= 65436;
                    else if (Pre == 7) preemp |= 65424;
                }
            }
            else if (channel == 1)
            {
                // Channel 1, range 0, matches channel 0 up to Pre 3 (-25), then sends -31, -43,
                // -50 and -56. Each of channels 2 to 7 uses this same row.
                if (range == 0)
                {
                    // Range 0 trace for channel 1, Pre 4: 65505 is ORed in, and -31 is sent, where
                    // channel 0 sends -37.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65530;
                    else if (Pre == 2) preemp |= 65518;
                    else if (Pre == 3) preemp |= 65511;
                    else if (Pre == 4) preemp |= 65505;
                    else if (Pre == 5) preemp |= 65493;
                    else if (Pre == 6) preemp |= 65486;
                    else if (Pre == 7) preemp |= 65480;
                }
                else if (range == 1)
                {
                    // Ranges 1 to 3 for channel 1 repeat channel 0. For example, range 1, Pre 7
                    // sends -65536 | 65461 = -75.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65524;
                    else if (Pre == 2) preemp |= 65511;
                    else if (Pre == 3) preemp |= 65505;
                    else if (Pre == 4) preemp |= 65493;
                    else if (Pre == 5) preemp |= 65480;
                    else if (Pre == 6) preemp |= 65468;
                    else if (Pre == 7) preemp |= 65461;
                }
                else if (range == 2)
                {
                    // Range 2 for channel 1: Pre 3 sends -65536 | 65493 = -43.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65524;
                    else if (Pre == 2) preemp |= 65511;
                    else if (Pre == 3) preemp |= 65493;
                    else if (Pre == 4) preemp |= 65480;
                    else if (Pre == 5) preemp |= 65468;
                    else if (Pre == 6) preemp |= 65455;
                    else if (Pre == 7) preemp |= 65443;
                }
                else if (range == 3)
                {
                    // Range 3 for channel 1: Pre 5 sends -65536 | 65455 = -81.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65518;
                    else if (Pre == 2) preemp |= 65505;
                    else if (Pre == 3) preemp |= 65486;
                    else if (Pre == 4) preemp |= 65468;
                    else if (Pre == 5) preemp |= 65455;
                    else if (Pre == 6) preemp |= 65436;
                    else if (Pre == 7) preemp |= 65424;
                }
            }
            else if (channel == 2)
            {
                // Channel 2 repeats all four rows of channel 1. For example, range 3, Pre 1 sends
                // -18.
                if (range == 0)
                {
                    // Pre 0 for channel 2 writes 0. Pre 6 in this row sends -65536 | 65486 = -50.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65530;
                    else if (Pre == 2) preemp |= 65518;
                    else if (Pre == 3) preemp |= 65511;
                    else if (Pre == 4) preemp |= 65505;
                    else if (Pre == 5) preemp |= 65493;
                    else if (Pre == 6) preemp |= 65486;
                    else if (Pre == 7) preemp |= 65480;
                }
                else if (range == 1)
                {
                    // Range 1 for channel 2: Pre 7 sends -75, as on channels 0 and 1.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65524;
                    else if (Pre == 2) preemp |= 65511;
                    else if (Pre == 3) preemp |= 65505;
                    else if (Pre == 4) preemp |= 65493;
                    else if (Pre == 5) preemp |= 65480;
                    else if (Pre == 6) preemp |= 65468;
                    else if (Pre == 7) preemp |= 65461;
                }
                else if (range == 2)
                {
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65524;
                    else if (Pre == 2) preemp |= 65511;
                    else if (Pre == 3) preemp |= 65493;
                    else if (Pre == 4) preemp |= 65480;
                    else if (Pre == 5) preemp |= 65468;
                    else if (Pre == 6) preemp |= 65455;
                    else if (Pre == 7) preemp |= 65443;
                }
                else if (range == 3)
                {
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65518;
                    else if (Pre == 2) preemp |= 65505;
                    else if (Pre == 3) preemp |= 65486;
                    else if (Pre == 4) preemp |= 65468;
                    else if (Pre == 5) preemp |= 65455;
                    else if (Pre == 6) preemp |= 65436;
                    else if (Pre == 7) preemp |= 65424;
                }
            }
            else if (channel == 3)
            {
                // Channel 3, range 0, is the shared row from channel 1, -6 through -56.
                if (range == 0)
                {
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65530;
                    else if (Pre == 2) preemp |= 65518;
                    else if (Pre == 3) preemp |= 65511;
                    else if (Pre == 4) preemp |= 65505;
                    else if (Pre == 5) preemp |= 65493;
                    else if (Pre == 6) preemp |= 65486;
                    else if (Pre == 7) preemp |= 65480;
                }
                else if (range == 1)
                {
                    // Range 1 for channel 3: Pre 7 sends -65536 | 65455 = -81, against -75 on
                    // channels 0 to 2.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65524;
                    else if (Pre == 2) preemp |= 65511;
                    else if (Pre == 3) preemp |= 65505;
                    else if (Pre == 4) preemp |= 65493;
                    else if (Pre == 5) preemp |= 65480;
                    else if (Pre == 6) preemp |= 65468;
                    else if (Pre == 7) preemp |= 65455;
                }
                else if (range == 2)
                {
                    // Range 2 for channel 3: Pre 7 sends -65536 | 65436 = -100, against -93 on
                    // channels 0 to 2.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65524;
                    else if (Pre == 2) preemp |= 65511;
                    else if (Pre == 3) preemp |= 65493;
                    else if (Pre == 4) preemp |= 65480;
                    else if (Pre == 5) preemp |= 65468;
                    else if (Pre == 6) preemp |= 65455;
                    else if (Pre == 7) preemp |= 65436;
                }
                else if (range == 3)
                {
                    // Range 3 for channel 3: Pre 5 sends -65536 | 65449 = -87, against -81 on
                    // channel 0.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65518;
                    else if (Pre == 2) preemp |= 65505;
                    else if (Pre == 3) preemp |= 65486;
                    else if (Pre == 4) preemp |= 65468;
                    else if (Pre == 5) preemp |= 65449;
                    else if (Pre == 6) preemp |= 65436;
                    else if (Pre == 7) preemp |= 65424;
                }
            }
            else if (channel == 4)
            {
                // Channel 4: ranges 1 and 2 repeat channel 3, and range 3 repeats channel 0.
                if (range == 0)
                {
                    // Range 0 trace for channel 4, Pre 1: 65530 is ORed in, and -6 is sent.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65530;
                    else if (Pre == 2) preemp |= 65518;
                    else if (Pre == 3) preemp |= 65511;
                    else if (Pre == 4) preemp |= 65505;
                    else if (Pre == 5) preemp |= 65493;
                    else if (Pre == 6) preemp |= 65486;
                    else if (Pre == 7) preemp |= 65480;
                }
                else if (range == 1)
                {
                    // Range 1 for channel 4: Pre 7 sends -81.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65524;
                    else if (Pre == 2) preemp |= 65511;
                    else if (Pre == 3) preemp |= 65505;
                    else if (Pre == 4) preemp |= 65493;
                    else if (Pre == 5) preemp |= 65480;
                    else if (Pre == 6) preemp |= 65468;
                    else if (Pre == 7) preemp |= 65455;
                }
                else if (range == 2)
                {
                    // Range 2 for channel 4: Pre 6 sends -65536 | 65455 = -81.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65524;
                    else if (Pre == 2) preemp |= 65511;
                    else if (Pre == 3) preemp |= 65493;
                    else if (Pre == 4) preemp |= 65480;
                    else if (Pre == 5) preemp |= 65468;
                    else if (Pre == 6) preemp |= 65455;
                    else if (Pre == 7) preemp |= 65436;
                }
                else if (range == 3)
                {
                    // Range 3 for channel 4: Pre 5 sends -81 (65455), not channel 3's -87.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65518;
                    else if (Pre == 2) preemp |= 65505;
                    else if (Pre == 3) preemp |= 65486;
                    else if (Pre == 4) preemp |= 65468;
                    else if (Pre == 5) preemp |= 65455;
                    else if (Pre == 6) preemp |= 65436;
                    else if (Pre == 7) preemp |= 65424;
                }
            }
            else if (channel == 5)
            {
                // Channel 5 repeats channel 3 in all four rows. For example, range 3, Pre 5 sends
                // -87.
                if (range == 0)
                {
                    // Range 0 trace for channel 5, Pre 7: 65480 is ORed in, and -56 is sent.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65530;
                    else if (Pre == 2) preemp |= 65518;
                    else if (Pre == 3) preemp |= 65511;
                    else if (Pre == 4) preemp |= 65505;
                    else if (Pre == 5) preemp |= 65493;
                    else if (Pre == 6) preemp |= 65486;
                    else if (Pre == 7) preemp |= 65480;
                }
                else if (range == 1)
                {
                    // Range 1 for channel 5: Pre 4 sends -65536 | 65493 = -43.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65524;
                    else if (Pre == 2) preemp |= 65511;
                    else if (Pre == 3) preemp |= 65505;
                    else if (Pre == 4) preemp |= 65493;
                    else if (Pre == 5) preemp |= 65480;
                    else if (Pre == 6) preemp |= 65468;
                    else if (Pre == 7) preemp |= 65455;
                }
                else if (range == 2)
                {
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65524;
                    else if (Pre == 2) preemp |= 65511;
                    else if (Pre == 3) preemp |= 65493;
                    else if (Pre == 4) preemp |= 65480;
                    else if (Pre == 5) preemp |= 65468;
                    else if (Pre == 6) preemp |= 65455;
                    else if (Pre == 7) preemp |= 65436;
                }
                else if (range == 3)
                {
                    // Range 3 for channel 5: Pre 7 sends -65536 | 65424 = -112.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65518;
                    else if (Pre == 2) preemp |= 65505;
                    else if (Pre == 3) preemp |= 65486;
                    else if (Pre == 4) preemp |= 65468;
                    else if (Pre == 5) preemp |= 65449;
                    else if (Pre == 6) preemp |= 65436;
                    else if (Pre == 7) preemp |= 65424;
                }
            }
            else if (channel == 6)
            {
                // Channel 6: range 1 follows channel 0 (Pre 7 gives -75), range 2 follows channel
                // 3 (Pre 7 gives -100), and range 3 follows channel 0.
                if (range == 0)
                {
                    // Range 0 trace for channel 6, Pre 2: 65518 is ORed in, and -18 is sent.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65530;
                    else if (Pre == 2) preemp |= 65518;
                    else if (Pre == 3) preemp |= 65511;
                    else if (Pre == 4) preemp |= 65505;
                    else if (Pre == 5) preemp |= 65493;
                    else if (Pre == 6) preemp |= 65486;
                    else if (Pre == 7) preemp |= 65480;
                }
                else if (range == 1)
                {
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65524;
                    else if (Pre == 2) preemp |= 65511;
                    else if (Pre == 3) preemp |= 65505;
                    else if (Pre == 4) preemp |= 65493;
                    else if (Pre == 5) preemp |= 65480;
                    else if (Pre == 6) preemp |= 65468;
                    else if (Pre == 7) preemp |= 65461;
                }
                else if (range == 2)
                {
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65524;
                    else if (Pre == 2) preemp |= 65511;
                    else if (Pre == 3) preemp |= 65493;
                    else if (Pre == 4) preemp |= 65480;
                    else if (Pre == 5) preemp |= 65468;
                    else if (Pre == 6) preemp |= 65455;
                    else if (Pre == 7) preemp |= 65436;
                }
                else if (range == 3)
                {
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65518;
                    else if (Pre == 2) preemp |= 65505;
                    else if (Pre == 3) preemp |= 65486;
                    else if (Pre == 4) preemp |= 65468;
                    else if (Pre == 5) preemp |= 65455;
                    else if (Pre == 6) preemp |= 65436;
                    else if (Pre == 7) preemp |= 65424;
                }
            }
            else if (channel == 7)
            {
                // Channel 7: range 0 is the shared row, and range 1 follows channel 3, so Pre 7
                // sends -81.
                if (range == 0)
                {
                    // Range 0 trace for channel 7, Pre 5: 65493 is ORed in, and -43 is sent.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65530;
                    else if (Pre == 2) preemp |= 65518;
                    else if (Pre == 3) preemp |= 65511;
                    else if (Pre == 4) preemp |= 65505;
                    else if (Pre == 5) preemp |= 65493;
                    else if (Pre == 6) preemp |= 65486;
                    else if (Pre == 7) preemp |= 65480;
                }
                else if (range == 1)
                {
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65524;
                    else if (Pre == 2) preemp |= 65511;
                    else if (Pre == 3) preemp |= 65505;
                    else if (Pre == 4) preemp |= 65493;
                    else if (Pre == 5) preemp |= 65480;
                    else if (Pre == 6) preemp |= 65468;
                    else if (Pre == 7) preemp |= 65455;
                }
                else if (range == 2)
                {
                    // Range 2 for channel 7 sends -31 at Pre 2 and -87 at Pre 6, where the other
                    // channels' range 2 rows send -25 and -81.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65524;
                    else if (Pre == 2) preemp |= 65505;
                    else if (Pre == 3) preemp |= 65493;
                    else if (Pre == 4) preemp |= 65480;
                    else if (Pre == 5) preemp |= 65468;
                    else if (Pre == 6) preemp |= 65449;
                    else if (Pre == 7) preemp |= 65436;
                }
                else if (range == 3)
                {
                    // Range 3 for channel 7: Pre 7 sends -65536 | 65418 = -118, the largest ALB2
                    // pre-cursor magnitude.
                    if (Pre == 0)
                        preemp = 0x00000000;
                    else if (Pre == 1)
                        preemp |= 65518;
                    else if (Pre == 2) preemp |= 65505;
                    else if (Pre == 3) preemp |= 65486;
                    else if (Pre == 4) preemp |= 65468;
                    else if (Pre == 5) preemp |= 65455;
                    else if (Pre == 6) preemp |= 65436;
                    else if (Pre == 7) preemp |= 65418;
                }
            }


            // Called unconditionally, so -65536 is written when nothing matched.
            MainElements.GetInstance().BaseBoard.setPreEmphasis(channel, preemp, false);
        }

        /// <summary>
        /// ALB2 post-cursor table with no line-rate split. Example: channel 0, range 2, Post 7
        /// gives -65536 | 65355 = -181.
        /// </summary>
        public void SetPostCursorALB2(int Post, int range, int channel, double linerate)
        {

            // Same 0xFFFF0000 packing. Example: -65536 | 65318 = -218. Unmatched inputs leave
            // -65536, and Post 0 yields 0.
            int post = -65536;
            // Channel comes from Channel.IndexChannel. Indexes outside 0..7 leave -65536 to be
            // sent.
            if (channel == 0)
            {
                // Channel 0, range 0: Post 1 to 5 send -18, -37, -50, -68 and -81. For example,
                // Post 2 sends -65536 | 65499 = -37.
                if (range == 0)
                {
                    // Post 0 writes 0. A Post of 8 or -1 fails every test and sends -65536.
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65518;
                    else if (Post == 2) post |= 65499;
                    else if (Post == 3) post |= 65486;
                    else if (Post == 4) post |= 65468;
                    else if (Post == 5) post |= 65455;
                    else if (Post == 6) post |= 65436;
                    else if (Post == 7) post |= 65424;
                }
                else if (range == 1)
                {
                    // Range 1 for channel 0: Post 3 sends -65536 | 65468 = -68, and Post 4 sends
                    // -87.
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65511;
                    else if (Post == 2) post |= 65493;
                    else if (Post == 3) post |= 65468;
                    else if (Post == 4) post |= 65449;
                    else if (Post == 5) post |= 65430;
                    else if (Post == 6) post |= 65515;
                    else if (Post == 7) post |= 65512;
                }
                else if (range == 2)
                {
                    // Range 2 for channel 0 steps by 25 from Post 2 on: -56, -81, -106, -131,
                    // -156, -181.
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65511;
                    else if (Post == 2) post |= 65480;
                    else if (Post == 3) post |= 65455;
                    else if (Post == 4) post |= 65430;
                    else if (Post == 5) post |= 65405;
                    else if (Post == 6) post |= 65380;
                    else if (Post == 7) post |= 65355;
                }
                else if (range == 3)
                {
                    // Range 3 for channel 0: Post 1 sends -31 and Post 7 sends -65536 | 65318 =
                    // -218.
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65505;
                    else if (Post == 2) post |= 65468;
                    else if (Post == 3) post |= 65436;
                    else if (Post == 4) post |= 65405;
                    else if (Post == 5) post |= 65374;
                    else if (Post == 6) post |= 65343;
                    else if (Post == 7) post |= 65318;
                }

            }
            else if (channel == 1)
            {
                // Channel 1, range 0: Post 2 sends -31 (65505) rather than channel 0's -37. Each
                // of channels 2 to 7 uses this row as well.
                if (range == 0)
                {
                    // Range 0 trace for channel 1, Post 6: 65436 is ORed in, and -100 is sent.
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65518;
                    else if (Post == 2) post |= 65505;
                    else if (Post == 3) post |= 65486;
                    else if (Post == 4) post |= 65468;
                    else if (Post == 5) post |= 65455;
                    else if (Post == 6) post |= 65436;
                    else if (Post == 7) post |= 65424;
                }
                else if (range == 1)
                {
                    // Range 1 for channel 1: Post 4 sends -65536 | 65449 = -87.
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65511;
                    else if (Post == 2) post |= 65493;
                    else if (Post == 3) post |= 65468;
                    else if (Post == 4) post |= 65449;
                    else if (Post == 5) post |= 65430;
                    else if (Post == 6) post |= 65515;
                    else if (Post == 7) post |= 65512;
                }
                else if (range == 2)
                {
                    // Range 2 for channel 1: Post 5 sends -65536 | 65399 = -137, against -131 on
                    // channel 0.
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65511;
                    else if (Post == 2) post |= 65480;
                    else if (Post == 3) post |= 65455;
                    else if (Post == 4) post |= 65430;
                    else if (Post == 5) post |= 65399;
                    else if (Post == 6) post |= 65374;
                    else if (Post == 7) post |= 65355;
                }
                else if (range == 3)
                {
                    // Range 3 for channel 1: Post 7 sends -65536 | 65311 = -225.
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65505;
                    else if (Post == 2) post |= 65468;
                    else if (Post == 3) post |= 65436;
                    else if (Post == 4) post |= 65405;
                    else if (Post == 5) post |= 65374;
                    else if (Post == 6) post |= 65343;
                    else if (Post == 7) post |= 65311;
                }

            }
            else if (channel == 2)
            {
                // Channel 2 repeats channel 1 in all four rows.
                if (range == 0)
                {
                    // Range 0 trace for channel 2, Post 3: 65486 is ORed in, and -50 is sent.
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65518;
                    else if (Post == 2) post |= 65505;
                    else if (Post == 3) post |= 65486;
                    else if (Post == 4) post |= 65468;
                    else if (Post == 5) post |= 65455;
                    else if (Post == 6) post |= 65436;
                    else if (Post == 7) post |= 65424;
                }
                else if (range == 1)
                {
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65511;
                    else if (Post == 2) post |= 65493;
                    else if (Post == 3) post |= 65468;
                    else if (Post == 4) post |= 65449;
                    else if (Post == 5) post |= 65430;
                    else if (Post == 6) post |= 65515;
                    else if (Post == 7) post |= 65512;
                }
                else if (range == 2)
                {
                    // Range 2 for channel 2: Post 6 sends -65536 | 65374 = -162.
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65511;
                    else if (Post == 2) post |= 65480;
                    else if (Post == 3) post |= 65455;
                    else if (Post == 4) post |= 65430;
                    else if (Post == 5) post |= 65399;
                    else if (Post == 6) post |= 65374;
                    else if (Post == 7) post |= 65355;
                }
                else if (range == 3)
                {
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65505;
                    else if (Post == 2) post |= 65468;
                    else if (Post == 3) post |= 65436;
                    else if (Post == 4) post |= 65405;
                    else if (Post == 5) post |= 65374;
                    else if (Post == 6) post |= 65343;
                    else if (Post == 7) post |= 65311;
                }

            }
            else if (channel == 3)
            {
                // Channel 3, range 0, is the shared row. Post 7 sends -112.
                if (range == 0)
                {
                    // Pre and post are separate methods, so a post-cursor change leaves the
                    // pre-emphasis tap as it was last written.
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65518;
                    else if (Post == 2) post |= 65505;
                    else if (Post == 3) post |= 65486;
                    else if (Post == 4) post |= 65468;
                    else if (Post == 5) post |= 65455;
                    else if (Post == 6) post |= 65436;
                    else if (Post == 7) post |= 65424;
                }
                else if (range == 1)
                {
                    // Range 1 for channel 3: Post 5 sends -65536 | 65424 = -112, against -106 on
                    // channels 0 to 2.
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65511;
                    else if (Post == 2) post |= 65493;
                    else if (Post == 3) post |= 65468;
                    else if (Post == 4) post |= 65449;
                    else if (Post == 5) post |= 65424;
                    else if (Post == 6) post |= 65515;
                    else if (Post == 7) post |= 65512;
                }
                else if (range == 2)
                {
                    // Range 2 for channel 3: Post 4 sends -112, against -106 on channels 0 to 2.
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65511;
                    else if (Post == 2) post |= 65480;
                    else if (Post == 3) post |= 65455;
                    else if (Post == 4) post |= 65424;
                    else if (Post == 5) post |= 65399;
                    else if (Post == 6) post |= 65374;
                    else if (Post == 7) post |= 65355;
                }
                else if (range == 3)
                {
                    // Range 3 for channel 3: Post 5 sends -65536 | 65368 = -168, and Post 6 sends
                    // -200.
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65505;
                    else if (Post == 2) post |= 65468;
                    else if (Post == 3) post |= 65436;
                    else if (Post == 4) post |= 65405;
                    else if (Post == 5) post |= 65368;
                    else if (Post == 6) post |= 65336;
                    else if (Post == 7) post |= 65311;
                }

            }
            else if (channel == 4)
            {
                // Channel 4's range 1 follows channel 3, with Post 5 giving -112.
                if (range == 0)
                {
                    // Range 0 trace for channel 4, Post 4: 65468 is ORed in, and -68 is sent.
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65518;
                    else if (Post == 2) post |= 65505;
                    else if (Post == 3) post |= 65486;
                    else if (Post == 4) post |= 65468;
                    else if (Post == 5) post |= 65455;
                    else if (Post == 6) post |= 65436;
                    else if (Post == 7) post |= 65424;
                }
                else if (range == 1)
                {
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65511;
                    else if (Post == 2) post |= 65493;
                    else if (Post == 3) post |= 65468;
                    else if (Post == 4) post |= 65449;
                    else if (Post == 5) post |= 65424;
                    else if (Post == 6) post |= 65515;
                    else if (Post == 7) post |= 65512;
                }
                else if (range == 2)
                {
                    // Range 2 for channel 4: Post 7 sends -65536 | 65349 = -187. Channels 5, 6 and
                    // 7 hold this same row.
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65511;
                    else if (Post == 2) post |= 65480;
                    else if (Post == 3) post |= 65455;
                    else if (Post == 4) post |= 65424;
                    else if (Post == 5) post |= 65399;
                    else if (Post == 6) post |= 65374;
                    else if (Post == 7) post |= 65349;
                }
                else if (range == 3)
                {
                    // Range 3 for channel 4 follows channel 1: Post 7 sends -225.
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65505;
                    else if (Post == 2) post |= 65468;
                    else if (Post == 3) post |= 65436;
                    else if (Post == 4) post |= 65405;
                    else if (Post == 5) post |= 65374;
                    else if (Post == 6) post |= 65343;
                    else if (Post == 7) post |= 65311;
                }

            }
            else if (channel == 5)
            {
                // Channel 5: ranges 1 and 3 follow channel 3, and range 2 follows channel 4.
                if (range == 0)
                {
                    // Range 0 trace for channel 5, Post 1: 65518 is ORed in, and -18 is sent.
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65518;
                    else if (Post == 2) post |= 65505;
                    else if (Post == 3) post |= 65486;
                    else if (Post == 4) post |= 65468;
                    else if (Post == 5) post |= 65455;
                    else if (Post == 6) post |= 65436;
                    else if (Post == 7) post |= 65424;
                }
                else if (range == 1)
                {
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65511;
                    else if (Post == 2) post |= 65493;
                    else if (Post == 3) post |= 65468;
                    else if (Post == 4) post |= 65449;
                    else if (Post == 5) post |= 65424;
                    else if (Post == 6) post |= 65515;
                    else if (Post == 7) post |= 65512;
                }
                else if (range == 2)
                {
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65511;
                    else if (Post == 2) post |= 65480;
                    else if (Post == 3) post |= 65455;
                    else if (Post == 4) post |= 65424;
                    else if (Post == 5) post |= 65399;
                    else if (Post == 6) post |= 65374;
                    else if (Post == 7) post |= 65349;
                }
                else if (range == 3)
                {
                    // Range 3 for channel 5: Post 6 sends -65536 | 65336 = -200.
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65505;
                    else if (Post == 2) post |= 65468;
                    else if (Post == 3) post |= 65436;
                    else if (Post == 4) post |= 65405;
                    else if (Post == 5) post |= 65368;
                    else if (Post == 6) post |= 65336;
                    else if (Post == 7) post |= 65311;
                }

            }
            else if (channel == 6)
            {
                // Channel 6: range 1 follows channel 0, with Post 5 giving -106, while range 2
                // follows channel 4.
                if (range == 0)
                {
                    // Range 0 trace for channel 6, Post 5: 65455 is ORed in, and -81 is sent.
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65518;
                    else if (Post == 2) post |= 65505;
                    else if (Post == 3) post |= 65486;
                    else if (Post == 4) post |= 65468;
                    else if (Post == 5) post |= 65455;
                    else if (Post == 6) post |= 65436;
                    else if (Post == 7) post |= 65424;
                }
                else if (range == 1)
                {
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65511;
                    else if (Post == 2) post |= 65493;
                    else if (Post == 3) post |= 65468;
                    else if (Post == 4) post |= 65449;
                    else if (Post == 5) post |= 65430;
                    else if (Post == 6) post |= 65515;
                    else if (Post == 7) post |= 65512;
                }
                else if (range == 2)
                {
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65511;
                    else if (Post == 2) post |= 65480;
                    else if (Post == 3) post |= 65455;
                    else if (Post == 4) post |= 65424;
                    else if (Post == 5) post |= 65399;
                    else if (Post == 6) post |= 65374;
                    else if (Post == 7) post |= 65349;
                }
                else if (range == 3)
                {
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65505;
                    else if (Post == 2) post |= 65468;
                    else if (Post == 3) post |= 65436;
                    else if (Post == 4) post |= 65405;
                    else if (Post == 5) post |= 65374;
                    else if (Post == 6) post |= 65343;
                    else if (Post == 7) post |= 65311;
                }
            }
            else if (channel == 7)
            {
                // Channel 7: range 1 follows channel 3, and ranges 2 and 3 follow channel 4.
                if (range == 0)
                {
                    // Range 0 trace for channel 7, Post 2: 65505 is ORed in, and -31 is sent.
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65518;
                    else if (Post == 2) post |= 65505;
                    else if (Post == 3) post |= 65486;
                    else if (Post == 4) post |= 65468;
                    else if (Post == 5) post |= 65455;
                    else if (Post == 6) post |= 65436;
                    else if (Post == 7) post |= 65424;
                }
                else if (range == 1)
                {
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65511;
                    else if (Post == 2) post |= 65493;
                    else if (Post == 3) post |= 65468;
                    else if (Post == 4) post |= 65449;
                    else if (Post == 5) post |= 65424;
                    else if (Post == 6) post |= 65515;
                    else if (Post == 7) post |= 65512;
                }
                else if (range == 2)
                {
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65511;
                    else if (Post == 2) post |= 65480;
                    else if (Post == 3) post |= 65455;
                    else if (Post == 4) post |= 65424;
                    else if (Post == 5) post |= 65399;
                    else if (Post == 6) post |= 65374;
                    else if (Post == 7) post |= 65349;
                }
                else if (range == 3)
                {
                    // Range 3 for channel 7: Post 7 sends -65536 | 65311 = -225.
                    if (Post == 0) post = 0x00000000;
                    else if (Post == 1) post |= 65505;
                    else if (Post == 2) post |= 65468;
                    else if (Post == 3) post |= 65436;
                    else if (Post == 4) post |= 65405;
                    else if (Post == 5) post |= 65374;
                    else if (Post == 6) post |= 65343;
                    else if (Post == 7) post |= 65311;
                }
            }
            // Called unconditionally, so -65536 is written when nothing matched.
            MainElements.GetInstance().BaseBoard.setPostEmphasis(channel, post, false);
        }

        /// <summary>
        /// Pre is the zero-based SelectedIndex, so the first list item sends a zero tap. Each
        /// change rewrites only the pre-emphasis tap, using the Amplitude and channel index held at
        /// that moment. Example: ALBtype 0x01, rate 25, channel 3, Amplitude 1 and the fourth item
        /// (Pre 3) send -65536 | 65500 = -36.
        /// </summary>
        private void PreCursor_Combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
                
            // If the selection is cleared, SelectedIndex becomes -1. That matches no Pre branch,
            // so the initial -65536 is written.
            int preCursorSelectedIndex = PreCursor_Combobox.SelectedIndex;
            // ALBtype 0x01 or 0x04 selects the ALB1 tables, and any other value selects ALB2. This
            // handler checks neither isALB2 nor transceiver mode, unlike the amplitude handler.
            // Channel must already hold a TxChannel, because its IndexChannel is read here.
            if (MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype == 0x01 || MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype == 0x04)
            {
                // The amplitude index is passed as the range argument, so the pre-cursor tap
                // depends on the current amplitude. Changing amplitude only rewrites the main tap.
                // The pre-cursor keeps the value built from the earlier amplitude until this combo
                // box changes again.
                SetPreCursorALB1(preCursorSelectedIndex, Amplitude, Channel.IndexChannel, MainElements.GetInstance().BaseBoard.configUser.LineRate);
            }
            else
            {
                // Any ALBtype other than 0x01 and 0x04 reaches this call. Example: channel 7,
                // Amplitude 2 and the fourth item (Pre 3) send -65536 | 65493 = -43.
                SetPreCursorALB2(preCursorSelectedIndex, Amplitude, Channel.IndexChannel, MainElements.GetInstance().BaseBoard.configUser.LineRate);
            }
        }

        /// <summary>
        /// Post is the zero-based SelectedIndex, and Channel is dereferenced here too, so a
        /// TxChannel must be assigned first. Example: ALBtype 0x04, rate 40, channel 4, Amplitude 3
        /// and Post 7 send -65536 | 65268 = -268.
        /// </summary>
        private void PostCursor_Combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // A cleared selection gives -1, which matches no Post branch, so -65536 is written.
            int postCursorSelectedIndex = PostCursor_Combobox.SelectedIndex;
            // Same board-type split as the pre-cursor handler: ALBtype 0x01 or 0x04 uses the ALB1
            // tables, anything else ALB2.
            if (MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype == 0x01 || MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype == 0x04)
            {
                // As with the pre-cursor, Amplitude supplies the range. The post tap is recomputed
                // only when this selection changes, not when amplitude changes.
                SetPostCursorALB1(postCursorSelectedIndex, Amplitude, Channel.IndexChannel, MainElements.GetInstance().BaseBoard.configUser.LineRate);
            }
            else
            {
                // Example on this path: channel 1, Amplitude 0 and Post 2 send -65536 | 65505 =
                // -31.
                SetPostCursorALB2(postCursorSelectedIndex, Amplitude, Channel.IndexChannel, MainElements.GetInstance().BaseBoard.configUser.LineRate);
            }
        }

        /// <summary>
        /// Runs on every amplitude selection change, including one made from code, and is the only
        /// path in this control that writes the main tap. Channel is read on its first line, so it
        /// must be assigned before the combo box first changes.
        /// </summary>
        private void OutputAmplitude_Combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Do nothing if not transceiver mode
            if (!Channel.isTransceiverMode)
                return;

            // The main tap is written only when the board reports isALB2. Within that case ALBtype
            // still chooses which calibration table is used. On other boards an amplitude change
            // sends nothing to the board.
            if (MainElements.GetInstance().BaseBoard.isALB2)
            {
                // Example: with isALB2 true, ALBtype 0x04, channel 3, Amplitude 2 and rate 25, 525
                // is written from the below-30 ALB1 table.
                if (MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype == 0x01 || MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype == 0x04)
                {
                    // ALBtype 0x01 or 0x04 picks the ALB1 main-tap tables even inside the isALB2
                    // branch.
                    SetMainCursorALB1(Amplitude, Channel.IndexChannel, MainElements.GetInstance().BaseBoard.configUser.LineRate);
                }
                else
                {
                    // Example: ALBtype 0x02, channel 0 and Amplitude 3 write 575. This call does
                    // not rewrite the emphasis taps, so they keep the values built from the
                    // earlier amplitude.
                    SetMainCursorALB2(Amplitude,Channel.IndexChannel, MainElements.GetInstance().BaseBoard.configUser.LineRate);
                }
            }

        }
    }
}
