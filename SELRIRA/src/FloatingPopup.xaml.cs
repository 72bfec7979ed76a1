using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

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
        /// The presenter of the template that shows the popup's content.
        /// </summary>
        public ContentPresenter contentPresenter { get; private set; }

        /// <summary>
        /// The content shown in the popup. Content another popup showed before is taken from
        /// that popup's presenter first.
        /// </summary>
        public object PopupContent
        {
            get { return contentPresenter.Content; }
            set
            {
                if (value is Visual visual && VisualTreeHelper.GetParent(visual) is ContentPresenter previous && previous != contentPresenter)
                    previous.Content = null;
                contentPresenter.Content = value;
            }
        }

        public FloatingPopup()
        {
            InitializeComponent();
            ApplyTemplate();
            contentPresenter = (ContentPresenter)Template.FindName("contentPresenter", this);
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
