namespace Tagman.Pages
{
    /// <summary>
    /// Interaction logic for BlackListView.xaml
    /// </summary>
    public partial class BlackListView
    {
        public BlackListView()
        {
            InitializeComponent();
        }
    }
}
