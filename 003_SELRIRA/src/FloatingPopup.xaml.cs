using System;
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA
{
    /// <summary>
    /// Interaction logic for FloatingPopup.xaml. The host shows a popup by putting the content in
    /// contentPresenter and making this control visible, and closes it by hiding this control.
    /// </summary>
    public partial class FloatingPopup : UserControl
    {
        /// <summary>
        /// Raised each time the host sets Visibility from Visible to Hidden or Collapsed.
        /// </summary>
        public event Action OnPopupHidden;

        /// <summary>
        /// The content shown in the popup.
        /// </summary>
        public object PopupContent
        {
            get { return contentPresenter.Content; }
            set { contentPresenter.Content = value; }
        }

        public FloatingPopup()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == VisibilityProperty
                && (Visibility)e.OldValue == Visibility.Visible
                && (Visibility)e.NewValue != Visibility.Visible)
            {
                OnPopupHidden?.Invoke();
            }
        }
    }
}
