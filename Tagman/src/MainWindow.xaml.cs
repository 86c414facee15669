/*
 * Hosts the main application window. The constructor restores the saved position and size and
 * builds every page once. The Loaded handler runs the registration check, wires up the MainModel
 * taken from DataContext, initializes it with the black list and progress file paths, and overlays
 * the loading animation and message panels. Page changes arrive as SelectedPage property
 * notifications from MainModel. They become form switches and side-menu highlighting, and the last
 * content page is kept in _lastSelected so the first menu item can return to it. On closing, the
 * user is asked about running work and unsaved file changes, and the window geometry is written
 * back under the same Defaults keys the constructor reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Tagman.GuiElements;
using Tagman.Model;
using Tagman.Pages;
using Tagman.Utils;
using Tagman.ViewModel;
using C = Tagman.Model.Common;
using Page = Tagman.ViewModel.Page;
using AbGui.InternalMessageBox;
using DrameLin;
using GuiUtils;
using GuiUtils.SideMenu;
using AbGui.NotifyIcon;
using AbSettings;

namespace Tagman
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Each page instance is created once in the constructor, and the same instance is shown
        /// every time its page is selected.
        /// </summary>
        private readonly Start _startPage; 
        private readonly Settings _settings;
        private readonly BlackListView _blackList;
        private readonly Selection _driveSelection;
        private readonly DataView _dataView;
        private readonly TagExtractionView _tagExtractionView;
        private readonly TagExtractionOverview _tagExtractionOverview;
        /// <summary>
        /// Assigned in m_window_Loaded once the MainModel exists, so it cannot be readonly.
        /// </summary>
        private LoadingAnimation _loadingAnimation;
        /// <summary>
        /// When true, m_window_Closing returns at once, skipping every prompt, the stop command and
        /// the geometry save.
        /// </summary>
        public bool SessionEnding;
        /// <summary>
        /// Set by AppReady when ShowRegistrationDialogIfNecessary returns false; here it is only
        /// written to the load log.
        /// </summary>
        private bool closedBecauseDoesntWantToRegister;

        public MainWindow()
        {
            G.log("MainWindow constructor called after static initialization: " + (DateTime.Now - App.startupTime).TotalMilliseconds + "ms");

            InitializeComponent();

            // Both coordinates fall back to 10 when no entry is stored.
            int xPos = G.Sk.GetValue("Defaults.MainWindowPositionX", 10);
            int yPos = G.Sk.GetValue("Defaults.MainWindowPositionY", 10);

            bool moveX = false;
            bool moveY = false;
            // Each axis is checked on its own against every screen's working area, with Right and
            // Bottom exclusive. For screens spanning 0–1920 and 1920–3840, a saved X of 3000 is
            // applied, while X of -500 leaves Left at its XAML value.
            foreach (ScreenHelper screenHelper in ScreenHelper.AllScreens())
            {
                if (screenHelper.WorkingArea.Left <= xPos && xPos < screenHelper.WorkingArea.Right)   
                    moveX = true;
                if (screenHelper.WorkingArea.Top <= yPos && yPos < screenHelper.WorkingArea.Bottom)
                    moveY = true;
            }

            if (moveX)
                Left = xPos;
            if(moveY)
                Top = yPos;
            
            // if the window was resizeable but now is not we need to make sure that the window is not too small for this action
            int savedWidth = G.Sk.GetValue("Defaults.MainWindowWidth", -1);
            // -1 means nothing was saved. A saved value at or below a nonzero MinWidth is raised
            // to it, e.g. 300 with MinWidth 640 becomes 640.
            if (savedWidth != -1)
            {
                if (MinWidth != 0 && savedWidth <= MinWidth)
                    savedWidth = (int) MinWidth;
                Width = savedWidth;
            }
            int savedHeight = G.Sk.GetValue("Defaults.MainWindowHeight", -1);
            if (savedHeight != -1)
            {
                if (MinHeight != 0 && savedHeight <= MinHeight)
                    savedHeight = (int) MinHeight;
                Height = savedHeight;
            }

            // first page setup
            _startPage = new Start();
            _settings = new Settings();
            _blackList = new BlackListView();
            _driveSelection = new Selection();
            _dataView = new DataView();
            _tagExtractionView = new TagExtractionView();
            _tagExtractionOverview = new TagExtractionOverview();
        }

        /// <summary>
        /// The order is: confirm closing while recognition or saving runs, stop any running work,
        /// offer to store progress, then persist geometry.
        /// </summary>
        private void m_window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (SessionEnding)
                return;

            // Uses as rather than a cast, so an unexpected DataContext only logs and still reaches
            // the geometry save.
            MainModel mainModel = DataContext as MainModel;

            if (mainModel != null && mainModel.DataViewModel != null)
            {
                bool wasBusy = false;
                string questionStr = null;

                // Recognition is checked first, so its question wins when both workers are busy.
                if (mainModel.DataViewModel.IsRecognitionWorkerBusy)
                {
                    wasBusy = true;
                    questionStr = Common.L.RecognitionRunning;
                }
                else if (mainModel.DataViewModel.IsSaveWorkerBusy)
                {
                    wasBusy = true;
                    questionStr = Common.L.SaveProcessRunning;
                }

                if (wasBusy && !string.IsNullOrEmpty(questionStr))
                {
                    var cancelClosing = ExternalMessageBox.Show(this, questionStr, ExternalMessageBoxImage.Question, MessageBoxButton.YesNo);

                    // Only an explicit No cancels the close; Yes or a null result lets closing
                    // continue.
                    if (cancelClosing.HasValue && !cancelClosing.Value)
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                // Running work is stopped through the command, if it can execute, before the file
                // list is copied.
                if (mainModel.DataViewModel.StopCommand.CanExecute(null))
                {
                    mainModel.DataViewModel.StopCommand.Execute(null);
                }

                // The list is copied so FindAll works on a fixed snapshot.
                var fileList = new List<MusicFileViewModel>(mainModel.DataViewModel.Files);
                // Only files whose status is neither NoChanges nor NotFound count as progress worth
                // saving. Declining clears the reader instead.
                if (fileList.FindAll(p => p.Status != Status.NoChanges && p.Status != Status.NotFound).Count > 0)
                {
                    // Yes stores progress through SaveData; No or a dismissed dialog (null) runs
                    // ClearReaderCommand instead.
                    var saveData = ExternalMessageBox.Show(this, C.L.SavingAppStateQuestion, ExternalMessageBoxImage.Question, MessageBoxButton.YesNo);
                    if (saveData != null && saveData.Value == true)
                    {
                        SaveData();
                    }
                    else
                    {
                        mainModel.DataViewModel.ClearReaderCommand.Execute(null);
                    }
                }
            }
            else
            {
                G.log("window_Closing: MainModel or DataViewModel is null");
            }

            //closing, save window size and position 
            if (WindowState != WindowState.Minimized && WindowState != WindowState.Maximized && Visibility == Visibility.Visible)
            {
                // Size is stored only when strictly between the minimum and the primary
                // working-area size. A width of 1920 on a 1920-wide area keeps the previously
                // saved width. Position is stored unconditionally inside this branch.
                if ((int) Width < ScreenHelper.Primary.WorkingArea.Width && (int) Width > MinWidth)
                    G.Sk.SetEntry("Defaults.MainWindowWidth", (int)Width);
                if ((int) Height < ScreenHelper.Primary.WorkingArea.Height && (int) Height > MinHeight)
                    G.Sk.SetEntry("Defaults.MainWindowHeight", (int)Height);
                G.Sk.SetEntry("Defaults.MainWindowPositionX", (int)Left);
                G.Sk.SetEntry("Defaults.MainWindowPositionY", (int)Top);
            }
        }

        private void m_window_Loaded(object sender, RoutedEventArgs e)
        {
		    // The registration check runs before the model is wired, so its outcome is known when
		    // the log line below is written.
		    AppReady();
	        G.log("MainWindow Loaded finished after calling Regscreen-Test after: " + (DateTime.Now - App.startupTime).TotalMilliseconds + "ms ("+closedBecauseDoesntWantToRegister+")");

            // A hard cast: DataContext must already be a MainModel when the window loads.
            MainModel mainModel = (MainModel)DataContext;

            // Handlers are attached before Initialization, so errors or page changes raised during
            // it reach this window.
            mainModel.ErrorOccured += mainModel_ErrorOccured;
            mainModel.PropertyChanged += mainModel_PropertyChanged;

            mainModel.Initialization(C.GetBlackListFilePath(), Tagman.ViewModel.SettingsViewModel.GetProgressFilePath());

            // LoadingAnimation needs the model, so it is created here. The two message panels are
            // added after it, which puts them above it in the grid's drawing order.
            _loadingAnimation = new LoadingAnimation(mainModel);
            mainGrid.Children.Add(_loadingAnimation);	
            mainGrid.Children.Add(IMessageBox.GetMessageboxPanel());	
            mainGrid.Children.Add(ExternalMessageBox.GetMessageboxPanel());	
            
            // The purchase prompt appears only when this run did not newly register. Its callback
            // opens the German or English buy link on Yes.
            if (!DrameLin.DrameLin.NewlyRegistered)
            {
                // Evaluated before the prompt, so the callback uses this fixed result and exits
                // the process whenever it is true, whichever button was pressed.
                bool testPeriodOver = C.Is30DayTrialOverCheck(C.NewMajorVersionDefinedBy.HigherMajorVersionNumber);
                IMessageBox.Show(new Controls.TestVersionControl(C.DaysToGo.TotalDays, mainModel.DataViewModel.LimitNumber),
                    MessageBoxButton.YesNo, C.L.BuyYes, C.L.BuyNo, C.L.BuyNo, b =>
                    {
                        if (b == MessageBoxResult.Yes)
                        {
                            if (C.L.IsGerman())
                                GuiUtils.Helper.CreateProcess(C.S.BuyLink_de);
                            else
                                GuiUtils.Helper.CreateProcess(C.S.BuyLink_en);
                        }
                        if (testPeriodOver)
                            Environment.Exit(0);
                    });
            }
        }

        private void AppReady()
        {
            // Notifications are paused around the registration dialog and resumed afterwards on
            // both paths.
            C.N.PauseNotifications = true;
            bool shownRegistrationScreen = DrameLin.DrameLin.ShowRegistrationDialogIfNecessary(G.Language, G.Sk, G.Affiliate, G.S.AppName, true, true);
            // A false result shuts the application down and closes the window. A true result with
            // NewlyRegistered shows a RegistrationSuccessfulPopup balloon with a slide animation.
            if (!shownRegistrationScreen)
            {
                closedBecauseDoesntWantToRegister = true;
                Application.Current.Shutdown();
                Close();
            }
            else
            {
                if (DrameLin.DrameLin.NewlyRegistered)
                {
                    RegistrationSuccessfulPopup rsPopup = new RegistrationSuccessfulPopup();
                    C.N.Balloon(rsPopup, 60000, System.Windows.Controls.Primitives.PopupAnimation.Slide, true);
                }
            }

            C.N.PauseNotifications = false;
        }

        private void mainModel_ErrorOccured(object sender, string error)
        {
            IMessageBox.Show(error);
        }

        private void mainModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Stays at the enum's default unless the event is a
            // SelectedPagePropertyChangedEventArgs carrying a direction.
            FormSwitcher.MoveingTypes moveingType = default(FormSwitcher.MoveingTypes);

            if (e is SelectedPagePropertyChangedEventArgs)
                moveingType = ((SelectedPagePropertyChangedEventArgs)e).Direction;

            // Start, TagExtraction and TagExtractionOverview highlight menu item 0 and Settings
            // item 1; BlackList, DriveSelection and DataView leave the menu untouched. Every page
            // except Settings and BlackList is recorded in _lastSelected.
            if (e.PropertyName == "SelectedPage")
            {
                switch (((MainModel)DataContext).SelectedPage)
                {
                    case Page.Start:
                        menu.SetSelectedItem(0);
                        formSwitcher1.ShowForm(_startPage, moveingType);
                        _lastSelected = Page.Start;
                        break;
                    case Page.Settings:
                        menu.SetSelectedItem(1);
                        formSwitcher1.ShowForm(_settings, moveingType);
                        break;
                    case Page.BlackList:
                        // no menu item for black list
                        formSwitcher1.ShowForm(_blackList, moveingType);
                        break;
                    case Page.DriveSelection:
                        formSwitcher1.ShowForm(_driveSelection, moveingType);
	                    _lastSelected = Page.DriveSelection;
                        break;
                    case Page.DataView:
                        formSwitcher1.ShowForm(_dataView, moveingType);
                        _lastSelected = Page.DataView;
                        break;
                    case Page.TagExtraction:
                        menu.SetSelectedItem(0);
                        formSwitcher1.ShowForm(_tagExtractionView, moveingType);
                        _lastSelected = Page.TagExtraction;
                        break;
                    case Page.TagExtractionOverview:
                        menu.SetSelectedItem(0);
                        formSwitcher1.ShowForm(_tagExtractionOverview, moveingType);
                        _lastSelected = Page.TagExtractionOverview;
                        break;
                }
            }
        }

        /// <summary>
        /// The last content page, which the first menu item returns to; null sends it to Start.
        /// </summary>
        private Page? _lastSelected;
        /// <summary>
        /// After DataView then Settings, a click sets SelectedPage back to DataView. The field is
        /// cleared before the assignment, so a value stored by the page-change handler during that
        /// assignment is kept.
        /// </summary>
        private void Item_OnClick(object sender, EventArgs e)
        {
            MainModel mainModel = (MainModel) DataContext;
            if (_lastSelected != null)
            {
                Page page = _lastSelected.Value;
                _lastSelected = null;
                mainModel.SelectedPage = page;
            }
            else
                mainModel.SelectedPage = Page.Start;
        }
        /// <summary>
        /// Switches to Settings, which the page-change handler does not record in _lastSelected.
        /// </summary>
        private void Item1_OnClick(object sender, EventArgs e)
        {
            ((MainModel)DataContext).SelectedPage = Page.Settings;
        }

        /// <summary>
        /// Opens the manual through the shell. On a missing path or a failed launch,
        /// UnselectStoryboard is called on the clicked Item and a message is shown; failures are
        /// also logged.
        /// </summary>
        private void Item2_OnClick(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(C.Instance.ManualPath))
            {
                try
                {
                    // UseShellExecute lets the path open with its associated program rather than
                    // being run as an executable.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(C.Instance.ManualPath) { UseShellExecute = true });
                }
                catch (Exception exception)
                {
                    G.log(exception);
                    ((Item)sender).UnselectStoryboard();
                    IMessageBox.Show(C.L.ManualError);
                }
            }
            else
            {
                ((Item)sender).UnselectStoryboard();
                IMessageBox.Show(C.L.ManualNotAvailable);
            }
        }

        /// <summary>
        /// Progress is stored only when the file list exists and at least one file has a status
        /// other than NoChanges or NotFound.
        /// </summary>
        public void SaveData()
        {
            MainModel mainModel = (MainModel)DataContext;

            // Public, so it can run outside closing too. DataContext must be a MainModel with a
            // non-null DataViewModel; a null Files list skips storing.
            if (mainModel.DataViewModel.Files != null)
            {
                var fileList = new List<MusicFileViewModel>(mainModel.DataViewModel.Files);
                
                if (fileList.FindAll(p => p.Status != Status.NoChanges && p.Status != Status.NotFound).Count > 0)
                    mainModel.DataViewModel.StoreProgressCommand.Execute(null);
            }
        }
    }
}
