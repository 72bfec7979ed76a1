/*
 * A WPF user control for one table row of five text cells. Each LabelContent setter stores its
 * value and raises PropertyChanged with its own property name, so bindings that resolve against
 * the control itself refresh. IsTitle instead recolors the cells directly.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SELRIRA.GUI_Elements.TransceiverControls
{
    public partial class MSATableContent : UserControl, INotifyPropertyChanged
    {


        private string labelContent1_; 
        private string labelContent2_; 
        private string labelContent3_; 
        private string labelContent4_; 
        private string labelContent5_; 
        private bool   isTitle_;

        public event PropertyChangedEventHandler PropertyChanged; 
        private void OnPropertyChanged(string propName)
        {
            // With no subscribers the event is null, so the check avoids a null invocation.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        public MSATableContent()
        {
            // InitializeComponent creates the named labels that IsTitle writes to.
            InitializeComponent();
            // Pointing DataContext at the control lets bindings with bare property paths find
            // these properties.
            this.DataContext = this; 
        }



        public string LabelContent1 {
            get { return labelContent1_; }
            set { labelContent1_ = value; OnPropertyChanged("LabelContent1");}
        }

        public string LabelContent2{
            get { return labelContent2_; }
            set { labelContent2_ = value; OnPropertyChanged("LabelContent2"); }
        }

        public string LabelContent3 {
            get { return labelContent3_; }
            set { labelContent3_ = value; OnPropertyChanged("LabelContent3");} 
        }

        public string LabelContent4 {
            get { return labelContent4_; }
            set { labelContent4_ = value; OnPropertyChanged("LabelContent4"); }
        }

        public string LabelContent5{
            get { return labelContent5_; }
            set { labelContent5_ = value; OnPropertyChanged("LabelContent5"); }
        }

        public bool IsTitle {
            get { return isTitle_; }
            set
            {
                // The stored flag only affects the getter; the visual change comes from the
                // brushes set below, and no change notification is raised for it.
                isTitle_ = value;
                if (isTitle_) {
                    // label1 is left unchanged, so only cells two to five turn gray in a title
                    // row.
                    label2.Background = Brushes.Gray;
                    label3.Background = Brushes.Gray;
                    label4.Background = Brushes.Gray;
                    label5.Background = Brushes.Gray;
                }
                else {
                    label2.Background = Brushes.Transparent;
                    label3.Background = Brushes.Transparent;
                    label4.Background = Brushes.Transparent;
                    label5.Background = Brushes.Transparent;
                }
            } 
        }
    }
}
