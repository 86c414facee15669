/*
 * Event handler type that passes a sender and a text value.
 */
namespace Tagman.ViewModel
{
    public delegate void TextEventHandler(object sender, string text);
}
