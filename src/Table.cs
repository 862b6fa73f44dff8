/*
 * Draws a grid of header columns and data rows and tracks which row and cell are selected. Columns
 * are laid out left to right as they are added and rows are stacked below the header by index, so
 * columns must exist before rows whose cells refer to them. Mouse events go to the base class,
 * then to every column and every row. Row and cell selection events from the rows come back
 * through handlers that update the selection and re-raise them from the table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace fpTree
{
    public class Table:MouseHandlerBase,IMouseItem,IDrawItem
    {
        /// <summary>
        /// Sum of all column widths, recomputed in ResetRegionSize.
        /// </summary>
        private int MaxColumnWidth;

        private Control Parent;
        /// <summary>
        /// X position, relative to Location, where the next column starts; it begins at 2 and grows
        /// by each added column's width.
        /// </summary>
        private int leftWidth = 2;
        public Table()
        {
            Columns=new List<ColumnItem>();
            Rows=new List<RowItem>();
            ColumnHeight = 30;
            RowHeight = 28;
        }

        /// <summary>
        /// Uses a default size of 227 by 800 pixels.
        /// </summary>
        public Table(Point location):this()
        {
            Location = location;
            Rect = new Rectangle(Location,new Size(227, 800));
            Invalidate();
        }

        public Table(Point location,Size size) : this()
        {
            Location = location;
            Rect = new Rectangle(Location, size);
            Invalidate();
        }

        public Point Location { get; set; }

        public int Width { get
        {
            return Rect.Width;
        }}

        public int Height {
            get {
                return Rect.Height;
            }
        }

        public Rectangle Rect { get; set; }

        public int ColumnHeight { get; set; }

        public int RowHeight { get; set; }


        private List<ColumnItem> Columns { get; set; }

        private List<RowItem> Rows { get; set; }

        public RowItem SelectedItem { get; set; }

        private int selectedIndex;

        /// <summary>
        /// Setting the index re-marks every row and raises RowItemSelected.
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set {
                selectedIndex = value;
                SetSelected();
            }
        }

        public CellItem SelectedCell { get; set; }

        

        private bool isCanSelectedCell;

        /// <summary>
        /// Copied to the rows present when it is set; ItemOnCellItemSelected also checks it before
        /// accepting a cell selection.
        /// </summary>
        public bool IsCanSelectedCell {
            get { return isCanSelectedCell; }
            set
            {
                isCanSelectedCell = value;
                for (int i=0;i<Rows.Count;i++)
                {
                    var row = Rows[i];
                    row.IsCanSelectedCell = value;
                }
            }
        }


        public void SetParent(Control parent)
        {
            Parent = parent;
            ResetRegionSize();
            Invalidate();
        }

        /// <summary>
        /// Only recomputes MaxColumnWidth and the base region; column and row positions set in
        /// AddColumn and AddRow stay as they were.
        /// </summary>
        public void ResetRegionSize()
        {
            if (Parent!=null)
            {
                MaxColumnWidth = 0;
                foreach (var column in Columns)
                {
                    MaxColumnWidth += column.Width;
                }
                ResetRegion();
            }

        }

        /// <summary>
        /// Drawn in a container so clip and quality settings are restored afterwards. The white
        /// clear covers only the table rectangle plus one pixel, and rows are drawn after columns.
        /// </summary>
        public void Draw(Graphics g)
        {

            var gs = g.BeginContainer();
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            g.IntersectClip(new Rectangle(Rect.X, Rect.Y, Rect.Width + 1, Rect.Height + 1));

            g.Clear(Color.White);
            g.DrawRectangle(new Pen(Brushes.Black, 1), Rect);
            for (var i=0;i<Columns.Count;i++)
            {
                var column = Columns[i];
                column.Draw(g);
            }

            for (int i=0;i<Rows.Count;i++)
            {
                var row = Rows[i];
                row.Draw(g);
            }

            g.EndContainer(gs);
          
        }

        /// <summary>
        /// The table does no hit testing of its own; each column and row receives the event.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            foreach (var column in Columns)
            {
                column.OnMouseDown(e);
            }

            foreach (var row in Rows)
            {
                row.OnMouseDown(e);
            }
        }


        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            foreach (var column in Columns)
            {
                column.OnMouseMove(e);
            }

            foreach (var row in Rows)
            {
                row.OnMouseMove(e);
            }
        }


        public override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            foreach (var column in Columns)
            {
                column.OnMouseUp(e);
            }
            foreach (var row in Rows)
            {
                row.OnMouseUp(e);
            }
        }

        /// <summary>
        /// Row i is selected exactly when i equals SelectedIndex. If the index matches no row,
        /// SelectedItem keeps its earlier value, and that value, possibly null, is what the event
        /// carries.
        /// </summary>
        private void SetSelected()
        {
            for (int i = 0; i < Rows.Count; i++)
            {
                var row = Rows[i];
                row.SetSelected(i==SelectedIndex);
                if (i==SelectedIndex)
                {
                    SelectedItem = row;
                }

            }
            OnRowItemSelected(SelectedItem);
            Invalidate();
        }



        public void Invalidate()
        {
            if (Parent != null)
            {
                Parent.Invalidate();
            }
        }

        /// <summary>
        /// Writes to Parent directly, so the table must have a parent.
        /// </summary>
        protected override void SetCursor(Cursor cursor) {
            Parent.Cursor = cursor;
        }


        /// <summary>
        /// Places the column at the current leftWidth and then advances it. With Location (10, 10)
        /// and columns 60 and 80 wide, the first starts at X 12, the second at X 72, and leftWidth
        /// ends at 142. The column receives the table's current Parent, so the table should be
        /// parented first.
        /// </summary>
        public void AddColumn(ColumnItem item)
        {
                item.Index=Columns.Count;
                item.Table = this;
                item.Location=new Point(Location.X+leftWidth,Location.Y+1);
                item.Height = ColumnHeight;
                item.SetParent(Parent);
                Columns.Add(item);

            leftWidth += item.Width;
        }

        /// <summary>
        /// Lets each row clear itself before the list is emptied; row indexes restart at 0 for the
        /// next AddRow.
        /// </summary>
        public void ClearRows() {
            foreach (var rowItem in Rows) {
                rowItem.Clear();
            }
            Rows.Clear();
        }

        /// <summary>
        /// Rows are positioned by index with ColumnHeight as the step: with Location.Y 10 and
        /// ColumnHeight 30, row 0 sits at Y 43 and row 1 at Y 73. Cell i is linked to column i, so
        /// a row must not have more cells than the table has columns.
        /// </summary>
        public void AddRow(RowItem item)
        {
                item.Index = Rows.Count;
                item.Table = this;
                item.Location = new Point(Location.X, Location.Y + 1 + item.Index*ColumnHeight + ColumnHeight + 2);
                item.Height = RowHeight;
                item.Width = Rect.Width;
                item.RowItemSelected += ItemOnRowItemSelected;
                item.CellItemSelected += ItemOnCellItemSelected;
                Rows.Add(item);



               for (var i=0;i<item.Cells.Count;i++)
               {
                   var cell = item.Cells[i];
                   cell.SetParent(Parent);
                   cell.Column=Columns[i];
                   cell.Row = item;
               }
        }

        /// <summary>
        /// Ignored unless IsCanSelectedCell is true. Every row is given the chosen cell through
        /// SetUnSelectedCell, and the event is re-raised with the originating row as sender.
        /// </summary>
        private void ItemOnCellItemSelected(object sender, CellItemSelectedArgs e) {
            if (IsCanSelectedCell) {
                SelectedCell = e.Selected;

                foreach (var rowItem in Rows)
                {
                    rowItem.SetUnSelectedCell(e.Selected);
                }
                OnCellItemSelected(sender, e);
            }
           

        }


        public event CellItemSelectedHandler CellItemSelected;


        /// <summary>
        /// This overload uses the table itself as sender.
        /// </summary>
        protected virtual void OnCellItemSelected(CellItem item) {
            OnCellItemSelected(this,new CellItemSelectedArgs(item));
        }


        protected virtual void OnCellItemSelected(object sender,CellItemSelectedArgs e) {
            if (CellItemSelected != null) {
                CellItemSelected(sender, e);
            }
        }



        public event RowItemSelectedHandler RowItemSelected;


        protected virtual void OnRowItemSelected(RowItem item)
        {
            OnRowItemSelected(this,new RowItemSelectedArgs(item));
        }


        protected virtual void OnRowItemSelected(object sender, RowItemSelectedArgs e)
        {
            if (RowItemSelected != null)
            {
                RowItemSelected(sender, e);
            }
        }

        /// <summary>
        /// Records the row, passes it to SetUnSelected on every row, repaints, and re-raises the
        /// event with the originating row as sender rather than the table.
        /// </summary>
        void ItemOnRowItemSelected(object sender, RowItemSelectedArgs e)
        {
            SelectedItem = e.Selected;
            foreach (var rowItem in Rows)
            {
                rowItem.SetUnSelected(SelectedItem);
            }
            Invalidate();
            OnRowItemSelected(sender,e);
        }

        protected override GraphicsPath CreateDrawPath()
        {
            var path=new GraphicsPath();
            path.AddRectangle(Rect);
            return path;
        }

       
    }
}
