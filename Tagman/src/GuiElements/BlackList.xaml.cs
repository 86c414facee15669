/*
 * Code-behind for a blacklist editor whose add, delete and clear handlers pass folder paths to the
 * blacklist view model held by the DataContext. Add asks for a folder through a Windows Forms
 * folder browser. An ApplicationException from the view model is shown as the item-already-exists
 * message, and any other exception as an error box that includes its message. Delete acts only on
 * a selected entry that is a non-empty string.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AbGui.InternalMessageBox;
using GuiUtils;

namespace Tagman.GuiElements
{
    public partial class BlackList
    {
        public BlackList()
        {
            InitializeComponent();
        }

        #region Events
        private void btnAdd_Click(object sender, MouseButtonEventArgs e)
        {
            var dialog = new System.Windows.Forms.FolderBrowserDialog();

            // Nothing happens when the dialog is cancelled or closed, because only DialogResult.OK
            // reaches the view model.
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    var vm = (ViewModel.MainModel)DataContext;
                    vm.BlackListViewModel.AddToBlackList(dialog.SelectedPath);
                    // Runs only after AddToBlackList returns without throwing, so a path that is
                    // rejected as a duplicate adds no sort description.
                    listBoxBlack.Items.SortDescriptions.Add(new SortDescription());
                }
                catch (ApplicationException)
                {
                    IMessageBox.Show(C.L.BlackListItemExists);
                }
                catch (Exception ex)
                {
                    IMessageBox.Show(string.Format(C.L.Exception, ex.Message), IMessageBoxImage.Error,
                        MessageBoxButton.OK, null);
                }
            }
        }

        private void btnDelete_Click(object sender, MouseButtonEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and that case shows the select-one
            // prompt instead of calling the view model.
            if (listBoxBlack.SelectedIndex > -1)
            {
                try
                {
                    // The as cast gives null for an item that is not a string, so such an item,
                    // like an empty string, is passed over without any message.
                    var selObj = listBoxBlack.SelectedItem as string;
                    if (!string.IsNullOrEmpty(selObj))
                    {
                        var vm = (ViewModel.MainModel)DataContext;
                        vm.BlackListViewModel.RemoveFromBlackList(selObj);
                    }
                }
                catch (Exception ex)
                {
                    IMessageBox.Show(string.Format(C.L.Exception, ex.Message), IMessageBoxImage.Error,
                        MessageBoxButton.OK, null);
                }
            }
            else
            {
                IMessageBox.Show(C.L.BlackListSelectOne);
            }
        }

        private void btnClear_Click(object sender, MouseButtonEventArgs e)
        {
            // Clearing asks for no confirmation; any exception from the view model is caught and
            // shown with its message.
            try
            {
                var vm = (ViewModel.MainModel)DataContext;
                vm.BlackListViewModel.ClearBlackList();
            }
            catch (Exception ex)
            {
                IMessageBox.Show(string.Format(C.L.Exception, ex.Message), IMessageBoxImage.Error, MessageBoxButton.OK,
                    null);
            }
        }

        #endregion
    }
}
