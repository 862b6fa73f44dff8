/*
 * Tests the drawing model directly on bare controls, with no form: a TreeModel built by LevelStats
 * from the data.txt FP tree, ModelCanvas, Table and ButtonItem. The tests cover head-item
 * highlighting with condition counts, transaction path marking, dragging a node or the whole tree,
 * cell selection, and button clicks and anchoring. Small helpers build mouse events, simulate a
 * click as a press plus a release at one point, find a model node by its title path and flatten a
 * model.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace fpTree.Tests
{
    public class WindowJobsTests
    {
        private static MouseEventArgs At(int x, int y)
        {
            return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
        }

        private static void Click(IMouseItem item, int x, int y)
        {
            item.OnMouseDown(At(x, y));
            item.OnMouseUp(At(x, y));
        }

        private static TreeModelItem Find(TreeModelItem model, params string[] path)
        {
            // Follows titles one level at a time from model; Single fails the test if a level has
            // no child with that title, or more than one.
            return path.Aggregate(model, (node, title) => node.Items.Single(i => i.Title == title));
        }

        private static TreeModelItem[] All(TreeModelItem model)
        {
            // Pre-order, with each node before its children, so assertions on the sequence depend
            // on child order.
            return new[] { model }.Concat(model.Items.SelectMany(All)).ToArray();
        }

        [Fact]
        public void HeadItem_GivesPrefixPathsConditionCountsUntilCleared()
        {
            var growth = new FPGrowth(FPGrowthTests.Classic(), 2);
            var model = LevelStats.GetTreeModel(growth.Root);
            var tree = new TreeModel(new Point(230, 0));
            tree.SetModel(model);
            // Index 4 of the head model is I5 at support 2.
            tree.SetCurrentHeadItem(LevelStats.GetTableHeadModel(growth.HeadTable, model)[4], PointF.Empty);

            Assert.True(Find(model, "I2", "I1", "I5").IsSelectHeadItem);
            Assert.True(Find(model, "I2", "I1", "I3", "I5").IsSelectHeadItem);
            // The expected values are the I5 counts on the paths through each node: I2 and I1 lie
            // on both I5 paths, 1 + 1 = 2, while I3 lies only on the second path and gets 1.
            Assert.Equal(2, Find(model, "I2").ConditionCount);
            Assert.Equal(2, Find(model, "I2", "I1").ConditionCount);
            Assert.Equal(1, Find(model, "I2", "I1", "I3").ConditionCount);
            // The top-level I1 branch holds no I5 node, so it stays out of the condition tree.
            Assert.False(Find(model, "I1").IsConditionTree);

            tree.ClearSelectedHead();
            Assert.All(All(model), m => Assert.Equal(0, m.ConditionCount));
            Assert.DoesNotContain(All(model), m => m.IsSelectHeadItem || m.IsConditionTree);
        }

        [Fact]
        public void Transaction_MarksOnlyItsPathFromTheRoot()
        {
            var growth = new FPGrowth(FPGrowthTests.Classic(), 2);
            var model = LevelStats.GetTreeModel(growth.Root);
            var tree = new TreeModel(new Point(230, 0));
            tree.SetModel(model);
            tree.SetCurrentDataItem(growth.OrderedTransactions[7]);

            var path = new[] { Find(model, "I2"), Find(model, "I2", "I1"), Find(model, "I2", "I1", "I3"), Find(model, "I2", "I1", "I3", "I5") };
            // Assert.Equal compares in order, so exactly these four nodes must be marked, in
            // pre-order, and no others.
            Assert.Equal(path, All(model).Where(m => m.IsSelectedDataItem));

            tree.ClearSelectedDataItem();
            Assert.DoesNotContain(All(model), m => m.IsSelectedDataItem);
        }

        [Fact]
        public void ClickedNodeDragsItsSubtree_BackgroundDragsTheTree()
        {
            var model = LevelStats.GetTreeModel(new FPGrowth(FPGrowthTests.Classic(), 2).Root);
            var canvas = new ModelCanvas(new Control { Size = new Size(1200, 800) });
            var tree = new TreeModel(new Point(230, 0));
            canvas.AddItem(tree);
            tree.SetModel(model);
            var node = Find(model, "I1");
            var child = Find(model, "I1", "I3");
            var sibling = Find(model, "I2");
            var start = node.ItemCenter;
            var childStart = child.ItemCenter;
            var siblingStart = sibling.ItemCenter;

            // The first click selects I1. The press, the move by (40, 20) and the release that
            // follow drag it, and its child I3 moves by the same offset while I2 stays put.
            Click(tree, (int)start.X, (int)start.Y);
            tree.OnMouseDown(At((int)start.X, (int)start.Y));
            tree.OnMouseMove(At((int)start.X + 40, (int)start.Y + 20));
            tree.OnMouseUp(At((int)start.X + 40, (int)start.Y + 20));
            Assert.Equal(new PointF(start.X + 40, start.Y + 20), node.ItemCenter);
            Assert.Equal(new PointF(childStart.X + 40, childStart.Y + 20), child.ItemCenter);
            Assert.Equal(siblingStart, sibling.ItemCenter);

            // A press at (300, 700), away from the nodes, drags the whole tree instead, so I2
            // moves by (10, -10).
            tree.OnMouseDown(At(300, 700));
            tree.OnMouseMove(At(310, 690));
            tree.OnMouseUp(At(310, 690));
            Assert.Equal(new PointF(siblingStart.X + 10, siblingStart.Y - 10), sibling.ItemCenter);
        }

        /// <summary>
        /// 在画布上X处加一个只有I5一格的头表
        /// </summary>
        private static Table AddHeadTable(ModelCanvas canvas, int x, out CellItem cell)
        {
            // One column 110 wide and a single row holding the cell I5, so (57, 47) lands on that
            // cell for a table at x 0.
            var table = new Table(new Point(x, 0), new Size(227, 250));
            canvas.AddItem(table);
            table.AddColumn(new ColumnItem("项", 110));
            var row = new RowItem();
            cell = new CellItem("I5");
            row.AddCellItem(cell);
            table.AddRow(row);
            return table;
        }

        [Fact]
        public void HeadCell_IsSelectedByAClickOnlyOnceCellsAreSelectable()
        {
            var canvas = new ModelCanvas(new Control { Size = new Size(400, 400) });
            var table = AddHeadTable(canvas, 0, out var cell);
            CellItem selected = null;
            var raised = 0;
            table.CellItemSelected += (sender, e) => { raised++; selected = e.Selected; };

            // While IsCanSelectedCell is false, clicks raise no CellItemSelected.
            Click(table, 57, 47);
            Assert.Equal(0, raised);

            table.IsCanSelectedCell = true;
            Click(table, 57, 47);
            Assert.Equal(1, raised);
            Assert.Same(cell, selected);

            // Clicking the selected cell again deselects it and raises the event with a null
            // Selected.
            Click(table, 57, 47);
            Assert.Equal(2, raised);
            Assert.Null(selected);

            //不在X为0处的表，列和单元格随表右移
            var right = AddHeadTable(canvas, 300, out var rightCell);
            right.IsCanSelectedCell = true;
            right.CellItemSelected += (sender, e) => selected = e.Selected;
            // The same point moved right by the table's X of 300 hits the right table's cell.
            Click(right, 357, 47);
            Assert.Same(rightCell, selected);
        }

        [Fact]
        public void Button_RaisesClickAndKeepsToTheRightEdge()
        {
            var parent = new Control { Size = new Size(400, 300) };
            var canvas = new ModelCanvas(parent);
            var button = new ButtonItem(AnchorStyles.RightTop, new Point(300, 40));
            canvas.AddItem(button);
            var clicks = 0;
            button.Click += (sender, e) => clicks++;

            var x = button.Rect.X + 10;
            button.OnMouseDown(At(x, 50));
            // The release lands 30 pixels to the right of the press, and no Click is raised.
            button.OnMouseUp(At(x + 30, 50));
            Assert.Equal(0, clicks);
            Click(button, x, 50);
            Assert.Equal(1, clicks);

            // Widening the parent by 100 moves a right-anchored button by 100, so its X goes from
            // x - 10 to x + 90.
            parent.Width = 500;
            Assert.Equal(x - 10 + 100, button.Rect.X);

            //父控件不在原点时，按钮的位置不随父控件的位置偏移
            var placed = new ModelCanvas(new Control { Location = new Point(100, 50), Size = new Size(400, 300) });
            var right = new ButtonItem(AnchorStyles.RightTop, new Point(300, 40));
            var bottom = new ButtonItem(AnchorStyles.LeftBottom, new Point(10, 250));
            placed.AddItem(right);
            placed.AddItem(bottom);
            // Rect.X and Rect.Y do not include the parent's Location offset of 100 and 50.
            Assert.Equal(297, right.Rect.X);
            Assert.Equal(247, bottom.Rect.Y);
        }
    }
}
