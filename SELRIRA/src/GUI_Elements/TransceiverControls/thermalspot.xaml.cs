/*
 * Shows power spots as rectangles, red when on and dark grey when off, with their state held in
 * isSpotOn. RefreshPowerSpots can reload that array from a two-byte bit mask before repainting
 * every rectangle. Each click handler toggles one flag, writes it to the board through bertAcqMgr
 * and then repaints the clicked rectangle. On load, ALB2 boards read three spots back from
 * hardware.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.ComponentModel;

namespace SELRIRA.GUI_Elements.TransceiverControls
{
    /// <summary>
    /// Interaction logic for ThermalSpot.xaml
    /// </summary>
    /// 
    public partial class ThermalSpot : UserControl
    {
        public Action<int, bool[]> OnSpotPressed; //passes a boolean list on the 16 spots

        /// <summary>
        /// One flag per spot, all false at first; RefreshPowerSpots colours rect_spotN from index
        /// N-1.
        /// </summary>
        private bool[] isSpotOn = new bool[16];

        public event PropertyChangedEventHandler PropertyChanged;

        public bool isALBSpotOn = false;
        public ThermalSpot()
        {
            InitializeComponent();
        }

        public void RefreshPowerSpots(byte[] spots = null)
        {

            if (spots != null)
            {
                for (int j = 0; j < 2; j++)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        // Bit i of byte j sets flag j*8+i, so spots {0x05, 0x80} turns on flags 0,
                        // 2 and 15. The array needs at least two bytes.
                        isSpotOn[(j * 8) + i] = (spots[j] & (byte)Math.Pow(2, i)) == (byte)Math.Pow(2, i);
                    }
                }
            }
            // Only the first Grid child is searched. Every Rectangle in it must be named rect_spot
            // followed by 1 to 16, because the nine-character prefix is cut off and the rest is
            // parsed; for example, rect_spot10 reads flag 9.
            var rectList = this.FindChildren<Grid>().ToList()[0].FindChildren<Rectangle>();

            foreach (Rectangle r in rectList)
            {

                int spotNo = int.Parse(r.Name.Substring(9, r.Name.Length - 9));
                r.Fill = isSpotOn[spotNo - 1] ? Brushes.Red : Brushes.DarkGray;

            }

        }

        private void rect_spot_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            // Toggles flag 2 and drives ALB spot 3, the same as the rect_spot8 handler. The
            // hardware write happens before the repaint.
            isSpotOn[2] = isSpotOn[2] ? false : true;

            MainElements.GetInstance().BaseBoard.bertAcqMgr.SetALBPowerSpot(3, (isSpotOn[2] ? 1 : 0), false);

            rect_spot8.Fill = isSpotOn[2] ? Brushes.Red : Brushes.DarkGray;
        }

        private void rect_spot8_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            isSpotOn[2] = isSpotOn[2] ? false : true;

            MainElements.GetInstance().BaseBoard.bertAcqMgr.SetALBPowerSpot(3, (isSpotOn[2] ? 1 : 0), false);

            rect_spot8.Fill = isSpotOn[2] ? Brushes.Red : Brushes.DarkGray;

        }

        private void rect_spot9_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            isSpotOn[0] = isSpotOn[0] ? false : true;

            // Here flag 0 drives ALB spot 1.
            MainElements.GetInstance().BaseBoard.bertAcqMgr.SetALBPowerSpot(1, (isSpotOn[0] ? 1 : 0), false);

            rect_spot9.Fill = isSpotOn[0] ? Brushes.Red : Brushes.DarkGray;
        }

        private void rect_spot10_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            isSpotOn[1] = isSpotOn[1] ? false : true;

            MainElements.GetInstance().BaseBoard.bertAcqMgr.SetALBPowerSpot(2, (isSpotOn[1] ? 1 : 0), false);

            rect_spot10.Fill = isSpotOn[1] ? Brushes.Red : Brushes.DarkGray;
        }


        private void R_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void R_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        public void Enable()
        {
            IsEnabled = true;
            // Raised after IsEnabled changes so that a binding on DisabledVisibility re-reads it.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DisabledVisibility"));
        }

        public void Disable()
        {
            IsEnabled = false;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DisabledVisibility"));
        }

        public System.Windows.Visibility DisabledVisibility
        {
            get
            {
                if (IsEnabled)
                {
                    return Visibility.Hidden;
                }
                else return Visibility.Visible;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // On other boards the flags stay false and the rectangles keep their XAML fill.
            if (MainElements.GetInstance().BaseBoard.isALB2)
            {

                int spot1 = 0, spot2 = 0, spot3 = 0;
                MainElements.GetInstance().BaseBoard.bertAcqMgr.ReadALBPowerSpot(1, ref spot1, false);

                // Only a read value of exactly 1 counts as on.
                isSpotOn[0] = ( spot1 == 1 );

                MainElements.GetInstance().BaseBoard.bertAcqMgr.ReadALBPowerSpot(2, ref spot2, false);

                isSpotOn[1] = (spot2 == 1);

                MainElements.GetInstance().BaseBoard.bertAcqMgr.ReadALBPowerSpot(3, ref spot3, false);
                isSpotOn[2] = (spot3 == 1);

                rect_spot10.Fill = isSpotOn[1] ? Brushes.Red : Brushes.DarkGray;
                rect_spot9.Fill = isSpotOn[0] ? Brushes.Red : Brushes.DarkGray;
                rect_spot8.Fill = isSpotOn[2] ? Brushes.Red : Brushes.DarkGray;
            }


        }
    }
}
