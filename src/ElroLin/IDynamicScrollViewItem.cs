/*
 * Contract for scroll view items refreshed with an int index.
 */
namespace ElroLin
{
    public interface IDynamicScrollViewItem
    {
        void onUpdateItem(int index); 
    }
}
