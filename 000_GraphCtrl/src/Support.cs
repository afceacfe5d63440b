using System.Diagnostics;
using System.Drawing;

namespace GraphCtrl
{
    /// <summary>
    /// Side of the plot an axis is attached to. The numeric values are the position codes that
    /// <see cref="Graph2D.createAxis(int)"/> takes and <see cref="Axis.getAxisPos"/> returns.
    /// </summary>
    public static class AxisPosition
    {
        public enum AxisLoc
        {
            LEFT = 2,
            RIGHT = 3,
            BOTTOM = 5
        }
    }

    /// <summary>
    /// Fixed palette shared by graph curves and table text. Every entry is dark enough to read as
    /// text on white and still shows as a translucent (alpha 50-80) fill.
    /// </summary>
    public static class ColorSet
    {
        public static readonly Color[] color = new Color[]
        {
            Color.FromArgb(0, 0, 205),     // blue
            Color.FromArgb(220, 20, 60),   // crimson
            Color.FromArgb(0, 128, 0),     // green
            Color.FromArgb(230, 120, 0),   // orange
            Color.FromArgb(128, 0, 128),   // purple
            Color.FromArgb(0, 139, 139),   // dark cyan
            Color.FromArgb(139, 69, 19),   // brown
            Color.FromArgb(199, 21, 133),  // violet red
            Color.FromArgb(85, 107, 47),   // olive
            Color.FromArgb(30, 110, 220),  // azure
            Color.FromArgb(170, 120, 0),   // dark gold
            Color.FromArgb(90, 90, 90),    // grey
        };
    }

    /// <summary>
    /// The set of marker shapes used to draw <see cref="DataSet.marker"/> indices. Index 0 means
    /// no marker; 1..10 are distinct shapes, higher indices repeat them.
    /// </summary>
    public class Markers
    {
        // Half-size in pixels of a marker at markerScale 1.
        private const float BaseHalfSize = 2.5f;

        // n is an id given by the caller (always 997 in this program); it does not change the shapes.
        public Markers(int n)
        {
        }

        internal static float HalfSize(double scale)
        {
            return (float)(BaseHalfSize * scale);
        }

        /// <summary>Draws marker <paramref name="index"/> (> 0) centred on (x, y).</summary>
        internal void Draw(Graphics g, Pen pen, Brush fill, int index, float x, float y, float r)
        {
            int shape = ((index - 1) % 10) + 1;
            switch (shape)
            {
                case 1: // open circle
                    g.DrawEllipse(pen, x - r, y - r, 2 * r, 2 * r);
                    break;
                case 2: // open square
                    g.DrawRectangle(pen, x - r, y - r, 2 * r, 2 * r);
                    break;
                case 3: // open triangle up
                    g.DrawPolygon(pen, Triangle(x, y, r, true));
                    break;
                case 4: // open diamond
                    g.DrawPolygon(pen, Diamond(x, y, r));
                    break;
                case 5: // open triangle down
                    g.DrawPolygon(pen, Triangle(x, y, r, false));
                    break;
                case 6: // plus
                    g.DrawLine(pen, x - r, y, x + r, y);
                    g.DrawLine(pen, x, y - r, x, y + r);
                    break;
                case 7: // cross
                    g.DrawLine(pen, x - r, y - r, x + r, y + r);
                    g.DrawLine(pen, x - r, y + r, x + r, y - r);
                    break;
                case 8: // filled circle
                    g.FillEllipse(fill, x - r, y - r, 2 * r, 2 * r);
                    g.DrawEllipse(pen, x - r, y - r, 2 * r, 2 * r);
                    break;
                case 9: // asterisk (plus and cross)
                    float d = r * 0.7071f;
                    g.DrawLine(pen, x - r, y, x + r, y);
                    g.DrawLine(pen, x, y - r, x, y + r);
                    g.DrawLine(pen, x - d, y - d, x + d, y + d);
                    g.DrawLine(pen, x - d, y + d, x + d, y - d);
                    break;
                default: // 10: filled square (editable nodes)
                    g.FillRectangle(fill, x - r, y - r, 2 * r, 2 * r);
                    g.DrawRectangle(pen, x - r, y - r, 2 * r, 2 * r);
                    break;
            }
        }

        private static PointF[] Triangle(float x, float y, float r, bool up)
        {
            float s = up ? 1f : -1f;
            return new PointF[]
            {
                new PointF(x, y - s * r),
                new PointF(x + r, y + s * r),
                new PointF(x - r, y + s * r)
            };
        }

        private static PointF[] Diamond(float x, float y, float r)
        {
            return new PointF[]
            {
                new PointF(x, y - r),
                new PointF(x + r, y),
                new PointF(x, y + r),
                new PointF(x - r, y)
            };
        }
    }

    /// <summary>A plain stopwatch on <see cref="Stopwatch"/>.</summary>
    public class SystemTimer
    {
        public enum TIME_UNIT
        {
            MicroSec
        }

        private readonly Stopwatch watch = new Stopwatch();

        public SystemTimer()
        {
        }

        /// <summary>Starts, or restarts from zero, the timing.</summary>
        public void Start()
        {
            watch.Reset();
            watch.Start();
        }

        /// <summary>
        /// Time since <see cref="Start"/> (or the last reset) in microseconds, the only unit; with
        /// <paramref name="resetTimer"/> the timing restarts from now.
        /// </summary>
        public long GetElapsedTime(TIME_UNIT unit, bool resetTimer)
        {
            long ticks = watch.Elapsed.Ticks; // 100 ns units
            if (resetTimer)
            {
                watch.Reset();
                watch.Start();
            }
            return ticks / 10;
        }
    }
}
