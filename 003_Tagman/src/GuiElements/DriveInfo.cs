namespace Tagman.GuiElements
{
    /// <summary>
    /// Handler carrying the sender and a text message.
    /// </summary>
    public delegate void SelectionChangedHandler(object o, string message);

    /// <summary>
    /// Warning is 0, so it is the value of an unset field of this type.
    /// </summary>
    public enum ExternalMessageBoxImage
    {
        Warning,
        Error,
        Question,
        Info,
    }
}
