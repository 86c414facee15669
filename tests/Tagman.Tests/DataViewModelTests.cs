/*
 * Runs MainModel and DataViewModel end to end against real audio files in a per-test temp folder,
 * a StandInServer on a free loopback port, and settings held in G.Sk. NewMain builds a model whose
 * error events all feed _errors, so tests can assert the exact messages in the order they were
 * raised. Background reading, recognition and saving are awaited through Run, which turns a
 * finished event into a bounded wait. Dispose stops the server, restores the static service
 * address and removes every touched setting key, so no test leaks state into the next.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using AbSettings;
using Tagman.JalneLinWrapper;
using Tagman.Logic;
using Tagman.ViewModel;
using Xunit;

namespace Tagman.Tests
{
    /// <summary>
    /// Searching, the list, recognition, progress, blacklist and trial through MainModel and DataViewModel.
    /// </summary>
    public sealed class DataViewModelTests : IDisposable
    {
        /// <summary>
        /// Settings key that the trial test writes. It is listed in Keys so that Dispose removes
        /// it.
        /// </summary>
        private const string InstallDateKey = "SettingKeyVeryFirstTimeInstallDate";
        /// <summary>
        /// Every G.Sk entry a test may set. Dispose removes each one, so a recognition count or
        /// install date set here cannot change later tests.
        /// </summary>
        private static readonly string[] Keys = { DataViewModel.RecognitionCountKey, InstallDateKey, "TrialMajorVersion" };
        /// <summary>
        /// xUnit creates one instance per test, so each test gets its own folder and files from
        /// other tests never mix. The folder is deleted recursively in Dispose.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "Tagman.Tests", Guid.NewGuid().ToString("N"));
        /// <summary>
        /// ServiceAddress is static, so its value before any test changes it is kept here and
        /// restored in Dispose.
        /// </summary>
        private readonly string _address = JalneLin.JalneLinService.ServiceAddress;
        private readonly List<string> _errors = new List<string>();
        /// <summary>
        /// Null unless StartServer ran, hence the null-conditional Stop in Dispose.
        /// </summary>
        private StandInServer.Server _server;
        /// <summary>
        /// The progress test replaces this with a fresh NewMain to act as a restart of the program.
        /// </summary>
        private MainModel _main;

        public DataViewModelTests()
        {
            // Created before NewMain so that the blacklist and progress paths handed to
            // Initialization lie in an existing folder.
            Directory.CreateDirectory(_dir);
            _main = NewMain();
        }

        public void Dispose()
        {
            _server?.Stop();
            JalneLin.JalneLinService.ServiceAddress = _address;
            // Each key is removed even if the test never set it.
            foreach (var key in Keys) G.Sk.RemoveEntry(key);
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Always reads through the current _main, so after _main is replaced this points at the
        /// new DataViewModel.
        /// </summary>
        private DataViewModel Data => _main.DataViewModel;

        /// <summary>
        /// As the program starts it, but without a UI thread: the list changes in place and the edit menu (covers, WPF) is not refreshed.
        /// </summary>
        private MainModel NewMain()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            var main = new MainModel();
            main.Initialization(Path.Combine(_dir, "blacklist.txt"), Path.Combine(_dir, "progress.json"));
            // Both error sources append to one list, so _errors keeps the order in which messages
            // were raised, whichever model reported them.
            main.ErrorOccured += (s, t) => _errors.Add(t);
            main.DataViewModel.ErrorOccured += (s, t) => _errors.Add(t);
            return main;
        }

        /// <summary>
        /// Writes a file named by a path relative to _dir and returns its full path. The extension
        /// picks the writer, and anything that is not .flac or .wav becomes an mp3. The tags
        /// callback and fill are passed to AudioFiles; the recognition test uses fill 7 for a file
        /// the server must not match.
        /// </summary>
        private string Audio(string name, Action<TagLib.File> tags = null, byte fill = 0)
        {
            var path = Path.Combine(_dir, name);
            // For a nested name such as "music/sub/b.flac" this creates "music/sub" first, so the
            // writers never hit a missing folder.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var ext = Path.GetExtension(path).ToLowerInvariant();
            // Example: "sub/c.WAV" lowers to ".wav" and goes to AudioFiles.Wav.
            return ext == ".flac" ? AudioFiles.Flac(path, tags, fill) : ext == ".wav" ? AudioFiles.Wav(path, tags, fill) : AudioFiles.Mp3(path, tags, fill);
        }

        /// <summary>
        /// Asserting AddItem's result makes a rejected or duplicate path fail the test during setup
        /// rather than later.
        /// </summary>
        private MusicFileViewModel Add(string name, Action<TagLib.File> tags = null, byte fill = 0)
        {
            var file = new MusicFileViewModel(Audio(name, tags, fill));
            Assert.True(Data.AddItem(file));
            return file;
        }

        /// <summary>
        /// The handler is subscribed before start runs, because work that finishes quickly would
        /// otherwise raise its event with nobody listening. The call then returns false after 30
        /// seconds, which callers assert.
        /// </summary>
        private static bool Run(Action<EventHandler> subscribe, Action start)
        {
            var done = new ManualResetEventSlim();
            subscribe((s, e) => done.Set());
            start();
            return done.Wait(TimeSpan.FromSeconds(30));
        }

        /// <summary>
        /// Tags of the catalogue's reference file that recognition is expected to copy. Year 1999
        /// and track 4 reappear as Year/DateYear and TrackNo/Position.
        /// </summary>
        private static void Reference(TagLib.File f)
        {
            f.Tag.Performers = new[] { "The Band" };
            f.Tag.Title = "The Song";
            f.Tag.Album = "The Album";
            f.Tag.Year = 1999;
            f.Tag.Track = 4;
            f.Tag.MusicBrainzReleaseCountry = "DE";
        }

        /// <summary>
        /// Binding port 0 lets the OS choose a free port, which is read and released. Without a
        /// server, the address serves as one where nothing listens, which produces connection
        /// errors.
        /// </summary>
        private static string FreeAddress()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        /// <summary>
        /// The stand-in music service over a catalogue of one reference mp3; the client is pointed at it.
        /// </summary>
        private string StartServer(Action<TagLib.File> tags)
        {
            var url = FreeAddress();
            // The reference mp3 goes into the catalogue folder that is handed to the server.
            Audio("catalogue/reference.mp3", tags);
            _server = StandInServer.Server.Start(url, Path.Combine(_dir, "catalogue"));
            // The client is redirected through the static address, which Dispose restores.
            JalneLin.JalneLinService.ServiceAddress = url;
            return url;
        }

        [Fact]
        public void NewSearchOfAFolderListsSongsAndSkipsBlacklistedFolders()
        {
            var root = Path.Combine(_dir, "music");
            // skip/d.mp3 lies under a folder blacklisted below, and e.txt is no audio; neither may
            // appear in the list.
            foreach (var name in new[] { "a.mp3", "sub/b.flac", "sub/c.wav", "skip/d.mp3" }) Audio("music/" + name);
            File.WriteAllText(Path.Combine(root, "e.txt"), "");
            _main.BlackListViewModel.AddToBlackList(Path.Combine(root, "skip"));
            // Passing true starts a new search, so this earlier song must be gone from the result.
            Add("old.mp3");
            var progress = new ConcurrentQueue<ImportProgress>();
            // ConcurrentQueue is used because progress handlers may run on other threads than the
            // test.
            Data.ReadFilesProgressChanged += (s, e) => progress.Enqueue((ImportProgress)e.UserState);

            Assert.True(Run(h => Data.ReadFilesFinished += h, () => Data.StartRead(new List<string> { root }, true)));

            Assert.Equal(new[] { "a.mp3", "b.flac", "c.wav" }, Data.Files.Select(f => f.FileName).OrderBy(n => n));
            // The list is compared by sorted name because reading order is not part of the
            // contract. The progress check polls for up to 5 seconds for a report whose Path is
            // the root folder and whose IsDrive is false.
            Assert.True(SpinWait.SpinUntil(() => progress.Any(p => p.Path == root && !p.IsDrive), 5000));
        }

        [Fact]
        public void MftReaderListsTheMp3FilesBelowAPathAndReportsItsError()
        {
            // A space in the path stays within its argument.
            var root = Path.Combine(_dir, "my music");
            var expected = new[] { Audio("my music/a.mp3"), Audio("my music/sub/b.MP3") };
            Audio("my music/c.flac");

            // The first argument is the volume root that contains the searched folder.
            var files = MftIndexerHelper.GetFilesFromMft(Path.GetPathRoot(root), root);

            // The first entry must be "2" and the rest the mp3 paths. b.MP3 is included and c.flac
            // left out, so the extension match ignores case.
            Assert.Equal("2", files[0]);
            Assert.Equal(expected, files.Skip(1).OrderBy(f => f, StringComparer.Ordinal));
            var missing = Path.Combine(_dir, "missing");
            // A folder that does not exist throws, and the message has to contain its path.
            Assert.Contains(missing, Assert.ThrowsAny<Exception>(() => MftIndexerHelper.GetFilesFromMft(Path.GetPathRoot(root), missing)).Message);
        }

        [Fact]
        public void AddingAFolderKeepsTheListAndSkipsListedSongs()
        {
            Add("old.mp3");
            Add("music/a.mp3");
            Audio("music/b.mp3");

            // Passing false keeps the list; music/a.mp3 is already listed and must not appear
            // twice.
            Assert.True(Run(h => Data.ReadFilesFinished += h, () => Data.StartRead(new List<string> { Path.Combine(_dir, "music") }, false)));

            Assert.Equal(new[] { "a.mp3", "b.mp3", "old.mp3" }, Data.Files.Select(f => f.FileName).OrderBy(n => n));
        }

        [Fact]
        public void StandardMusicFolderIsSearchedOrReportedMissing()
        {
            // Points the standard music folder at _dir/Music, which does not exist yet. The first
            // Execute therefore reports NoMusicFolder and stays on the start page.
            Environment.SetEnvironmentVariable("XDG_MUSIC_DIR", Path.Combine(_dir, "Music"));
            try
            {
                _main.SearchStandardMusicLibrary.Execute(null);
                Assert.Equal(new[] { C.L.NoMusicFolder }, _errors);
                Assert.Equal(Page.Start, _main.SelectedPage);

                Audio("Music/a.mp3");
                Assert.True(Run(h => Data.ReadFilesFinished += h, () => _main.SearchStandardMusicLibrary.Execute(null)));
                Assert.Equal(Page.DataView, _main.SelectedPage);
                Assert.Equal("a.mp3", Assert.Single(Data.Files).FileName);
            }
            finally
            {
                // Environment variables are process-wide, so the variable is cleared even when an
                // assertion fails.
                Environment.SetEnvironmentVariable("XDG_MUSIC_DIR", null);
            }
        }

        [Fact]
        public void DriveSelectionReportsNoneSelectedAllBlacklistedAndNotAccessible()
        {
            var drives = _main.DriveSelectionViewModel.Drives;
            // Three Execute calls give three errors in order: nothing selected, the only selected
            // drive blacklisted, then a selected drive that cannot be accessed.
            _main.DrivesSelectedCommand.Execute(null);
            drives.First().Selected = true;
            _main.BlackListViewModel.AddToBlackList(drives.First().Drive.Name);
            _main.DrivesSelectedCommand.Execute(null);
            // A drive on a folder that does not exist, selected but not accessible; its name must
            // appear in SpecificDriveError.
            var gone = new DriveViewModel(new DriveInfo(Path.Combine(_dir, "gone"))) { Selected = true };
            drives.Add(gone);
            _main.DrivesSelectedCommand.Execute(null);

            Assert.Equal(new[] { C.L.SelectionSelectOne, C.L.SelectionAllBlackListed, string.Format(C.L.SpecificDriveError, gone.Drive.Name) }, _errors);
            Assert.Equal(Page.Start, _main.SelectedPage);
        }

        [Fact]
        public void AListedSongIsNotAddedAgain()
        {
            var path = Audio("a.mp3");
            Assert.True(Data.AddItem(new MusicFileViewModel(path)));
            // A second wrapper for the same path is refused and AddItem returns false.
            Assert.False(Data.AddItem(new MusicFileViewModel(path)));
            Assert.Single(Data.Files);
        }

        [Fact]
        public void FilterMatchesTheShownFieldsAndTheFileName()
        {
            var file = new MusicFileViewModel(Audio("Live Take.mp3", t => { t.Tag.Performers = new[] { "Queen" }; t.Tag.Album = "Opera"; t.Tag.Year = 1975; }));
            // Matching ignores case and covers artist, album, year and file name.
            Assert.All(new[] { "queen", "OPERA", "1975", "live take" }, text => Assert.True(file.Contains(text)));
            Assert.False(file.Contains("Bohemian"));
        }

        [Fact]
        public void SelectAllFollowsTheSongsAndRecognizeSelectedTakesOnlyThose()
        {
            // Nothing listens at this address, so any song that is sent ends in ConnectionError.
            JalneLin.JalneLinService.ServiceAddress = FreeAddress();
            var first = Add("a.mp3");
            var second = Add("b.mp3");
            // Checking SelectAll selects every song, and unchecking one song clears SelectAll.
            Data.SelectAllChecked = true;
            Assert.True(first.Selected && second.Selected);
            first.Selected = false;
            Assert.False(Data.SelectAllChecked);

            Assert.True(Run(h => Data.RecognitionFinished += h, () => Data.RecognizeSelectedCommand.Execute(null)));
            // Only the selected second song was sent; the unselected first keeps NoChanges.
            Assert.Equal((Status.NoChanges, Status.ConnectionError), (first.Status, second.Status));
            first.Selected = true;
            Assert.True(Data.SelectAllChecked);
        }

        [Fact]
        public void RecognitionTakesTheReferenceTagsOrFindsNothing()
        {
            // A flac copy of the reference joins the catalogue beside the mp3 written by
            // StartServer.
            Audio("catalogue/reference.flac", Reference);
            StartServer(Reference);
            var copy = Add("copy.mp3", t => t.Tag.Title = "Other");
            var flac = Add("copy.flac", t => t.Tag.Title = "Other");
            // Fill 7 gives audio the catalogue lacks, so the result is NotFound.
            var unknown = Add("unknown.mp3", fill: 7);
            var gone = Add("gone.mp3");
            // Deleted after being listed, so recognition reports FileNotExist instead of trying
            // the service.
            File.Delete(gone.Path);

            Assert.True(Run(h => Data.RecognitionFinished += h, () => Data.RecognizeAllCommand.Execute(null)));

            Assert.Equal((Status.Recognized, Status.Recognized, Status.NotFound, Status.FileNotExist), (copy.Status, flac.Status, unknown.Status, gone.Status));
            Assert.Equal("The Song", flac.Title);
            Assert.Equal(("The Band", "The Song", "The Album", (short?)1999, (short?)4), (copy.Artist, copy.Title, copy.Album, copy.Year, copy.TrackNo));
            var release = Assert.Single(copy.Releases);
            Assert.Equal(("The Album", "DE", (short?)1999, (short?)4), (release.Name, release.CountryShortName, release.DateYear, release.Position));
            // Of four files only the two recognized ones reduce the remaining quota:
            // RecognitionLimit − 2.
            Assert.Equal(DataViewModel.RecognitionLimit - 2, Data.LimitNumber);
        }

        [Fact]
        public void RecognitionWithoutServerIsAConnectionError()
        {
            JalneLin.JalneLinService.ServiceAddress = FreeAddress();
            var file = Add("a.mp3");

            Assert.True(Run(h => Data.RecognitionFinished += h, () => Data.RecognizeAllCommand.Execute(null)));

            Assert.Equal(Status.ConnectionError, file.Status);
            // A connection error uses no quota, so LimitNumber stays at the full limit.
            Assert.Equal(DataViewModel.RecognitionLimit, Data.LimitNumber);
        }

        [Fact]
        public void RecognitionStopsAtTheTrialLimit()
        {
            StartServer(Reference);
            var first = Add("a.mp3");
            var second = Add("b.mp3");
            // One recognition is left, so the first song is recognized, LimitReached fires and the
            // second keeps NoChanges.
            G.Sk.SetEntry(DataViewModel.RecognitionCountKey, DataViewModel.RecognitionLimit - 1);

            Assert.True(Run(h => Data.LimitReached += h, () => Data.RecognizeAllCommand.Execute(null)));
            Assert.Equal((Status.Recognized, Status.NoChanges), (first.Status, second.Status));

            // A count beyond the limit yields 0 left, not a negative number.
            G.Sk.SetEntry(DataViewModel.RecognitionCountKey, DataViewModel.RecognitionLimit + 100);
            Assert.Equal(0, Data.LimitNumber);
            var reached = false;
            Data.LimitReached += (s, e) => reached = true;
            // With no quota the command raises LimitReached during Execute and starts no worker,
            // which the asserts check without waiting.
            Data.RecognizeAllCommand.Execute(null);
            Assert.True(reached);
            Assert.False(Data.IsRecognitionWorkerBusy);
            Assert.Equal(Status.NoChanges, second.Status);
        }

        [Fact]
        public async Task CoverSearchGoesThroughTheCoverLoaderToTheServersCover()
        {
            // The bytes are stored as the reference's front cover. The test expects the server to
            // report them as 2 by 3 and to return them unchanged.
            var png = new byte[] { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 2, 0, 0, 0, 3, 8, 2, 0, 0, 0 };
            var url = StartServer(t =>
            {
                Reference(t);
                t.Tag.Pictures = new TagLib.IPicture[] { new TagLib.Picture(new TagLib.ByteVector(png)) { Type = TagLib.PictureType.FrontCover, MimeType = "image/png" } };
            });

            // The artist is given in lower case, so the cover search has to ignore case.
            var item = Assert.Single(MusicFileViewModel.Service.SearchForCover(new Release { ArtistName = "the band", Name = "The Album" }));

            Assert.StartsWith(url + "cover?id=", item.Url);
            Assert.Equal((2, 3), (item.Width, item.Height));
            using (var http = new HttpClient()) Assert.Equal(png, await http.GetByteArrayAsync(item.Url));
            // A different album name under the same artist finds no cover.
            Assert.Empty(MusicFileViewModel.Service.SearchForCover(new Release { ArtistName = "The Band", Name = "Other" }));
        }

        [Fact]
        public void StoredProgressContinuesAndClearListDeletesIt()
        {
            var edited = Add("a.mp3");
            // ChangeVerificationCommand marks b.mp3 as Verified.
            Add("b.mp3").ChangeVerificationCommand.Execute(null);
            var gone = Add("c.mp3");
            edited.Artist = "Edited";
            Data.StoreProgressCommand.Execute(null);
            // Deleted after storing, so continuing has to report FileNotExist for it.
            File.Delete(gone.Path);

            // A new MainModel over the same progress file acts as a restart.
            _main = NewMain();
            Assert.True(_main.ContinueCommand.CanExecute(null));
            Assert.True(Run(h => Data.DeserializationFinished += h, () => _main.ContinueCommand.Execute(null)));

            // Order, statuses and the manual edit, including HasChanges, survive the round trip.
            Assert.Equal(new[] { Status.EditedManually, Status.Verified, Status.FileNotExist }, Data.Files.Select(f => f.Status));
            Assert.Equal("Edited", Data.Files[0].Artist);
            Assert.True(Data.Files[0].HasChanges);
            // Clearing the list also deletes the stored progress, so Continue is no longer
            // offered.
            Data.ClearReaderCommand.Execute(null);
            Assert.Empty(Data.Files);
            Assert.False(File.Exists(Path.Combine(_dir, "progress.json")));
            Assert.False(Data.CanContinue);
        }

        [Fact]
        public void ClearedTagsAreSaved()
        {
            Action<TagLib.File> tags = t => { t.Tag.Performers = new[] { "A" }; t.Tag.Title = "T"; t.Tag.Album = "B"; t.Tag.Genres = new[] { "Rock" }; t.Tag.Year = 2001; t.Tag.Track = 2; };
            var files = new[] { Add("a.mp3", tags), Add("b.flac", tags) };

            // Cleaning empties the tags in memory only and marks each song EditedManually; the
            // files change only on save.
            Data.CleanItemsCommand.Execute(null);
            Assert.All(files, f => Assert.Equal((Status.EditedManually, null), (f.Status, f.Artist)));
            // After saving, the status is back to NoChanges and the reread tags are empty, for
            // both mp3 and flac.
            Assert.True(Run(h => Data.SaveProgressFinished += h, () => Data.SaveAllCommand.Execute(null)));

            foreach (var file in files)
            {
                Assert.Equal(Status.NoChanges, file.Status);
                using (var saved = TagLib.File.Create(file.Path)) Assert.True(saved.Tag.IsEmpty);
            }
        }

        [Fact]
        public void RunningWorkRefusesMoreAndStopCancelsIt()
        {
            Audio("music/a.mp3");
            Audio("music/b.mp3");
            var added = new ManualResetEventSlim();
            var gate = new ManualResetEventSlim();
            // Blocks the reader inside the first Add until gate is set, so that reading is still
            // running while the further commands are issued.
            Data.Files.CollectionChanged += (s, e) =>
            {
                // Other actions pass straight through and never block.
                if (e.Action != NotifyCollectionChangedAction.Add) return;
                added.Set();
                gate.Wait();
            };
            var canceled = new ManualResetEventSlim();
            Data.ReadFilesCanceled += (s, e) => canceled.Set();

            Data.StartRead(new List<string> { Path.Combine(_dir, "music") }, true);
            Assert.True(added.Wait(TimeSpan.FromSeconds(30)));
            // Both calls are refused while reading runs, in order FileReaderStillRunning then
            // ProcessStillRunning.
            Data.StartRead(new List<string> { _dir }, false);
            Data.RecognizeAllCommand.Execute(null);
            // Stop is issued while the reader is blocked, so only the first song ever reaches the
            // list.
            Data.StopCommand.Execute(null);
            gate.Set();

            Assert.True(canceled.Wait(TimeSpan.FromSeconds(30)));
            Assert.Equal(new[] { C.L.FileReaderStillRunning, C.L.ProcessStillRunning }, _errors);
            Assert.Single(Data.Files);
            // Once canceled, no work remains and Stop is disabled.
            Assert.False(Data.StopCommand.CanExecute(null));
        }

        [Fact]
        public void BlacklistIsKeptInItsFileAndCoversSubfolders()
        {
            var path = Path.Combine(_dir, "blacklist.txt");
            var list = _main.BlackListViewModel;
            var music = Path.Combine(_dir, "Music");
            list.AddToBlackList(music);
            list.AddToBlackList("/other");
            // An upper-cased path with a trailing slash counts as the same folder and throws
            // BlackListItemExists.
            Assert.Equal(C.L.BlackListItemExists, Assert.Throws<ApplicationException>(() => list.AddToBlackList(music.ToUpperInvariant() + "/")).Message);
            list.RemoveFromBlackList("/other");

            // Rereading the file shows the stored state: "/other" was removed, so only the music
            // folder remains.
            var reread = new BlackListViewModel(path);
            Assert.Equal(new[] { music }, reread.Folders);
            Assert.False(reread.CheckIfNotExistsInBlacklist(music));
            // Files in subfolders of a blacklisted folder are covered, ignoring case, so the check
            // returns false for them.
            Assert.False(reread.CheckIfNotExistsInBlacklist(Path.Combine(music.ToUpperInvariant(), "Sub", "a.mp3")));
            // A sibling that only shares the prefix, such as "Musical", is not covered.
            Assert.True(reread.CheckIfNotExistsInBlacklist(music + "al"));
            list.ClearBlackList();
            // Clearing empties the file as well, as a fresh reader shows.
            Assert.Empty(new BlackListViewModel(path).Folders);
        }

        [Fact]
        public void TrialIsOverThirtyDaysAfterInstallUnlessAHigherMajorVersionStartsAgain()
        {
            const C.NewMajorVersionDefinedBy by = C.NewMajorVersionDefinedBy.HigherMajorVersionNumber;
            // Installed 31 days ago, the trial is over and DaysToGo is negative.
            G.Sk.SetEntry(InstallDateKey, DateTime.Now.AddDays(-31));
            Assert.True(C.Is30DayTrialOverCheck(by));
            Assert.True(C.DaysToGo.TotalDays < 0);

            G.Sk.SetEntry(InstallDateKey, DateTime.Now);
            Assert.False(C.Is30DayTrialOverCheck(by));
            // Installed now, 30 days remain after rounding.
            Assert.Equal(30, Math.Round(C.DaysToGo.TotalDays));

            G.Sk.SetEntry(InstallDateKey, DateTime.Now.AddDays(-31));
            // A stored trial version one below the current major version restarts the trial, so it
            // is not over despite the 31 days.
            G.Sk.SetEntry("TrialMajorVersion", new Version(C.S.AppVersion).Major - 1);
            Assert.False(C.Is30DayTrialOverCheck(by));
        }
    }
}
