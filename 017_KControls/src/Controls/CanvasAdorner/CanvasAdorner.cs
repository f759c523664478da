using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace K.Controls.Controls.CanvasAdorner
{
    /// <summary>
    /// 画在元素上的十字标线（校准用）
    /// </summary>
    public class CanvasAdorner : Adorner
    {
        private readonly Pen pen = new Pen(Brushes.Red, 1);

        public CanvasAdorner(UIElement adornedElement) : base(adornedElement)
        {
            IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var size = AdornedElement.RenderSize;
            drawingContext.DrawRectangle(null, pen, new Rect(size));
            drawingContext.DrawLine(pen, new Point(size.Width / 2, 0), new Point(size.Width / 2, size.Height));
            drawingContext.DrawLine(pen, new Point(0, size.Height / 2), new Point(size.Width, size.Height / 2));
        }
    }
}
