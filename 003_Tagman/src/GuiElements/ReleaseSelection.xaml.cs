using System.Windows.Controls;
using Tagman.JalneLinWrapper;
using Tagman.Model;

namespace Tagman.GuiElements { 
    /// <summary>
    /// Handler carrying the sender and the release that is now chosen.
    /// </summary>
    public delegate void ReleaseSelectionChangedHandler(object o, Release release);
}
