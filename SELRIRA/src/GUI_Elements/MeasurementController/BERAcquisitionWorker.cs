/*
 * Polls BertAcquisitionManager on a BackgroundWorker thread, once every Interval milliseconds,
 * until cancellation is requested. Each result goes back through ReportProgress, so
 * OnBERDataAcquired and OnBERAcquisitionError are raised from the ProgressChanged handler and not
 * from the polling thread. A progress value of -1 signals an error, and polling carries on after
 * one.
 */
using IXROREL.BERT2;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace SELRIRA.GUI_Elements.MeasurementController
{
    class BERAcquisitionWorker : BackgroundWorker
    {
        BertAcquisitionManager mlbertmgr_;
        protected int interval_;

        public static object _WorkerLock = new Object();

        public event Action<MeasurementsData[]> OnBERDataAcquired;
        public delegate void BERAcquisitionErrorEventHandler();
        public event BERAcquisitionErrorEventHandler OnBERAcquisitionError;

        public BERAcquisitionWorker(BertAcquisitionManager mlbertmgr) : base()
        {
            mlbertmgr_ = mlbertmgr;
            this.WorkerReportsProgress = true;
            this.WorkerSupportsCancellation = true;
            this.DoWork += BERAcquisitionWorker_DoWork;
            this.ProgressChanged += BERAcquisitionWorker_ProgressChanged;
            // Assigned through the property, so it meets the 500 ms lower bound checked there.
            this.Interval = 500;
        }

        public int Interval
        {
            get { return interval_; }
            set
            {
                // Values under 500 ms throw and leave the current interval as it was.
                if (value < 500)
                {
                    throw new BERException();
                }
                else
                {
                    interval_ = value;
                }
            }
        }

        private void BERAcquisitionWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            while (!this.CancellationPending)
            {
                try
                {
                    // The wait comes before the fetch, so the first data arrives one interval
                    // after the worker starts. Blocking is acceptable here because this runs on
                    // the worker thread.
                    Task.Delay(Interval).Wait();
                    MeasurementsData[] values = mlbertmgr_.GetAvailableBERData();
                    this.ReportProgress(0, values);
                }
                catch (BERException)
                {
                    // The error is reported and the loop continues, so the next pass retries after
                    // another interval.
                    this.ReportProgress(-1);
                }
            }
        }

        private void BERAcquisitionWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // On the error report UserState is null, so the -1 check must come before the data
            // branch.
            MeasurementsData[] values = e.UserState as MeasurementsData[];
            if (e.ProgressPercentage == -1)
            {
                OnBERAcquisitionError?.Invoke();
            }
            else if (values != null)
            {
                OnBERDataAcquired?.Invoke(values);
            }
        }
    }
}
