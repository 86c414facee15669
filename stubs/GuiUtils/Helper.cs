// Small replacement of the maker's GUI utilities: opens a URL, folder or document through the shell.
using System.Diagnostics;

namespace GuiUtils
{
    public static class Helper
    {
        public static void CreateProcess(string path)
        {
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }
    }
}
