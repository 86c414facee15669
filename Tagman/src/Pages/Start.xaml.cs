namespace Tagman.Pages
{
    /// <summary>
    /// Interaction logic for Start.xaml
    /// </summary>
    public partial class Start
    {
        public Start()
        {
            InitializeComponent();
        }
    }
}
