/*
 * Lets a view select or cancel an amplitude range identified by index.
 */
namespace SELRIRA.GUI_Elements.BoardView
{
    public interface IAmplitudeRangeSelector
    {
        void SelectAmplitudeRange(int rangeIndex);
        void CancelSelection(int rangeIndex);
    }
}
