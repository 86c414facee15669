using System.Windows.Controls;

namespace Tagman.GuiElements
{
    /// <summary>
    /// Логика взаимодействия для DriveElement.xaml
    /// </summary>
    public partial class DriveElement : UserControl
    {
        /// <summary>
        /// Only loads the XAML layout; the tile has no logic of its own here.
        /// </summary>
        public DriveElement()
        {
            InitializeComponent();
        }
    }
}
