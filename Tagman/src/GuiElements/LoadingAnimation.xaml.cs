/*
 * Shows a busy overlay for the data view model's long-running operations: reading files,
 * recognition, loading saved data, saving and importing extracted tags. The constructor binds the
 * control to a MainModel and subscribes handlers to each operation's start, progress, finish and
 * cancel events. A Started handler makes the control visible, starts one of two animations
 * (loadingAnimationRead or loadingAnimationCD1) and resets the bar, text and remaining-time panel.
 * Progress handlers fill these in and finish handlers hide the control and stop the animation.
 * Cancel handlers reuse the matching finish handler and then show a message, while errors reset
 * every element.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using AbGui.InternalMessageBox;
using Tagman.Controls;
using Tagman.ViewModel;
using Helper = GuiUtils.Helper;

namespace Tagman.GuiElements
{
    /// <summary>
    /// Interaction logic for LoadingAnimation.xaml
    /// </summary>
    public partial class LoadingAnimation : UserControl
    {
        /// <summary>
        /// Starts fully hidden, with bar, text and remaining-time panel collapsed, so nothing
        /// appears until a Started event arrives.
        /// </summary>
        public LoadingAnimation(MainModel mainModel)
        {

            InitializeComponent();
            Visibility = System.Windows.Visibility.Hidden;
            loadingAnimationRead.Visibility = System.Windows.Visibility.Hidden;
            progressBar1.Visibility = System.Windows.Visibility.Collapsed;
            textBlock1.Visibility = System.Windows.Visibility.Collapsed;
            remainingTimePanel.Visibility = System.Windows.Visibility.Collapsed;
            // Later handlers cast DataContext back to MainModel, so it must stay a MainModel (or
            // null) for the limit dialog and the recognition prompt to work.
            DataContext = mainModel;

            // The handlers stay attached for the control's lifetime, since nothing in this class
            // removes them.
            mainModel.DataViewModel.ReadFilesStarted += DataViewModel_ReadFilesStarted;
            mainModel.DataViewModel.ReadFilesFinished += DataViewModel_ReadFilesFinished;
            mainModel.DataViewModel.ReadFilesCanceled += DataViewModel_ReadFilesCanceled;
            mainModel.DataViewModel.ErrorOccured += DataViewModel_ErrorOccured;
            mainModel.DataViewModel.ReadFilesProgressChanged += DataViewModel_ReadFilesProgressChanged;

            mainModel.DataViewModel.RecognitionStarted += DataViewModel_RecognitionStarted;
            mainModel.DataViewModel.RecognitionFinished += DataViewModel_RecognitionFinished;
            mainModel.DataViewModel.LimitReached += DataViewModel_LimitReached;
            mainModel.DataViewModel.RecognitionChanged += DataViewModel_RecognitionChanged;
            mainModel.DataViewModel.RecognitionCanceled += DataViewModel_RecognitionCanceled;

            mainModel.DataViewModel.DeserializationStarted += DataViewModel_DeserializationStarted;
            mainModel.DataViewModel.DeserializationCanceled += DataViewModel_DeserializationCanceled;
            mainModel.DataViewModel.DeserializationFinished += DataViewModel_DeserializationFinished;

            mainModel.DataViewModel.SaveProgressStarted += DataViewModel_SaveProgressStarted;
            mainModel.DataViewModel.SaveProgressChanged += DataViewModel_SaveProgressChanged;
            mainModel.DataViewModel.SaveProgressCanceled += DataViewModel_SaveProgressCanceled;
            mainModel.DataViewModel.SaveProgressFinished += DataViewModel_SaveProgressFinished;

            mainModel.DataViewModel.ExtractedTagsImportStarted += DataViewModelOnExtractedTagsImportStarted;
            mainModel.DataViewModel.ExtractedTagsImportCanceled += DataViewModelOnExtractedTagsImportCanceled;
            mainModel.DataViewModel.ExtractedTagsImportFinished += DataViewModelOnExtractedTagsImportFinished;
            mainModel.DataViewModel.ExtractTagsProgressChanged += DataViewModelOnExtractTagsProgressChanged;
        }

        /// <summary>
        /// Extraction reports a percentage and optionally a string status. A UserState that is not
        /// a string leaves the previous text in place.
        /// </summary>
        private void DataViewModelOnExtractTagsProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            progressBar1.Visibility = System.Windows.Visibility.Visible;
            progressBar1.Value = e.ProgressPercentage;
            if (e.UserState is string)
            {
                textBlock1.Text = e.UserState.ToString();
            }
        }

        /// <summary>
        /// Hiding the outer control also hides the progress bar, which keeps its Visible setting
        /// internally. The next Started handler resets it.
        /// </summary>
        private void DataViewModelOnExtractedTagsImportFinished(object sender, EventArgs eventArgs)
        {
            Visibility = System.Windows.Visibility.Hidden;
            loadingAnimationRead.Visibility = System.Windows.Visibility.Hidden;
            textBlock1.Visibility = System.Windows.Visibility.Collapsed;
            loadingAnimationRead.AnimationStop();
        }

        /// <summary>
        /// Shares the finish cleanup, then shows the aborted-extraction message.
        /// </summary>
        private void DataViewModelOnExtractedTagsImportCanceled(object sender, EventArgs eventArgs)
        {
            DataViewModelOnExtractedTagsImportFinished(sender, eventArgs);
            IMessageBox.Show(C.L.ExtractionProgressAborted);
        }

        /// <summary>
        /// Uses the read animation and shows the bar at zero from the start, unlike saving and
        /// recognition, which reveal the bar only on the first progress report.
        /// </summary>
        private void DataViewModelOnExtractedTagsImportStarted(object sender, EventArgs eventArgs)
        {
            Visibility = System.Windows.Visibility.Visible;
            loadingAnimationCD1.Visibility = System.Windows.Visibility.Hidden;
            loadingAnimationRead.Visibility = System.Windows.Visibility.Visible;
            loadingAnimationRead.AnimationStart();
            progressBar1.Visibility = System.Windows.Visibility.Visible;
            progressBar1.Value = 0;
            textBlock1.Text = C.L.ExtractedTagsImportStarted;
            textBlock1.Visibility = System.Windows.Visibility.Visible;
            remainingTimePanel.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Tears down the recognition overlay first. Then, if a MainModel is bound, it shows a
        /// TestVersionControl built from C.DaysToGo.TotalDays and LimitNumber with Yes/No buttons.
        /// </summary>
        private void DataViewModel_LimitReached(object sender, EventArgs e)
        {
            DataViewModel_RecognitionFinished(sender, new EventArgs());
            MainModel mainModel = (MainModel)DataContext;
            if (mainModel != null)
            {
                IMessageBox.Show(new TestVersionControl(C.DaysToGo.TotalDays, mainModel.DataViewModel.LimitNumber), System.Windows.MessageBoxButton.YesNo, C.L.BuyYes, C.L.BuyNo, C.L.BuyNo, (b) =>
                    {
                        // On Yes, CreateProcess is called with one of two link settings, chosen by
                        // C.L.IsGerman(). Any other result does nothing.
                        if (b == System.Windows.MessageBoxResult.Yes)
                        {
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
            }
        }

        /// <summary>
        /// Only the outer visibility changes here. Child elements keep their last state until a
        /// Started handler overwrites it.
        /// </summary>
        private void DataViewModel_SaveProgressFinished(object sender, EventArgs e)
        {
            Visibility = System.Windows.Visibility.Hidden;
        }

        private void DataViewModel_SaveProgressCanceled(object sender, EventArgs e)
        {
            DataViewModel_SaveProgressFinished(sender, e);
            IMessageBox.Show(C.L.SavingProgressAborted);
        }

        /// <summary>
        /// The bar appears on the first report. A TimeSpan UserState is shown as the remaining
        /// time, and any other state leaves the panel as it was.
        /// </summary>
        private void DataViewModel_SaveProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            progressBar1.Visibility = System.Windows.Visibility.Visible;
            progressBar1.Value = e.ProgressPercentage;
            if (e.UserState is TimeSpan)
            {
                TimeSpan span = (TimeSpan)e.UserState;

                remainingTimeTextBlock.Text = getStringFromTimeSpan(span);
                remainingTimePanel.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Saving reuses the CD animation and starts with the bar collapsed at 0 and the time panel
        /// hidden, so no value from an earlier run shows.
        /// </summary>
        private void DataViewModel_SaveProgressStarted(object sender, EventArgs e)
        {
            Visibility = System.Windows.Visibility.Visible;
            loadingAnimationCD1.AnimationStart();
            loadingAnimationCD1.Visibility = System.Windows.Visibility.Visible;
            loadingAnimationRead.Visibility = System.Windows.Visibility.Hidden;
            progressBar1.Visibility = System.Windows.Visibility.Collapsed;
            progressBar1.Value = 0;
            textBlock1.Text = C.L.SavingMessage;
            textBlock1.Visibility = System.Windows.Visibility.Visible;
            remainingTimePanel.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void DataViewModel_DeserializationFinished(object sender, EventArgs e)
        {
            Visibility = System.Windows.Visibility.Hidden;
            loadingAnimationRead.Visibility = System.Windows.Visibility.Hidden;
            textBlock1.Visibility = System.Windows.Visibility.Collapsed;
            loadingAnimationRead.AnimationStop();
        }

        private void DataViewModel_DeserializationCanceled(object sender, EventArgs e)
        {
            // Passes a fresh EventArgs. The finish handler does not read its arguments.
            DataViewModel_DeserializationFinished(sender, new EventArgs());
            IMessageBox.Show(C.L.DeserializationAborted);
        }

        /// <summary>
        /// Loading saved data shows only the read animation and a message, with no progress bar,
        /// because no progress event is subscribed for it.
        /// </summary>
        private void DataViewModel_DeserializationStarted(object sender, EventArgs e)
        {
            Visibility = System.Windows.Visibility.Visible;
            loadingAnimationRead.AnimationStart();
            loadingAnimationRead.Visibility = System.Windows.Visibility.Visible;
            loadingAnimationCD1.Visibility = System.Windows.Visibility.Hidden;
            progressBar1.Visibility = System.Windows.Visibility.Collapsed;
            textBlock1.Text = C.L.DeserializationMessage;
            textBlock1.Visibility = System.Windows.Visibility.Visible;
            remainingTimePanel.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void DataViewModel_RecognitionCanceled(object sender, EventArgs e)
        {
            DataViewModel_RecognitionFinished(sender, new EventArgs());
            IMessageBox.Show(C.L.RecognitionAborted);
        }

        /// <summary>
        /// Handled the same way as save progress: the bar value comes from ProgressPercentage and
        /// the remaining time from a TimeSpan UserState.
        /// </summary>
        private void DataViewModel_RecognitionChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            progressBar1.Visibility = System.Windows.Visibility.Visible;
            progressBar1.Value = e.ProgressPercentage;
            if (e.UserState is TimeSpan)
            {
                TimeSpan span = (TimeSpan)e.UserState;

                remainingTimeTextBlock.Text = getStringFromTimeSpan(span);
                remainingTimePanel.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Days appear only when above zero, and then hours are printed too, even when zero.
        /// Otherwise hours appear only when above zero, while minutes and seconds always appear.
        /// Examples: 1 d 2 h 3 min 4 s gives "1 d, 2 h, 3 min, 4 s"; 0 d 2 h 0 min 5 s gives "2 h,
        /// 0 min, 5 s"; 9 s gives "0 min, 9 s".
        /// </summary>
        private string getStringFromTimeSpan(TimeSpan span)
        {
            return String.Format("{0}{1}{2}", span.Days > 0 ? String.Format("{0:0} d, {1:0} h, ", span.Days, span.Hours) : (span.Hours > 0) ? String.Format("{0:0} h, ", span.Hours) : String.Empty, String.Format("{0:0} min, ", span.Minutes), String.Format("{0:0} s", span.Seconds));
        }

        /// <summary>
        /// Full reset of the recognition overlay, also reached from LimitReached and
        /// RecognitionCanceled.
        /// </summary>
        private void DataViewModel_RecognitionFinished(object sender, EventArgs e)
        {
            Visibility = System.Windows.Visibility.Hidden;
            loadingAnimationCD1.Visibility = System.Windows.Visibility.Hidden;
            textBlock1.Visibility = System.Windows.Visibility.Collapsed;
            progressBar1.Visibility = System.Windows.Visibility.Collapsed;
            remainingTimePanel.Visibility = System.Windows.Visibility.Collapsed;
            loadingAnimationCD1.AnimationStop();
        }

        /// <summary>
        /// The bar stays collapsed at 0 until RecognitionChanged reports the first percentage.
        /// </summary>
        private void DataViewModel_RecognitionStarted(object sender, EventArgs e)
        {
            Visibility = System.Windows.Visibility.Visible;
            loadingAnimationCD1.AnimationStart();
            loadingAnimationCD1.Visibility = System.Windows.Visibility.Visible;
            loadingAnimationRead.Visibility = System.Windows.Visibility.Hidden;
            progressBar1.Visibility = System.Windows.Visibility.Collapsed;
            progressBar1.Value = 0;
            textBlock1.Text = C.L.RecognitionMessage;
            textBlock1.Visibility = System.Windows.Visibility.Visible;
            remainingTimePanel.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Same cleanup as ReadFilesFinished, but it skips the recognition prompt and shows the
        /// aborted-search message instead.
        /// </summary>
        private void DataViewModel_ReadFilesCanceled(object sender, EventArgs e)
        {
            Visibility = System.Windows.Visibility.Hidden;
            loadingAnimationRead.Visibility = System.Windows.Visibility.Hidden;
            textBlock1.Visibility = System.Windows.Visibility.Collapsed;
            loadingAnimationRead.AnimationStop();
            IMessageBox.Show(C.L.SearchAborted);
        }

        /// <summary>
        /// The bar is never shown while reading, and only the path text changes. A null UserState
        /// leaves the text collapsed, as ReadFilesStarted set it.
        /// </summary>
        private void DataViewModel_ReadFilesProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            if (e.UserState != null)
            {
                textBlock1.Visibility = System.Windows.Visibility.Visible;
                // A non-null UserState must be an ImportProgress. IsDrive picks between the drive
                // and folder message formats, each filled with the path.
                ImportProgress progress = (ImportProgress)e.UserState;
                if (progress.IsDrive)
                {
                    textBlock1.Text = String.Format(C.L.LoadingMessage, progress.Path);
                }
                else
                {
                    textBlock1.Text = String.Format(C.L.LoadingFolderMessage, progress.Path);
                }
            }
        }

        /// <summary>
        /// Resets every element and stops both animations, because the failing operation could be
        /// any of them. A null text hides the overlay without a message.
        /// </summary>
        private void DataViewModel_ErrorOccured(object sender, string text)
        {
            Visibility = System.Windows.Visibility.Hidden;
            loadingAnimationCD1.Visibility = System.Windows.Visibility.Hidden;
            loadingAnimationRead.Visibility = System.Windows.Visibility.Hidden;
            textBlock1.Visibility = System.Windows.Visibility.Collapsed;
            progressBar1.Visibility = System.Windows.Visibility.Collapsed;
            remainingTimePanel.Visibility = System.Windows.Visibility.Collapsed;
            loadingAnimationCD1.AnimationStop();
            loadingAnimationRead.AnimationStop();
            if (text != null)
            {
                IMessageBox.Show(text, IMessageBoxImage.Error, System.Windows.MessageBoxButton.OK, null);
            }
        }

        private void DataViewModel_ReadFilesFinished(object sender, EventArgs e)
        {
            Visibility = System.Windows.Visibility.Hidden;
            loadingAnimationRead.Visibility = System.Windows.Visibility.Hidden;
            textBlock1.Visibility = System.Windows.Visibility.Collapsed;
            loadingAnimationRead.AnimationStop();
            MainModel mainModel = (MainModel)DataContext;
            if (mainModel != null && mainModel.DataViewModel != null)
            {
                // Offers recognition when no limit applies or the remaining limit is above zero.
                // For example, LimitEnabled with LimitNumber 0 skips the prompt, and so do empty
                // Files.
                if (!mainModel.DataViewModel.LimitEnabled || (mainModel.DataViewModel.LimitEnabled && mainModel.DataViewModel.LimitNumber > 0))
                {
                    if (mainModel.DataViewModel.Files.Count > 0)
                    {
                        IMessageBox.Show(C.L.StartRecognition, IMessageBoxImage.Question, System.Windows.MessageBoxButton.YesNo, (b) =>
                            {
                                if (b == System.Windows.MessageBoxResult.Yes)
                                {
                                    // ToList hands over a snapshot of Files, so later changes to
                                    // the collection do not alter the list being recognized.
                                    mainModel.DataViewModel.RecognizeAllCommand.Execute(mainModel.DataViewModel.Files.ToList());
                                }
                            });
                    }
                }
            }
        }

        /// <summary>
        /// The text stays collapsed until the first progress report supplies a path.
        /// </summary>
        private void DataViewModel_ReadFilesStarted(object sender, EventArgs e)
        {
            Visibility = System.Windows.Visibility.Visible;
            loadingAnimationRead.AnimationStart();
            loadingAnimationRead.Visibility = System.Windows.Visibility.Visible;
            loadingAnimationCD1.Visibility = System.Windows.Visibility.Hidden;
            progressBar1.Visibility = System.Windows.Visibility.Collapsed;
            textBlock1.Visibility = System.Windows.Visibility.Collapsed;
            remainingTimePanel.Visibility = System.Windows.Visibility.Collapsed;
        }
    }
}
