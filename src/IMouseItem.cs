/*
 * Contract for canvas elements that draw themselves, take mouse input, know their host control and
 * recompute their region when that control is resized.
 */
using System.Windows.Forms;

namespace fpTree
{
    /// <summary>
    /// 画布上响应鼠标的元素
    /// </summary>
    public interface IMouseItem : IDrawItem
    {
        /// <summary>
        /// 设置所在的控件
        /// </summary>
        void SetParent(Control parent);

        /// <summary>
        /// 控件大小改变后重新计算区域
        /// </summary>
        void ResetRegionSize();

        void OnMouseMove(MouseEventArgs e);

        void OnMouseDown(MouseEventArgs e);

        void OnMouseUp(MouseEventArgs e);
    }
}
