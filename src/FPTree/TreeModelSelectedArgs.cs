/*
 * Declares the selection event delegate and its arguments; Selected holds the clicked tree item,
 * or null when the click deselected it.
 */
using System;

namespace fpTree
{
    public delegate void TreeModelSelectedHandler(object sender, TreeModelSelectedArgs e);

    public class TreeModelSelectedArgs : EventArgs
    {
        public TreeModelSelectedArgs(TreeModelItem selected)
        {
            Selected = selected;
        }

        /// <summary>
        /// 选择的项
        /// </summary>
        public TreeModelItem Selected { get; set; }
    }
}
