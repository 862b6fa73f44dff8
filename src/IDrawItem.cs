using System.Drawing;

namespace fpTree
{
    /// <summary>
    /// 可以在画布上绘制的元素
    /// </summary>
    public interface IDrawItem
    {
        /// <summary>
        /// 绘制元素
        /// </summary>
        void Draw(Graphics g);
    }
}
