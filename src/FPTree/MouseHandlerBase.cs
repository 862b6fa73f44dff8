/*
 * Gives a drawable element mouse hit-testing and drag handling. A subclass supplies its outline
 * through CreateDrawPath, and optionally CreateXorPath. CurrentRegion builds a Region from these
 * once and keeps it until ResetRegion, and IsVisible tests points against it. A caller forwards
 * mouse events in the order down, move, up. A left press inside the region sets IsMouseDown, each
 * later move passes the step since the previous move to SetOffset, and a release at exactly the
 * press point inside the region calls OnMouseClick. SetOffset, SetCursor and OnMouseClick are
 * empty here, and subclasses override them.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace fpTree
{
    /// <summary>
    /// 对元素的绘制和交互进行基类设计
    /// </summary>
    public abstract class MouseHandlerBase
    {
        /// <summary>
        /// 记录鼠标移动的位置
        /// </summary>
        protected PointF MovePoint { get; set; }

        /// <summary>
        /// 记录拖动的时候移动的位置
        /// </summary>
        protected PointF MoveDownPoint { get; set; }

        /// <summary>
        /// 点的记录
        /// </summary>
        private PointF DownPoint { get; set; }

        /// <summary>
        /// 抬起的时候记录的位置
        /// </summary>
        private PointF UpPoint { get; set; }

        /// <summary>
        /// 鼠标区域
        /// </summary>
        protected Region CurrentRegion
        {
            // Built on first access and reused until ResetRegion clears it, so a subclass whose
            // shape moves must call ResetRegion or hit tests keep using the old outline. If
            // CreateDrawPath returns null, the region stays null and is rebuilt on every access.
            get
            {
                if (_currentRegion == null)
                {
                    GraphicsPath path = CreateDrawPath();
                    if (path != null)
                    {
                        _currentRegion = new Region(path);

                        //减去：不相交部分
                        GraphicsPath xorPath = CreateXorPath();
                        // Xor keeps only the area covered by exactly one of the two paths, so any
                        // part of the xor path lying inside the outline is cut out of the hit
                        // area.
                        if (xorPath != null)
                            _currentRegion.Xor(xorPath);
                    }

                }
                return _currentRegion;
            }
        }

        /// <summary>
        /// 重置当前绘制区域
        /// </summary>
        public void ResetRegion()
        {
            _currentRegion = null;
        }

        /// <summary>
        /// 重置当前的鼠标相关状态
        /// </summary>
        public virtual void ResetMouseState()
        {
            IsDragMode = false;
            IsMouseDown = false;
            IsMouseHover = false;
        }

        /// <summary>
        /// 是否处于拖动模式（左键按下移动的时候）
        /// </summary>
        public bool IsDragMode;

        /// <summary>
        /// 是否鼠标左键按下
        /// </summary>
        public bool IsMouseDown;

        /// <summary>
        /// 是否鼠标悬停
        /// </summary>
        public bool IsMouseHover;

        #region 私有属性及方法

        /// <summary>
        /// 创建Xor绘制路径
        /// 用于从绘制区域域当前路径不相交的部分
        /// </summary>
        protected virtual GraphicsPath CreateXorPath()
        {
            return null;
        }

        /// <summary>
        /// 需要这里进行绘制，以及生成路径
        /// </summary>
        protected abstract GraphicsPath CreateDrawPath();

        #endregion

        /// <summary>
        /// 绘制的区域
        /// </summary>
        private Region _currentRegion;

        #region 鼠标相关

        /// <summary>
        /// 判断某个点是否处于可见区域
        /// </summary>
        public bool IsVisible(PointF location)
        {
            // A null region, when there is no draw path, counts as not visible.
            return (CurrentRegion != null && CurrentRegion.IsVisible(location));
        }

        /// <summary>
        /// 鼠标的移动事件
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnMouseMove(MouseEventArgs e)
        {
            MovePoint = e.Location;
            IsMouseHover = IsVisible(e.Location);
            // DownPoint stays fixed for the whole press while MoveDownPoint follows the pointer,
            // so each offset is the step since the previous move. With MoveDownPoint at (10,10), a
            // move to (15,12) gives SetOffset(5,2), and MoveDownPoint becomes (15,12). A move
            // landing exactly on the press point applies no offset and clears IsDragMode.
            if (IsMouseDown && DownPoint != MovePoint)
            {
                SetCursor(IsMouseHover ? Cursors.SizeAll : Cursors.Default);
                SetOffset(MovePoint.X - MoveDownPoint.X, MovePoint.Y - MoveDownPoint.Y);
                IsDragMode = true;
                MoveDownPoint = MovePoint;
            }
            else
            {
                IsDragMode = false;
            }
        }

        /// <summary>
        /// 鼠标左键按下事件
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A press outside the region clears IsMouseDown, so later moves do not drag this
                // element.
                if (IsVisible(e.Location))
                {
                    IsMouseDown = true;
                    IsDragMode = false;
                    DownPoint = e.Location;
                    MoveDownPoint = e.Location;
                }
                else
                {
                    IsMouseDown = false;
                }
            }
        }

        /// <summary>
        /// 鼠标的抬起事件
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (IsVisible(e.Location))
                {
                    if (IsMouseDown)
                    {
                        UpPoint = e.Location;
                        // The click fires only when the release point equals the press point
                        // exactly; a release one pixel away counts as a drag, not a click.
                        if (DownPoint == UpPoint)
                        {
                            OnMouseClick(e);
                        }
                        SetCursor(Cursors.Default);
                    }
                }
                // Runs for every left release, inside the region or not, so press, hover and drag
                // state are cleared whenever the left button comes up.
                IsMouseDown = false;
                IsMouseHover = false;
                IsDragMode = false;
            }
        }

        /// <summary>
        /// 鼠标单击事件
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnMouseClick(MouseEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// 设置某个绘制路径区域的偏移量
        /// </summary>
        public virtual void SetOffset(float x, float y)
        {
        }

        /// <summary>
        /// 设置鼠标样式
        /// </summary>
        /// <param name="cursor"></param>
        protected virtual void SetCursor(Cursor cursor)
        {

        }
    }
}
