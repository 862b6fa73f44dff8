/*
 * A named item with an occurrence count, shown as Name:Count.
 */
namespace fpTree
{
    public class FrequentItem
    {
        public string Name { get; set; }
        public int Count { get; set; }

        public override string ToString()
        {
            return string.Format("{0}:{1}", Name, Count);
        }
    }
}
