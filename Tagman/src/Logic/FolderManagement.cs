/*
 * Declares a public class with a parameterless constructor and no state.
 */
namespace Tagman.Logic
{
    public class FolderManagement
    {
        public FolderManagement()
        {
        }
    }
}
