using System.Collections.Generic;
using System.Text;
namespace fpTree
{
    public class TreeNode : FrequentItem
    {
        /// <summary>
        /// The parameterless constructor makes a root named root with Count 0, while the named
        /// constructor starts Count at 1. Adding to Nodes does not set Parent, and LevelStats
        /// treats a node with a null Parent as the root, so Parent must be set whenever a child is
        /// added.
        /// </summary>
        public TreeNode()
        {
            Name = "root";
            Nodes = new List<TreeNode>();
        }

        public TreeNode(string name)
            : this()
        {
            Name = name;
            Count = 1;
        }

        public TreeNode Parent { get; set; }

        public List<TreeNode> Nodes { get; set; }

        /// <summary>
        /// Prefixes at most two ancestors, the nearest one last, and trims the trailing comma.
        /// Example: root &gt; b &gt; c &gt; d gives [b,c] -&gt; d; a child of the root gives [root]
        /// -&gt; name; the root itself returns just its name.
        /// </summary>
        public string GetConsoleLine()
        {
            StringBuilder sb = new StringBuilder();
            TreeNode p = this.Parent;
            int count = 0;
            while (p != null)
            {
                if (count > 1)
                    break;
                sb.Insert(0, p.Name + ",");
                p = p.Parent;
                count++;
            }

            if (sb.ToString() != string.Empty)
            {
                if (sb.ToString().LastIndexOf(",", System.StringComparison.Ordinal) == sb.Length - 1)
                    sb = sb.Remove(sb.Length - 1, 1);
                sb.Insert(0, "[");
                sb.Append("]");
                sb.Append(" -> ");
                sb.Append(this.Name);
                return sb.ToString();
            }
            else
            {
                return Name;
            }

        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", Name, Count);
        }

    }
}
