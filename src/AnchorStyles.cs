/*
 * Names the four canvas corners that a button can be anchored to.
 */
namespace fpTree
{
    /// <summary>
    /// 按钮在画布上的停靠位置
    /// </summary>
    public enum AnchorStyles
    {
        LeftTop,
        RightTop,
        LeftBottom,
        RightBottom
    }
}
