using System.Windows.Controls;

namespace Tagman.GuiElements
{
    /// <summary>
    /// Логика взаимодействия для FolderViewDrawerView.xaml
    /// </summary>
    public partial class FolderViewDrawerView : UserControl
    {
        /// <summary>
        /// Only loads the XAML layout; the drawer has no logic of its own here.
        /// </summary>
        public FolderViewDrawerView()
        {
            this.InitializeComponent();
        }
    }
}
