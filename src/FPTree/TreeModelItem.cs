/*
 * Lays out, draws and hit-tests one node of a tree and, through Items, its whole subtree; most
 * public operations recurse into the children. A node's position comes from GetLocation. Its Level
 * picks the row, its Index within its LevelStatsItem picks the column, and OffsetX/OffsetY,
 * _centerOffset and _adjustOffset shift it. SetCenterOffset and SetAdjustOffset use the Left and
 * Right neighbours on the same level to center a parent over its children and to push nodes clear
 * of the neighbour on their left. Mouse events enter at the root and are passed down, and a click
 * raises TreeModelSelected, which AddItem relays up through every ancestor. Selecting a head item
 * marks its ancestors as a condition tree and sums Count into their ConditionCount, which DrawNode
 * compares with MinSupportCount.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System;

namespace fpTree
{
    public class TreeModelItem : MouseHandlerBase
    {
        /// <summary>
        /// Horizontal gap between sibling ellipses; together with Width it gives GetLocation a
        /// column pitch of Width + Distance = 100.
        /// </summary>
        public int Distance = 30;
        /// <summary>
        /// Ellipse height. Height + LevelHeight = 65 is the row pitch in GetLocation, and
        /// CalculateTreeSize uses both values for TreeHeight.
        /// </summary>
        public int Height = 45;
        public int Index;
        /// <summary>
        /// Set by SetConditionTree on each ancestor of a head item. While IsConditionTreeMode is
        /// on, DrawNode and DrawLine draw such nodes in colour and the rest in gray.
        /// </summary>
        public bool IsConditionTree;//true表示条件节点所在的子树
        protected bool IsSelected;
        public int Level;
        public int LevelHeight = 20;
        /// <summary>
        /// Compared with ConditionCount in DrawNode; SetMinSupportCount changes it for a whole
        /// subtree.
        /// </summary>
        private int MinSupportCount = 2;//设置为最小支持度
        public string Title = "currentNode";
        public int TreeHeight = 75;
        public int TreeMargin = 10;
        public int TreeWidth = 70;
        public int Width = 70;
        /// <summary>
        /// _adjustOffset and _centerOffset are added to the X from GetLocation. SetAdjustOffset and
        /// SetCenterOffset replace them, unlike OffsetX/OffsetY, which SetOffset accumulates.
        /// </summary>
        private float _adjustOffset;
        private float _centerOffset;
        private TreeModelItem _left;
        private int _levelCount;
        private TreeNode _node;
        private TreeModelItem _right;
        /// <summary>
        /// Shared pen for the parent-to-child edges drawn in DrawLine.
        /// </summary>
        private readonly Pen _ellipsePen = new Pen(Color.DodgerBlue, 1.5f);

        private readonly StringFormat _format = new StringFormat();

        public TreeModelItem()
        {
            // Centers text both ways inside the ellipse bounds that DrawNode passes to DrawString.
            _format.Alignment = StringAlignment.Center;
            _format.Trimming = StringTrimming.Word;
            _format.LineAlignment = StringAlignment.Center;
            Items = new List<TreeModelItem>();
        }

        /// <summary>
        /// node must be non-null, because the Node setter reads its Name and Count.
        /// </summary>
        public TreeModelItem(TreeModelItem parent, TreeNode node) : this()
        {
            ParentModel = parent;
            Node = node;
        }

        public LevelStatsItem LevelItem { get; set; }

        public PointF Location { get; set; }

        public PointF ItemCenter { get; set; }

        public PointF ParentItemCenter { get; set; }

        public bool IsSelectedDataItem { get; set; }

        public int Count { get; set; }

        public int ConditionCount { get; set; }

        public TreeModelItem ParentModel { get; set; }

        public List<TreeModelItem> Items { get; set; }

        public TreeNode Node
        {
            get { return _node; }
            set
            {
                // Title and Count are copied when the node is assigned, so a later change to the
                // node's Count is not shown until Node is set again.
                _node = value;
                Title = _node.Name;
                Count = _node.Count;
            }
        }

        /// <summary>
        /// Accumulated drag distance from SetOffset, used in GetLocation.
        /// </summary>
        private float OffsetX { get; set; }

        private float OffsetY { get; set; }

        private TreeModelItem Left
        {
            get
            {
                // The neighbour is cached once found. A null result is not cached and is looked up
                // again on the next access. Index 0 has no left neighbour.
                if (_left == null)
                {
                    if (Index > 0 && LevelItem != null)
                    {
                        _left = LevelItem.LevelModels[Index - 1];
                    }
                    else
                    {
                        _left = null;
                    }
                }
                return _left;
            }
        }

        private TreeModelItem Right
        {
            get
            {
                if (_right == null)
                {
                    // The last node of a level, at Index == LevelModels.Count - 1, has no right
                    // neighbour.
                    if (LevelItem != null && Index < LevelItem.LevelModels.Count - 1)
                    {
                        _right = LevelItem.LevelModels[Index + 1];
                    }
                    else
                    {
                        _right = null;
                    }
                }
                return _right;
            }
        }

        public Size TreeSize { get; set; }
        private Rectangle Rect { get; set; }

        public bool IsSelectHeadItem
        {
            set
            {
                // Setting this, whether true or false, zeroes this node's own ConditionCount and
                // then walks up the ancestors through SetConditionTree.
                isSelectHeadItem = value;
                ConditionCount = 0;
                SetConditionTree();
            }
            get
            {
                return isSelectHeadItem;
            }
        }

        /// <summary>
        /// 条件子树模式
        /// </summary>
        public bool IsConditionTreeMode
        {
            get
            {
                return isConditionTreeMode;
            }
            set
            {
                // Cascades to every descendant, so a whole subtree switches drawing mode together.
                isConditionTreeMode = value;
                foreach (TreeModelItem item in Items)
                {
                    item.IsConditionTreeMode = value;
                }
            }
        }

        public bool IsVisibleTree(PointF p)
        {
            // Tests every node of the subtree without stopping at the first hit; the result is
            // true if any ellipse contains the point.
            bool f = IsVisible(p);
            foreach (TreeModelItem item in Items)
            {
                f |= item.IsVisibleTree(p);
            }
            return f;
        }

        public virtual void SetUnSelected(MouseHandlerBase selected)
        {
            // IsSelected stays true only on the node that is the same object as selected and
            // becomes false everywhere else in the subtree; passing null clears them all.
            IsSelected = this == selected;
            foreach (TreeModelItem item in Items)
            {
                item.SetUnSelected(selected);
            }
        }

        protected override GraphicsPath CreateDrawPath()
        {
            // The hit area is the ellipse in the rectangle at Location. Rect is also refreshed
            // here, and DrawNode uses it for the cross.
            GraphicsPath path = new GraphicsPath();

            Rect = new Rectangle((int)Location.X, (int)Location.Y, Width, Height);

            path.AddEllipse(Rect);
            return path;
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            // Moves reach every node in the subtree, and each node does its own hit test. Any
            // dragged node therefore gets SetOffset and carries its own subtree with it.
            base.OnMouseMove(e);
            foreach (TreeModelItem item in Items)
            {
                item.OnMouseMove(e);
            }
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Only left-button presses reach the children; the base ignores other buttons too.
            if (e.Button == MouseButtons.Left)
            {
                foreach (TreeModelItem item in Items)
                {
                    item.OnMouseDown(e);
                }
            }
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left)
            {
                foreach (TreeModelItem item in Items)
                {
                    item.OnMouseUp(e);
                }
            }
        }

        public override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Each click toggles selection. The event carries this node when it becomes selected
            // and null when it is deselected.
            IsSelected = !IsSelected;
            OnTreeModelSelected(IsSelected ? this : null);
        }

        public override void ResetMouseState()
        {
            base.ResetMouseState();
            foreach (TreeModelItem item in Items)
            {
                item.ResetMouseState();
            }
        }

        public event TreeModelSelectedHandler TreeModelSelected;

        protected virtual void OnTreeModelSelected(TreeModelItem model)
        {
            // Raised with this node as sender. Ancestors relay it unchanged through
            // item_OnTreeModelSelected, so a handler on the root sees the clicked node as sender.
            OnTreeModelSelected(this, new TreeModelSelectedArgs(model));
        }

        public override string ToString()
        {
            return string.Format("名称:{0},层:{1},索引:{2}", Title, Level, Index);
        }

        protected virtual void OnTreeModelSelected(object sender, TreeModelSelectedArgs e)
        {
            if (TreeModelSelected != null)
            {
                TreeModelSelected(sender, e);
            }
        }

        public void SetNode(TreeNode currentNode)
        {
            Node = currentNode;
        }

        public void AddItem(TreeModelItem item)
        {
            // The parent subscribes to the child's event, and this is how the child's selection
            // events are relayed upward.
            item.TreeModelSelected += item_OnTreeModelSelected;
            Items.Add(item);
        }

        private void item_OnTreeModelSelected(object sender, TreeModelSelectedArgs e)
        {
            OnTreeModelSelected(sender, e);
        }

        /// <summary>
        /// 计算并设置移动的偏移量
        /// </summary>
        public void SetAdjustOffset()
        {
            // Among this node and all its ancestors, finds the one with the largest Index, with
            // this node or the nearer ancestor winning ties, and aligns this node's X with it.
            int index = Index;
            TreeModelItem item = ParentModel;
            TreeModelItem selectedItem = this;
            while (item != null)
            {
                if (item.Index > index)
                {
                    index = item.Index;
                    selectedItem = item;
                }
                item = item.ParentModel;
            }

            float leftX;
            if (Left != null)
            {
                // Both branches reduce to Left.Location.X + Left.Width + Distance, the first free
                // X to the right of the left neighbour; a neighbour at X 110 with Width 70 gives
                // 210.
                leftX = Left.Location.X + Left.TreeWidth + (Left.TreeWidth == Left.Width ? Distance : Left.Width + Distance - Left.TreeWidth);
            }
            else
            {
                leftX = 0;
            }
            // This provisional value feeds GetLocation on the next line, so pLocation is where the
            // node lands when aligned with selectedItem.
            _adjustOffset = selectedItem.Location.X - Location.X;

            PointF pLocation = GetLocation();
            // If that aligned position still overlaps the left neighbour, the shortfall is added;
            // pLocation.X 180 with leftX 210 adds 30.
            float offsetL = pLocation.X < leftX ? leftX - pLocation.X : 0;
            _adjustOffset = (selectedItem.Location.X - Location.X) + offsetL;



            // Refreshes this node's Location and center, then those of its direct children, so the
            // edges from this node follow it.
            CalculateItemCenter();
            ItemsCalculateParentItemCenter();

        }

        /// <summary>
        /// 设置相对节点子树的中心偏移量
        /// </summary>
        public void SetCenterOffset()
        {
            float itemTreeWidth;

            // 单个子节点特殊处理
            if (Items.Count == 1)
            {
                // With one child, the node is placed just to the right of the left neighbour if
                // that neighbour's right edge plus Distance passes the child's X; otherwise the
                // node's center is aligned with the child's center.
                if (Left != null)
                {
                    if (_left.Location.X + _left.Width + Distance > Items[0].Location.X)
                    {
                        _centerOffset = Left.Location.X + Left.Width + Distance - Location.X;
                    }
                    else
                    {
                        _centerOffset = Items[0].ItemCenter.X - ItemCenter.X;
                    }
                }
                else
                {
                    _centerOffset = Items[0].ItemCenter.X - ItemCenter.X;
                }
            }
            else
            {
                // 计算子节点的总偏移
                itemTreeWidth = 0;
                // Here Items.Count is 0 or more than 1. With several children, the span runs from
                // the first child's X to the last child's X plus one Width. Children at 10 and 210
                // with Width 70 give 270, so the node's center is moved to 10 + 135 = 145.
                if (Items.Count > 1)
                {
                    itemTreeWidth = Items[Items.Count - 1].Location.X - Items[0].Location.X + Width;
                }
                //修正浮点运算产生的误差  
                if (Math.Abs(itemTreeWidth - 0f) < 0.05)
                {
                    // A leaf gets a span of 0, which is replaced by TreeWidth. With TreeWidth 70
                    // and Width 70, the leaf branch below gives Location.X + 35 - ItemCenter.X,
                    // which is 0 because ItemCenter.X is Location.X + 35.
                    itemTreeWidth = TreeWidth;
                }
                if (Items.Count > 1)
                {
                    _centerOffset = Items[0].Location.X + (itemTreeWidth / 2) - ItemCenter.X;
                }
                else
                {
                    _centerOffset = Location.X + (itemTreeWidth / 2) - ItemCenter.X;
                }
            }
            CalculateItemCenter();
            // After recentering, a right neighbour that now starts closer than Width + Distance
            // past this node is pushed right through its own SetAdjustOffset.
            if (Right != null)
            {
                if (Right.Location.X < Location.X + Width + Distance)
                {
                    Right.SetAdjustOffset();
                }
            }

            if (Items.Count == 1)
            {
                // The single child is shifted by the difference in X so it sits directly under
                // this node; SetOffset moves its whole subtree along with it.
                foreach (TreeModelItem item2 in Items)
                {
                    //子单个节点特殊处理
                    item2.SetOffset(Location.X - Items[0].Location.X, 0);
                }
            }

            ItemsCalculateParentItemCenter();
        }

        public override void SetOffset(float offsetX, float offsetY)
        {
            // Offsets accumulate. The cached hit region is dropped so hit tests follow the new
            // position, and the same delta is applied to each descendant.
            OffsetX += offsetX;
            OffsetY += offsetY;
            CalculateItemCenter();
            ResetRegion();
            foreach (TreeModelItem item in Items)
            {
                item.SetOffset(offsetX, offsetY);
            }
        }

        public void SetLevel(LevelStatsItem levelItem)
        {
            // A null level leaves Index unchanged and puts the node on row 0. Otherwise Index is
            // this node's position as given by the level's GetNodeIndex.
            if (levelItem == null)
            {
                Level = 0;
            }
            else
            {
                Index = levelItem.GetNodeIndex(Node);
                LevelItem = levelItem;
                Level = LevelItem.Level;
            }
            CalculateItemCenter();
        }

        private void ItemsCalculateParentItemCenter()
        {
            foreach (TreeModelItem item in Items)
            {
                item.CalculateItemCenter();
            }
        }

        public void CalculateTreeSize(int count)
        {
            // Each child's TreeWidth is computed before it is summed. Child widths are added with
            // one Distance between neighbours, so two children of 70 give 70 + 30 + 70 = 170. A
            // lone child counts only when it is wider than this node's TreeWidth, and a sum of 0
            // leaves TreeWidth as it is.
            _levelCount = count;
            int index = 0;
            int place = 0;
            foreach (TreeModelItem item in Items)
            {
                index++;
                item.CalculateTreeSize(_levelCount);
                int itemTreeWidth = item.TreeWidth;
                if (itemTreeWidth > TreeWidth || Items.Count > 1)
                {
                    place = place + itemTreeWidth;
                    if (index < Items.Count)
                    {
                        place = place + Distance;
                    }
                }
            }
            if (place != 0)
            {
                TreeWidth = place;
            }
            // count is the number of levels. For count 3 at Level 0 this gives 3 * 45 + 2 * 20 =
            // 175, and TreeSize adds TreeMargin on each side for a height of 195.
            TreeHeight = (_levelCount - Level) * Height + (_levelCount - Level - 1) * LevelHeight;
            TreeSize = new Size(TreeWidth + (TreeMargin * 2), TreeHeight + (TreeMargin * 2));
        }

        /// <summary>
        /// 设置调整子树大小
        /// </summary>
        public void ReCalculateTreeWidth()
        {
            // GetMaxLeft gives the largest X in the subtree. Adding Width reaches that node's
            // right edge, and subtracting TreeMargin removes the margin GetLocation added; a
            // rightmost X of 210 gives 210 + 70 - 10 = 270.
            TreeWidth = (int)GetMaxLeft() + Width - TreeMargin;
            TreeSize = new Size(TreeWidth + (TreeMargin * 2), TreeHeight + (TreeMargin * 2));
        }

        /// <summary>
        /// 获取最大的左边边距
        /// </summary>
        /// <returns></returns>
        private float GetMaxLeft()
        {
            // Returns the larger of this node's X and every descendant's X, found recursively; max
            // holds only the latest child result.
            float max = 0f;
            float mLocationX = Location.X;
            foreach (TreeModelItem item in Items)
            {
                max = item.GetMaxLeft();
                if (max > mLocationX)
                {
                    mLocationX = max;
                }
            }
            return mLocationX;
        }

        private void CalculateItemCenter()
        {
            // Recomputes Location from the offsets and caches the rectangle, center and parent
            // center used for drawing and edges; Location (210, 75) gives the center (245, 97.5).
            // The root's ParentItemCenter is PointF.Empty, which makes DrawLine skip its edge.
            Location = GetLocation();
            Rect = new Rectangle((int)Location.X, (int)Location.Y, Width, Height);
            ItemCenter = new PointF(Location.X + (Width / 2f), Location.Y + (Height / 2f));
            ParentItemCenter = ParentModel == null ? PointF.Empty : ParentModel.ItemCenter;
        }

        private PointF GetLocation()
        {
            // With the default values, Index 2 and no offsets give X = 10 + 2 * (70 + 30) = 210,
            // and Level 1 gives Y = 10 + 1 * (45 + 20) = 75.
            float locationX = TreeMargin + OffsetX + Index * (Width + Distance) + _centerOffset + _adjustOffset;
            float locationY = TreeMargin + OffsetY + Level * (Height + LevelHeight);
            return new PointF(locationX, locationY);
        }

        
        /// <summary>
        /// Paints in layers, each over the last: base fill, a gradient highlight for a head item or
        /// a selected data item, the outline, a dashed link to the previous head item, the cross,
        /// the text, and then each child recursively.
        /// </summary>
        public void DrawNode(Graphics g)
        {
            //填充下圆内部颜色
            if (IsConditionTreeMode)
            {
                if (IsConditionTree)
                {
                    g.FillEllipse(Brushes.LightBlue, Location.X, Location.Y, Width, Height);
                }
                else
                {
                    g.FillEllipse(Brushes.DarkSeaGreen, Location.X, Location.Y, Width, Height);
                }
            }
            else
            {
                g.FillEllipse(Brushes.LightBlue, Location.X, Location.Y, Width, Height);
            }
            //如果选择了，绘制选择效果
            if (IsSelectHeadItem)
            {
                GraphicsPath path = new GraphicsPath();
                Rect = new Rectangle((int)Location.X, (int)Location.Y, Width, Height);
                path.AddEllipse(Rect);
                using (PathGradientBrush pgb = new PathGradientBrush(path))
                {
                    pgb.CenterPoint = new PointF(ItemCenter.X - 15, ItemCenter.Y - 15);
                    pgb.CenterColor = Color.White;
                    pgb.SurroundColors = new[] { Color.DodgerBlue };
                    g.FillEllipse(pgb, Rect);
                }
            }
            else if (IsSelectedDataItem && !IsConditionTreeMode)
            {
                GraphicsPath path = new GraphicsPath();
                Rect = new Rectangle((int)Location.X, (int)Location.Y, Width, Height);
                path.AddEllipse(Rect);
                using (PathGradientBrush pgb = new PathGradientBrush(path))
                {
                    pgb.CenterPoint = new PointF(ItemCenter.X - 15, ItemCenter.Y - 15);
                    pgb.CenterColor = Color.White;
                    pgb.SurroundColors = new[] { Color.HotPink };
                    g.FillEllipse(pgb, Rect);
                }
            }

            //绘制节点的图形
            if (IsConditionTreeMode)
            {
                if (IsConditionTree || isSelectHeadItem)
                {
                    // Outline colour by priority: pressed and selected gives Brown, pressed Blue,
                    // hovered and selected Coral, hovered GreenYellow, selected Red, and anything
                    // else DodgerBlue.
                    using (Pen ellipsePen = new Pen((IsMouseDown && IsSelected) ? Color.Brown : IsMouseDown ? Color.Blue
                 : (IsMouseHover && IsSelected) ? Color.Coral : IsMouseHover ? Color.GreenYellow : IsSelected ? Color.Red : Color.DodgerBlue, 1.5f))
                    {
                        g.DrawEllipse(ellipsePen, Location.X, Location.Y, Width, Height);
                    }
                }
                else
                {
                    g.DrawEllipse(Pens.Gray, Location.X, Location.Y, Width, Height);
                }
            }
            else
            {
                using (Pen ellipsePen = new Pen((IsMouseDown && IsSelected) ? Color.Brown : IsMouseDown ? Color.Blue
                   : (IsMouseHover && IsSelected) ? Color.Coral : IsMouseHover ? Color.GreenYellow : IsSelected ? Color.Red : Color.DodgerBlue, 1.5f))
                {
                    g.DrawEllipse(ellipsePen, Location.X, Location.Y, Width, Height);
                }
            }

            //绘制节点线
            if (IsSelectHeadItem)
            {
                if (prevHeadPoint != PointF.Empty)//绘制子图节点之间的线
                {
                    using (Pen ellipsePen = new Pen(Color.GreenYellow, 1.5f))
                    {
                        ellipsePen.DashStyle = DashStyle.DashDot;
                        g.DrawLine(ellipsePen, prevHeadPoint, ItemCenter);
                    }
                }
            }

            //绘制cross
            if (IsConditionTreeMode && IsConditionTree && ConditionCount < MinSupportCount)
            {
                // In condition mode, a condition-tree node whose summed count is below the minimum
                // support gets a red X inset 10 pixels into its Rect; MinSupportCount 2 with
                // ConditionCount 1 draws it.
                using (Pen pen = new Pen(Color.Red, 2.5f))
                {
                    g.DrawLine
                    (
                        pen,
                        Location.X + 10,
                        Location.Y + 10,
                        Rect.Right - 10,
                        Rect.Bottom - 10
                    );
                    g.DrawLine
                    (
                        pen,
                        Rect.Right - 10,
                        Location.Y + 10,
                        Location.X + 10,
                        Rect.Bottom - 10
                    );
                }
            }

            //绘制文本
            if (IsConditionTreeMode)
            {
                // A head item shows its own Count and other condition-tree nodes show their
                // ConditionCount. Nodes titled "null" or "root" show the title alone.
                if (IsConditionTree || isSelectHeadItem)
                {
                    if (Title != "null" && Title != "root")
                    {
                        g.DrawString(Title + ":" + (isSelectHeadItem ? Count : ConditionCount), new Font("宋体", 15, FontStyle.Bold, GraphicsUnit.Pixel), Brushes.Black
                        , new RectangleF(Location.X, Location.Y, Width, Height), _format);
                    }
                    else
                    {
                        g.DrawString(Title, new Font("宋体", 15, FontStyle.Bold, GraphicsUnit.Pixel), Brushes.Black
                        , new RectangleF(Location.X, Location.Y, Width, Height), _format);
                    }
                }
                else
                {
                    // Nodes outside the condition tree keep showing their own Count, drawn in
                    // gray.
                    if (Title != "null" && Title != "root")
                    {
                        g.DrawString(Title + ":" + Count, new Font("宋体", 15, FontStyle.Bold, GraphicsUnit.Pixel), Brushes.Gray
                        , new RectangleF(Location.X, Location.Y, Width, Height), _format);
                    }
                    else
                    {
                        g.DrawString(Title, new Font("宋体", 15, FontStyle.Bold, GraphicsUnit.Pixel), Brushes.Gray
                        , new RectangleF(Location.X, Location.Y, Width, Height), _format);
                    }
                }

            }
            else
            {
                if (Title != "null" && Title != "root")
                {
                    g.DrawString(Title + ":" + Count, new Font("宋体", 15, FontStyle.Bold, GraphicsUnit.Pixel), Brushes.Black
                    , new RectangleF(Location.X, Location.Y, Width, Height), _format);
                }
                else
                {
                    g.DrawString(Title, new Font("宋体", 15, FontStyle.Bold, GraphicsUnit.Pixel), Brushes.Black
                    , new RectangleF(Location.X, Location.Y, Width, Height), _format);

                }
            }


            foreach (TreeModelItem item in Items)
            {
                item.DrawNode(g);
            }
        }

        public void DrawLine(Graphics g)
        {
            // Each node draws only the edge from its parent's center to its own, then recurses.
            // The edge is hot pink for a selected data item outside condition mode; in condition
            // mode it is blue or gray depending on condition-tree membership.
            if (ParentItemCenter != PointF.Empty)
            {
                if (IsSelectedDataItem && !IsConditionTreeMode)
                {
                    using (Pen ellipsePen = new Pen(Color.HotPink, 2f))
                    {
                        g.DrawLine(ellipsePen, ParentItemCenter, ItemCenter);
                    }
                }
                else if (IsConditionTreeMode)
                {
                    if (IsConditionTree)
                    {
                        g.DrawLine(_ellipsePen, ParentItemCenter, ItemCenter);
                    }
                    else
                    {
                        g.DrawLine(Pens.Gray, ParentItemCenter, ItemCenter);
                    }
                }
                else
                {
                    g.DrawLine(_ellipsePen, ParentItemCenter, ItemCenter);
                }
            }
            foreach (TreeModelItem item in Items)
            {
                item.DrawLine(g);
            }
        }

        /// <summary>
        /// 清除所有的提示信息
        /// </summary>
        public void ClearSelectedDataItem()
        {
            IsSelectedDataItem = false;
            foreach (TreeModelItem item in Items)
            {
                item.ClearSelectedDataItem();
            }
        }

        /// <summary>
        /// 设置选择节点的条件树
        /// </summary>
        public void SetConditionTree()
        {
            // Walks every ancestor, and each one's IsConditionTree takes this node's
            // IsSelectHeadItem, so clearing a head item clears the flag all the way up. A head
            // item with Count 3 adds 3 to the ConditionCount of each ancestor. A non-head node
            // already in a condition tree adds its own ConditionCount instead.
            TreeModelItem item = ParentModel;
            while (item != null)
            {
                item.IsConditionTree = this.IsSelectHeadItem;
                if (this.IsSelectHeadItem)
                {
                    item.ConditionCount += Count;
                }
                else
                {
                    if (this.IsConditionTree)
                    {
                        item.ConditionCount += this.ConditionCount;
                    }
                }
                item = item.ParentModel;
            }
        }

        /// <summary>
        /// 清除选择的项
        /// </summary>
        public void ClearSelectedHead()
        {
            // Each assignment runs the setter, so every node in the subtree zeroes its
            // ConditionCount and clears the condition flag on its ancestors.
            this.IsSelectHeadItem = false;
            foreach (TreeModelItem item in Items)
            {
                item.ClearSelectedHead();
            }
        }

        //设置当前节点的最小支持度
        public void SetMinSupportCount(int count)
        {
            // Applies the same threshold to every descendant.
            this.MinSupportCount = count;
            foreach (TreeModelItem item in Items)
            {
                item.SetMinSupportCount(count);
            }
        }

        private PointF prevHeadPoint;//记录子图节点的相邻子图节点的位置，用于绘制上一个状态的子图节点到当前子图节点的连线
        //设置上一个节点的位置
        public void SetPrevPoint(PointF itemCenter)
        {
            // PointF.Empty turns off the dashed link drawn in DrawNode.
            prevHeadPoint = itemCenter;

        }

        # region 显示条件相关
        /// <summary>
        /// 设置子图模式
        /// </summary>
        private bool isConditionTreeMode = false;
        private bool isSelectHeadItem = false;
        #endregion

    }
}
