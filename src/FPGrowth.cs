/*
 * Builds an FP tree from transactions. A first pass counts how many transactions contain each
 * item, and the frequent items become the head table, sorted by descending count. A second pass
 * inserts each transaction's frequent items, in head-table order, as a path from the root. Shared
 * prefixes share nodes and raise their counts, and each newly created node is also linked into its
 * item's head-table chain through AddHead. ReadTransactions supplies the input from a
 * comma-separated text file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace fpTree
{
    /// <summary>
    /// 由事务数据构造FP树和头表
    /// </summary>
    public class FPGrowth
    {
        /// <summary>
        /// 构造FP树
        /// </summary>
        /// <param name="transactions">事务数据，每个事务为项的列表</param>
        /// <param name="minSupportCount">最小支持度计数</param>
        public FPGrowth(List<List<string>> transactions, int minSupportCount)
        {
            Root = new TreeNode();
            HeadTable = new List<TableHeadItem>();
            OrderedTransactions = new List<List<string>>();

            //统计每个项的支持度计数，同一事务中重复的项只计一次
            var counts = new Dictionary<string, int>();
            foreach (var transaction in transactions)
            {
                // Distinct makes a transaction "b,a,b" add 1 to b, not 2.
                foreach (var name in transaction.Distinct())
                {
                    int count;
                    counts.TryGetValue(name, out count);
                    counts[name] = count + 1;
                }
            }

            //头表：频繁项按计数降序，计数相同按名称排序
            foreach (var pair in counts.Where(c => c.Value >= minSupportCount)
                .OrderByDescending(c => c.Value).ThenBy(c => c.Key, StringComparer.Ordinal))
            {
                // Ties are broken by ordinal name, so three items each at count 2 come out as a,
                // b, c. A minSupportCount of 1 or less keeps every item seen.
                HeadTable.Add(new TableHeadItem { Name = pair.Key, Count = pair.Value });
            }

            //每个事务的频繁项按头表顺序从根节点插入
            foreach (var transaction in transactions)
            {
                // Walking the head table rather than the transaction fixes the order, drops
                // infrequent items and yields a repeated item only once, so "b,a,b" becomes a, b.
                var items = HeadTable.Select(h => h.Name).Where(transaction.Contains).ToList();
                OrderedTransactions.Add(items);
                var node = Root;
                foreach (var name in items)
                {
                    var child = node.Nodes.Find(n => n.Name == name);
                    if (child != null)
                    {
                        child.Count++;
                    }
                    else
                    {
                        child = new TreeNode(name) { Parent = node };
                        node.Nodes.Add(child);
                        // Find cannot return null here, because name was taken from the head table
                        // itself.
                        HeadTable.Find(h => h.Name == name).AddHead(new HeadTreeItem(child));
                    }
                    node = child;
                }
            }
        }

        /// <summary>
        /// FP树的根节点
        /// </summary>
        public TreeNode Root { get; private set; }

        /// <summary>
        /// 头表，频繁项及其节点链
        /// </summary>
        public List<TableHeadItem> HeadTable { get; private set; }

        /// <summary>
        /// 每个事务按头表顺序排列的频繁项
        /// </summary>
        public List<List<string>> OrderedTransactions { get; private set; }

        /// <summary>
        /// 读取事务文件：每行一个事务，项之间用逗号分隔，跳过空行
        /// </summary>
        public static List<List<string>> ReadTransactions(string path)
        {
            return File.ReadAllLines(path)
                .Where(line => line.Trim() != string.Empty)
                .Select(line => line.Split(',').Select(item => item.Trim()).ToList())
                .ToList();
        }
    }
}
