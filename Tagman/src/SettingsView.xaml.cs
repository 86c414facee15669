/*
 * Code-behind for the settings window, with click handlers for checking for updates and for
 * opening the external translation editor on the language file. Each handler shows a wait cursor
 * while it works and then sets the arrow back.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using AbFlexTrans;
using AbGui;
using AbSettings;
using Tagman.GuiElements;

namespace Tagman
{
    /// <summary>
    /// Interaction logic for SettingsView.xaml
    /// </summary>
    public partial class SettingsView : Window
    {
        public SettingsView()
        {
            // Builds the controls declared in the XAML, so it must run before any named control is
            // used.
            InitializeComponent();
        }

        private void Link_Click(object sender, EventArgs e)
        {
            // Override the backgroundWorker that checks Updates
            Cursor = Cursors.Wait;
            // Runs synchronously here, so the wait cursor stays until the update check returns.
            App.CheckForUpdates(false);
            Cursor = Cursors.Arrow;
        }

        private void Link_Click_1(object sender, EventArgs e)
        {
        }
        
        private void Link_Click_Language_Missing(object sender, EventArgs e)
        {
            Cursor = Cursors.Wait;
            String editorPath = System.IO.Path.Combine(G.GetAppDirectory(), "AbFlexTransEditor.exe");
            try
            {
                // The lang path is joined to the file name without a separator, so it must already
                // end with one.
                if ( !File.Exists(G.GetLocalAppDataLangPath() + "default.lang") )
                {
                    Process.Start(editorPath, "default");
                }
                else
                {
                    // The values are quoted so that paths or app names containing spaces reach the
                    // editor as single arguments.
                    Process.Start(editorPath, "filepath=\"" + G.GetLocalAppDataLangPath() + "default.lang\" " +
                                    "appName=\"" + G.S.AppName + "\" showinstructions=true");
                }
            }
            catch (Win32Exception)
            {
                // As on the Settings page: a missing editor is reported, not thrown.
                ExternalMessageBox.Show(this, C.L.TranslatorNotFound, ExternalMessageBoxImage.Error, MessageBoxButton.OK);
            }
            // Also reached after the error message, so the cursor is restored either way.
            Cursor = Cursors.Arrow;
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
