/*
 * Represents one selectable cell of a grid row: it takes its rectangle from its column's X and
 * width and its row's Y and height, tracks mouse state through the MouseHandlerBase overrides, and
 * paints its own fill and text. Each mouse override asks the owning control to repaint, so the
 * next paint pass calls Draw with the new state. A click inside a selectable cell toggles
 * IsSelected and raises CellItemSelected with the cell, or with null when it is deselected. A
 * RowItem that added the cell listens to that event and calls SetUnSelected on all its cells, so
 * at most one stays selected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
namespace fpTree
{
    public class CellItem : MouseHandlerBase
    {
        private Rectangle _rect;
        /// <summary>
        /// Text layout used by every Draw call: centred both ways and trimmed at word boundaries.
        /// The two-argument constructor overrides only the horizontal alignment.
        /// </summary>
        private StringFormat _format = new StringFormat();
        public CellItem(string text)
        {
            _format.Alignment = StringAlignment.Center;
            _format.Trimming = StringTrimming.Word;
            _format.LineAlignment = StringAlignment.Center;
            Text = text;
        }
        public CellItem(string text, StringAlignment alignment)
            : this(text)
        {
            _format.Alignment = alignment;
        }
        public bool IsSelected { set; get; }
        public bool IsCanSelectedCell { set; get; }
        public PointF ItemCenter { get; set; }
        private ColumnItem column;
        private RowItem row;

        /// <summary>
        /// Rect is computed only once both Column and Row are set, by whichever setter runs second.
        /// It is a snapshot, so moving the column or row later does not move the cell until one of
        /// them is assigned again. Example: column X=150, width 75 and row Y=40, height 30 give
        /// Rect (150,40,75,30).
        /// </summary>
        public ColumnItem Column
        {
            get { return column; }
            set
            {
                column = value;
                if (row != null)
                {
                    Rect = new Rectangle(column.Location.X, row.Location.Y, column.Width, row.Height);
                }
            }
        }
        public RowItem Row
        {
            get { return row; }
            set
            {
                row = value;
                if (column != null)
                {
                    Rect = new Rectangle(column.Location.X, row.Location.Y, column.Width, row.Height);
                }
            }
        }
        public Rectangle Rect
        {
            get { return _rect; }
            set
            {
                _rect = value;
                // The fill area is inset one pixel at the top and left so it does not paint over
                // the grid lines. For Rect (150,40,75,30), SelectRect is (151,41,74,29) and
                // ItemCenter is (187.5,55).
                SelectRect = new Rectangle(Rect.X + 1, Rect.Y + 1, Rect.Width - 1, Rect.Height - 1);
                ItemCenter = new PointF(Rect.X + Rect.Width / 2F, Rect.Y + Rect.Height / 2F);
                // ResetRegion runs after every rectangle change so the base class works from the
                // outline that CreateDrawPath returns.
                ResetRegion();
            }
        }
        private Control Parent { set; get; }
        public string Text { set; get; }

        private Rectangle SelectRect { set; get; }
        #region ControlBase

        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Invalidate();
        }

        public void SetParent(Control parent)
        {
            Parent = parent;
        }
        public void Invalidate()
        {
            if (Parent != null)
            {
                Parent.Invalidate();
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Invalidate();
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Invalidate();
        }
        public override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // The toggle happens only when the click point lies inside the cell and the cell is
            // selectable. Passing null on deselection lets listeners clear their current
            // selection.
            if (IsVisible(e.Location) && IsCanSelectedCell)
            {
                IsSelected = !IsSelected;
                OnCellItemSelected(IsSelected ? this : null);
            }

        }

        protected override GraphicsPath CreateDrawPath()
        {
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(Rect);
            return path;
        }
        /// <summary>
        /// Called on every cell of a row after one cell's selection changes. Each cell ends up
        /// selected only if it is the one passed, so passing null clears them all; non-selectable
        /// cells keep their state.
        /// </summary>
        public void SetUnSelected(MouseHandlerBase selected)
        {
            if (IsCanSelectedCell)
            {
                IsSelected = (this == selected);
            }
            
        }

        #endregion
        #region 绘制部分

        public void Draw(Graphics g)
        {
            // Fill priority: while pressed, DarkRed if hovered and selected, otherwise
            // BlanchedAlmond; then Brown when selected; then Goldenrod on hover. Non-selectable
            // cells get no fill, only their text.
            if (IsCanSelectedCell)
            {
                if (IsMouseDown)
                {
                    if (IsMouseHover && IsSelected)
                    {
                        using (Brush brush = new SolidBrush(Color.DarkRed))
                            g.FillRectangle(brush, SelectRect);
                    }
                    else
                    {
                        using (Brush brush = new SolidBrush(Color.BlanchedAlmond))
                            g.FillRectangle(brush, SelectRect);
                    }
                }
                else if (IsSelected)
                {

                    using (Brush brush = new SolidBrush(Color.Brown))
                        g.FillRectangle(brush, SelectRect);
                }
                else if (IsMouseHover)
                {
                    using (Brush brush = new SolidBrush(Color.Goldenrod))
                        g.FillRectangle(brush, SelectRect);
                }

            }

            g.DrawString(Text, new Font("宋体", 15, FontStyle.Bold, GraphicsUnit.Pixel), Brushes.Black, Rect, _format);

        }
        #endregion
        public event CellItemSelectedHandler CellItemSelected;
        /// <summary>
        /// Builds the event arguments with this cell as sender. The second overload lets a caller
        /// re-raise the event with a different sender.
        /// </summary>
        protected virtual void OnCellItemSelected(CellItem item)
        {
            OnCellItemSelected(this, new CellItemSelectedArgs(item));
        }
        protected virtual void OnCellItemSelected(object sender, CellItemSelectedArgs e)
        {
            if (CellItemSelected != null)
            {
                CellItemSelected(sender, e);
            }
        }
    }

    public delegate void CellItemSelectedHandler(object sender, CellItemSelectedArgs e);

    public class CellItemSelectedArgs : EventArgs
    {
        public CellItemSelectedArgs(CellItem selected) { Selected = selected; }
        public CellItem Selected { set; get; }
    }
}
