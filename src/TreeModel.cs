/*
 * Displays a tree of TreeModelItem nodes in a region stretching from Location to the bottom right
 * of the parent control. Mouse events inside that region update the base class state and reach the
 * tree, whose selection event sets the selected node; dragging moves either that node or the whole
 * tree through SetOffset. A chain of table head entries can be linked to tree nodes, and SetLink
 * and SetLinkOffset give each node the centre of the previous one so the connecting lines follow
 * drags. Every handler repaints the whole parent.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace fpTree {
    public class TreeModel:MouseHandlerBase,IMouseItem,IDrawItem {

        /// <summary>
        /// Root of the displayed tree; null until SetModel, and most operations then do nothing.
        /// </summary>
        private TreeModelItem Model;


        private Control Parent;

        /// <summary>
        /// Start of the head chain walked through Next by SetLink and SetLinkOffset.
        /// </summary>
        private TableHeadModel SelectTableHeadModel;

        /// <summary>
        /// Start point of the first link, given by SetCurrentHeadItem.
        /// </summary>
        private PointF SelectTableHeadModelItemCenter;

        private readonly StringFormat _format = new StringFormat();

        /// <summary>
        /// Node reported by the tree's selection event; SetOffset moves it alone while its mouse
        /// button is down.
        /// </summary>
        private TreeModelItem SelectedModel { get; set; }
        public TreeModel(Point location) {
            Location = location;
            Size = new Size(800, 800);
            Rect = new Rectangle(Location, Size);
            _format.Alignment = StringAlignment.Center;
            _format.Trimming = StringTrimming.Word;
            _format.LineAlignment = StringAlignment.Center;
            Invalidate();
        }


        public Point Location { get; set; }

        public Size Size { get; set; }

        public Rectangle Rect { get; set; }

        /// <summary>
        /// Shows the move cursor over the selected node and the default cursor elsewhere unless a
        /// drag is running; while dragging, the tree gets no move events. The parent is repainted
        /// even for points outside the region.
        /// </summary>
        public override void OnMouseMove(MouseEventArgs e)
        {
            if (IsVisible(e.Location))
            {
                base.OnMouseMove(e);
                if (SelectedModel!=null&&SelectedModel.IsVisible(e.Location))
                {
                     SetCursor(Cursors.SizeAll);
                }
                else if (!IsDragMode)
                {
                    SetCursor(Cursors.Default);
                }
                if (!IsDragMode && Model != null)
                {
                    Model.OnMouseMove(e);
                }

            }
            Invalidate();
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            if (IsVisible(e.Location))
            {
                base.OnMouseDown(e);
                if (Model!=null)
                {
                    Model.OnMouseDown(e);
                }


            }
            Invalidate();
        }

        /// <summary>
        /// A release outside the region resets the mouse state of both this control and the tree.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            if (IsVisible(e.Location))
            {
                base.OnMouseUp(e);
                if (Model != null)
                {
                    Model.OnMouseUp(e);
                }
            }
            if (!IsVisible(e.Location))
            {
                ResetMouseState();
                if (Model!=null)
                {
                    Model.ResetMouseState();
                }
                
            }
            Invalidate();
        }

        /// <summary>
        /// With a parent 1000 by 700 and Location (240, 10), Rect becomes 760 by 690. Size keeps
        /// its constructor value.
        /// </summary>
        public void ResetRegionSize()
        {
            if (Parent!=null)
            {

                Rect = new Rectangle(Location.X, Location.Y, Parent.Width - Location.X, Parent.Height - Location.Y);
                ResetRegion();
            }
        }

        /// <summary>
        /// Lines are drawn before nodes so the nodes cover the line ends; the clip comes from the
        /// base class region.
        /// </summary>
        public void Draw(Graphics g) {
            var gs=g.BeginContainer();
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            g.IntersectClip(CurrentRegion);
            g.Clear(Color.DarkSeaGreen);
            if (Model != null) {
                Model.DrawLine(g);
                Model.DrawNode(g);
            }
            g.EndContainer(gs);
        }

        public void SetParent(Control parent)
        {
            Parent = parent;
            ResetRegionSize();
            Invalidate();
        }

        /// <summary>
        /// Each call flips the mode rather than setting it.
        /// </summary>
        public void SetConditionTreeMode() {
            if (Model != null) {
                Model.IsConditionTreeMode = !Model.IsConditionTreeMode;
            }
        }

        public void ClearSelectedDataItem() {
            if (Model!=null) {
                Model.ClearSelectedDataItem();
            }
        }

        public void ClearSelectedHead() {
            if (Model != null) {
                Model.ClearSelectedHead();
            }
        }

        public void SetCurrentHeadItem(TableHeadModel item,PointF itemCenter) {
            SelectTableHeadModel = item;
            SelectTableHeadModelItemCenter = itemCenter;
            SetLink();
        }

        /// <summary>
        /// Walks down from the root one level per entry, taking the first child whose Title equals
        /// it, and sets IsSelectedDataItem on each match. For ["a", "b"] the root's child "a" and
        /// its child "b" are marked; the walk stops at the first entry with no match, and the root
        /// itself is never marked.
        /// </summary>
        public void SetCurrentDataItem(List<string> data) {
            var dataCount = data.Count;
            var node = Model;
            if (node!=null) {
                for (var i = 0; i < dataCount; i++) {
                    var nowNode = node.Items.Find(item => item.Title == data[i]);
                    if (nowNode==null) {
                        break;
                    }
                    nowNode.IsSelectedDataItem = true;
                    node = nowNode;
                }
            }
        }

        /// <summary>
        /// Each node found along the head chain is flagged and given the previous point. Entries
        /// without a TreeModel are skipped, so the next node links back to the last point found.
        /// </summary>
        private void SetLink()
        {
            var point = SelectTableHeadModelItemCenter;
            for (var item=SelectTableHeadModel;item!=null;item=item.Next)
            {
                var model = item.TreeModel;
                if (model!=null)
                {
                    model.IsSelectHeadItem = true;
                    model.SetPrevPoint(point);
                    point = model.ItemCenter;
                }
            }
            Invalidate();
        }


        /// <summary>
        /// Same walk as SetLink without setting the flag, so link points are refreshed after nodes
        /// move.
        /// </summary>
        private void SetLinkOffset()
        {
            var point = SelectTableHeadModelItemCenter;
            for (var item = SelectTableHeadModel; item != null; item = item.Next)
            {
                var model = item.TreeModel;
                if (model != null)
                {
                    model.SetPrevPoint(point);
                    point = model.ItemCenter;
                }
            }
            Invalidate();
        }
        

        /// <summary>
        /// Centres the tree in the current Rect: with Location.X 240, Rect.Width 760 and TreeWidth
        /// 400, the X offset is 240 + 180 = 420. Centring uses whatever Rect holds at the time,
        /// which is 800 by 800 before SetParent.
        /// </summary>
        public void SetModel(TreeModelItem model)
        {
            Model = model;
            if (Model!=null)
            {
                Model.SetOffset(Location.X + (Rect.Width - Model.TreeWidth) / 2, Location.Y + (Rect.Height - Model.TreeHeight) / 2);
                Model.TreeModelSelected += Model_MouseSelected;

            }
            Invalidate();
        }

        public void SetMinSupportCount(int count)
        {
            if (Model!=null)
            {
                Model.SetMinSupportCount(count);
            }
        }

        /// <summary>
        /// Records the selected node and passes it to the tree's SetUnSelected.
        /// </summary>
        void Model_MouseSelected(object sender, TreeModelSelectedArgs e)
        {
            SelectedModel = e.Selected;
            if (Model!=null)
            {
                Model.SetUnSelected(SelectedModel);
                Invalidate();
            }
            
        }


        public void Invalidate()
        {
            if (Parent!=null)
            {
                Parent.Invalidate();
            }
        }


        protected override GraphicsPath CreateDrawPath()
        {
            var path=new GraphicsPath();
            path.AddRectangle(Rect);
            return path;
        }

        /// <summary>
        /// A click inside the region but outside the tree clears the stored selection and passes
        /// null to SetUnSelected.
        /// </summary>
        public override void OnMouseClick(MouseEventArgs e)
        {
            if (IsVisible(e.Location))
            {
                base.OnMouseClick(e);
                if (Model!=null&&!Model.IsVisibleTree(e.Location))
                {
                    SelectedModel = null;
                    Model.SetUnSelected(null);
                }
            }

        }

        /// <summary>
        /// Moves only the selected node while it is held, otherwise the whole tree, then refreshes
        /// the link points so the lines follow.
        /// </summary>
        public override void SetOffset(float x, float y)
        {
            if (SelectedModel!=null&&SelectedModel.IsMouseDown)
            {
                SelectedModel.SetOffset(x,y);
            }
            else if (Model!=null)
            {
                Model.SetOffset(x,y);
            }
            SetLinkOffset();
        }

        /// <summary>
        /// Writes to Parent directly, so a parent is required.
        /// </summary>
        protected override void SetCursor(Cursor cursor)
        {
            Parent.Cursor = cursor;
        }
    }
}
