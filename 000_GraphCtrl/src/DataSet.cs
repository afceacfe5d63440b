using System;
using System.Drawing;

namespace GraphCtrl
{
    /// <summary>
    /// One curve: a private copy of its points plus its drawing style. Made by
    /// <see cref="Graph2D.loadDataSet"/> and drawn against the horizontal and the vertical
    /// axis it is attached to.
    /// </summary>
    public class DataSet
    {
        /// <summary>Markers only, no joining line.</summary>
        public const int NOLINE = 0;
        /// <summary>Straight polyline through the points.</summary>
        public const int LINE = 1;

        /// <summary><see cref="NOLINE"/> or <see cref="LINE"/>.</summary>
        public int lineStyle = LINE;
        /// <summary>Marker shape index; 0 = no marker, 1..10 = shapes drawn at every point.</summary>
        public int marker = 0;
        /// <summary>Marker size multiplier.</summary>
        public double markerScale = 1.0;
        /// <summary>Marker outline pen. While left at its default, markers take linePen's colour.</summary>
        public Pen markerPen;
        /// <summary>Pen of the joining line.</summary>
        public Pen linePen;
        /// <summary>When set, the area between the curve and y = 0 is filled with it.</summary>
        public Brush fillBrush = null;

        // The default marker pen, kept to tell whether the caller replaced it.
        internal readonly Pen defaultMarkerPen;

        // x0, y0, x1, y1, ... ; never changed after loading.
        internal double[] xy = new double[0];
        internal int count;

        // Axes this set is drawn against (last horizontal / last vertical attached).
        internal Axis xAxis;
        internal Axis yAxis;

        public DataSet()
        {
            defaultMarkerPen = new Pen(Color.Black, 1f);
            markerPen = defaultMarkerPen;
            linePen = new Pen(Color.Black, 1f);
        }

        internal void Load(double[] data, int n)
        {
            xy = new double[2 * n];
            Array.Copy(data, xy, 2 * n);
            count = n;
        }
    }
}
