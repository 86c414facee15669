/*
 * Code-behind for the page that lists music files. It loads and saves the split-button choices
 * under string keys, sets sort orders on the list's item view, and filters that view by a status
 * picked in a combo box and by search text. It also adds files from a folder browser, a file
 * dialog or a drag and drop, and hands work to commands on MainModel.DataViewModel. Recognize and
 * save actions pass the items the list view currently shows, so the active filter limits what they
 * touch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using AbGui.InternalMessageBox;
using AbSettings;
using GuiUtils;
using Microsoft.Win32;
using Ookii.Dialogs.Wpf;
using Tagman.Controls;
using Tagman.GuiElements;
using Tagman.ViewModel;

namespace Tagman.Pages
{
    public partial class DataView
    {
        /// <summary>
        /// Holds the CurrentChanged handler that Filter attached last, so the next Filter call can
        /// detach it before attaching a new one.
        /// </summary>
        private EventHandler _currentChanged;

        public DataView()
        {
            // InitializeComponent must run first, because the list and the three split buttons it
            // creates are used right below.
            InitializeComponent();

            // sort list and preselect sort description
            list.Items.SortDescriptions.Clear();
            // By default the list is ordered by file name, the same order linkSortFileName_Click
            // restores.
            list.Items.SortDescriptions.Add(new SortDescription("FileName", ListSortDirection.Ascending));

            // Each split button gets back its last chosen index from G.Sk under its own key, with
            // 0 when no value is stored.
            SelectButtonAdd.SelectedIndex = G.Sk.GetValue("SelectButtonAddSelectedIndex", 0);
            SelectButtonRecognize.SelectedIndex = G.Sk.GetValue("SelectButtonRecognizeSelectedIndex", 0);
            SelectButtonSave.SelectedIndex = G.Sk.GetValue("SelectButtonSaveSelectedIndex", 0);
        }

        private void comboBoxStatus_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Filter reads the combo box and search text again, so each change of the status
            // choice rebuilds the list filter.
            Filter();
        }

        /// <summary>
        /// Clears the logical focus in the element's focus scope and then the keyboard focus, so
        /// the given control no longer holds focus once its dialog has closed.
        /// </summary>
        private void ReleaseFocus(System.Windows.DependencyObject element)
        {
            System.Windows.Input.FocusManager.SetFocusedElement(System.Windows.Input.FocusManager.GetFocusScope(element), null);
            System.Windows.Input.Keyboard.ClearFocus();
        }

        // helper methods
        // ReSharper disable once UnusedMethodReturnValue.Local
        private static T FindVisualParent<T>(System.Windows.UIElement element) where T : System.Windows.UIElement
        {
            // The walk starts at the parent, so the element itself is never returned. A parent
            // that is not a UIElement ends the search with null.
            var parent = System.Windows.Media.VisualTreeHelper.GetParent(element) as System.Windows.UIElement;
            while (parent != null)
            {
                var correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                parent = System.Windows.Media.VisualTreeHelper.GetParent(parent) as System.Windows.UIElement;
            }

            return null;
        }

        // ReSharper disable once UnusedMethodReturnValue.Local
        private static T FindLogicalParent<T>(System.Windows.DependencyObject element) where T : System.Windows.DependencyObject
        {
            // Walks the logical tree up from the parent to the nearest ancestor of type T, and
            // returns null at the root.
            var parent = System.Windows.LogicalTreeHelper.GetParent(element);
            while (parent != null)
            {
                var correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                parent = System.Windows.LogicalTreeHelper.GetParent(parent);
            }

            return null;
        }

        private void linkSortFileName_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            list.Items.SortDescriptions.Clear();
            // Each handler below clears the sort first and then adds keys, where each later key
            // only orders items that tie on every key before it.
            list.Items.SortDescriptions.Add(new SortDescription("FileName", ListSortDirection.Ascending));
        }

        private void linkSortFolder_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            list.Items.SortDescriptions.Clear();
            list.Items.SortDescriptions.Add(new SortDescription("FolderPath", ListSortDirection.Ascending));
            list.Items.SortDescriptions.Add(new SortDescription("FileName", ListSortDirection.Ascending));
        }

        private void linkSortArtist_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            list.Items.SortDescriptions.Clear();
            list.Items.SortDescriptions.Add(new SortDescription("Artist", ListSortDirection.Ascending));
            list.Items.SortDescriptions.Add(new SortDescription("Title", ListSortDirection.Ascending));
        }

        private void linkSortTitle_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            list.Items.SortDescriptions.Clear();
            list.Items.SortDescriptions.Add(new SortDescription("Title", ListSortDirection.Ascending));
            list.Items.SortDescriptions.Add(new SortDescription("Artist", ListSortDirection.Ascending));
        }

        private void linkSortAlbum_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            list.Items.SortDescriptions.Clear();
            list.Items.SortDescriptions.Add(new SortDescription("Album", ListSortDirection.Ascending));
            list.Items.SortDescriptions.Add(new SortDescription("Title", ListSortDirection.Ascending));
            list.Items.SortDescriptions.Add(new SortDescription("Artist", ListSortDirection.Ascending));
        }

        private void linkSortTrackNo_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            list.Items.SortDescriptions.Clear();
            // For example, two tracks with TrackNo 3 are ordered by Artist, then by Album, then by
            // Title.
            list.Items.SortDescriptions.Add(new SortDescription("TrackNo", ListSortDirection.Ascending));
            list.Items.SortDescriptions.Add(new SortDescription("Artist", ListSortDirection.Ascending));
            list.Items.SortDescriptions.Add(new SortDescription("Album", ListSortDirection.Ascending));
            list.Items.SortDescriptions.Add(new SortDescription("Title", ListSortDirection.Ascending));
        }

        private void linkSortGenre_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            list.Items.SortDescriptions.Clear();
            list.Items.SortDescriptions.Add(new SortDescription("Genre", ListSortDirection.Ascending));
            list.Items.SortDescriptions.Add(new SortDescription("Artist", ListSortDirection.Ascending));
            list.Items.SortDescriptions.Add(new SortDescription("Album", ListSortDirection.Ascending));
            list.Items.SortDescriptions.Add(new SortDescription("Title", ListSortDirection.Ascending));
        }

        private void linkClear_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ((MainModel)DataContext).DataViewModel.ClearReaderCommand.Execute(null);
        }

        private void SelectButton_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Only the Add button's index is stored here; the Recognize and Save buttons store
            // theirs in their own handlers.
            G.Sk.SetEntry(@"SelectButtonAddSelectedIndex", SelectButtonAdd.SelectedIndex);
        }

        private void SelectButton_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Index 0 of the Add button reads a whole folder and index 1 adds a single file; any
            // other index opens no dialog.
            if (SelectButtonAdd.SelectedIndex == 0)
            {
                // dir
                var select = new VistaFolderBrowserDialog();

                if (select.ShowDialog() == true)
                {
                    if (!string.IsNullOrEmpty(select.SelectedPath))
                    {
                        // Index 0 of the status combo means no status filter and the search text
                        // is emptied, so the newly read items are not hidden by an old filter.
                        comboBoxStatus.SelectedIndex = 0;
                        searchBox1.Text = "";
                        ((MainModel)DataContext).DataViewModel.StartRead(new List<string>() { select.SelectedPath }, false);
                    }
                }
            }
            else if (SelectButtonAdd.SelectedIndex == 1)
            {
                // file (mp3, flac or wav)
                var dlg = new OpenFileDialog
                {
                    DefaultExt = ".mp3",
                    Filter = C.L.SupportedFiles + "|*.mp3;*.flac;*.wav" +
                    "|Mp3-" + C.L.Files + " (*.mp3)|*.mp3|Flac-" + C.L.Files + "|*.flac|Wav-" + C.L.Files + "|*.wav"
                };

                // The filter string pairs a label with a pattern; the first pair shows mp3, flac
                // and wav together and the next three show one type each.
                if (dlg.ShowDialog() == true)
                {
                    if (!string.IsNullOrEmpty(dlg.FileName))
                    {
                        comboBoxStatus.SelectedIndex = 0;
                        searchBox1.Text = "";
                        // AddItem returning false is reported to the user as an item that already
                        // exists.
                        if (!((MainModel)DataContext).DataViewModel.AddItem(new MusicFileViewModel(dlg.FileName)))
                        {
                            IMessageBox.Show(C.L.ItemExists);
                        }
                    }
                }
            }
            // Runs after either branch and after a cancelled dialog as well.
            ReleaseFocus(SelectButtonAdd);
        }

        private void SelectButtonRecognize_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var context = (MainModel)DataContext;

            if (SelectButtonRecognize.SelectedIndex == 0)
            {
                // ToList takes a snapshot of the items the view currently shows, so items hidden
                // by the filter are left out and later changes to the view do not alter the list
                // passed in.
                context.DataViewModel.RecognizeAllCommand.Execute(
                    list.Items.OfType<MusicFileViewModel>().ToList());
            }
            else if (SelectButtonRecognize.SelectedIndex == 1)
            {
                // This branch passes the same snapshot of all visible items as the branch above;
                // only the command differs.
                context.DataViewModel.RecognizeSelectedCommand.Execute(
                    list.Items.OfType<MusicFileViewModel>().ToList());
            }
        }

        private void SelectButtonRecognize_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            G.Sk.SetEntry(@"SelectButtonRecognizeSelectedIndex", SelectButtonRecognize.SelectedIndex);
        }

        private void SelectButtonSave_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var context = (MainModel)DataContext;

            if (SelectButtonSave.SelectedIndex == 0)
            {
                context.DataViewModel.SaveAllCommand.Execute(
                    list.Items.OfType<MusicFileViewModel>().ToList());
            }
            else if (SelectButtonSave.SelectedIndex == 1)
            {
                context.DataViewModel.SaveSelectedCommand.Execute(
                    list.Items.OfType<MusicFileViewModel>().ToList());
            }
        }

        private void SelectButtonSave_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            G.Sk.SetEntry(@"SelectButtonSaveSelectedIndex", SelectButtonSave.SelectedIndex);
        }

        private void searchBox1_Search(object sender, string text)
        {
            Filter();
        }

        private void Filter()
        {
            var mainModel = DataContext as MainModel;
            // The status and search text are captured now, so the filter below does not follow
            // later edits until Filter runs again.
            var status = GetSelectedStatus();
            var filter = searchBox1.Text;

            if (list != null && list.Items != null)
            {
                // The handler of the previous run is replaced, so only one is attached.
                list.Items.CurrentChanged -= _currentChanged;
                // On each change of the current item the view model checks the select-all state
                // again; with a null DataContext model nothing happens.
                _currentChanged = (sender, args) =>
                {
                    // Force row count check
                    mainModel?.DataViewModel.CheckSelectAll();
                };
                list.Items.CurrentChanged += _currentChanged;

                // Assigning a new Filter makes the view test every item again. Items that are not
                // MusicFileViewModel always pass.
                list.Items.Filter = o =>
                {
                    var result = true;

                    if (o is MusicFileViewModel c)
                    {
                        if (status != null)
                        {
                            // The Error choice stands for a group of error statuses and is checked
                            // below; any other choice needs the item's status to match exactly.
                            if (status == Status.Error || c.Status == status)
                            {
                                // For example, with Error selected an item in FileReadOnly stays,
                                // while an item in Recognized is dropped.
                                if (status == Status.Error && (c.Status != Status.Error &&
                                                               c.Status != Status.NotFound &&
                                                               c.Status != Status.FileReadOnly &&
                                                               c.Status != Status.FileLockedByOtherProcess &&

                                                               c.Status != Status.ID3v1AlbumTooLong &&
                                                               c.Status != Status.ID3v1ArtistTooLong &&
                                                               c.Status != Status.ID3v1TitleTooLong &&
                                                               c.Status != Status.ID3v1InvalidGenreString &&
                                                               c.Status != Status.ID3v1BadTrackNumFormat &&

                                                               c.Status != Status.FileNotExist &&
                                                               c.Status != Status.ConnectionError &&
                                                               c.Status != Status.ImageError &&
                                                               c.Status != Status.RenameError &&
                                                               c.Status != Status.RenameErrorMissingTags))
                                {
                                    result = false;
                                }
                            }
                            else
                            {
                                // For example, with Recognized selected an item in EditedManually
                                // is dropped here.
                                result = false;
                            }
                        }

                        // text filter
                        if (!string.IsNullOrEmpty(filter) && !c.Contains(filter))
                        {
                            result = false;
                        }
                    }

                    return result;
                };
            }
        }

        /// <summary>
        /// Maps the combo box index to a status. Index 0, no selection (-1) and any index above 5
        /// give null, which turns off status filtering.
        /// </summary>
        private Status? GetSelectedStatus()
        {
            Status? status = null;

            switch (comboBoxStatus.SelectedIndex)
            {
                case 1:
                    status = Status.NoChanges;
                    break;
                case 2:
                    status = Status.Recognized;
                    break;
                case 3:
                    status = Status.EditedManually;
                    break;
                case 4:
                    status = Status.Error;
                    break;
                case 5:
                    status = Status.Verified;
                    break;
                default:
                    break;
            }

            return status;
        }

        /// <summary>
        /// Marking the request handled keeps the list from scrolling by itself when an item inside
        /// it asks to be brought into view.
        /// </summary>
        private void ProjectListView_OnRequestBringIntoView(object sender, System.Windows.RequestBringIntoViewEventArgs e)
        {
            // Cancel the attempt to scroll
            e.Handled = true;
        }

        private void LimitLink_OnClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var context = DataContext as MainModel;
            if (context != null)
            {
                // Shows the days left and the view model's limit number in a Yes/No box. The
                // delegate runs once the user answers, and only Yes opens a link.
                IMessageBox.Show(new TestVersionControl(C.DaysToGo.TotalDays, context.DataViewModel.LimitNumber),
                           System.Windows.MessageBoxButton.YesNo, C.L.BuyYes, C.L.BuyNo, C.L.BuyNo, delegate (System.Windows.MessageBoxResult result)
                           {
                               if (result == System.Windows.MessageBoxResult.Yes)
                               {
                                   // The link is chosen by interface language: one for German and
                                   // one for every other language.
                                   if (C.L.IsGerman())
                                   {
                                       GuiUtils.Helper.CreateProcess(C.S.BuyLink_de);
                                   }
                                   else
                                   {
                                       GuiUtils.Helper.CreateProcess(C.S.BuyLink_en);
                                   }
                               }
                           });
                return;
            }
        }

        private void List_OnDrop(object sender, System.Windows.DragEventArgs e)
        {
            var context = (MainModel)DataContext;

            // Each dropped path is wrapped in a MusicFileViewModel and offered to AddItem; a false
            // result counts as an error.
            var input = (string[])e.Data.GetData(System.Windows.DataFormats.FileDrop);

            if (input.Length > 0)
            {
                var success = false;
                var error = false;

                foreach (var item in input)
                {
                    if (context.DataViewModel.AddItem(new MusicFileViewModel(item)))
                    {
                        success = true;
                    }
                    else
                    {
                        error = true;
                    }
                }

                // All added gives no message, all refused shows AllItemsExists, and a mix shows
                // SomeItemsExists. For example, three files where one is already listed show
                // SomeItemsExists.
                if (!success && error)
                {
                    IMessageBox.Show(C.L.AllItemsExists);
                }
                else if (success && error)
                {
                    IMessageBox.Show(C.L.SomeItemsExists);
                }
            }
        }

        private void List_OnDragOver(object sender, System.Windows.DragEventArgs e)
        {
            var input = (string[])e.Data.GetData(System.Windows.DataFormats.FileDrop);

            // If any one path lacks an .mp3 or .flac extension, compared ignoring case, the whole
            // drop is refused. For example, Song.MP3 passes, but adding cover.jpg or a folder
            // without an extension rejects the set.
            if (input != null && input.Length > 0)
            {
                foreach (var item in input)
                {
                    var extension = Path.GetExtension(item);
                    if (string.IsNullOrEmpty(extension) ||
                        (!extension.Equals(@".mp3", StringComparison.InvariantCultureIgnoreCase) &&
                         !extension.Equals(@".flac", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        e.Effects = System.Windows.DragDropEffects.None;
                        e.Handled = true;
                        return;
                    }
                }
            }
            else
            {
                // Drag data that carries no file list is refused as well.
                e.Effects = System.Windows.DragDropEffects.None;
                e.Handled = true;
                return;
            }

            // Only when every path passes is the Link effect shown, which allows the drop.
            e.Effects = System.Windows.DragDropEffects.Link;
            e.Handled = true;
        }

        private void LinkClearItems_OnClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var context = (MainModel)DataContext;

            // Runs the view model's clean command with no parameter.
            context.DataViewModel.CleanItemsCommand.Execute(null);
        }

        private void FileSystemRecognition_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var context = (MainModel)DataContext;

            // Switching to the tag extraction view is left to MainModel's command.
            context.ShowTagExtractionViewCommand.Execute(null);
        }

        private void list_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

        }

        private void list_SelectionChanged_1(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

        }
    }
}
