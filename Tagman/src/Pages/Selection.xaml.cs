/*
 * Code-behind for a page whose details link switches MainModel's SelectedPage to the black list
 * page; the continue button's click handler has an empty body.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Tagman.ViewModel;

namespace Tagman.Pages
{
    /// <summary>
    /// Interaction logic for Selection.xaml
    /// </summary>
    public partial class Selection
    {
        public Selection()
        {
            InitializeComponent();
        }

        private void linkDetails_Click(object sender, MouseButtonEventArgs e)
        {
            ((MainModel)DataContext).SelectedPage = Tagman.ViewModel.Page.BlackList;
        }

        private void buttonContinue_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }
    }
}
