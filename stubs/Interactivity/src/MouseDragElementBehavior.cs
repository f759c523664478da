// Stand-in for the Blend SDK's MouseDragElementBehavior (Microsoft.Expression.Interactions): drags its element with the mouse.
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace Microsoft.Expression.Interactivity.Layout
{
    /// <summary>
    /// Moves its element with the left mouse button; X and Y are the element's position in its parent.
    /// </summary>
    public class MouseDragElementBehavior : Behavior<FrameworkElement>
    {
        private Point start;
        private Point startOffset;
        private double x, y;

        /// <summary>
        /// This stub raises only DragBegun and DragFinished; the Blend SDK also raises Dragging on
        /// each move.
        /// </summary>
        public event MouseEventHandler DragBegun;
        public event MouseEventHandler DragFinished;

        public bool ConstrainToParentBounds { get; set; }

        /// <summary>
        /// X and Y are plain properties starting at 0 in this stub, so they cannot be bound or
        /// styled; in the Blend SDK they are dependency properties that start as NaN.
        /// </summary>
        public double X
        {
            get => x;
            set { x = value; MoveTo(x, y); }
        }

        public double Y
        {
            get => y;
            set { y = value; MoveTo(x, y); }
        }

        protected override void OnAttached()
        {
            AssociatedObject.MouseLeftButtonDown += OnDown;
            AssociatedObject.MouseMove += OnMove;
            AssociatedObject.MouseLeftButtonUp += OnUp;
        }

        private TranslateTransform Transform
        {
            get
            {
                if (!(AssociatedObject.RenderTransform is TranslateTransform t))
                {
                    t = new TranslateTransform();
                    AssociatedObject.RenderTransform = t;
                }
                return t;
            }
        }

        private FrameworkElement Parent => VisualTreeHelper.GetParent(AssociatedObject) as FrameworkElement;

        private void MoveTo(double left, double top)
        {
            if (AssociatedObject == null || Parent == null) return;
            if (ConstrainToParentBounds)
            {
                left = System.Math.Max(0, System.Math.Min(left, Parent.ActualWidth - AssociatedObject.ActualWidth));
                top = System.Math.Max(0, System.Math.Min(top, Parent.ActualHeight - AssociatedObject.ActualHeight));
            }
            var origin = AssociatedObject.TranslatePoint(new Point(-Transform.X, -Transform.Y), Parent);
            Transform.X = left - origin.X;
            Transform.Y = top - origin.Y;
            x = left;
            y = top;
        }

        private void OnDown(object sender, MouseButtonEventArgs e)
        {
            if (Parent == null) return;
            start = e.GetPosition(Parent);
            startOffset = AssociatedObject.TranslatePoint(new Point(), Parent);
            AssociatedObject.CaptureMouse();
            DragBegun?.Invoke(this, e);
        }

        private void OnMove(object sender, MouseEventArgs e)
        {
            if (!AssociatedObject.IsMouseCaptured) return;
            var now = e.GetPosition(Parent);
            MoveTo(startOffset.X + now.X - start.X, startOffset.Y + now.Y - start.Y);
        }

        private void OnUp(object sender, MouseButtonEventArgs e)
        {
            if (!AssociatedObject.IsMouseCaptured) return;
            AssociatedObject.ReleaseMouseCapture();
            DragFinished?.Invoke(this, e);
        }
    }
}
