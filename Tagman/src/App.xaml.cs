/*
 * Sets up the WPF application's process-wide state and lifetime. The static constructor copies
 * string setting defaults into the shared settings holders before any instance code runs. At
 * startup the instance parses the arguments, hooks three unhandled-exception sources, and calls
 * InitApp, which checks the required settings and registers the single-instance guard.
 * CheckForUpdates performs an update check on the thread pool and shows a tray balloon when no
 * update is found. On exit the mutex is released, the tray icon is disposed, and the process is
 * killed; on session end the main window's data is saved.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using AbApi;
using AbCommons.Enums;
using AbGui;
using AbGui.Controls.NotifyIcon;
using AbGui.NotifyIcon;
using AbSettings;
using Application = System.Windows.Application;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;

namespace Tagman
{
    public partial class App : Application
    {
        /// <summary>
        /// Set first in the static constructor, so every elapsed-time log below measures from
        /// static initialization.
        /// </summary>
        public static DateTime startupTime;
        private static Mutex s_mutex;
        /// <summary>
        /// Filled by Application_Startup, so it is null before that runs.
        /// </summary>
        public static Dictionary<string, string> CommandLineParameters;
        public static App Instance { get; private set; }

        static App()
        {
            // Captured before the settings copy so that its cost is included in the "Static
            // initialization took" figure.
            startupTime = DateTime.Now;
            try
            {
                //load settings to accessible class
                foreach (SettingsProperty prop in Tagman.Properties.Settings.Default.Properties)
                {
                    // Non-string settings are skipped because both targets below take string
                    // values.
                    if (prop.PropertyType != typeof(string)) continue;

                    //retrieve Settings defaults from file and apply it
                    if (typeof(AbSettings.Properties.Settings).GetProperty(prop.Name) != null)
                    {
                        // Copies the declared default, not any configured override, into the
                        // AbSettings property with the same name.
                        typeof(AbSettings.Properties.Settings).GetProperty(prop.Name)
                            .SetValue(AbSettings.Properties.Settings.Default, prop.DefaultValue, null);
                    }
                    else
                    {
                        //retrieve other defaults from file and apply it
                        G.S_OtherSettings.Add(prop.Name, prop.DefaultValue as string);

                    }
                }

                // The license type is cast from a fixed number rather than read from settings.
                G.LicenseType = (LicenseTypeEnum)200;
            }
            catch (NullReferenceException e)
            {
                // Only NullReferenceException is caught here, so any other exception from the copy
                // leaves the static constructor as a TypeInitializationException.
                G.log(
                    "Something is WRONG. Do you have the project AbCore.AbSettings referenced in your project?");
                G.log(e.Message);
                G.log(e.StackTrace);
            }
        }

        /// <summary>
        /// Depends on G.S.AppName, which InitApp checks for emptiness before this name is used.
        /// </summary>
        private static string MUTEXNAME => "Obrotia." + G.S.AppName;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // The list passes the keys the helper is told to expect as key/value pairs.
            CommandLineParameters = AbCommons.Collections.DictionaryHelper.CommandLineArgsToDictionary(e.Args, new List<string>() { "expectedKeyValueKeyName1", "anotherExpectedKey" });
            Instance = this;
            // Looking these resources up creates them now; a missing key or a different type
            // throws here instead of later.
            var l = (Language)FindResource("static_language");
            var notif = (NotificationScheduler)FindResource("NotifyIcon");
            G.log("Logging Initialization");
            // Three hooks cover non-UI threads, the WPF dispatcher, and Windows Forms message
            // loops respectively.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Dispatcher.UnhandledException += Dispatcher_UnhandledException;
            System.Windows.Forms.Application.ThreadException += Application_ThreadException;


            G.log("Static initialization took: " + (long)(DateTime.Now - startupTime).TotalMilliseconds + "ms");



            InitApp();
        }

        public void InitApp()
        {
            // The API call runs on the thread pool and is not awaited, so startup continues at
            // once and its exceptions are only logged.
            ThreadPool.QueueUserWorkItem(
                b =>
                {
                    try
                    {
                        new AbApiCall().Call(false);
                    }
                    catch (Exception c)
                    {
                        G.log(c);
                    }
                });

            // Because the call above is only queued, this time covers queuing and not the call
            // itself.
            G.log("AbAPICall initialization finished after: " + (long)(DateTime.Now - startupTime).TotalMilliseconds + "ms");


            G.log(G.Language.GetEntry("AbCore.AbUpdater.MessageConnect"));

            // AppName and AppVersion are required: an empty value stops startup with an
            // ApplicationException, before the mutex name is built from AppName.
            if (string.IsNullOrEmpty(G.S.AppName))
            {
                throw new ApplicationException("Settings.AppName may not be empty");
            }

            if (string.IsNullOrEmpty(G.S.AppVersion))
            {
                throw new ApplicationException("Settings.AppVersion may not be empty");
            }

            // An empty ApplicationTitle or UpdateAppName falls back to AppName;
            // SetForegroundWindow searches for windows by this title.
            if (string.IsNullOrEmpty(G.S.ApplicationTitle))
            {
                G.S.ApplicationTitle = G.S.AppName;
            }

            if (string.IsNullOrEmpty(G.S.UpdateAppName))
            {
                G.S.UpdateAppName = G.S.AppName;
            }


            G.log("Logging initialize");

            // A missing key reads as true, so the first run records the install date and then
            // clears the flag, which makes the block run only once.
            if (G.Sk.GetValue<bool>("SettingKeyIsVeryFirstTimeInstall", true))
            {

                G.Sk.SetEntry("SettingKeyVeryFirstTimeInstallDate", DateTime.Now);
                G.Sk.SetEntry("SettingKeyIsVeryFirstTimeInstall", false);
            }

            WpfSingleInstance.Make(MUTEXNAME, this);
        }

        public static void CheckForUpdatesRemovingIgnoreEntries()
        {
            // Runs with duringStartup false, so the "IgnoreNotification.Version" entries are
            // removed when the check finds no update.
            CheckForUpdates();
        }

        /// <summary>
        /// does api call to check for updates
        /// </summary>

        public static void CheckForUpdates(bool duringStartup = false)
        {
            // The whole check runs on a pool thread; any exception thrown while starting the call
            // is logged and then dropped.
            ThreadPool.QueueUserWorkItem(
                            b =>
                            {
                                try
                                {
                                    var call = new AbApiCall();
                                    // The handler is attached before Call so that the finish event
                                    // is not missed.
                                    call.ApiCallFinished += (e, c) =>
                                    {

                                        // When an update was found, this handler shows nothing.
                                        if (call.updateWasFound)
                                        {
                                            return;
                                        }


                                        // A manual check clears previously ignored versions, while
                                        // a startup check keeps them.
                                        if (!duringStartup)
                                        {
                                            foreach (var entry in G.Sk.GetEntriesThatStartWith("IgnoreNotification.Version"))
                                            {
                                                G.Sk.RemoveEntry(entry);
                                            }
                                        }
                                        // The balloon is a WPF element, so it is built on the UI
                                        // dispatcher rather than on the pool thread.
                                        Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
                                        {
                                            var balloonContent = new DefaultNotificationPopup();
                                            var p = new BalloonModel();
                                            p.Text = C.L.NoUpdateFound;
                                            p.ButtonText = C.L.MsgBox_OK;
                                            // This fixed key lets the Ignore button suppress this
                                            // balloon in later checks.
                                            p.UniqueIgnoreKey = "Default.NoUpdatesFoundIgnoreKey";
                                            p.IgnoreButtonCommand = new AbGui.Commands.DelegateCommand(g =>
                                            {
                                                p.IgnoreThisBalloonInTheFuture();
                                            });
                                            balloonContent.DataContext = p;
                                            // The balloon is shown for 20000 ms, that is 20
                                            // seconds, with a slide animation.
                                            C.N.Balloon(balloonContent, 20000, System.Windows.Controls.Primitives.PopupAnimation.Slide, false);
                                        }));
                                    };
                                    // Both flags are set before Call so that this request sees
                                    // them.
                                    C.Instance.AutomaticUpdatesEnabled = true;
                                    call.ForceUpdate = true;
                                    call.Call(false);
                                }
                                catch (Exception c)
                                {
                                    G.log(c);
                                }

                            });

        }

        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Searches a window with the application title and brings it to the foreground if found
        /// </summary>
        public static bool SetForegroundWindow()
        {
            // Searches by window title only; a null class name matches a window of any class.
            IntPtr foundWindow = FindWindow(null, G.S.ApplicationTitle);
            if (foundWindow == IntPtr.Zero)
            {
                foundWindow = FindWindow(null, G.S.ApplicationTitle);
            }
            return SetForegroundWindow(foundWindow);
        }

        [DllImport("user32", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        public static extern bool SetForegroundWindow(IntPtr hwnd);

        /// <summary>
        /// Brings a WPF <see cref="Window"/> to the foreground.
        /// </summary>
        /// <param name="window">window to bring to the foreground</param>
        /// <returns>true if the window was brought to the foreground, false else</returns>
        public static bool SetForegroundWindow(Window window)
        {
            // WindowInteropHelper.Handle is IntPtr.Zero until the window's native handle exists.
            return SetForegroundWindow(new WindowInteropHelper(window).Handle);
        }


        private void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            G.log(e.Exception);
            // Marking the exception handled keeps the dispatcher running instead of ending the
            // application.
            e.Handled = true;
            // This blocks the UI thread for two seconds before the bug report is sent.
            Thread.Sleep(2000);

            C.ReportBug(e.Exception);
        }

        private void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            G.log(e.Exception);
            C.ReportBug(e.Exception);
        }

        /// <summary>
        /// These attributes let the handler receive corrupted-state exceptions, such as access
        /// violations, on .NET Framework.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            G.log((Exception)e.ExceptionObject);
            C.ReportBug((Exception)e.ExceptionObject);
        }

        internal static void ReleaseMyMutex()
        {
            try
            {
                // Does nothing when s_mutex is null; any exception from the release is swallowed
                // so that shutdown can continue.
                s_mutex?.ReleaseMutex();
            }

            // ReSharper disable once EmptyGeneralCatchClause
            catch (Exception)
            {
            }
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            ForceQuitNow();
        }

        /// <summary>
        /// The mutex is released first so that a new instance can start while this one is shutting
        /// down.
        /// </summary>
        private void ForceQuitNow()
        {
            ReleaseMyMutex();
            G.log("Exit");
            try
            {
                if (C.N != null)
                {
                    // The tray icon is hidden and disposed explicitly; after the kill below, no
                    // normal cleanup runs.
                    C.N.Visibility = Visibility.Collapsed;
                    C.N.Dispose();
                }

                // After a 500 ms delay the process is killed outright, regardless of any threads
                // that are still running.
                ThreadPool.QueueUserWorkItem(
                    b =>
                    {
                        Thread.Sleep(500);
                        Process.GetCurrentProcess().Kill();
                    });


            }
            catch
            {

            }
        }

        /// <summary>
        /// Registers the text that Windows shows while this window delays a log-off or shutdown;
        /// the reason is marshalled as a wide string.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern bool ShutdownBlockReasonCreate(
           IntPtr hWnd,
           [MarshalAs(UnmanagedType.LPWStr)] string reason);
        /// <summary>
        /// Only acts when the main window is a MainWindow; otherwise the session ends without
        /// saving.
        /// </summary>
        private void App_OnSessionEnding(object sender, SessionEndingCancelEventArgs e)
        {

            var mw = Current.MainWindow as MainWindow;
            if (mw != null)
            {
                try
                {
                    var window = Window.GetWindow(mw);
                    if (window != null &&
                         !ShutdownBlockReasonCreate(
                             new WindowInteropHelper(window)
                                 .Handle,
                             C.L.SavingAppState))
                    {
                        // handle error
                        var error = Marshal.GetLastWin32Error();
                        G.log("ShutdownBlockReasonCreate error: " + error);
                    }
                }
                catch (Exception exception)
                {
                    G.log(exception);
                }
                // The flag is set before SaveData so that the window knows the save happens during
                // session end; the save runs even if registering the reason failed.
                mw.SessionEnding = true;
                mw.SaveData();
            }
        }
    }
}
