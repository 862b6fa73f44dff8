/*
 * Represents one row of the grid: it owns an ordered list of CellItem objects, forwards mouse
 * down, move and up events to each of them, paints its own background and border, and then asks
 * each cell to draw itself. Selection works on two levels. A click inside the row toggles the
 * row's IsSelected and raises RowItemSelected. A cell-selection event from any added cell is
 * handled here: that cell becomes the only selected one, the row repaints, and the event is
 * re-raised to the row's listeners. Cells must be added through AddCellItem for their events to
 * reach the row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
namespace fpTree
{
    public class RowItem : MouseHandlerBase
    {

        private int _height;
        private Point _location;
        private Rectangle _rect;
        private int _width;
        private bool isCanSelectedCell;
        private readonly StringFormat _format = new StringFormat();
        public RowItem()
        {
            _format.Alignment = StringAlignment.Center;
            _format.Trimming = StringTrimming.Word;
            _format.LineAlignment = StringAlignment.Center;
            // Width starts at 75 and Height at 0. As in ColumnItem, Location, Width and Height
            // each rebuild Rect from all three current values.
            Width = 75;
            Cells = new List<CellItem>();
        }
        public object Tag { set; get; }
        public Point Location
        {
            get { return _location; }
            set
            {
                _location = value;
                Rect = new Rectangle(Location.X, Location.Y, Width, Height);
            }
        }
        public string Name { set; get; }
        public int Index { get; set; }
        public int Width
        {
            get { return _width; }
            set
            {
                _width = value;
                Rect = new Rectangle(Location.X, Location.Y, Width, Height);
            }
        }
        public int Height
        {
            get { return _height; }
            set
            {
                _height = value;
                Rect = new Rectangle(Location.X, Location.Y, Width, Height);
            }
        }
        public Rectangle Rect
        {
            get { return _rect; }
            set
            {
                _rect = value;
                ResetRegion();
            }
        }
        public List<CellItem> Cells { get; set; }

        public CellItem SelectedItem { set; get; }
        public bool IsSelected { set; get; }
        public Table Table { set; get; }

        private Control Parent { set; get; }

        /// <summary>
        /// Setting the flag copies it to the cells present at that moment. Cells added later keep
        /// their own value, so set this after the cells have been added.
        /// </summary>
        public bool IsCanSelectedCell
        {
            get
            {
                return isCanSelectedCell;
            }
            set
            {
                isCanSelectedCell = value;
                foreach (var item in Cells)
                {
                    item.IsCanSelectedCell=value;
                }
            }
        }

        /// <summary>
        /// Subscribing here is what lets a cell's selection reach the row; adding to Cells directly
        /// skips this.
        /// </summary>
        public void AddCellItem(CellItem item)
        {
            item.CellItemSelected += item_CellItemSelected;
            Cells.Add(item);
        }

        /// <summary>
        /// Runs only when the row allows cell selection. e.Selected is the clicked cell, or null on
        /// deselection. Passing it to every cell's SetUnSelected leaves at most one cell selected.
        /// The event is re-raised with the cell as sender, not the row.
        /// </summary>
        private void item_CellItemSelected(object sender, CellItemSelectedArgs e)
        {
            if (IsCanSelectedCell)
            {
                SelectedItem = e.Selected;
                foreach (CellItem item in Cells)
                {
                    item.SetUnSelected(SelectedItem);
                }
                Invalidate();
                OnCellItemSelected(sender, e);
            }
        }

        #region ControlBase
        public event CellItemSelectedHandler CellItemSelected;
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

        /// <summary>
        /// Every cell receives each event wherever the pointer is, and each cell then asks the
        /// parent control to repaint.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            foreach (CellItem item in Cells)
            {
                item.OnMouseDown(e);
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            foreach (CellItem item in Cells)
            {
                item.OnMouseMove(e);
            }
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            foreach (CellItem item in Cells)
            {
                item.OnMouseUp(e);
            }
        }
        public void SetSelected(bool selected)
        {
            IsSelected = selected;
        }

        /// <summary>
        /// Clicks are not forwarded to the cells here. A click inside the row toggles IsSelected
        /// and raises RowItemSelected with the row, or with null when the row becomes unselected.
        /// </summary>
        public override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (IsVisible(e.Location))
            {
                IsSelected = !IsSelected;
                OnRowItemSelected(IsSelected ? this : null);
            }
        }

        /// <summary>
        /// The row ends up selected only if it is the one passed, so passing null clears it.
        /// </summary>
        public void SetUnSelected(MouseHandlerBase selected)
        {
            IsSelected = (this == selected);

        }
        #endregion
        #region 绘制部分

        public void Draw(Graphics g)
        {
            // Background gradients run top to bottom. Pressed: pink-to-white when selected,
            // white-to-pink otherwise. Hovered: white-to-pink when selected, white-to-DarkSeaGreen
            // otherwise. Idle: Gainsboro-to-pink when selected, light grey-to-white otherwise.
            using (Brush rowBackgroundBrush = IsMouseDown ?
                            IsSelected ?
                                new LinearGradientBrush(Rect, Color.FromArgb(254, 120, 120), Color.White, 90) :
                                new LinearGradientBrush(Rect, Color.White, Color.FromArgb(254, 120, 120), 90) :
                            IsMouseHover ?
                                IsSelected ?
                                    new LinearGradientBrush(Rect, Color.White, Color.FromArgb(254, 120, 120), 90) :
                                    new LinearGradientBrush(Rect, Color.White, Color.DarkSeaGreen, 90) :
                            IsSelected ?
                                new LinearGradientBrush(Rect, Color.Gainsboro, Color.FromArgb(254, 120, 120), 90) :
                                new LinearGradientBrush(Rect, Color.FromArgb(222, 222, 222), Color.White, 90)
                )
            {
                g.FillRectangle(rowBackgroundBrush, Rect);
            }

            // The border is inset one pixel on each side horizontally, so its width is the row
            // width minus 2.
            if (IsSelected)
            {
                using (Pen borderpen = new Pen(Color.Red, 1))
                {
                    g.DrawRectangle(borderpen, new Rectangle(Rect.X + 1, Rect.Y, Rect.Width - 2, Rect.Height));
                }

            }
            else
            {
                // In this branch IsSelected is false, so the pen is Blue while pressed,
                // GreenYellow while hovered and DodgerBlue otherwise.
                using (Pen borderpen = new Pen(
                                        IsMouseDown && IsSelected ? Color.Brown : IsMouseDown ? Color.Blue :
                                        IsMouseHover && IsSelected ? Color.Coral : IsMouseHover ? Color.GreenYellow :
                                        IsSelected ? Color.Red : Color.DodgerBlue, 1))
                {
                    g.DrawRectangle(borderpen, new Rectangle(Rect.X + 1, Rect.Y, Rect.Width - 2, Rect.Height));
                }

            }


            // A divider is drawn at the right edge of every cell except the last, whose edge meets
            // the row border. Cells draw after the row background, so their fills sit on top of
            // it.
            for (int i = 0; i < Cells.Count; i++)
            {
                CellItem cell = Cells[i];
                if (i < Cells.Count - 1)
                {
                    g.DrawLine(Pens.DodgerBlue, cell.Rect.Right, cell.Rect.Y, cell.Rect.Right, cell.Rect.Bottom);
                }
                cell.Draw(g);
            }
        }
        #endregion

        protected override GraphicsPath CreateDrawPath()
        {
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(Rect);
            return path;
        }

        #region 扩展部分
        public event RowItemSelectedHandler RowItemSelected;
        protected virtual void OnRowItemSelected(RowItem item)
        {
            OnRowItemSelected(this, new RowItemSelectedArgs(item));
        }
        protected virtual void OnRowItemSelected(object sender, RowItemSelectedArgs e)
        {
            if (RowItemSelected != null)
            {
                RowItemSelected(sender, e);
            }

        }

        /// <summary>
        /// Empties the cell list only; SelectedItem keeps its value.
        /// </summary>
        public void Clear()
        {
            Cells.Clear();
        }

        /// <summary>
        /// Applies a selection chosen from outside to every cell, then repaints once.
        /// </summary>
        public void SetUnSelectedCell(CellItem selected)
        {

            foreach (CellItem cell in Cells)
            {
                cell.SetUnSelected(selected);
            }
            Invalidate();
        }
        #endregion
    }

    public delegate void RowItemSelectedHandler(object sender, RowItemSelectedArgs e);

    public class RowItemSelectedArgs : EventArgs
    {
        public RowItemSelectedArgs(RowItem selected) { Selected = selected; }
        public RowItem Selected { set; get; }
    }
}
