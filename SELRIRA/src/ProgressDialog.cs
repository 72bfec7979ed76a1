/*
 * Relays progress numbers and status text from any thread to subscribers through two Progress<T>
 * instances whose callbacks raise OnProgressUpdate and OnStatusUpdate.
 */
using System;

namespace SELRIRA
{
    public class ProgressDialog
    {
        /// <summary>
        /// A wrapper for IProgress in UI thread context. Automatically switches to UI thread context.
        /// </summary>
        private IProgress<int> progress;
        private IProgress<string> status;
        private readonly object progLock;
        private readonly object statusLock;
        public event EventHandler<int> OnProgressUpdate;
        public event EventHandler<string> OnStatusUpdate;

        public ProgressDialog()
        {
            // Progress<T> captures the SynchronizationContext current at construction, so building
            // this on the UI thread makes both events run there, and Report returns without
            // waiting for the handlers.
            progress = new Progress<int>(prog => OnProgressUpdate?.Invoke(this, prog));
            progLock = new object();

            status = new Progress<string>(prog => OnStatusUpdate?.Invoke(this, prog));
            statusLock = new object();
        }

        public void updateProgress(int prog)
        {
            lock (progLock)
            {
                progress.Report(prog);
            }
        }

        public void updateStatus(string stat)
        {
            lock (statusLock)
            {
                status.Report(stat);
            }
        }

        public void updateStatusAndProgress(int prog, string status)
        {
            // Status is posted before progress, so a handler watching both sees the new text
            // first.
            updateStatus(status);
            updateProgress(prog);
        }
    }
}
