/*
 * A header-table entry for one frequent item. It holds a singly linked chain of HeadTreeItem links
 * to the tree nodes that carry that item; AddHead appends at the tail through last, so no walk of
 * the chain is needed.
 */
namespace fpTree
{
    public class TableHeadItem : FrequentItem
    {
       public HeadTreeItem first { set; get; }
        public HeadTreeItem last { set; get; }
       public void AddHead(HeadTreeItem item)
       {
           if (first == null)
           {
               first = item;
               last = item;
           }
           else
           {
               last.Next = item;
               last = item;
           }

       }
       public override string ToString()
       {
           return this.Name + ":" + this.Count;
       }
    }
    
    public class HeadTreeItem
    {
        public HeadTreeItem(TreeNode node)
        {
            Node = node;
        }
        public HeadTreeItem Next { get; set; }
        public TreeNode Node { get; private set; }
    }
}
