// Replacement for the syntax-editor component: shared types (QWhale.Common).
using System.Drawing;
using System.Drawing.Drawing2D;

namespace QWhale.Common
{
    public enum EditBorderStyle { None, FixedSingle, Fixed3D }

    /// <summary>Draws on the editor's text area.</summary>
    public interface IPainter
    {
        void DrawLine(int x1, int y1, int x2, int y2, Color color, int width, DashStyle style);
    }

    /// <summary>A stretch of text from StartPoint to EndPoint (column, line; zero-based).</summary>
    public interface IRange
    {
        Point StartPoint { get; }
        Point EndPoint { get; }
        Size Size { get; }
    }

    public class Range : IRange
    {
        public Range(Point start, Point end)
        {
            StartPoint = start;
            EndPoint = end;
        }

        public Point StartPoint { get; internal set; }
        public Point EndPoint { get; internal set; }
        public Size Size { get { return new Size(EndPoint.X - StartPoint.X, EndPoint.Y - StartPoint.Y); } }
    }
}
