// Small replacement of the maker's GUI utilities: opens a URL, folder or document through the shell.
using System;
using System.Diagnostics;

namespace GuiUtils
{
    public static class Helper
    {
        /// <summary>
        /// A failure (e.g. no program for the link) is not thrown to the caller, so code after the call still runs.
        /// </summary>
        public static void CreateProcess(string path)
        {
            try
            {
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            }
            catch (Exception)
            {
            }
        }
    }
}
