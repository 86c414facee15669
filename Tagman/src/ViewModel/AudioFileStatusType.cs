namespace Tagman.ViewModel
{
    /// <summary>
    /// How the file is recognized
    /// </summary>
    public enum AudioFileStatusType
    {
        /// <summary>
        /// NotEdited is 0 and therefore the default of an unset status.
        /// </summary>
        NotEdited,

        /// <summary>
        /// if manuall changed
        /// </summary>
        Edited,

        /// <summary>
        /// if not recognized
        /// </summary>
        NotFound,
    }
}
