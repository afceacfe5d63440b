using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace GraphCtrl
{
    /// <summary>
    /// One axis of a <see cref="Graph2D"/>: a side (BOTTOM = x, LEFT/RIGHT = y), a title, fonts,
    /// grid settings and the data sets attached to it. Made only by <see cref="Graph2D.createAxis(int)"/>.
    /// The axis scales itself to the sets attached to it when the graph prepares its buffer.
    /// </summary>
    public class Axis
    {
        /// <summary>Draw grid lines across the data area at the major ticks (default true).</summary>
        public bool isDrawMajorGrid = true;
        /// <summary>Draw grid lines across the data area at the minor ticks (default false).</summary>
        public bool isDrawMinorGrid = false;
        /// <summary>Pen of the major grid lines.</summary>
        public Pen majorGridPen = new Pen(Color.FromArgb(200, 200, 200), 1f);
        /// <summary>Pen of the minor grid lines.</summary>
        public Pen minorGridPen = new Pen(Color.FromArgb(232, 232, 232), 1f);

        private readonly Graph2D owner;
        private readonly int position;

        internal string titleText = "";
        internal Font titleFont = new Font(FontFamily.GenericSerif, 11f, FontStyle.Bold);
        internal Font labelFont = new Font(FontFamily.GenericSansSerif, 9f, FontStyle.Regular);
        internal Color labelColor = Color.Black;

        // Sets attached to this axis, in attachment order; guarded by the owner's lock.
        internal readonly List<DataSet> attached = new List<DataSet>();

        // Scale and pixel extent of what was last drawn; replaced whole, never changed in place.
        private volatile AxisLayout layout;

        internal Axis(Graph2D owner, int position)
        {
            this.owner = owner;
            this.position = position;
        }

        internal bool IsVertical
        {
            get { return position == (int)AxisPosition.AxisLoc.LEFT || position == (int)AxisPosition.AxisLoc.RIGHT; }
        }

        internal AxisLayout Layout
        {
            get { return layout; }
            set { layout = value; }
        }

        public void setTitleText(string s)
        {
            titleText = s;
        }

        public void setTitleFont(Font f)
        {
            titleFont = f;
        }

        public void setLabelFont(Font f)
        {
            labelFont = f;
        }

        /// <summary>Colour of the tick labels and of the title.</summary>
        public void setLabelColor(Color c)
        {
            labelColor = c;
        }

        /// <summary>
        /// Attaches the set to this axis: the axis range then covers it (x values for a horizontal
        /// axis, y values for a vertical one) and the set is drawn against this axis.
        /// </summary>
        public void attachDataSet(DataSet d)
        {
            lock (owner.SyncRoot)
            {
                attached.Add(d);
                if (IsVertical) d.yAxis = this; else d.xAxis = this;
            }
        }

        /// <summary>The position code given to createAxis: 2 = LEFT, 3 = RIGHT, 5 = BOTTOM.</summary>
        public int getAxisPos()
        {
            return position;
        }

        /// <summary>
        /// Turns a client pixel coordinate of the graph (x for a horizontal axis, y for a vertical
        /// one) into a data value on the scale last drawn.
        /// </summary>
        public double getDouble(int pixel)
        {
            return layout.ToValue(pixel);
        }

        #region scale computation (internal)

        /// <summary>Finite min/max of the attached values, made usable as an axis range.</summary>
        internal static void DataRange(IList<DataSet> sets, bool useY, out double min, out double max)
        {
            min = double.PositiveInfinity;
            max = double.NegativeInfinity;
            int off = useY ? 1 : 0;
            for (int s = 0; s < sets.Count; s++)
            {
                DataSet d = sets[s];
                double[] xy = d.xy;
                int n = d.count;
                for (int i = 0; i < n; i++)
                {
                    double v = xy[2 * i + off];
                    if (double.IsNaN(v) || double.IsInfinity(v)) continue;
                    if (v < min) min = v;
                    if (v > max) max = v;
                }
            }
            if (min > max)
            {
                min = 0.0;
                max = 1.0;
                return;
            }
            double mag = Math.Max(Math.Abs(min), Math.Abs(max));
            if (max - min <= mag * 1e-12 || max - min < 1e-290)
            {
                // Flat data: widen around the value.
                double c = 0.5 * (min + max);
                double half = (Math.Abs(c) < 1e-290) ? 1.0 : Math.Abs(c) * 0.1;
                min = c - half;
                max = c + half;
            }
        }

        /// <summary>Nice tick step, range and minor subdivision for about maxTicks intervals.</summary>
        internal static AxisScale NiceScale(double dmin, double dmax, int maxTicks)
        {
            AxisScale sc = new AxisScale();
            double raw = (dmax - dmin) / maxTicks;
            double mag = Math.Pow(10.0, Math.Floor(Math.Log10(raw)));
            double norm = raw / mag;
            // Mantissa of the step: 1, 2, 2.5, 5 (x 10^k).
            double mant;
            if (norm <= 1.0 + 1e-9) mant = 1;
            else if (norm <= 2.0 + 1e-9) mant = 2;
            else if (norm <= 2.5 + 1e-9) mant = 2.5;
            else if (norm <= 5.0 + 1e-9) mant = 5;
            else { mant = 1; mag *= 10.0; }
            double step = mant * mag;

            double lo = Math.Floor(dmin / step + 1e-9) * step;
            double hi = Math.Ceiling(dmax / step - 1e-9) * step;
            if (!(hi > lo)) hi = lo + step;
            int n = (int)Math.Round((hi - lo) / step);
            if (n < 1) n = 1;

            double[] major = new double[n + 1];
            for (int i = 0; i <= n; i++)
            {
                double v = lo + i * step;
                if (Math.Abs(v) < step * 1e-6) v = 0.0;
                major[i] = v;
            }

            int div = (mant == 2) ? 4 : 5;
            double mstep = step / div;
            List<double> minor = new List<double>();
            for (int k = 0; k <= n * div; k++)
            {
                if (k % div == 0) continue;
                minor.Add(lo + k * mstep);
            }

            sc.min = lo;
            sc.max = hi;
            sc.major = major;
            sc.minor = minor.ToArray();
            sc.labels = FormatLabels(major, step);
            return sc;
        }

        /// <summary>Tick labels: fixed point for ordinary magnitudes, scientific for huge or tiny ones.</summary>
        internal static string[] FormatLabels(double[] ticks, double step)
        {
            string[] s = new string[ticks.Length];
            double m = 0;
            for (int i = 0; i < ticks.Length; i++) m = Math.Max(m, Math.Abs(ticks[i]));
            CultureInfo ci = CultureInfo.InvariantCulture;
            if (m == 0)
            {
                for (int i = 0; i < ticks.Length; i++) s[i] = "0";
                return s;
            }
            int e = (int)Math.Floor(Math.Log10(m));
            if (e >= 6 || e <= -4)
            {
                // Mantissa digits: enough to tell ticks step apart at the largest exponent.
                int d = Math.Min(8, Decimals(step / Math.Pow(10.0, e)));
                string fmt = (d == 0) ? "0E+0" : "0." + new string('0', d) + "E+0";
                for (int i = 0; i < ticks.Length; i++)
                    s[i] = (ticks[i] == 0) ? "0" : ticks[i].ToString(fmt, ci);
            }
            else
            {
                int d = Math.Min(10, Decimals(step));
                string fmt = "F" + d.ToString(ci);
                for (int i = 0; i < ticks.Length; i++) s[i] = ticks[i].ToString(fmt, ci);
            }
            return s;
        }

        /// <summary>Fewest decimal places that write <paramref name="step"/> exactly (e.g. 0.25 -> 2).</summary>
        private static int Decimals(double step)
        {
            int d = 0;
            double v = Math.Abs(step);
            while (d < 12)
            {
                if (Math.Round(v) >= 1.0 && Math.Abs(v - Math.Round(v)) <= 1e-6 * v) break;
                v *= 10.0;
                d++;
            }
            return d;
        }

        #endregion
    }

    /// <summary>Ticks and range chosen for one axis.</summary>
    internal sealed class AxisScale
    {
        internal double min, max;
        internal double[] major;
        internal double[] minor;
        internal string[] labels;
    }

    /// <summary>
    /// Immutable result of laying out one axis: its scale, its pixel extent and where it sits.
    /// pixStart is the pixel of <c>min</c> (left edge, or bottom edge of a vertical axis) and
    /// pixEnd the pixel of <c>max</c>.
    /// </summary>
    internal sealed class AxisLayout
    {
        internal AxisScale scale;
        internal double min, max;
        internal double pixStart, pixEnd;
        internal int linePos;       // x of a vertical axis line, y of a horizontal one
        internal float labelExtent; // widest label (vertical axis) or tallest label (horizontal)
        internal int thickness;     // space taken outward from its line

        internal double ToPixel(double v)
        {
            return pixStart + (v - min) * (pixEnd - pixStart) / (max - min);
        }

        internal double ToValue(double pixel)
        {
            return min + (pixel - pixStart) * (max - min) / (pixEnd - pixStart);
        }
    }
}
