/*
 * A canvas that draws a red closed outline through four points and puts a 16-by-16 drag handle
 * centred on each point. The points are dependency properties, so any change to one redraws the
 * outline and moves the handles. Dragging a handle writes the moved point back to its property,
 * which triggers that same redraw.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;

namespace K.CashierModule.Views.Dialogs.SettingView
{
    /// <summary>
    /// 称重区域校准画布：四个可拖动的角点围成识别区域
    /// </summary>
    public class CalibCanvas : Canvas
    {
        private readonly Polygon polygon = new Polygon { Stroke = Brushes.Red, StrokeThickness = 2 };
        private readonly Thumb[] thumbs = new Thumb[4];

        public static readonly DependencyProperty Point1Property = Register(nameof(Point1), 0);
        public static readonly DependencyProperty Point2Property = Register(nameof(Point2), 1);
        public static readonly DependencyProperty Point3Property = Register(nameof(Point3), 2);
        public static readonly DependencyProperty Point4Property = Register(nameof(Point4), 3);

        public Point Point1 { get { return (Point)GetValue(Point1Property); } set { SetValue(Point1Property, value); } }
        public Point Point2 { get { return (Point)GetValue(Point2Property); } set { SetValue(Point2Property, value); } }
        public Point Point3 { get { return (Point)GetValue(Point3Property); } set { SetValue(Point3Property, value); } }
        public Point Point4 { get { return (Point)GetValue(Point4Property); } set { SetValue(Point4Property, value); } }

        /// <summary>
        /// 四个角点（按 Point1..Point4 顺序）
        /// </summary>
        public List<Point> Points
        {
            // A new list is built on each read, so changing the list moves no point; set Point1 to
            // Point4 instead.
            get { return new List<Point> { Point1, Point2, Point3, Point4 }; }
        }

        public CalibCanvas()
        {
            Children.Add(polygon);
            for (int i = 0; i < 4; i++)
            {
                // index is copied on each pass, so each handle's drag handler keeps its own corner
                // rather than the loop's final value.
                int index = i;
                var thumb = new Thumb { Width = 16, Height = 16 };
                thumb.DragDelta += (s, e) =>
                {
                    var p = GetPoint(index);
                    // The drag delta is added to the corner's current value. For example, a corner
                    // at (100, 50) dragged by (+5, -3) becomes (105, 47).
                    SetPoint(index, new Point(p.X + e.HorizontalChange, p.Y + e.VerticalChange));
                };
                thumbs[i] = thumb;
                Children.Add(thumb);
            }
            // With every point at its default of (0, 0), this first redraw puts each handle's
            // top-left at (-8, -8).
            Redraw();
        }

        private static DependencyProperty Register(string name, int index)
        {
            // Each point defaults to (0, 0), and a change to any of them redraws the canvas that
            // owns it.
            return DependencyProperty.Register(name, typeof(Point), typeof(CalibCanvas),
                new PropertyMetadata(new Point(), (d, e) => ((CalibCanvas)d).Redraw()));
        }

        private Point GetPoint(int index)
        {
            switch (index)
            {
                case 0: return Point1;
                case 1: return Point2;
                case 2: return Point3;
                default: return Point4;
            }
        }

        private void SetPoint(int index, Point point)
        {
            switch (index)
            {
                case 0: Point1 = point; break;
                case 1: Point2 = point; break;
                case 2: Point3 = point; break;
                default: Point4 = point; break;
            }
        }

        private void Redraw()
        {
            // The Polygon closes the shape from the fourth point back to the first, in Point1 to
            // Point4 order.
            polygon.Points = new PointCollection(Points);
            for (int i = 0; i < 4; i++)
            {
                if (thumbs[i] == null) continue;
                var p = GetPoint(i);
                // A handle is centred on its point by subtracting half its size. For example, a
                // point at (100, 50) puts a 16-pixel handle's top-left at (92, 42).
                SetLeft(thumbs[i], p.X - thumbs[i].Width / 2);
                SetTop(thumbs[i], p.Y - thumbs[i].Height / 2);
            }
        }
    }
}
