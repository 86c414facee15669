/*
 * Screens the application can navigate to; None means no page.
 */
namespace Tagman.ViewModel
{
    public enum Page
    {
        None,
        Start,
        Settings,
        BlackList,
        DriveSelection,
        DataView,
        TagExtraction,
        TagExtractionOverview,
    }
}
