/*
 * Graph2D collects axes and data sets under one instance lock, and PrefareGraphicBuffer copies
 * them into a Scene snapshot, lays that snapshot out and draws it into an off-screen bitmap.
 * Layout runs in three steps. Bottom-axis thicknesses, taken from font heights, fix the data
 * area's top and bottom. Vertical axes then get scales from that height and thicknesses from their
 * label widths, which fix left and right. Horizontal axes last get scales from the resulting
 * width. Each axis receives an AxisLayout, which the drawing code and Axis.getDouble use to map
 * between values and pixels, and OnPaint renders the stored scene again whenever the buffer is
 * stale or the wrong size.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;

namespace GraphCtrl
{
    /// <summary>
    /// A 2-D plotting control. Callers detach the old content, create axes, load and attach data
    /// sets and then call <see cref="PrefareGraphicBuffer"/>, which lays the axes out and renders
    /// everything into an off-screen bitmap that <see cref="OnPaint"/> shows.
    /// <para>
    /// Building and PrefareGraphicBuffer may run on a worker thread while the UI thread paints:
    /// all state is guarded by one lock, and rendering uses only the off-screen bitmap (never the
    /// window handle). Painting renders again from the last prepared content when the size changed.
    /// </para>
    /// </summary>
    public class Graph2D : UserControl
    {
        #region layout constants

        /// <summary>
        /// All distances are in pixels; MajorTick, LabelGap and TitleGap add up with label and
        /// title sizes into an axis's thickness, and MinDataSize is the floor DoLayout keeps for
        /// the data area's width and height.
        /// </summary>
        private const int Pad = 8;        // outer padding of the control
        private const int MajorTick = 5;
        private const int MinorTick = 3;
        private const int LabelGap = 3;   // tick end to label
        private const int TitleGap = 4;   // labels to title
        private const int AxisGap = 8;    // between axes stacked on one side
        private const int MinDataSize = 10;

        #endregion

        /// <summary>
        /// Guards the building lists, the scene, the buffer and its flags; Axis.attachDataSet takes
        /// it as well through SyncRoot.
        /// </summary>
        private readonly object sync = new object();

        // Serialises rendering across all graphs: GDI+ text drawing is not safe to run on two
        // threads at once under Mono's libgdiplus. Always taken after an instance's sync lock.
        private static readonly object renderLock = new object();

        // Content being built by the caller.
        private readonly List<Axis> axes = new List<Axis>();
        private readonly List<DataSet> dataSets = new List<DataSet>();
        /// <summary>
        /// Replaced whole by setMarkers; a scene keeps the reference current when
        /// PrefareGraphicBuffer ran.
        /// </summary>
        private Markers markers = new Markers(0);

        // Content fixed by the last PrefareGraphicBuffer, and its rendering.
        private Scene scene;
        /// <summary>
        /// Reused while its size matches the client size; RenderLocked otherwise draws into a new
        /// bitmap and disposes this one afterwards.
        /// </summary>
        private Bitmap buffer;
        /// <summary>
        /// Set false by a colour change or an empty-size render, so the next OnPaint renders again
        /// before showing anything.
        /// </summary>
        private bool bufferValid;
        /// <summary>
        /// A 1x1 bitmap that supplies a Graphics for text measurement when the client area is
        /// empty; made on first need and kept until Dispose.
        /// </summary>
        private Bitmap measureBitmap;

        private Color dataBackgroundColor = Color.White;
        /// <summary>
        /// RenderLocked clears the bitmap with this copy, refreshed in OnBackColorChanged, rather
        /// than reading BackColor itself.
        /// </summary>
        private Color backColorCache;

        public Graph2D()
        {
            // UserPaint with AllPaintingInWmPaint leaves all drawing to OnPaint; ResizeRedraw
            // invalidates on each resize, so OnPaint sees the new size and renders again.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            backColorCache = BackColor;
        }

        /// <summary>
        /// Lets Axis serialise attaching a set with building and rendering.
        /// </summary>
        internal object SyncRoot { get { return sync; } }

        /// <summary>Fill colour of the data (plot) area inside the axes.</summary>
        public Color DataBackgroundColor
        {
            get { return dataBackgroundColor; }
            set
            {
                lock (sync)
                {
                    dataBackgroundColor = value;
                    // The next render picks up the colour, because RenderLocked copies it into the
                    // scene each time.
                    bufferValid = false;
                }
                // Called after the lock is released; the repaint that follows renders again since
                // bufferValid is now false.
                Invalidate();
            }
        }

        #region building

        /// <summary>Removes every data set from the graph and from every axis it is attached to.</summary>
        public void detachDataSets()
        {
            // Only the building lists change; the scene from the last PrefareGraphicBuffer holds
            // its own arrays, so painting keeps showing the old content until the next prepare.
            lock (sync)
            {
                foreach (Axis a in axes) a.attached.Clear();
                dataSets.Clear();
            }
        }

        /// <summary>Removes every axis; callers detach the data sets first.</summary>
        public void detachAxes()
        {
            lock (sync)
            {
                // As with detachDataSets, what is shown stays as it was until PrefareGraphicBuffer
                // runs again.
                axes.Clear();
            }
        }

        /// <summary>Sets the marker shapes used for <see cref="DataSet.marker"/>.</summary>
        public void setMarkers(Markers m)
        {
            lock (sync)
            {
                markers = m;
            }
        }

        /// <summary>
        /// Makes a new axis on the given side (2 = LEFT, 3 = RIGHT, 5 = BOTTOM), appends it to the
        /// axis list and returns it. Axes on one side are packed outward in creation order.
        /// </summary>
        public Axis createAxis(int position)
        {
            // Constructed outside the lock, since only the list append needs guarding.
            Axis a = new Axis(this, position);
            lock (sync)
            {
                axes.Add(a);
            }
            return a;
        }

        public Axis createAxis(AxisPosition.AxisLoc loc)
        {
            return createAxis((int)loc);
        }

        /// <summary>
        /// Makes a data set from <paramref name="n"/> points given as x0, y0, x1, y1, ... The data
        /// are copied, so the caller may reuse its array.
        /// </summary>
        public DataSet loadDataSet(double[] data, int n)
        {
            DataSet d = new DataSet();
            // An array shorter than 2 * n makes Array.Copy throw here, before the set is added to
            // the graph.
            d.Load(data, n);
            lock (sync)
            {
                dataSets.Add(d);
            }
            return d;
        }

        /// <summary>The axes of the graph in creation order (a copy).</summary>
        public ArrayList getAxisList()
        {
            lock (sync)
            {
                // A shallow copy: the list is new, but the Axis objects are the live ones.
                return new ArrayList(axes);
            }
        }

        /// <summary>
        /// Fixes the current axes and data sets as the content to show, lays the axes out for the
        /// current size and renders into the off-screen buffer. Safe to call from a worker thread.
        /// </summary>
        public void PrefareGraphicBuffer()
        {
            // If the size changes after this read, OnPaint sees the mismatch and renders again at
            // the new size.
            Size size = ClientSize; // plain field read, no handle needed
            lock (sync)
            {
                // The scene is replaced before rendering, so later paints use the new content even
                // when this render had an empty size.
                scene = BuildScene();
                Render(size);
            }
        }

        /// <summary>
        /// Caller holds sync. Copies the lists into arrays so that later building calls do not
        /// change what is drawn; the Axis and DataSet objects are shared, so their style fields set
        /// later still show on the next render.
        /// </summary>
        private Scene BuildScene()
        {
            Scene s = new Scene();
            s.axes = axes.ToArray();
            s.markers = markers;
            s.dataBackground = dataBackgroundColor;

            // attached[i] lines up with axes[i]; DoLayout takes each axis's range only from its
            // own row.
            s.attached = new DataSet[s.axes.Length][];
            for (int i = 0; i < s.axes.Length; i++)
                s.attached[i] = s.axes[i].attached.ToArray();

            // Every loaded set becomes an item, in load order, which is also its drawing order
            // within each pass of Draw.
            s.items = new SceneItem[dataSets.Count];
            for (int i = 0; i < dataSets.Count; i++)
                s.items[i] = new SceneItem(dataSets[i], dataSets[i].xAxis, dataSets[i].yAxis);
            return s;
        }

        #endregion

        #region painting

        protected override void OnPaint(PaintEventArgs e)
        {
            lock (sync)
            {
                // Before the first PrefareGraphicBuffer only the base painting happens.
                if (scene != null)
                {
                    Size size = ClientSize;
                    // Renders again when the buffer is stale, missing, or sized for an older
                    // client area; for example, a resize from 400x300 to 500x300 fails the width
                    // check and triggers a fresh layout.
                    if (!bufferValid || buffer == null || buffer.Width != size.Width || buffer.Height != size.Height)
                        Render(size);
                    // After a render at zero width or height, bufferValid stays false and nothing
                    // is copied.
                    if (bufferValid && buffer != null)
                    {
                        // The copy also takes the shared render lock, so it never overlaps GDI+
                        // work of another graph.
                        lock (renderLock)
                        {
                            e.Graphics.DrawImage(buffer, new Rectangle(0, 0, buffer.Width, buffer.Height),
                                                 0, 0, buffer.Width, buffer.Height, GraphicsUnit.Pixel);
                        }
                    }
                }
            }
            // Runs after the buffer is drawn, so Paint event handlers draw on top of the graph.
            base.OnPaint(e);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            lock (sync)
            {
                backColorCache = BackColor;
                // Only marks the buffer stale; the next OnPaint renders again with the new colour.
                bufferValid = false;
            }
            base.OnBackColorChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Bitmaps are released under the lock, so a render on another thread cannot be
                // using them at the same moment.
                lock (sync)
                {
                    if (buffer != null) { buffer.Dispose(); buffer = null; }
                    if (measureBitmap != null) { measureBitmap.Dispose(); measureBitmap = null; }
                    bufferValid = false;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>Lays out and renders the current scene at <paramref name="size"/>. Caller holds the lock.</summary>
        private void Render(Size size)
        {
            // Without a prepared scene there is nothing to lay out or draw.
            if (scene == null) return;
            lock (renderLock)
            {
                RenderLocked(size);
            }
        }

        private void RenderLocked(Size size)
        {
            Scene s = scene;
            // Copies the current colour into the scene, so a DataBackgroundColor change shows
            // without rebuilding the scene.
            s.dataBackground = dataBackgroundColor;

            if (size.Width < 1 || size.Height < 1)
            {
                // Nothing can be shown; lay out on a minimal area so the axes still have a scale.
                if (measureBitmap == null) measureBitmap = new Bitmap(1, 1, PixelFormat.Format32bppArgb);
                using (Graphics mg = Graphics.FromImage(measureBitmap))
                {
                    DoLayout(mg, s, Math.Max(size.Width, 1), Math.Max(size.Height, 1));
                }
                // Marked invalid so the next paint at a real size renders in full, while the axis
                // layouts from this measuring pass still serve getDouble.
                bufferValid = false;
                return;
            }

            Bitmap bmp = buffer;
            // A new bitmap is drawn first and swapped in only afterwards.
            if (bmp == null || bmp.Width != size.Width || bmp.Height != size.Height)
                bmp = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);

            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.TextRenderingHint = TextRenderingHint.AntiAlias;
                // Clearing covers the whole bitmap, so nothing of a reused buffer's earlier
                // content remains.
                g.Clear(backColorCache);
                // With no axes there is no scale, so only the background is shown.
                if (s.axes.Length > 0)
                {
                    Rectangle data = DoLayout(g, s, size.Width, size.Height);
                    Draw(g, s, data);
                }
            }

            // The old bitmap is disposed only when a new one replaced it.
            if (!ReferenceEquals(bmp, buffer))
            {
                if (buffer != null) buffer.Dispose();
                buffer = bmp;
            }
            bufferValid = true;
        }

        #endregion

        #region layout

        /// <summary>
        /// Height of a line of digits, used as the tick-label height both for spacing ticks and for
        /// the room the labels need.
        /// </summary>
        private static float TextHeight(Graphics g, Font f)
        {
            return g.MeasureString("0123456789", f).Height;
        }

        private static float MaxWidth(Graphics g, string[] labels, Font f)
        {
            float w = 0;
            // Returns 0 for an empty label array.
            foreach (string l in labels) w = Math.Max(w, g.MeasureString(l, f).Width);
            return w;
        }

        private static int TitleThickness(Graphics g, Axis a)
        {
            // A null or empty title takes no space at all, not even TitleGap.
            if (string.IsNullOrEmpty(a.titleText)) return 0;
            return TitleGap + (int)Math.Ceiling(g.MeasureString(a.titleText, a.titleFont).Height);
        }

        /// <summary>
        /// Chooses scales and places every axis; returns the data area. Sets each axis's layout,
        /// which getDouble uses afterwards.
        /// </summary>
        private Rectangle DoLayout(Graphics g, Scene s, int width, int height)
        {
            int na = s.axes.Length;
            double[] dmin = new double[na], dmax = new double[na];
            // An axis with no attached sets, or with only NaN or infinite values, gets the range
            // 0..1 from DataRange.
            for (int i = 0; i < na; i++)
                Axis.DataRange(s.attached[i], s.axes[i].IsVertical, out dmin[i], out dmax[i]);

            AxisScale[] scales = new AxisScale[na];
            int[] thick = new int[na];
            float[] extent = new float[na];

            // Bottom axes: thickness depends only on fonts.
            int bottomTotal = 0, nBottom = 0;
            // The top tick label of a vertical axis is centred on the data area's top edge, so
            // half the tallest such label must fit below Pad.
            float maxVLabelH = 0;
            for (int i = 0; i < na; i++)
            {
                Axis a = s.axes[i];
                float lh = TextHeight(g, a.labelFont);
                if (a.IsVertical)
                {
                    maxVLabelH = Math.Max(maxVLabelH, lh);
                    continue;
                }
                extent[i] = lh;
                // Thickness is tick plus gap plus label height plus title; for example 5 + 3 +
                // ceil(14.2) = 15 + 0 gives 23 pixels with no title, and each further bottom axis
                // adds its own thickness plus AxisGap.
                thick[i] = MajorTick + LabelGap + (int)Math.Ceiling(lh) + TitleThickness(g, a);
                bottomTotal += thick[i] + (nBottom > 0 ? AxisGap : 0);
                nBottom++;
            }

            int top = Pad + (int)Math.Ceiling(maxVLabelH / 2);
            int bottom = height - Pad - bottomTotal;
            // When the axes leave less than MinDataSize, bottom is pushed down to keep that
            // minimum, even past the control's edge.
            if (bottom - top < MinDataSize) bottom = top + MinDataSize;
            int dataH = bottom - top;

            // Vertical axes: ticks from the data height, thickness from the labels.
            int leftTotal = 0, rightTotal = 0, nLeft = 0, nRight = 0;
            for (int i = 0; i < na; i++)
            {
                Axis a = s.axes[i];
                if (!a.IsVertical) continue;
                float lh = TextHeight(g, a.labelFont);
                // About one tick interval per three label heights, clamped to 1..8; for example
                // dataH 300 with lh 15 gives 300 / 45 = 6.
                int maxTicks = Clamp((int)(dataH / (lh * 3f)), 1, 8);
                scales[i] = Axis.NiceScale(dmin[i], dmax[i], maxTicks);
                // The width needs the chosen labels, which is why vertical axes are laid out only
                // after the data height is known.
                extent[i] = MaxWidth(g, scales[i].labels, a.labelFont);
                thick[i] = MajorTick + LabelGap + (int)Math.Ceiling(extent[i]) + TitleThickness(g, a);
                // IsVertical means LEFT or RIGHT, so the else branch counts RIGHT axes.
                if (a.getAxisPos() == (int)AxisPosition.AxisLoc.LEFT)
                {
                    leftTotal += thick[i] + (nLeft > 0 ? AxisGap : 0);
                    nLeft++;
                }
                else
                {
                    rightTotal += thick[i] + (nRight > 0 ? AxisGap : 0);
                    nRight++;
                }
            }

            int left = Pad + leftTotal;
            int right = width - Pad - rightTotal;
            // As with the height, the width keeps MinDataSize even if right then lies past the
            // control.
            if (right - left < MinDataSize) right = left + MinDataSize;

            // Horizontal axes: ticks from the data width; keep end labels inside the control.
            for (int pass = 0; pass < 2; pass++)
            {
                // The first and last labels are centred on the data area's ends, so half their
                // widths may stick out past left and right.
                int extraLeft = 0, extraRight = 0;
                for (int i = 0; i < na; i++)
                {
                    Axis a = s.axes[i];
                    if (a.IsVertical) continue;
                    scales[i] = HorizontalScale(g, a, dmin[i], dmax[i], right - left);
                    string[] lb = scales[i].labels;
                    extraLeft = Math.Max(extraLeft, (int)Math.Ceiling(g.MeasureString(lb[0], a.labelFont).Width / 2));
                    extraRight = Math.Max(extraRight, (int)Math.Ceiling(g.MeasureString(lb[lb.Length - 1], a.labelFont).Width / 2));
                }
                // The second pass only recomputes scales for the adjusted width; the bounds are
                // not moved again.
                if (pass > 0) break;
                // A side with a vertical axis already has that axis's room, so only a bare side
                // moves in. For example, width 400, no right axis and a 30 px last label give
                // right = min(right, 400 - 8 - 15) = 377.
                int newLeft = (nLeft == 0) ? Math.Max(left, Pad + extraLeft) : left;
                int newRight = (nRight == 0) ? Math.Min(right, width - Pad - extraRight) : right;
                if (newRight - newLeft < MinDataSize) newRight = newLeft + MinDataSize;
                // Unchanged bounds mean the first pass's scales already fit, so no second pass is
                // needed.
                if (newLeft == left && newRight == right) break;
                left = newLeft;
                right = newRight;
            }

            // Place the axes, packed outward from the data area in creation order.
            int offL = 0, offR = 0, offB = 0;
            for (int i = 0; i < na; i++)
            {
                Axis a = s.axes[i];
                AxisLayout l = new AxisLayout();
                l.scale = scales[i];
                l.min = scales[i].min;
                l.max = scales[i].max;
                l.labelExtent = extent[i];
                l.thickness = thick[i];
                int pos = a.getAxisPos();
                if (pos == (int)AxisPosition.AxisLoc.LEFT)
                {
                    // Vertical axes map min to the data bottom and max to the top, because pixel y
                    // grows downward.
                    l.pixStart = bottom; l.pixEnd = top;
                    // The first LEFT axis sits on the data area's left edge; each further one
                    // moves outward by the previous thickness plus AxisGap, matching leftTotal.
                    l.linePos = left - offL;
                    offL += thick[i] + AxisGap;
                }
                else if (pos == (int)AxisPosition.AxisLoc.RIGHT)
                {
                    l.pixStart = bottom; l.pixEnd = top;
                    l.linePos = right + offR;
                    offR += thick[i] + AxisGap;
                }
                else
                {
                    l.pixStart = left; l.pixEnd = right;
                    // Bottom axes stack downward from the data bottom in the same way, matching
                    // bottomTotal.
                    l.linePos = bottom + offB;
                    offB += thick[i] + AxisGap;
                }
                // Replaced whole, so getDouble on another thread sees either the old layout or the
                // new one.
                a.Layout = l;
            }

            return new Rectangle(left, top, right - left, bottom - top);
        }

        private static AxisScale HorizontalScale(Graphics g, Axis a, double dmin, double dmax, int width)
        {
            // Starts from one interval per 50 pixels, clamped to 1..10, and lowers the count until
            // each interval holds the widest label plus 20 pixels. It stops at one interval or
            // after ten tries; for example, at width 300 it starts at 6, and 6 intervals of 45 px
            // labels need 65 * 6 = 390 > 300, so 5 is tried next.
            int maxTicks = Clamp(width / 50, 1, 10);
            AxisScale sc = null;
            for (int k = 0; k < 10; k++)
            {
                sc = Axis.NiceScale(dmin, dmax, maxTicks);
                // Counted from the ticks NiceScale actually chose, which can differ from maxTicks.
                int intervals = Math.Max(1, sc.major.Length - 1);
                float w = MaxWidth(g, sc.labels, a.labelFont);
                if ((w + 20) * intervals <= width || maxTicks == 1) break;
                maxTicks--;
            }
            return sc;
        }

        private static int Clamp(int v, int lo, int hi)
        {
            return v < lo ? lo : (v > hi ? hi : v);
        }

        #endregion

        #region drawing

        private void Draw(Graphics g, Scene s, Rectangle data)
        {
            // Grid lines, axes and the frame sit on rounded pixel positions and are drawn without
            // anti-aliasing.
            g.SmoothingMode = SmoothingMode.None;
            using (SolidBrush bg = new SolidBrush(s.dataBackground))
                g.FillRectangle(bg, data);

            // Grids: all minor lines, then all major lines.
            foreach (Axis a in s.axes)
                if (a.isDrawMinorGrid)
                    DrawGrid(g, a, a.Layout.scale.minor, a.minorGridPen, data);
            // Major lines come after every minor line, so they lie on top where the two cross.
            foreach (Axis a in s.axes)
                if (a.isDrawMajorGrid)
                    DrawGrid(g, a, a.Layout.scale.major, a.majorGridPen, data);

            // Data: fills first, then lines, then markers.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Fills and lines are clipped to the data area. Markers are not clipped, but
            // DrawMarkers skips points more than half a pixel outside it.
            g.SetClip(data);
            foreach (SceneItem it in s.items)
                if (it.set.fillBrush != null) DrawFill(g, it, data);
            foreach (SceneItem it in s.items)
                if (it.set.lineStyle == DataSet.LINE) DrawLine(g, it);
            g.ResetClip();
            foreach (SceneItem it in s.items)
                if (it.set.marker > 0) DrawMarkers(g, s.markers, it, data);

            // Axes and the frame of the data area.
            g.SmoothingMode = SmoothingMode.None;
            using (Pen axisPen = new Pen(Color.Black, 1f))
            {
                foreach (Axis a in s.axes) DrawAxis(g, a, data, axisPen);
                // The frame is drawn last, over the edges of the grid and of the data.
                g.DrawRectangle(axisPen, data);
            }
        }

        private static void DrawGrid(Graphics g, Axis a, double[] ticks, Pen pen, Rectangle data)
        {
            AxisLayout l = a.Layout;
            foreach (double v in ticks)
            {
                double p = Math.Round(l.ToPixel(v));
                if (a.IsVertical)
                {
                    // Lines on or past the data area's edges are skipped, since the frame already
                    // marks those edges.
                    if (p <= data.Top || p >= data.Bottom) continue;
                    g.DrawLine(pen, data.Left, (float)p, data.Right, (float)p);
                }
                else
                {
                    if (p <= data.Left || p >= data.Right) continue;
                    g.DrawLine(pen, (float)p, data.Top, (float)p, data.Bottom);
                }
            }
        }

        private static bool Finite(double v)
        {
            return !double.IsNaN(v) && !double.IsInfinity(v);
        }

        /// <summary>Pixel position of point i, or false when it cannot be drawn.</summary>
        private static bool PixelOf(SceneItem it, AxisLayout lx, AxisLayout ly, int i, out double px, out double py)
        {
            double x = it.set.xy[2 * i], y = it.set.xy[2 * i + 1];
            px = py = 0;
            if (!Finite(x) || !Finite(y)) return false;
            px = lx.ToPixel(x);
            py = ly.ToPixel(y);
            // Also false when scaling yields a non-finite pixel, so callers never pass NaN or
            // infinity to GDI+.
            return Finite(px) && Finite(py);
        }

        private static void DrawLine(Graphics g, SceneItem it)
        {
            DataSet d = it.set;
            if (d.count < 2) return;
            AxisLayout lx = it.x.Layout, ly = it.y.Layout;
            List<PointF> run = new List<PointF>();
            // Points that cannot be drawn split the curve into runs; for example, y values 1, 2,
            // NaN, 4, 5 give two polylines and no segment across the gap.
            for (int i = 0; i < d.count; i++)
            {
                double px, py;
                if (PixelOf(it, lx, ly, i, out px, out py))
                    run.Add(new PointF((float)px, (float)py));
                else
                    FlushRun(g, d.linePen, run);
            }
            FlushRun(g, d.linePen, run);
        }

        private static void FlushRun(Graphics g, Pen pen, List<PointF> run)
        {
            // A run of a single point draws nothing; the list is emptied either way for the next
            // run.
            if (run.Count >= 2) g.DrawLines(pen, run.ToArray());
            run.Clear();
        }

        private static void DrawFill(Graphics g, SceneItem it, Rectangle data)
        {
            DataSet d = it.set;
            if (d.count < 2) return;
            AxisLayout lx = it.x.Layout, ly = it.y.Layout;
            // The baseline is y = 0 on the set's vertical axis, clamped to the data area: a zero
            // below the scale fills down to the bottom edge, one above it up to the top.
            double baseY = ly.ToPixel(0.0);
            if (!Finite(baseY) || baseY > data.Bottom) baseY = data.Bottom;
            if (baseY < data.Top) baseY = data.Top;

            List<PointF> run = new List<PointF>();
            // Runs to count inclusive, so the last run is closed by the same code as a run ended
            // by an undrawable point.
            for (int i = 0; i <= d.count; i++)
            {
                double px = 0, py = 0;
                if (i < d.count && PixelOf(it, lx, ly, i, out px, out py))
                {
                    run.Add(new PointF((float)px, (float)py));
                    continue;
                }
                if (run.Count >= 2)
                {
                    // Each run becomes a polygon dropped vertically to the baseline at its first
                    // and last x.
                    run.Insert(0, new PointF(run[0].X, (float)baseY));
                    run.Add(new PointF(run[run.Count - 1].X, (float)baseY));
                    g.FillPolygon(d.fillBrush, run.ToArray());
                }
                run.Clear();
            }
        }

        private static void DrawMarkers(Graphics g, Markers markers, SceneItem it, Rectangle data)
        {
            DataSet d = it.set;
            AxisLayout lx = it.x.Layout, ly = it.y.Layout;
            Pen pen;
            bool ownPen = false;
            // The default pen is recognised by reference, so a caller's own pen of the same colour
            // is still used as given; with the default pen, markers follow linePen's colour.
            if (ReferenceEquals(d.markerPen, d.defaultMarkerPen))
            {
                pen = new Pen(d.linePen.Color, 1f);
                ownPen = true;
            }
            else
            {
                pen = d.markerPen;
            }
            float r = Markers.HalfSize(d.markerScale);
            // Markers are filled with the same colour as their outline.
            using (SolidBrush fill = new SolidBrush(pen.Color))
            {
                try
                {
                    for (int i = 0; i < d.count; i++)
                    {
                        double px, py;
                        if (!PixelOf(it, lx, ly, i, out px, out py)) continue;
                        // A half-pixel tolerance keeps markers that sit exactly on the data area's
                        // edge.
                        if (px < data.Left - 0.5 || px > data.Right + 0.5 || py < data.Top - 0.5 || py > data.Bottom + 0.5) continue;
                        markers.Draw(g, pen, fill, d.marker, (float)px, (float)py, r);
                    }
                }
                finally
                {
                    // Only a pen made here is disposed; the caller's markerPen is left alone.
                    if (ownPen) pen.Dispose();
                }
            }
        }

        private static void DrawAxis(Graphics g, Axis a, Rectangle data, Pen axisPen)
        {
            AxisLayout l = a.Layout;
            AxisScale sc = l.scale;
            int pos = a.getAxisPos();
            using (SolidBrush textBrush = new SolidBrush(a.labelColor))
            {
                if (pos == (int)AxisPosition.AxisLoc.BOTTOM)
                {
                    // For a bottom axis, linePos is the y of its line; ticks, labels and title go
                    // downward from it.
                    int y = l.linePos;
                    g.DrawLine(axisPen, data.Left, y, data.Right, y);
                    foreach (double v in sc.minor)
                    {
                        float x = (float)Math.Round(l.ToPixel(v));
                        g.DrawLine(axisPen, x, y, x, y + MinorTick);
                    }
                    for (int i = 0; i < sc.major.Length; i++)
                    {
                        float x = (float)Math.Round(l.ToPixel(sc.major[i]));
                        g.DrawLine(axisPen, x, y, x, y + MajorTick);
                        SizeF ts = g.MeasureString(sc.labels[i], a.labelFont);
                        // Each label is centred on its tick.
                        g.DrawString(sc.labels[i], a.labelFont, textBrush, x - ts.Width / 2, y + MajorTick + LabelGap);
                    }
                    if (!string.IsNullOrEmpty(a.titleText))
                    {
                        SizeF ts = g.MeasureString(a.titleText, a.titleFont);
                        // The title goes below the label row at the label height recorded in the
                        // layout, centred on the data area.
                        float ty = y + MajorTick + LabelGap + l.labelExtent + TitleGap;
                        g.DrawString(a.titleText, a.titleFont, textBrush, (data.Left + data.Right) / 2f - ts.Width / 2, ty);
                    }
                }
                else
                {
                    bool isLeft = pos == (int)AxisPosition.AxisLoc.LEFT;
                    int x = l.linePos;
                    // Ticks and labels point away from the data area: left for LEFT axes, right
                    // for RIGHT axes.
                    int dir = isLeft ? -1 : 1;
                    g.DrawLine(axisPen, x, data.Top, x, data.Bottom);
                    foreach (double v in sc.minor)
                    {
                        float y = (float)Math.Round(l.ToPixel(v));
                        g.DrawLine(axisPen, x, y, x + dir * MinorTick, y);
                    }
                    for (int i = 0; i < sc.major.Length; i++)
                    {
                        float y = (float)Math.Round(l.ToPixel(sc.major[i]));
                        g.DrawLine(axisPen, x, y, x + dir * MajorTick, y);
                        SizeF ts = g.MeasureString(sc.labels[i], a.labelFont);
                        // Left labels end against the tick end and right labels start there; both
                        // are centred vertically on the tick.
                        float tx = isLeft ? x - MajorTick - LabelGap - ts.Width : x + MajorTick + LabelGap;
                        g.DrawString(sc.labels[i], a.labelFont, textBrush, tx, y - ts.Height / 2);
                    }
                    if (!string.IsNullOrEmpty(a.titleText))
                    {
                        SizeF ts = g.MeasureString(a.titleText, a.titleFont);
                        // The title's centre sits outward past the widest label by TitleGap plus
                        // half the title height, so after rotation its near edge is TitleGap from
                        // the labels.
                        float cx = x + dir * (MajorTick + LabelGap + l.labelExtent + TitleGap + ts.Height / 2);
                        float cy = (data.Top + data.Bottom) / 2f;
                        // The transform is restored after the title so later axes draw unrotated.
                        GraphicsState st = g.Save();
                        g.TranslateTransform(cx, cy);
                        g.RotateTransform(isLeft ? -90f : 90f);
                        g.DrawString(a.titleText, a.titleFont, textBrush, -ts.Width / 2, -ts.Height / 2);
                        g.Restore(st);
                    }
                }
            }
        }

        #endregion

        #region private types

        /// <summary>
        /// Built by BuildScene and fixed until the next PrefareGraphicBuffer, except
        /// dataBackground, which is rewritten at each render.
        /// </summary>
        private sealed class Scene
        {
            internal Axis[] axes;
            internal DataSet[][] attached; // per axis, the sets attached to it
            internal SceneItem[] items;    // sets to draw, in load order
            internal Markers markers;
            internal Color dataBackground;
        }

        /// <summary>
        /// Pairs a set with the horizontal and vertical axes it named when the scene was built.
        /// </summary>
        private sealed class SceneItem
        {
            internal readonly DataSet set;
            internal readonly Axis x, y;

            internal SceneItem(DataSet set, Axis x, Axis y)
            {
                this.set = set;
                this.x = x;
                this.y = y;
            }
        }

        #endregion
    }
}
