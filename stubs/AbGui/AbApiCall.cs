// Small replacement of the maker's update service client: asks the update query for a newer version.
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls.Primitives;
using AbGui;
using AbGui.Commands;
using AbGui.Controls.NotifyIcon;
using AbGui.NotifyIcon;
using AbSettings;

namespace AbApi
{
    /// <summary>
    /// GET ApiEndpoint?app=AppName&amp;version=AppVersion answers {"Version":"x.y.z","DownloadLink":"..."}.
    /// A higher version is offered in a balloon unless it was ignored (ForceUpdate shows it anyway).
    /// ApiCallFinished is raised in every case, on a pool thread.
    /// </summary>
    public class AbApiCall
    {
        public bool updateWasFound;

        public event EventHandler ApiCallFinished;

        public bool ForceUpdate { get; set; }

        /// <summary>
        /// Runs the check in the background; wait blocks until it is done.
        /// </summary>
        public void Call(bool wait)
        {
            var task = Task.Run(Check);
            if (wait)
                task.Wait();
        }

        private void Check()
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) })
                {
                    string url = G.S.ApiEndpoint + "?app=" + Uri.EscapeDataString(G.S.AppName) + "&version=" + Uri.EscapeDataString(G.S.AppVersion);
                    var answer = JsonSerializer.Deserialize<UpdateAnswer>(client.GetStringAsync(url).Result, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
                    if (answer?.Version != null && new Version(answer.Version) > new Version(G.S.AppVersion))
                    {
                        updateWasFound = true;
                        string ignoreKey = "IgnoreNotification.Version" + answer.Version;
                        if (ForceUpdate || !G.Sk.GetValue(ignoreKey, false))
                            Application.Current?.Dispatcher.BeginInvoke(new Action(() => ShowOffer(answer, ignoreKey)));
                    }
                }
            }
            catch (Exception e)
            {
                G.log(e);
            }
            ApiCallFinished?.Invoke(this, EventArgs.Empty);
        }

        private void ShowOffer(UpdateAnswer answer, string ignoreKey)
        {
            var notifyIcon = Application.Current.TryFindResource("NotifyIcon") as NotificationScheduler;
            if (notifyIcon == null)
                return;
            var model = new BalloonModel
            {
                Text = string.Format(LanguageStrings.Instance.UpdateAvailable, answer.Version),
                ButtonText = LanguageStrings.Instance.Download,
                ButtonCommand = new DelegateCommand(g => Process.Start(new ProcessStartInfo(answer.DownloadLink) { UseShellExecute = true })),
                UniqueIgnoreKey = ignoreKey
            };
            model.IgnoreButtonCommand = new DelegateCommand(g => model.IgnoreThisBalloonInTheFuture());
            notifyIcon.Balloon(new DefaultNotificationPopup { DataContext = model }, 30000, PopupAnimation.Slide, ForceUpdate);
        }

        private class UpdateAnswer
        {
            public string Version { get; set; }
            public string DownloadLink { get; set; }
        }
    }
}
