/*
 * Parameterless callback for announcing that a selection changed.
 */
namespace Tagman.ViewModel
{
    public delegate void SelectionChanged();
}
