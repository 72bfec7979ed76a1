/*
 * Runs one BertAcquisitionManager capture loop on a BackgroundWorker thread for a set of channels.
 * It turns EnabledBERChannels into a bit mask when the work starts. A BERException from the loop
 * is reported as progress -1 and raised as OnBERCaptureError. Any other progress value passes its
 * UserState on to OnAcquisitionUpdate as a list of MeasurementsData.
 */
using IXROREL.BERT2;
using System.Windows.Controls;
using System.Collections.Generic;
using System.ComponentModel;
using static SELRIRA.GUI_Elements.BoardModel.MeasurementDetails;
using SELRIRA.GUI_Elements.BoardModel;

namespace SELRIRA.GUI_Elements.MeasurementController
{
    class BackgroundBERCapture : BackgroundWorker
    {
        BertAcquisitionManager mlbertmgr_;
        public List<int> EnabledBERChannels { get; set; }

        public delegate void AcquisitionBackgroundWorkerEventHandler(List<MeasurementsData> channelsValues);
        public delegate void BERCaptureErrorEventHandler();

        public event AcquisitionBackgroundWorkerEventHandler OnAcquisitionUpdate;
        public event BERCaptureErrorEventHandler OnBERCaptureError;

        public BackgroundBERCapture(BertAcquisitionManager mlbertmgr) : base()
        {
            mlbertmgr_ = mlbertmgr;
            this.DoWork += BackgroundBERCapture_DoWork;
            this.WorkerReportsProgress = true;
            this.ProgressChanged += BackgroundBERCapture_ProgressChanged;
            this.WorkerSupportsCancellation = true;
            EnabledBERChannels = new List<int>();
        }

        private void BackgroundBERCapture_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == -1)
            {
                OnBERCaptureError?.Invoke();
            }
            else
            {
                // If UserState is not a List<MeasurementsData>, subscribers receive null.
                OnAcquisitionUpdate?.Invoke(e.UserState as List<MeasurementsData>);
            }
        }

        private void BackgroundBERCapture_DoWork(object sender, DoWorkEventArgs e)
        {
            // The mask is built once, when the work starts, so changes to EnabledBERChannels after
            // that have no effect on the running capture.
            ushort mask = 0;
            foreach (int numChannel in EnabledBERChannels)
            {
                // Bit n marks channel n. Channels 0 and 3 give 0b1001, which is 9. Duplicate
                // channels set the same bit, and only channels 0 to 15 fit in the ushort.
                mask |= (ushort)(1 << numChannel);
            }
            try
            {
                // The worker thread stays inside this call until it returns or throws, and the
                // work completes when it does.
                mlbertmgr_.StartBERCaptureLoop(mask);
            }
            catch (BERException)
            {
                this.ReportProgress(-1);
            }
        }
    }
}
