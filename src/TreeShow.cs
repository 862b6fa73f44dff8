/*
 * Loads transactions from data.txt beside the executable and lays out a head table, a transaction
 * table, a tree view and a condition-tree button on one canvas, plus a minimum-support spinner.
 * Rebuild runs FP-growth at the spinner's value, gives the resulting model to the tree view and
 * refills both tables. Each row's Tag carries the object that the tree needs when that row or cell
 * is selected. The selection handlers clear the tree's previous highlight before setting a new
 * one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace fpTree
{
    /// <summary>
    /// 主窗口：头表、事务表、FP树和条件树按钮都绘制在同一个画布上
    /// </summary>
    public class TreeShow : Form
    {
        /// <summary>
        /// Read once in the constructor; changing the threshold rebuilds from this same list
        /// without rereading the file.
        /// </summary>
        private readonly List<List<string>> transactions;
        private readonly Table headTable;
        private readonly Table dataTable;
        private readonly TreeModel tree;
        private readonly ButtonItem conditionButton;
        private readonly NumericUpDown minSupportCount;

        public TreeShow()
        {
            Text = "FP-tree";
            ClientSize = new Size(1200, 800);
            DoubleBuffered = true;
            transactions = FPGrowth.ReadTransactions(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.txt"));

            var canvas = new ModelCanvas(this);
            headTable = new Table(new Point(0, 0), new Size(227, 250));
            canvas.AddItem(headTable);
            headTable.AddColumn(new ColumnItem("项", 110));
            headTable.AddColumn(new ColumnItem("支持度计数", 110));
            headTable.CellItemSelected += HeadTable_CellItemSelected;

            dataTable = new Table(new Point(0, 260), new Size(227, 540));
            canvas.AddItem(dataTable);
            dataTable.AddColumn(new ColumnItem("TID", 60));
            dataTable.AddColumn(new ColumnItem("项集", 160));
            dataTable.RowItemSelected += DataTable_RowItemSelected;

            tree = new TreeModel(new Point(230, 0));
            canvas.AddItem(tree);

            // The x position comes from the client width, so 1200 - 100 = 1100.
            conditionButton = new ButtonItem(AnchorStyles.RightTop, new Point(ClientSize.Width - 100, 40)) { Text = "条件树" };
            canvas.AddItem(conditionButton);
            conditionButton.Click += ConditionButton_Click;

            var label = new Label { Text = "最小支持度", AutoSize = true, Location = new Point(ClientSize.Width - 175, 12) };
            minSupportCount = new NumericUpDown { Minimum = 1, Value = 2, Width = 60, Location = new Point(ClientSize.Width - 70, 8) };
            // Fully qualified because inside namespace fpTree the plain name resolves to
            // fpTree.AnchorStyles; Top|Right keeps both controls pinned to the right edge on
            // resize.
            label.Anchor = minSupportCount.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            minSupportCount.ValueChanged += (sender, e) => Rebuild();
            Controls.Add(label);
            Controls.Add(minSupportCount);

            // Runs last, because Rebuild reads minSupportCount and conditionButton, which must
            // already exist.
            Rebuild();
        }

        /// <summary>
        /// 按当前的最小支持度重新构造FP树，并重新填充头表和事务表
        /// </summary>
        private void Rebuild()
        {
            var count = (int)minSupportCount.Value;
            var growth = new FPGrowth(transactions, count);
            var model = LevelStats.GetTreeModel(growth.Root);
            tree.SetModel(model);
            tree.SetMinSupportCount(count);
            // Applied after SetModel, so a pressed button keeps condition-tree mode across
            // rebuilds.
            if (conditionButton.IsPressed)
            {
                tree.SetConditionTreeMode();
            }
            LevelStats.Print();

            headTable.ClearRows();
            // The Tag holds the TableHeadModel that HeadTable_CellItemSelected casts back.
            foreach (var head in LevelStats.GetTableHeadModel(growth.HeadTable, model))
            {
                var row = new RowItem { Tag = head };
                row.AddCellItem(new CellItem(head.TableHead.Name));
                row.AddCellItem(new CellItem(head.TableHead.Count.ToString()));
                headTable.AddRow(row);
            }
            headTable.IsCanSelectedCell = true;

            dataTable.ClearRows();
            // Counts over transactions but indexes growth.OrderedTransactions, so both lists must
            // share length and order; row i is labelled T(i+1), e.g. index 0 gives "T1".
            for (var i = 0; i < transactions.Count; i++)
            {
                // The tree gets the ordered transaction, while the visible text shows the items in
                // file order.
                var row = new RowItem { Tag = growth.OrderedTransactions[i] };
                row.AddCellItem(new CellItem("T" + (i + 1)));
                row.AddCellItem(new CellItem(string.Join(",", transactions[i])));
                dataTable.AddRow(row);
            }
        }

        private void HeadTable_CellItemSelected(object sender, CellItemSelectedArgs e)
        {
            // Clearing first means a null selection leaves no highlight.
            tree.ClearSelectedHead();
            if (e.Selected != null)
            {
                tree.SetCurrentHeadItem((TableHeadModel)e.Selected.Row.Tag, e.Selected.ItemCenter);
            }
        }

        private void DataTable_RowItemSelected(object sender, RowItemSelectedArgs e)
        {
            tree.ClearSelectedDataItem();
            if (e.Selected != null)
            {
                tree.SetCurrentDataItem((List<string>)e.Selected.Tag);
            }
        }

        private void ConditionButton_Click(object sender, EventArgs e)
        {
            // Mode is set on every click, then the flag that Rebuild reads is toggled.
            tree.SetConditionTreeMode();
            conditionButton.IsPressed = !conditionButton.IsPressed;
        }
    }
}
