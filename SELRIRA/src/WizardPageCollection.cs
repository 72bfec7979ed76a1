using System.Collections.Generic;
using System.Linq;

namespace SELRIRA
{
    /// <summary>
    /// The wizard's pages keyed by their position. Pages are shown in ascending key order; the key
    /// of the page on show is also its WizardPageLocation.
    /// </summary>
    public class WizardPageCollection : Dictionary<int, IWizardMaintenancePage>
    {
        public delegate void WizardPageLocationChangedEventHandler(WizardPageLocationChangedEventArgs e);

        public event WizardPageLocationChangedEventHandler WizardPageLocationChanged;

        private int currentIndex = -1;

        /// <summary>
        /// The page on show, or null before the first move.
        /// </summary>
        public IWizardMaintenancePage CurrentPage
        {
            get { return ContainsKey(currentIndex) ? this[currentIndex] : null; }
        }

        public WizardPageLocation PageLocation
        {
            get { return (WizardPageLocation)currentIndex; }
        }

        /// <summary>
        /// True when a later page exists and the page on show allows going on.
        /// </summary>
        public bool CanMoveNext
        {
            get { return NextIndex() != -1 && CurrentPage != null && CurrentPage.EnableNextButton; }
        }

        /// <summary>
        /// True when an earlier page exists and the page on show allows going back.
        /// </summary>
        public bool CanMovePrevious
        {
            get { return PreviousIndex() != -1 && CurrentPage != null && CurrentPage.EnableBackButton; }
        }

        public void MovePageFirst()
        {
            if (Count > 0)
            {
                MoveTo(Keys.Min());
            }
        }

        public void MovePageNext()
        {
            int next = NextIndex();
            if (next != -1)
            {
                MoveTo(next);
            }
        }

        public void MovePagePrevious()
        {
            int previous = PreviousIndex();
            if (previous != -1)
            {
                MoveTo(previous);
            }
        }

        private int NextIndex()
        {
            IEnumerable<int> later = Keys.Where(k => k > currentIndex);
            return later.Any() ? later.Min() : -1;
        }

        private int PreviousIndex()
        {
            if (currentIndex == -1)
            {
                return -1;
            }
            IEnumerable<int> earlier = Keys.Where(k => k < currentIndex);
            return earlier.Any() ? earlier.Max() : -1;
        }

        private void MoveTo(int index)
        {
            int previous = currentIndex;
            currentIndex = index;
            WizardPageLocationChanged?.Invoke(new WizardPageLocationChangedEventArgs
            {
                PageLocation = (WizardPageLocation)index,
                PageIndex = index,
                PreviousPageIndex = previous
            });
        }
    }
}
