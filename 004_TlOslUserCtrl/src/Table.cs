using System;
using System.Drawing;
using System.Windows.Forms;

namespace TlOslUserCtrl
{
    /// <summary>
    /// Cell address given with Table.TableDraw and Table.TableClick. Row and Col are zero-based
    /// indexes into Table.Cont; Row -1 is the header row and Col -1 the numbering column.
    /// </summary>
    public class TableEventArgs : EventArgs
    {
        private int row;
        private int col;

        public TableEventArgs(int row, int col)
        {
            this.row = row;
            this.col = col;
        }

        public int Row
        {
            get { return row; }
        }

        public int Col
        {
            get { return col; }
        }
    }

    /// <summary>
    /// Read-only grid: a header row (Row -1) showing Head, an optional numbering column (Col -1)
    /// showing 1-based row numbers, and one row per entry of Cont. Rows are RowHeight pixels
    /// high; columns share the width left of the numbering column in proportion to ColWidth.
    /// TableDraw is raised for every cell before it is drawn, so a handler can pick the cell's
    /// colours and font with setCellFormat; TableClick is raised for a left click on a cell.
    /// No scrolling, editing or selection.
    /// </summary>
    public class Table : UserControl
    {
        public delegate void TableDrawHandler(object sender, TableEventArgs e);
        public delegate void TableClickHandler(object sender, TableEventArgs e);

        /// <summary>Raised once per drawn cell while painting, before the cell is drawn.</summary>
        public event TableDrawHandler TableDraw;
        /// <summary>Raised for a left click inside the drawn grid.</summary>
        public event TableClickHandler TableClick;

        // Pixel height of every row, the header row included (callers size tables as (n+1)*15).
        private const int RowHeight = 15;

        /// <summary>Show the numbering column (Col -1).</summary>
        public bool isNumbering = true;
        /// <summary>Pixel width of the numbering column.</summary>
        public int numWidth = 24;

        private static readonly Font DefaultCellFont = new Font(FontFamily.GenericSansSerif, 8f);

        /// <summary>Column count used only when ColWidth and Head are both null.</summary>
        public int Cols;
        /// <summary>Row-count hint. Not used for drawing: the rows drawn are Cont.Length.</summary>
        public int Rows;
        /// <summary>Relative column widths (null = equal); their count sets the column count.</summary>
        public float[] ColWidth;
        /// <summary>Cell text, [row][col]. Callers redraw the table after setting it.</summary>
        public string[][] Cont;
        /// <summary>Header labels, one per column; missing labels show empty.</summary>
        public string[] Head;

        // Format of the cell being drawn; reset before each TableDraw.
        private Brush cellBack = Brushes.White;
        private Brush cellText = Brushes.Black;
        private Font cellFont = DefaultCellFont;

        private bool pressed;   // left button went down on this table

        public Table()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// Sets the format of the cell being drawn; meant to be called from a TableDraw handler.
        /// </summary>
        public void setCellFormat(Brush background, Brush text, Font font)
        {
            cellBack = background;
            cellText = text;
            cellFont = font;
        }

        private int ColumnCount
        {
            get
            {
                if (ColWidth != null) return ColWidth.Length;
                if (Head != null) return Head.Length;
                return Cols;
            }
        }

        private int DataRowCount
        {
            get { return Cont == null ? 0 : Cont.Length; }
        }

        private int NumberingWidth
        {
            get { return isNumbering ? numWidth : 0; }
        }

        /// <summary>
        /// X of the left edge of each column, plus the right edge of the last at the end. The last
        /// edge is ClientSize.Width - 1 so that the right grid line stays inside the control.
        /// </summary>
        private int[] ColumnEdges()
        {
            int n = ColumnCount;
            int left = NumberingWidth;
            int avail = ClientSize.Width - 1 - left;
            float sum = 0;
            for (int i = 0; i < n; i++)
                sum += ColWidth != null ? ColWidth[i] : 1f;
            int[] edges = new int[n + 1];
            float cum = 0;
            edges[0] = left;
            for (int i = 0; i < n; i++)
            {
                cum += ColWidth != null ? ColWidth[i] : 1f;
                edges[i + 1] = left + (int)Math.Round(avail * (cum / sum));
            }
            return edges;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int[] edges = ColumnEdges();
            int ncol = edges.Length - 1;
            int nrow = DataRowCount;
            int numW = NumberingWidth;

            using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                sf.Trimming = StringTrimming.None;

                for (int r = -1; r < nrow; r++)
                {
                    int y = (r + 1) * RowHeight;
                    // Skip rows outside the area being repainted (tables can be very tall).
                    if (y >= e.ClipRectangle.Bottom || y + RowHeight < e.ClipRectangle.Top) continue;

                    if (numW > 0)
                        DrawCell(g, sf, r, -1, new Rectangle(0, y, numW, RowHeight),
                                 r < 0 ? "" : (r + 1).ToString(), true);

                    string[] line = r < 0 ? Head : Cont[r];
                    for (int c = 0; c < ncol; c++)
                    {
                        Rectangle rc = new Rectangle(edges[c], y, edges[c + 1] - edges[c], RowHeight);
                        bool exists = r < 0 || (line != null && c < line.Length);
                        string text = (line != null && c < line.Length) ? line[c] : "";
                        DrawCell(g, sf, r, c, rc, text, exists);
                    }
                }
            }
        }

        /// <summary>
        /// Resets the format, raises TableDraw when the cell exists, then draws background, text
        /// and the cell's grid lines.
        /// </summary>
        private void DrawCell(Graphics g, StringFormat sf, int row, int col, Rectangle rc,
                              string text, bool raise)
        {
            cellBack = Brushes.White;
            cellText = Brushes.Black;
            cellFont = DefaultCellFont;
            if (raise && TableDraw != null)
                TableDraw(this, new TableEventArgs(row, col));

            g.FillRectangle(cellBack, rc);
            if (!string.IsNullOrEmpty(text))
                g.DrawString(text, cellFont, cellText,
                             new RectangleF(rc.X + 1, rc.Y + 1, rc.Width - 1, rc.Height - 1), sf);
            g.DrawRectangle(Pens.Gray, rc);
        }

        /// <summary>
        /// The cell under a client point, or false when the point is outside the drawn grid.
        /// </summary>
        private bool HitTest(Point p, out int row, out int col)
        {
            row = col = 0;
            int[] edges = ColumnEdges();
            int ncol = edges.Length - 1;
            int gridBottom = (DataRowCount + 1) * RowHeight;
            if (p.Y < 0 || p.Y >= gridBottom || p.X < 0 || p.X > edges[ncol]) return false;
            row = p.Y / RowHeight - 1;
            if (p.X < NumberingWidth)
            {
                col = -1;
                return true;
            }
            for (int c = 0; c < ncol; c++)
            {
                if (p.X < edges[c + 1] || c == ncol - 1)
                {
                    col = c;
                    return true;
                }
            }
            return false;   // no data columns and not in the numbering column
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left) pressed = true;
        }

        // Raised from MouseUp rather than MouseClick so that the second press of a quick double
        // click is a click too, on .NET and on Mono alike.
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left || !pressed) return;
            pressed = false;
            int row, col;
            if (HitTest(e.Location, out row, out col) && TableClick != null)
                TableClick(this, new TableEventArgs(row, col));
        }
    }
}
