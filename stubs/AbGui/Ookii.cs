// Small replacement of a folder dialog library, over WPF's own folder dialog.
using Microsoft.Win32;

namespace Ookii.Dialogs.Wpf
{
    public class VistaFolderBrowserDialog
    {
        public string SelectedPath { get; set; }

        public bool? ShowDialog()
        {
            var dialog = new OpenFolderDialog();
            bool? result = dialog.ShowDialog();
            if (result == true)
                SelectedPath = dialog.FolderName;
            return result;
        }
    }
}
