/*
 * Event data giving a wizard page location plus its new and previous indexes.
 */
namespace SELRIRA
{
    public class WizardPageLocationChangedEventArgs
    {
        public WizardPageLocation PageLocation { get; set; }
        public int PageIndex { get; set; }
        public int PreviousPageIndex { get; set; }
    }
}
