/*
 * Shows a transceiver's diagnostic readings: module temperature, supply voltage and three
 * auxiliary values in moduleMonitor, plus one TX and one RX channel monitor per channel. The
 * constructor only sizes the per-channel arrays. The monitors and their labels are created when
 * UC_Loaded calls populateChannels. UpdateMonitorData casts the incoming object to
 * TransceiverMonitorValues, formats each reading with its alarm and warning flags, and then hands
 * the same object to every channel monitor, so it needs the Loaded handler to have run first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SELRIRA.GUI_Elements.TransceiverControls
{
    /// <summary>
    /// Interaction logic for UC_DiagnosticMonitoringPopup.xaml
    /// </summary>
    public partial class UC_DiagnosticMonitoringPopup : UserControl, ITransceiverMonitor
    {
        /// <summary>
        /// Indexed by channel number and filled in populateChannels; entries stay null until then.
        /// </summary>
        private TX_TransceiverChannelMonitor[] TXMonitor;
        private RX_TransceiverChannelMonitor[] RXMonitor;
        /// <summary>
        /// The setter only stores the count; the arrays are sized once in the constructor, so
        /// changing it later does not resize them.
        /// </summary>
        private int numberOfChannels_;
        public int NumberOfChannels
        {
            get
            {
                return numberOfChannels_;
            }
            set
            {
                numberOfChannels_ = value;
            }
        }
        public UC_DiagnosticMonitoringPopup(int numberOfChannels)
        {
            InitializeComponent();
            NumberOfChannels = numberOfChannels;

            TXMonitor = new TX_TransceiverChannelMonitor[NumberOfChannels];
            RXMonitor = new RX_TransceiverChannelMonitor[NumberOfChannels];
        }

        /// <summary>
        /// Lays out the channels as two halves side by side. The first half goes to label column 0
        /// and monitor column 1, the rest to columns 3 and 4, and the row is i % (NumberOfChannels
        /// / 2). With 8 channels, channel 5 lands in row 1, columns 3 and 4. One Auto-height row is
        /// added per channel in each grid.
        /// </summary>
        private void populateChannels()
        {
            for (int i = 0; i < NumberOfChannels; ++i)
            {
                RowDefinition row_tx = new RowDefinition()
                {
                    Height = GridLength.Auto
                };
                this.grid_TXMonitor.RowDefinitions.Add(row_tx);

                Label tx_channel = new Label();

                tx_channel.Content = "TX " + i.ToString();
                // Dark theme uses white label text; otherwise a dark grey of RGB(60,60,60).
                if (Appearance.DarkTheme)
                {
                    tx_channel.Foreground = System.Windows.Media.Brushes.White;
                }
                else
                {
                    tx_channel.Foreground = new System.Windows.Media.SolidColorBrush(
                            Color.FromRgb(60, 60, 60));

                }
                tx_channel.FontSize = 15;

                Grid.SetRow(tx_channel, i % (NumberOfChannels / 2));
                Grid.SetColumn(tx_channel, ((i < (NumberOfChannels / 2)) ? 0 : 3));

                TXMonitor[i] = new TX_TransceiverChannelMonitor(i);
                Grid.SetRow(TXMonitor[i], i % (NumberOfChannels / 2));
                Grid.SetColumn(TXMonitor[i], ((i < (NumberOfChannels / 2)) ? 1 : 4));


                this.grid_TXMonitor.Children.Add(tx_channel);
                this.grid_TXMonitor.Children.Add(TXMonitor[i]);

                Label rx_channel = new Label();
                RXMonitor[i] = new RX_TransceiverChannelMonitor(i);
                rx_channel.Content = "RX " + i.ToString();
                if (Appearance.DarkTheme)
                {
                    rx_channel.Foreground = System.Windows.Media.Brushes.White;
                }
                else
                {
                    rx_channel.Foreground = new System.Windows.Media.SolidColorBrush(
                            Color.FromRgb(60, 60, 60));

                }
                rx_channel.FontSize = 15;

                RowDefinition row_rx = new RowDefinition()
                {
                    Height = GridLength.Auto
                };
                this.grid_RXMonitor.RowDefinitions.Add(row_rx);

                Grid.SetRow(rx_channel, i % (NumberOfChannels / 2));
                Grid.SetColumn(rx_channel, ((i < (NumberOfChannels / 2)) ? 0 : 3));

                Grid.SetRow(RXMonitor[i], i % (NumberOfChannels / 2));
                Grid.SetColumn(RXMonitor[i], ((i < (NumberOfChannels / 2)) ? 1 : 4));

                this.grid_RXMonitor.Children.Add(rx_channel);
                this.grid_RXMonitor.Children.Add(RXMonitor[i]);

            }
        }

        public void UpdateMonitorData(object data)
        {
            TransceiverMonitorValues trans = (TransceiverMonitorValues)data;


            if (!trans.Equals(null))
            {
                // "0.00" formatting follows the current culture, so the decimal separator can
                // differ between machines.
                moduleMonitor.MonitorTemp = trans.temperature.ToString("0.00") +
                    "°C";

                moduleMonitor.MonitorTempLowAlarmState = trans.tempLA;
                moduleMonitor.MonitorTempHighAlarmState = trans.tempHA;
                moduleMonitor.MonitorTempLowWarningState = trans.tempLW;
                moduleMonitor.MonitorTempHighWarningState = trans.tempHW;

                // Normal is shown only when none of the four low/high alarm or warning flags is
                // set.
                moduleMonitor.MonitorTempNormalState = !(moduleMonitor.MonitorTempLowAlarmState ||
                    moduleMonitor.MonitorTempHighAlarmState || moduleMonitor.MonitorTempLowWarningState ||
                        moduleMonitor.MonitorTempHighWarningState);

                moduleMonitor.MonitorSupply = trans.supply.ToString("0.00") +
                    "V";
                moduleMonitor.MonitorSupplyLowAlarmState = trans.supplyLA;
                moduleMonitor.MonitorSupplyHighAlarmState = trans.supplyHA;
                moduleMonitor.MonitorSupplyLowWarningState = trans.supplyLW;
                moduleMonitor.MonitorSupplyHighWarningState = trans.supplyHW;

                moduleMonitor.MonitorSupplyNormalState = !(moduleMonitor.MonitorSupplyLowAlarmState ||
                    moduleMonitor.MonitorSupplyHighAlarmState ||
                        moduleMonitor.MonitorSupplyLowWarningState || moduleMonitor.MonitorSupplyHighWarningState);

                // Reads the raw value as a 16-bit two's-complement number. 0xFFFE becomes
                // -(0x0002) = -2, and 0x0010 stays 16.
                float aux1 = (trans.aux1 & 0x8000) != 0 ?
                    -((~trans.aux1 + 1) & 0xFFFF) :
                        trans.aux1;

                // In TEC mode, full positive scale 0x7FFF maps to 100 in "mA", so 16384 shows
                // about 50.00. Otherwise the signed raw value is shown without a unit. The
                // division is floating-point because aux1 is a float.
                aux1 = trans.AUX1_isTEC ? (aux1 / 0x7FFF) * 100 : aux1;

                moduleMonitor.MonitorAUX1 = aux1.ToString("0.00") +
                    (trans.AUX1_isTEC ? "mA" : "");
                moduleMonitor.MonitorAUX1LowAlarmState = trans.aux1LA;
                moduleMonitor.MonitorAUX1HighAlarmState = trans.aux1HA;
                moduleMonitor.MonitorAUX1LowWarningState = trans.aux1LW;
                moduleMonitor.MonitorAUX1HighWarningState = trans.aux1HW;

                moduleMonitor.MonitorAUX1NormalState = !(moduleMonitor.MonitorAUX1LowAlarmState ||
                    moduleMonitor.MonitorAUX1HighAlarmState ||
                        moduleMonitor.MonitorAUX1LowWarningState || moduleMonitor.MonitorAUX1HighWarningState);

                float aux2 = (trans.aux2 & 0x8000) != 0 ?
                    -((~trans.aux2 + 1) & 0xFFFF) :
                        trans.aux2;

                // Non-TEC values are in 1/256 °C steps, so 0x1980 (6528) shows 25.50°C.
                aux2 = trans.AUX2_isTEC ? ((aux2 / 0x7FFF) * 100) : (aux2/256f);

                moduleMonitor.MonitorAUX2 = aux2.ToString("0.00") +
                    (trans.AUX2_isTEC ? "mA" : "°C");


                moduleMonitor.MonitorAUX2LowAlarmState = trans.aux2LA;
                moduleMonitor.MonitorAUX2HighAlarmState = trans.aux2HA;
                moduleMonitor.MonitorAUX2LowWarningState = trans.aux2LW;
                moduleMonitor.MonitorAUX2HighWarningState = trans.aux2HW;

                moduleMonitor.MonitorAUX2NormalState = !(moduleMonitor.MonitorAUX2LowAlarmState ||
                    moduleMonitor.MonitorAUX2HighAlarmState ||
                        moduleMonitor.MonitorAUX2LowWarningState || moduleMonitor.MonitorAUX2HighWarningState);


                float aux3;

                // In VCC mode the raw value is unsigned in 1/10000 V steps, so 33000 shows 3.30V.
                // Otherwise it is signed like aux1 and scaled by 1/256 to °C.
                if (trans.AUX3_isVCC)
                {
                    aux3 = ((float)trans.aux3) / 10000f;
                }
                else
                {
                    aux3 = (trans.aux3 & 0x8000) != 0 ?
                    -((~trans.aux3 + 1) & 0xFFFF) :
                        trans.aux3;
                    aux3 /= 256f;
                }

                moduleMonitor.MonitorAUX3 = aux3.ToString("0.00") +
                    (trans.AUX3_isVCC ? "V" : "°C");


                moduleMonitor.MonitorAUX3LowAlarmState = trans.aux3LA;
                moduleMonitor.MonitorAUX3HighAlarmState = trans.aux3HA;
                moduleMonitor.MonitorAUX3LowWarningState = trans.aux3LW;
                moduleMonitor.MonitorAUX3HighWarningState = trans.aux3HW;

                moduleMonitor.MonitorAUX3NormalState = !(moduleMonitor.MonitorAUX3LowAlarmState ||
                    moduleMonitor.MonitorAUX3HighAlarmState ||
                        moduleMonitor.MonitorAUX3LowWarningState || moduleMonitor.MonitorAUX3HighWarningState);

                // Each channel monitor receives the whole data object and picks out its own
                // channel. This needs populateChannels to have created the array entries.
                for (int i = 0; i < this.NumberOfChannels; ++i)
                {
                    TXMonitor[i].UpdateMonitorData(data);
                    RXMonitor[i].UpdateMonitorData(data);
                }
            }
        }

        /// <summary>
        /// Builds the channel rows and monitors once the control is loaded, which makes the
        /// per-channel arrays usable by UpdateMonitorData.
        /// </summary>
        private void UC_Loaded(object sender, RoutedEventArgs e)
        {
            populateChannels();
        }
    }
}
