/*
 * Code-behind for the settings page. Its links switch MainModel to the black list page, start an
 * update check, run the translation editor from the application folder, and run MainModel's
 * command that shows the app data folder.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using AbGui.InternalMessageBox;
using AbSettings;
using Tagman.ViewModel;

namespace Tagman.Pages
{
    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class Settings
    {
        public Settings()
        {
            InitializeComponent();
        }

        private void blackList_Click(object sender, MouseButtonEventArgs e)
        {
            ((MainModel)DataContext).SelectedPage = Page.BlackList;
        }

        private void LinkUpdate_OnClick(object sender, MouseButtonEventArgs e)
        {
            App.CheckForUpdates(false);
        }

        private void LinkLanguage_OnClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The wait cursor stays on only while Process.Start runs; both the success path
                // and the Win32Exception path set the arrow again.
                Cursor = Cursors.Wait;
                // The editor is looked up beside the application and started with the argument
                // "default".
                Process.Start(Path.Combine(G.GetAppDirectory(), @"AbFlexTransEditor.exe"), "default");
                Cursor = Cursors.Arrow;
            }
            catch (Win32Exception)
            {
                Cursor = Cursors.Arrow;
                // A Win32Exception here, for example when the editor is not in that folder, is
                // shown as an error box instead of being thrown on.
                IMessageBox.Show(C.L.TranslatorNotFound, IMessageBoxImage.Error, System.Windows.MessageBoxButton.OK, null);
            }
        }

        private void Link_OnClick(object sender, MouseButtonEventArgs e)
        {
            var context = DataContext as MainModel;
            // When DataContext is not a MainModel, the click does nothing.
            context?.ShowAppDataFolderCommand.Execute(null);
        }
    }
}
