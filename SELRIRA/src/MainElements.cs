/*
 * A lazily created process-wide singleton that shares the base board GUI reference and one
 * BooleanToVisibilityConverter.
 */
using System.Windows.Controls;

namespace SELRIRA
{
    /// <summary>
    /// MainElemenets is a singleton class holding shared GUI resources
    /// </summary>
    public sealed class MainElements
    {
        BaseBoardGUI _baseBoard;


        private MainElements()
        {
            b2v = new BooleanToVisibilityConverter();
        }


        public static MainElements GetInstance()
        {
            // The lock ensures only one instance is created when threads call at the same time;
            // every call takes the lock.
            lock (_lock)
            {
                if (instance == null)
                    instance = new MainElements();
            }

            return instance;
        }
        private static readonly object _lock = new object();
        private static MainElements instance = null;


        public BaseBoardGUI BaseBoard
        {
            get { return _baseBoard; }
            set { _baseBoard = value; }
        }
        public BooleanToVisibilityConverter b2v;
    }
}
