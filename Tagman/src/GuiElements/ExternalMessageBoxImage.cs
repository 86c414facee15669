/*
 * Icon kinds a message box can show: warning, error, question or info.
 */
namespace Tagman.GuiElements
{
    public enum ExternalMessageBoxImage
    {
        Warning,
        Error,
        Question,
        Info,
    }
}
