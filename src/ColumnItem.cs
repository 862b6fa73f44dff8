/*
 * Represents a column header: it holds the column's name, position and size, keeps a rectangle in
 * step with them, and paints a vertical gradient box with a state-coloured border and the name
 * centred inside. Mouse overrides defer to MouseHandlerBase and then ask the parent control to
 * repaint, so the state shown by Draw follows the pointer. CellItem reads Location.X and Width
 * from its column when it computes its own rectangle, so column geometry must be set before cells
 * are bound to the column.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace fpTree
{
    public class ColumnItem : MouseHandlerBase
    {
        private int _height;
        private Point _location;
        private Rectangle _rect;
        private int _width;
        private readonly StringFormat _format = new StringFormat();

        public ColumnItem(string name)
        {
            _format.Alignment = StringAlignment.Center;
            _format.Trimming = StringTrimming.Word;
            _format.LineAlignment = StringAlignment.Center;
            // Width defaults to 75 pixels, but Height stays 0 until the owner sets it, so until
            // then the rectangle has no height.
            Width = 75;
            Name = name;
        }
        public ColumnItem(string name, int width)
            : this(name)
        {
            Width = width;
        }
        /// <summary>
        /// Location, Width and Height each rebuild Rect from all three current values. They can
        /// therefore be assigned in any order, and the last assignment decides the final rectangle.
        /// </summary>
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
                // ResetRegion runs on every rectangle change so the base class works from the
                // outline that CreateDrawPath returns.
                ResetRegion();
            }
        }
        public bool IsSelected { set; get; }

        public Table Table { set; get; }

        private Control Parent { set; get; }
        #region ControlBase

        public void SetParent(Control parent)
        {
            Parent = parent;
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Invalidate();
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
            
        }

        #endregion
        #region 绘制部分
        
        public void Draw(Graphics g)
        {
            // The border colour is the first match in this order: pressed and selected Brown,
            // pressed Blue, hovered and selected Coral, hovered GreenYellow, selected Red,
            // otherwise DodgerBlue. IsSelected is never changed within this class, so it must be
            // set from outside.
            using (Pen borderpen = new Pen(
                IsMouseDown && IsSelected ? Color.Brown : IsMouseDown ? Color.Blue :
                IsMouseHover && IsSelected ? Color.Coral : IsMouseHover ? Color.GreenYellow :
                IsSelected ? Color.Red : Color.DodgerBlue, 1))
            {
                // The 90-degree gradient runs from top to bottom, LightSteelBlue to Gray. Only a
                // press with the pointer off the header reverses it to Gray over LightSteelBlue.
                if (IsMouseDown)
                {
                    if (IsMouseHover)
                    {
                        using (
                            Brush brush = new LinearGradientBrush(
                                Rect, Color.LightSteelBlue, Color.Gray, 90))

                            g.FillRectangle(brush, Rect);
                    }
                    else
                    {
                        using (
                            Brush brush = new LinearGradientBrush(Rect, Color.Gray, Color.LightSteelBlue, 90))
                            g.FillRectangle(brush, Rect);
                    }
                }
                else if (IsMouseHover)
                {
                    using (
                        Brush brush = new LinearGradientBrush(Rect, Color.LightSteelBlue, Color.Gray, 90))
                        g.FillRectangle(brush, Rect);
                }
                else
                {
                    using (
                        Brush brush = new LinearGradientBrush(Rect, Color.LightSteelBlue, Color.Gray, 90))
                        g.FillRectangle(brush, Rect);
                }
                g.DrawRectangle(borderpen, Rect);
            }

            // The name is drawn last, so it sits on top of the fill and border.
            g.DrawString(Name, new Font("宋体", 15, FontStyle.Bold, GraphicsUnit.Pixel), Brushes.Black, Rect, _format);
        }
        #endregion

        protected override GraphicsPath CreateDrawPath()
        {
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(Rect);
            return path;
        }

    }
}
