/*
 * Code-behind that only loads the control's XAML content in its constructor.
 */
using System.Windows.Controls;

namespace SELRIRA.GUI_Elements.BoardView.Themes
{
    public partial class UserControl1 : UserControl
    {
        public UserControl1()
        {
            InitializeComponent();
        }
    }
}
