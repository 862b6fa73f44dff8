/*
 * Lays out an FP-tree for display by walking a TreeNode tree twice. The first walk groups nodes by
 * depth into LevelStatsItem entries, with the root at depth 0. The second walk builds a
 * TreeModelItem for every node, attaches it to its parent's model and records it in its level in
 * visiting order. AdjustTree then sizes the tree by level count and runs the per-level offset and
 * centring passes from the deepest level up. TableHeadModel maps each header entry's chain of node
 * links onto the matching tree models. All of this state is held in static fields, so each
 * GetTreeModel call discards the previous layout.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace fpTree
{
    public class LevelStatsItem
    {
        /// <summary>
        /// Maps each node of this level to its position in LevelNodes, so GetNodeIndex is a
        /// dictionary lookup instead of a list search.
        /// </summary>
        private readonly Dictionary<TreeNode, int> LevelNodeColumnIndex = new Dictionary<TreeNode, int>();
        public List<TreeModelItem> LevelModels = new List<TreeModelItem>();
        public List<TreeNode> LevelNodes = new List<TreeNode>();

        public LevelStatsItem()
        {
            Level = 1;
        }

        public LevelStatsItem(int level)
            : this()
        {
            Level = level;
        }
        public int Level { set; get; }

        public int LevelNodeCount
        {
            get { return LevelNodes.Count; }
        }

        /// <summary>
        /// Neighbours follow the order in which models were added, which is depth-first visiting
        /// order. The first model of a level has no left neighbour and gets null.
        /// </summary>
        public TreeModelItem GetLeftModel(TreeModelItem model)
        {
            int index = LevelModels.IndexOf(model);
            if (index > 0)
            {
                return LevelModels[index - 1];
            }
            return null;
        }

        /// <summary>
        /// The last model of a level has no right neighbour and gets null.
        /// </summary>
        public TreeModelItem GetRightModel(TreeModelItem model)
        {
            int index = LevelModels.IndexOf(model);
            if (index < (LevelModels.Count - 1))
            {
                return LevelModels[index + 1];
            }
            return null;
        }



        /// <summary>
        /// Both passes call into every model of this level in insertion order. AdjustTree runs them
        /// level by level, starting from the deepest.
        /// </summary>
        public void AdjustLocation()
        {
            foreach (TreeModelItem item in LevelModels)
            {
                item.SetAdjustOffset();
            }
        }
        public void AdjustCenter()
        {
            foreach (TreeModelItem item in LevelModels)
            {
                item.SetCenterOffset();
            }
        }



        /// <summary>
        /// The new node's index is the count before it is added, so the first node gets 0 and the
        /// third gets 2. Dictionary.Add throws ArgumentException if the same node is added to one
        /// level twice.
        /// </summary>
        public void AddNode(TreeNode node)
        {
            LevelNodeColumnIndex.Add(node, LevelNodeCount);
            LevelNodes.Add(node);
        }

        public void AddModel(TreeModelItem model)
        {
            LevelModels.Add(model);
        }




        /// <summary>
        /// Returns -1 for a node that was not recorded at this level.
        /// </summary>
        public int GetNodeIndex(TreeNode node)
        {
            if (LevelNodeColumnIndex.ContainsKey(node))
                return LevelNodeColumnIndex[node];
            return -1;
        }

        public override string ToString()
        {
            return string.Format("层:{0},本层节点总数:{1}", Level, LevelNodeCount);
        }


    }

    /// <summary>
    /// 统计每层信息
    /// </summary>
    public class LevelStats
    {
        /// <summary>
        /// 每层统计数据
        /// </summary>
        static readonly List<LevelStatsItem> stats = new List<LevelStatsItem>();
        /// <summary>
        /// 节点模型
        /// </summary>
        static TreeModelItem treeModel = new TreeModelItem();
        /// <summary>
        /// 当前层索引
        /// </summary>
        static int levelIndex = 0;
        /// <summary>
        /// 获取树结构
        /// </summary>
        /// <param name="tree"></param>
        /// <returns></returns>
        public static TreeModelItem GetTreeModel(TreeNode tree)
        {
            // The order matters: Statistics must create every level before StatisticsTree runs,
            // because the second walk looks up levels that must already exist. levelIndex is reset
            // to 0 before each walk so that the root is at level 0.
            Reset();
            levelIndex = 0;
            Statistics(tree);
            levelIndex = 0;
            StatisticsTree(tree, treeModel);

            AdjustTree();

            return treeModel;
        }
        /// <summary>
        /// 获取头部表
        /// </summary>
        /// <param name="headTables"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public static List<TableHeadModel> GetTableHeadModel(List<TableHeadItem> headTables,TreeModelItem model)
        {
            List<TableHeadModel> values = new List<TableHeadModel>();
            foreach (var item in headTables)
            {
                TableHeadModel newModel = new TableHeadModel(item,model);
                values.Add(newModel);
            }
            return values;
        }
        /// <summary>
        /// 取出偏移调整
        /// </summary>
        private static void AdjustTree()
        {
            // Levels are processed from the deepest to the root: first all offset passes, then all
            // centring passes. The overall width is recalculated only after both have finished.
            treeModel.CalculateTreeSize(stats.Count);
            for (int i = stats.Count - 1; i >= 0; i--)
            {
                LevelStatsItem item = stats[i];
                item.AdjustLocation();
            }
            for (int i = stats.Count - 1; i >= 0; i--)
            {
                LevelStatsItem item = stats[i];
                item.AdjustCenter();
            }
            treeModel.ReCalculateTreeWidth();
        }
        /// <summary>
        /// 统计每层
        /// </summary>
        /// <param name="node"></param>
        private static void Statistics(TreeNode node)
        {
            // A level is created the first time it is visited. In a depth-first walk, depth d is
            // first reached only after depth d-1, so stats[d] holds level d; StatisticsTree relies
            // on this when it indexes stats directly.
            LevelStatsItem item = stats.Find(l => l.Level == levelIndex);
            if (item == null)
            {
                item = new LevelStatsItem(levelIndex);
                stats.Add(item);
            }
            item.AddNode(node);

            // levelIndex is raised only around the children and restored afterwards, so siblings
            // share one depth. Example: a root with children a and b, where a has child c, gives
            // level 0 {root}, level 1 {a, b}, level 2 {c}.
            if (node.Nodes.Count > 0)
            {
                levelIndex++;
                foreach (TreeNode n in node.Nodes)
                {
                    Statistics(n);
                }
                levelIndex--;
            }
        }
        /// <summary>
        /// 统计树模型
        /// </summary>
        /// <param name="node"></param>
        /// <param name="tempTree"></param>
        private static void StatisticsTree(TreeNode node, TreeModelItem tempTree)
        {
            LevelStatsItem stat = stats.Find(l => l.Level == levelIndex);
            TreeModelItem item = tempTree;
            // The root is recognised by having no Parent: it fills the existing root model instead
            // of creating a new one, and it gets no level. Every other node gets a new model
            // attached to its parent's model.
            if (node.Parent == null)
            {
                item.SetNode(node);
                item.SetLevel(null);
            }
            else
            {
                item = new TreeModelItem(tempTree, node);
                item.SetLevel(stats[levelIndex]);
                tempTree.AddItem(item);
            }
            stat.AddModel(item);
            if (node.Nodes.Count > 0)
            {
                levelIndex++;
                foreach (TreeNode n in node.Nodes)
                {
                    StatisticsTree(n, item);
                }
                levelIndex--;
            }
        }

        public static void Print()
        {
            foreach (var stat in stats)
            {
                Console.WriteLine(stat);
                for (int i = 0; i < stat.LevelNodes.Count; i++)
                {
                    TreeNode node = stat.LevelNodes[i];
                    Console.WriteLine("节点: [" + i + "]" + node.GetConsoleLine());
                }

            }
        }

        private static void Reset()
        {
            levelIndex = 1;
            stats.Clear();
            treeModel = new TreeModelItem();
        }
    }

    public class TableHeadModel
    {
        public TableHeadModel(TableHeadItem head, TreeModelItem model)
        {
            TableHead = head;
            // The chain starts at the header's first link. A header with no links leaves TreeModel
            // and Next null.
            SetModel(TableHead.first, model);
        }
        public TableHeadModel(TableHeadItem head, HeadTreeItem item, TreeModelItem model)
        {
            TableHead = head;
            SetModel(item, model);
        }

        public TableHeadItem TableHead { get; set; }
        public TreeModelItem TreeModel { set; get; }
        public TableHeadModel Next { get; set; }

        /// <summary>
        /// Builds one TableHeadModel per HeadTreeItem by recursion, so Next mirrors the header's
        /// Next chain. Each step searches the whole tree again.
        /// </summary>
        private void SetModel(HeadTreeItem item, TreeModelItem model)
        {
            if (item == null || model == null)
            {
                return;
            }
            TreeModel = FindTreeModel(model, item.Node);

            item = item.Next;
            if (item != null)
            {
                Next = new TableHeadModel(TableHead, item, model);
            }

        }

        /// <summary>
        /// Depth-first search by reference. A model is matched before its children are searched,
        /// and the first hit stops the loop. Returns null when the node is not in the tree.
        /// </summary>
        private TreeModelItem FindTreeModel(TreeModelItem item, TreeNode node)
        {
            if (item.Node == node)
            {
                return item;
            }
            TreeModelItem _item = null;
            foreach (var x in item.Items)
            {
                _item = FindTreeModel(x, node);
                if (_item != null)
                {
                    break;
                }
            }
            return _item;
        }

    }


}
