/*
 * Draws a rectangular push button with gradient fills onto a parent control and raises Click.
 * Position and size are kept in Rect, which SetParent and ResetRegionSize recompute from Anchor,
 * Location and offsets measured against the parent. Every colour or rectangle change repaints the
 * whole parent. Mouse handlers update the base class state only while IsEnabled is true, and Draw
 * picks a gradient from that state. SetParent must run before anything appears, because Draw and
 * Invalidate do nothing without a parent.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace fpTree
{
    public class ButtonItem:MouseHandlerBase,IMouseItem,IDrawItem
    {
        /// <summary>
        /// Null until SetParent; Draw and Invalidate skip their work while it is null.
        /// </summary>
        private Control Parent;
        /// <summary>
        /// Centres the caption horizontally and vertically and trims overflowing text at a word
        /// boundary.
        /// </summary>
        private readonly StringFormat _format = new StringFormat();

        protected Color _itemDark = Color.FromArgb(178, 193, 140);
        protected Color _itemHoverDark = Color.FromArgb(247, 192, 91);
        protected Color _itemHoverLight = Color.FromArgb(255, 255, 220);
        protected Color _itemLight = Color.FromArgb(234, 240, 207);
        protected Color _itemSelectedDark = Color.FromArgb(239, 150, 21);
        protected Color _itemSelectedLight = Color.FromArgb(251, 230, 148);
        private Rectangle rect;

        /// <summary>
        /// Sets the defaults shared by every button: an 85 by 25 size, top-left anchoring and the
        /// enabled state. The public constructor chains here, so Size is already set when it builds
        /// Rect.
        /// </summary>
        private ButtonItem()
        {
            _format.Alignment = StringAlignment.Center;
            _format.Trimming = StringTrimming.Word;
            _format.LineAlignment = StringAlignment.Center;
            Size = new Size(85, 25);
            Anchor = AnchorStyles.LeftTop;
            IsEnabled = true;
        }

        public ButtonItem(AnchorStyles anchor,Point location):this()
        {
            Anchor = anchor;
            Location = location;
            // The parent is still null here, so the Invalidate inside the Rect setter has no
            // effect yet.
            Rect = new Rectangle(Location, Size);
        }

        public bool IsEnabled { get; set; }

        public bool IsPressed { get; set; }

        public Point Location { get; set; }

        public Size Size { get; set; }

        public Rectangle Rect
        {
            get { return rect; }
            set
            {
                rect = value;
                Invalidate();
            }
        }

        public Color ItemNormalDark
        {
            get { return _itemDark; }
            set
            {
                _itemDark = value;
                Invalidate();
            }
        }

        public Color ItemNormalLight
        {
            get { return _itemLight; }
            set
            {
                _itemLight = value;
                Invalidate();
            }
        }

         public Color ItemHoverDark
         {
             get { return _itemHoverDark; }
             set
             {
                 _itemHoverDark = value;
                 Invalidate();
             }
         }

         public Color ItemHoverLight
         {
             get { return _itemHoverLight; }
             set
             {
                 _itemHoverLight = value;
                 Invalidate();
             }
         }

         public Color ItemSelectedDark
         {
             get { return _itemSelectedDark; }
             set
             {
                 _itemSelectedDark = value;
                 Invalidate();
             }
         }

         public Color ItemSelectedLight
         {
             get { return _itemSelectedLight; }
             set
             {
                 _itemSelectedLight = value;
                 Invalidate();
             }
         }

        public int AnchorOffsetX { get; set; }

        public int AnchorOffsetY { get; set; }

        public AnchorStyles Anchor { get; set; }

        public string Text { get; set; }


        /// <summary>
        /// A disabled button ignores the event completely, so the base class press and hover state
        /// stays as it was.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            if (IsEnabled == false)
            {
                return;
            }
            base.OnMouseDown(e);
            Invalidate();
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            if (IsEnabled == false)
            {
                return;
            }
            base.OnMouseMove(e);
            Invalidate();
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            if (IsEnabled == false)
            {
                return;
            }
            base.OnMouseUp(e);
            Invalidate();
        }

        /// <summary>
        /// Records how far the button sits from the edges it is anchored to, then lays it out.
        /// Parent members are read directly, so the parent must not be null. For RightTop with a
        /// parent 500 wide and Location.X 400, AnchorOffsetX becomes 100, and later resizes keep
        /// that distance from the right edge.
        /// </summary>
        public void SetParent(Control parent)
        {
            Parent = parent;
            switch (Anchor)
            {
                case AnchorStyles.LeftTop:
                    // For left and top anchoring the offset is taken against Parent.Left and
                    // Parent.Top; ResetRegionSize does not use these values and places the button
                    // at Location instead.
                    AnchorOffsetX = Parent.Left - Location.X;
                    AnchorOffsetY = Parent.Top - Location.Y;
                    break;
                case AnchorStyles.RightTop:
                     AnchorOffsetX = Parent.Width - Location.X;
                     AnchorOffsetY = Parent.Top - Location.Y;
                    break;
                case AnchorStyles.LeftBottom:
                    AnchorOffsetX = Parent.Left-Location.X;
                    AnchorOffsetY = Parent.Height-Location.Y;
                    break;
                case AnchorStyles.RightBottom:
                    AnchorOffsetX = Parent.Width-Location.X;
                    AnchorOffsetY = Parent.Height-Location.Y;
                    break;
               
            }
            ResetRegionSize();
            Invalidate();
        }


        /// <summary>
        /// Recomputes Rect after the parent changes size. Right and bottom anchored buttons are
        /// placed at the parent size minus the stored offset minus 3 pixels: with AnchorOffsetX 100
        /// and a parent widened to 600, X becomes 600 - 100 - 3 = 497. Nothing happens before a
        /// parent is set.
        /// </summary>
        public void ResetRegionSize()
        {
           
            if (Parent!=null)
            {
                switch (Anchor)
                {

                    case AnchorStyles.LeftTop:
                        SetRect(new Rectangle(Location.X,Location.Y,Size.Width,Size.Height));
                        break;
                    case AnchorStyles.RightTop:
                        SetRect(new Rectangle(Parent.Width-AnchorOffsetX-3,Location.Y,Size.Width,Size.Height));
                        break;
                    case AnchorStyles.LeftBottom:
                        SetRect(new Rectangle(Location.X,Parent.Height-AnchorOffsetY-3,Size.Width,Size.Height));
                        break;
                    case AnchorStyles.RightBottom:
                        SetRect(new Rectangle(Parent.Width-AnchorOffsetX-3,Parent.Height-AnchorOffsetY-3,Size.Width,Size.Height));
                        break;
                }

                ResetRegion();
            }
        }

        /// <summary>
        /// Paints inside a saved graphics container so the quality settings and clip do not carry
        /// over to items drawn afterwards on the same Graphics.
        /// </summary>
        public void Draw(Graphics g)
        {
            if (Parent==null||Rect==Rectangle.Empty) {
                return;
            }

            var gs=g.BeginContainer();
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;

            // The extra pixel on width and height keeps the right and bottom border inside the
            // clip, since a GDI+ rectangle outline reaches X + Width and Y + Height.
            g.IntersectClip(new Rectangle(Rect.X, Rect.Y, Rect.Width + 1, Rect.Height + 1));
            // Clear only affects the clipped area, so this paints the button background without
            // touching the rest of the parent.
            g.Clear(Color.DarkSeaGreen);
            if (IsEnabled)
            {
                Brush brush;
                // Gradients run top to bottom at 90 degrees. Pressed with the pointer over the
                // button gives selected dark to light, pressed with the pointer outside gives the
                // reversed selected gradient, hover gives the hover colours, and otherwise
                // IsPressed chooses the selected or the normal colours.
                if (IsMouseDown)
                {
                    
                    if (IsMouseHover)
                    {
                        brush = new LinearGradientBrush(Rect, ItemSelectedDark, ItemSelectedLight, 90);
                    }
                    else
                    {
                        brush = new LinearGradientBrush(Rect, ItemSelectedLight, ItemSelectedDark, 90);
                    }
                }
                else
                {
                    if (IsMouseHover)
                    {
                        brush = new LinearGradientBrush(Rect, ItemHoverLight, ItemHoverDark, 90);
                    }
                    else
                    {
                        if (IsPressed)
                        {
                            brush = new LinearGradientBrush(
                           Rect, ItemSelectedLight, ItemSelectedDark, 90);
                        }
                        else
                        {
                            brush = new LinearGradientBrush(
                                Rect, ItemNormalLight, ItemNormalDark, 90);
                        }

                    }
                }

                g.FillRectangle(brush, Rect);
                brush.Dispose();
                g.DrawRectangle(Pens.Black, Rect);
                g.DrawString(Text, new Font("宋体", 15, FontStyle.Bold, GraphicsUnit.Pixel),Brushes.Black, Rect, _format);
            }
            else
            {
                // A disabled button gets a flat gray fill and border but still shows its caption.
                g.FillRectangle(Brushes.Gainsboro, Rect);
                g.DrawRectangle(Pens.Gray, Rect);
                g.DrawString(Text, new Font("宋体", 15, FontStyle.Bold, GraphicsUnit.Pixel), Brushes.Black, Rect, _format);
            }
            g.EndContainer(gs);

        }

        public event EventHandler Click;

        /// <summary>
        /// Raises Click with this button as sender; nothing happens when no handler is attached.
        /// </summary>
        public void OnClick() {
            if (Click != null) {
                Click(this,EventArgs.Empty);
            }
        }

        /// <summary>
        /// Click is raised after the base class has processed the click.
        /// </summary>
        public override void OnMouseClick(MouseEventArgs e) {
            base.OnMouseClick(e);
            OnClick();
        }

        /// <summary>
        /// Gives the base class the button outline as a plain rectangle taken from the current
        /// Rect.
        /// </summary>
        protected override GraphicsPath CreateDrawPath()
        {
            var path=new GraphicsPath();
            path.AddRectangle(Rect);
            return path;
        }

        /// <summary>
        /// Stores the new rectangle, which repaints the parent, and then calls the base
        /// ResetRegion.
        /// </summary>
        protected void SetRect(Rectangle rect) {
            Rect = rect;
            ResetRegion();
        }



        /// <summary>
        /// Repaints the entire parent rather than only the button area; this is a no-op before
        /// SetParent.
        /// </summary>
        public void Invalidate()
        {
            if (Parent != null)
            {
                Parent.Invalidate();
            }
        }
    }
}
