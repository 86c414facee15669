/*
 * Code-behind for an image user control that only loads its XAML.
 */
using System.Windows.Controls;

namespace Tagman.Images
{
    public partial class trash : UserControl
    {
        public trash()
        {
            InitializeComponent();
        }
    }
}
