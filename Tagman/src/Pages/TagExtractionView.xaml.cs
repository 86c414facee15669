namespace Tagman.Pages
{
    /// <summary>
    /// Interaction logic for TagExtractionView.xaml
    /// </summary>
    public partial class TagExtractionView
    {
        public TagExtractionView()
        {
            InitializeComponent();
        }
    }
}
