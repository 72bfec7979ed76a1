/*
 * Hosts a tab control of receive diagnostics whose tabs are built at load time from
 * SupportMeasurements: FFE taps, SNR and histogram, in that fixed order. OnLoad reads
 * SupportMeasurements and rxChannel without null checks, so they must be set before the control
 * loads. Once the tabs exist, OnDiagnosticsStart tells the owner to begin, and UpdateData then
 * passes incoming Diagnostics arrays to the non-histogram tabs. Histogram tabs report through
 * their own OnHistogramUpdate, which this popup forwards unchanged.
 */
using SELRIRA.GUI_Elements.RXDiagnostics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace SELRIRA.GUI_Elements.BoardView.Popups
{
    public partial class RxDiagnosticsPopup : UserControl, IDiagnostics
    {
        // we need this to keep track of what tabs we added dynamically
        private static readonly Dictionary<DIAGNOSTICSMEASUREMENTS, string> DiagnosticsMapping = new Dictionary<DIAGNOSTICSMEASUREMENTS, string> 
        { 
        {DIAGNOSTICSMEASUREMENTS.FFETAPS, "FFE Taps" },
        {DIAGNOSTICSMEASUREMENTS.SNR, "SNR" },
        {DIAGNOSTICSMEASUREMENTS.HISTOGRAM, "Histogram" }
        };

        // we get main elements to see if we are running in ALB2 .. in which case we set to snr by default.
        private MainElements mainElements;
        private BaseBoardGUI baseBoard;

        public delegate void RxDiagnosticsStartEventHandler();
        public event RxDiagnosticsStartEventHandler OnDiagnosticsStart;

        public delegate void HistogramDataUpdateEventHandler(IDiagnostics sender);
        public event HistogramDataUpdateEventHandler OnHistogramUpdate;


        /// <summary>
        /// Decides which tabs are created. The array order has no effect, since OnLoad fixes the
        /// tab order.
        /// </summary>
        private DIAGNOSTICSMEASUREMENTS[] supportedMeasurements_;

        public DIAGNOSTICSMEASUREMENTS[] SupportMeasurements { 
            get{ return supportedMeasurements_;}
            set{supportedMeasurements_ = value;}
        }

        /// <summary>
        /// Given to the histogram tab at load, and to every non-FFE, non-histogram tab on each
        /// UpdateData call.
        /// </summary>
        private List<int> availableHistogramChannels_ = new List<int>();


        public List<int> AvailableHistogramChannels
        {
            get { return availableHistogramChannels_; }
            set { availableHistogramChannels_ = value; }
        }


        /// <summary>
        /// Given to the FFE tab at load, and again to it on each UpdateData call.
        /// </summary>
        private List<int> availableFFEChannels_ = new List<int>();

        public List<int> AvailableFFEChannels
        {
            get { return availableFFEChannels_; }
            set { availableFFEChannels_ = value; }
        }

        public int channelNumber { get; set; }
        public RxChannel rxChannel { get; set; }
        public int xValueNumber { get; set; }

        public RxDiagnosticsPopup()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// Anything other than a Diagnostics array, including null, is ignored. Histogram tabs are
        /// skipped. Every other tab first gets its channel list refreshed (FFE tabs get
        /// AvailableFFEChannels, the rest AvailableHistogramChannels), then receives the whole
        /// array.
        /// </summary>
        public void UpdateData(object value)
        {
            Diagnostics[] diagArr = value as Diagnostics[];
            if (diagArr == null) { return; }

            foreach (TabItem tb in rxDiagnostics.Items)
            {
                if (tb.Content is HistogramDiagnostics)
                    continue;

                var diag = tb.Content as IDiagnostics;
                diag.SetAvailableChannels(diag is FFETapsDiagnostics ? AvailableFFEChannels : AvailableHistogramChannels);
                if (diag != null)
                {
                    diag.UpdateData(diagArr);
                };
            }
        }

        public void SetAvailableChannels(List<int> availableChannels)
        {
            
        }

        /// <summary>
        /// A measurement missing from SupportMeasurements simply gets no tab.
        /// </summary>
        private void OnLoad()
        {
            if (SupportMeasurements.Contains(DIAGNOSTICSMEASUREMENTS.FFETAPS))
            {
                TabItem tbDiagFfe = new TabItem();
                tbDiagFfe.Header = DiagnosticsMapping[DIAGNOSTICSMEASUREMENTS.FFETAPS];

                FFETapsDiagnostics diagFFE = new FFETapsDiagnostics(channelNumber)
                {
                    ChannelIndex_ = rxChannel.IndexChannel,
                    AvailableChannels = AvailableFFEChannels
                };
                tbDiagFfe.Content = diagFFE;
                rxDiagnostics.Items.Add(tbDiagFfe);
            }
            if (SupportMeasurements.Contains(DIAGNOSTICSMEASUREMENTS.SNR))
            {
                // The SNR tab starts with every channel index below channelNumber: for example, 4
                // gives 0, 1, 2, 3, and zero or less gives an empty list.
                List<int> channels = new List<int>();
                for (int i = 0; i < channelNumber; i++)
                {
                    channels.Add(i);
                }

                TabItem tbDiagSNR = new TabItem();
                tbDiagSNR.Header = DiagnosticsMapping[DIAGNOSTICSMEASUREMENTS.SNR];
                SNRDiagnostics diagSNR = new SNRDiagnostics(channelNumber)
                {
                    ChannelIndex_ = rxChannel.IndexChannel,
                    AvailableChannels = channels
                };
                tbDiagSNR.Content = diagSNR;
                rxDiagnostics.Items.Add(tbDiagSNR);
            }
            if (SupportMeasurements.Contains(DIAGNOSTICSMEASUREMENTS.HISTOGRAM))
            {
                TabItem tbDiagHist = new TabItem();
                tbDiagHist.Header = DiagnosticsMapping[DIAGNOSTICSMEASUREMENTS.HISTOGRAM];
                HistogramDiagnostics diagHist = new HistogramDiagnostics(channelNumber, xValueNumber)
                {
                    ChannelIndex_ = rxChannel.IndexChannel,
                    AvailableChannels = AvailableHistogramChannels
                };
                // The forwarder passes on the histogram tab's own sender, so the owner can tell
                // which diagnostics raised the update.
                diagHist.OnHistogramUpdate += DiagHistogram_OnHistogramUpdate;
                tbDiagHist.Content = diagHist;
                rxDiagnostics.Items.Add(tbDiagHist);
            }
        }

        private void DiagHistogram_OnHistogramUpdate(IDiagnostics sender)
        {
            OnHistogramUpdate?.Invoke(sender);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            mainElements = MainElements.GetInstance();
            baseBoard = mainElements.BaseBoard;
            OnLoad();

            // The header test compares against the literal "SNR", which must match the
            // DiagnosticsMapping entry. Without a match, the tab control keeps its default
            // selection.
            if(mainElements.BaseBoard.isALB2)
            {
                foreach (TabItem tb in rxDiagnostics.Items)
                    if (tb.Header.Equals("SNR"))
                    {
                        tb.IsSelected = true;
                        break;
                    }
            }

            // Raised only after OnLoad has built the tabs, so data arriving through UpdateData has
            // tabs to reach.
            OnDiagnosticsStart?.Invoke();
        }
    }
}
