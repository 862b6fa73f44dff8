/*
 * Checks FPGrowth against the data.txt file beside the test assembly at minimum support counts 2
 * and 3, and against a small temporary file. The tests compare head-table text, a bracketed tree
 * shape and node-link order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace fpTree.Tests
{
    public class FPGrowthTests
    {
        internal static List<List<string>> Classic()
        {
            return FPGrowth.ReadTransactions(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.txt"));
        }

        /// <summary>
        /// Renders a subtree as text: the root by its Name, other nodes by ToString, and children
        /// in insertion order inside parentheses, as in a:2(b:1,c:1).
        /// </summary>
        private static string Shape(TreeNode node)
        {
            var name = node.Parent == null ? node.Name : node.ToString();
            return node.Nodes.Count == 0 ? name : name + "(" + string.Join(",", node.Nodes.Select(Shape)) + ")";
        }

        private static string Heads(FPGrowth growth)
        {
            return string.Join(" ", growth.HeadTable.Select(h => h.ToString()));
        }

        [Fact]
        public void ShippedData_BuildsHeadTableTreeAndNodeLinks()
        {
            var growth = new FPGrowth(Classic(), 2);

            // Equal counts fall back to ordinal names: I1 comes before I3 at 6, and I4 before I5
            // at 2.
            Assert.Equal("I2:7 I1:6 I3:6 I4:2 I5:2", Heads(growth));
            Assert.Equal("root(I2:7(I1:4(I5:1,I4:1,I3:2(I5:1)),I4:1,I3:2),I1:2(I3:2))", Shape(growth.Root));
            var i5 = growth.HeadTable[4];
            // I5's chain starts at the node under I2, I1 and continues to the one under I2, I1,
            // I3, then ends. I1's child order (I5, I4, I3) shows that this is the order in which
            // the nodes were created.
            Assert.Same(growth.Root.Nodes[0].Nodes[0].Nodes[0], i5.first.Node);
            Assert.Same(growth.Root.Nodes[0].Nodes[0].Nodes[2].Nodes[0], i5.first.Next.Node);
            Assert.Null(i5.first.Next.Next);
            Assert.Equal(new[] { "I2", "I1", "I3", "I5" }, growth.OrderedTransactions[7]);
        }

        [Fact]
        public void HigherMinSupportCount_PrunesItemsFromHeadTableAndTree()
        {
            var growth = new FPGrowth(Classic(), 3);

            Assert.Equal("I2:7 I1:6 I3:6", Heads(growth));
            Assert.Equal("root(I2:7(I1:4(I3:2),I3:2),I1:2(I3:2))", Shape(growth.Root));
            Assert.Equal(new[] { "I2" }, growth.OrderedTransactions[1]);
        }

        [Fact]
        public void ReadTransactions_SkipsBlankLinesTrimsItemsAndCountsARepeatOnce()
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, "b, a ,b\n\n c,b\n   \nc,a\n");
            try
            {
                var transactions = FPGrowth.ReadTransactions(path);
                Assert.Equal(3, transactions.Count);
                // The reader keeps the repeat and FPGrowth counts it once, so a, b and c each
                // reach 2, and the first line inserts a then b.
                Assert.Equal(new[] { "b", "a", "b" }, transactions[0]);

                var growth = new FPGrowth(transactions, 2);
                Assert.Equal("a:2 b:2 c:2", Heads(growth));
                Assert.Equal("root(a:2(b:1,c:1),b:1(c:1))", Shape(growth.Root));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
