// Small replacement of the maker's GUI utilities: a side menu whose clicked or chosen item is marked.
using System.Windows;
using System.Windows.Controls;

namespace GuiUtils.SideMenu
{
    /// <summary>
    /// Holds Item elements as its items.
    /// </summary>
    public class Menu : ItemsControl
    {
        public void SetSelectedItem(int index)
        {
            for (int i = 0; i < Items.Count; i++)
                (Items[i] as Item)?.Mark(i == index);
        }

        internal void Select(Item item)
        {
            SetSelectedItem(Items.IndexOf(item));
        }
    }

    /// <summary>
    /// A menu entry showing its Content; Click is raised with the item as sender after it is marked.
    /// </summary>
    public class Item : Button
    {
        protected override void OnClick()
        {
            (Parent as Menu)?.Select(this);
            base.OnClick();
        }

        public void UnselectStoryboard()
        {
            Mark(false);
        }

        internal void Mark(bool selected)
        {
            if (selected)
                Background = SystemColors.HighlightBrush;
            else
                ClearValue(BackgroundProperty);
        }
    }
}
