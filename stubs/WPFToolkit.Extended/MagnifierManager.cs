// Stand-in for the WPF toolkit's magnifier (WPFToolkit.Extended): the attached property that puts
// a Magnifier on an element. The magnifier is shown in the element's adorner layer and follows
// the mouse while it is over the element.
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Microsoft.Windows.Controls
{
    /// <summary>
    /// Setting the attached Magnifier first undoes any earlier attachment: it removes and releases
    /// the adorner, clears the old magnifier's Target and unhooks both handlers, so setting it
    /// again never stacks handlers. A new magnifier then gets its Target and a MouseMove handler.
    /// Its adorner is added at once or, for a FrameworkElement not yet loaded, on that element's
    /// first Loaded. Each mouse move stores the position and re-arranges the adorner, which places
    /// a square of twice Radius centred on that position.
    /// </summary>
    public static class MagnifierManager
    {
        public static readonly DependencyProperty MagnifierProperty = DependencyProperty.RegisterAttached(
            "Magnifier", typeof(Magnifier), typeof(MagnifierManager),
            new UIPropertyMetadata(null, OnMagnifierChanged));

        private static readonly DependencyProperty AdornerProperty = DependencyProperty.RegisterAttached(
            "Adorner", typeof(MagnifierAdorner), typeof(MagnifierManager));

        public static Magnifier GetMagnifier(UIElement element)
        {
            return (Magnifier)element.GetValue(MagnifierProperty);
        }

        public static void SetMagnifier(UIElement element, Magnifier value)
        {
            element.SetValue(MagnifierProperty, value);
        }

        private static void OnMagnifierChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement target = d as UIElement;
            if (target == null)
                return;

            RemoveAdorner(target);
            if (e.OldValue is Magnifier oldMagnifier)
                oldMagnifier.Target = null;
            target.MouseMove -= Target_MouseMove;
            if (target is FrameworkElement oldElement)
                oldElement.Loaded -= Target_Loaded;

            Magnifier magnifier = e.NewValue as Magnifier;
            if (magnifier == null)
                return;

            magnifier.Target = target;
            target.MouseMove += Target_MouseMove;
            if (target is FrameworkElement element && !element.IsLoaded)
                element.Loaded += Target_Loaded;
            else
                AddAdorner(target, magnifier);
        }

        private static void Target_Loaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement target = (FrameworkElement)sender;
            target.Loaded -= Target_Loaded;
            Magnifier magnifier = GetMagnifier(target);
            if (magnifier != null)
                AddAdorner(target, magnifier);
        }

        private static void AddAdorner(UIElement target, Magnifier magnifier)
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(target);
            if (layer == null)
                return;
            MagnifierAdorner adorner = new MagnifierAdorner(target, magnifier);
            layer.Add(adorner);
            target.SetValue(AdornerProperty, adorner);
        }

        private static void RemoveAdorner(UIElement target)
        {
            MagnifierAdorner adorner = (MagnifierAdorner)target.GetValue(AdornerProperty);
            if (adorner == null)
                return;
            AdornerLayer.GetAdornerLayer(target)?.Remove(adorner);
            adorner.Release();
            target.ClearValue(AdornerProperty);
        }

        private static void Target_MouseMove(object sender, MouseEventArgs e)
        {
            UIElement target = (UIElement)sender;
            Magnifier magnifier = GetMagnifier(target);
            MagnifierAdorner adorner = (MagnifierAdorner)target.GetValue(AdornerProperty);
            if (magnifier == null || adorner == null)
                return;

            magnifier.Position = e.GetPosition(target);
            adorner.InvalidateArrange();
            magnifier.InvalidateVisual();
        }

        /// <summary>Hosts the magnifier over its target, centred on the mouse position.</summary>
        private sealed class MagnifierAdorner : Adorner
        {
            private Magnifier magnifier;

            public MagnifierAdorner(UIElement target, Magnifier magnifier) : base(target)
            {
                this.magnifier = magnifier;
                IsHitTestVisible = false;
                AddVisualChild(magnifier);
            }

            public void Release()
            {
                RemoveVisualChild(magnifier);
                magnifier = null;
            }

            protected override int VisualChildrenCount => magnifier == null ? 0 : 1;

            protected override Visual GetVisualChild(int index)
            {
                return magnifier;
            }

            protected override Size MeasureOverride(Size constraint)
            {
                magnifier.Measure(constraint);
                return base.MeasureOverride(constraint);
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                double size = 2 * magnifier.Radius;
                magnifier.Arrange(new Rect(magnifier.Position.X - magnifier.Radius, magnifier.Position.Y - magnifier.Radius, size, size));
                return finalSize;
            }
        }
    }
}
