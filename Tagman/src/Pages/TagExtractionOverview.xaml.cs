namespace Tagman.Pages
{
    /// <summary>
    /// Interaction logic for TagExtractionOverview.xaml
    /// </summary>
    public partial class TagExtractionOverview
    {
        public TagExtractionOverview()
        {
            InitializeComponent();
        }
    }
}
