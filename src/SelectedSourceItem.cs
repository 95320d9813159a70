/*
 * A plain pair of a public Id and Name.
 */
namespace RSBL
{
    public class SelectedSourceItem
    {
        public int Id;
        public string Name;
        public SelectedSourceItem()
        {
        }
    }
}
