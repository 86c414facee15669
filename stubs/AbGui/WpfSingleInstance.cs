// Small replacement of the maker's GUI library: one running instance per name.
using System;
using System.Threading;
using System.Windows;

namespace AbGui
{
    /// <summary>
    /// The first instance holds the named mutex and waits for a signal; a later one sends it, so the first
    /// comes to the front, and ends before any window of its own opens.
    /// </summary>
    public static class WpfSingleInstance
    {
        private static Mutex s_mutex;
        private static EventWaitHandle s_signal;

        public static void Make(string name, Application app)
        {
            s_mutex = new Mutex(true, name, out bool first);
            s_signal = new EventWaitHandle(false, EventResetMode.AutoReset, name + ".Show");
            if (!first)
            {
                s_signal.Set();
                Environment.Exit(0);
            }
            new Thread(() =>
            {
                while (s_signal.WaitOne())
                    app.Dispatcher.BeginInvoke(new Action(() => BringToFront(app.MainWindow)));
            }) { IsBackground = true }.Start();
        }

        private static void BringToFront(Window window)
        {
            if (window == null)
                return;
            if (window.WindowState == WindowState.Minimized)
                window.WindowState = WindowState.Normal;
            window.Show();
            window.Activate();
        }
    }
}
