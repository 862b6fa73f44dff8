/*
 * Connects a set of drawable mouse items to one WinForms control. The constructor subscribes to
 * the control's paint, mouse button, mouse move and size events, and each handler passes the event
 * to every item in the order the items were added. Items share the control's Graphics while
 * painting, so later items paint over earlier ones where they overlap.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace fpTree
{
    public class ModelCanvas
    {
        /// <summary>
        /// Null when the parameterless constructor is used; then no events are subscribed.
        /// </summary>
        private readonly Control _parent;

        public ModelCanvas(){
            Items = new List<IMouseItem>();
        }

        public ModelCanvas(Control parent):this()
        {
            _parent = parent;
            if (_parent!=null)
            {
                _parent.Paint += Parent_Paint;
                _parent.MouseDown += Parent_MouseDown;
                _parent.MouseUp += Parent_MouseUp;
                _parent.MouseMove += Parent_MouseMove;
                _parent.SizeChanged+=Parent_OnSizeChanged;
                // The item list is still empty here, so this call lays out nothing.
                SetRegionSize();
            }
        }

        private List<IMouseItem> Items { get; set; }

      

        /// <summary>
        /// Lets each item recompute its rectangle from the control's current size.
        /// </summary>
        private void SetRegionSize()
        {
            for (var i = 0; i < Items.Count; i++) {
                var item = Items[i];
                item.ResetRegionSize();
            }
        }

        /// <summary>
        /// Hands the control to the item before storing it so the item can lay itself out. A null
        /// item is skipped, but the control is still repainted.
        /// </summary>
        public void AddItem(IMouseItem item)
        {
            if (item!=null)
            {
                item.SetParent(_parent);
                Items.Add(item);
            }

            if (_parent!=null)
            {
                _parent.Invalidate();
            }
        }
        private void Parent_OnSizeChanged(object sender, System.EventArgs eventArgs) {
            SetRegionSize();
        }

        /// <summary>
        /// Every item gets every event; any hit testing is left to the items themselves.
        /// </summary>
        private void Parent_MouseMove(object sender, MouseEventArgs e) {
            for (var i = 0; i < Items.Count; i++) {
                var item = Items[i];
                item.OnMouseMove(e);
            }
        }

        private void Parent_MouseDown(object sender, MouseEventArgs e)
        {
            for (var i = 0; i < Items.Count; i++)
            {
                var item = Items[i];
                item.OnMouseDown(e);
            }
        }

        private void Parent_MouseUp(object sender, MouseEventArgs e) {
            for (var i = 0; i < Items.Count; i++) {
                var item = Items[i];
                item.OnMouseUp(e);
            }
        }

        private void Parent_Paint(object sender, PaintEventArgs e)
        {
            Draw(e.Graphics);
        }

        private void Draw(Graphics g)
        {
            for (var i = 0; i < Items.Count; i++)
            {
                var item = Items[i];
                item.Draw(g);
            }
        }

    }
}
