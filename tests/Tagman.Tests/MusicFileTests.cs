/*
 * These tests drive the app through its view models, from MainModel down to DataViewModel,
 * SettingsViewModel and TagExtractionViewModel. Add writes real files into a per-test temp folder
 * and registers each one as a MusicFileViewModel. Tests then edit its properties and run save or
 * extraction commands. That work finishes asynchronously and reports through events, so Await or
 * Extract must return before any assertion. Results are checked both on the view model's Status
 * and on disk through TagLib. Settings changed during a test are removed by key in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using AbSettings;
using Tagman.ViewModel;
using Xunit;

namespace Tagman.Tests
{
    /// <summary>
    /// Editing, saving, renaming and tag extraction through MainModel and DataViewModel.
    /// EditMenuViewModel (edit several songs) reads covers in CheckFields and SaveCommand, so it can't run here.
    /// </summary>
    public sealed class MusicFileTests : IDisposable
    {
        /// <summary>
        /// Dispose removes each of these keys through G.Sk.RemoveEntry after every test. A setting
        /// changed by a new test must be listed here, or its value reaches later tests.
        /// </summary>
        private static readonly string[] Keys = { "ClearOtherTags", "WriteTagV1", "RenameEnabled", "RenameSchema", "SelectedFileNameSchema",
            "SelectedFolderNameSchema", "IsFileNameTagExtractionEnabled", "IsFolderNameTagExtractionEnabled", "IsFolderNamePriorityEnabled" };
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder. Dispose
        /// deletes the folder recursively, including any renamed files.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "Tagman.Tests", Guid.NewGuid().ToString("N"));
        private readonly MainModel _main = new MainModel();

        public MusicFileTests()
        {
            Directory.CreateDirectory(_dir);
            // No UI thread: the list changes in place and the edit menu (covers, WPF) is not refreshed.
            SynchronizationContext.SetSynchronizationContext(null);
            // The blacklist and progress files live inside _dir, so they disappear with it.
            _main.Initialization(Path.Combine(_dir, "blacklist.txt"), Path.Combine(_dir, "progress.json"));
        }

        public void Dispose()
        {
            foreach (var key in Keys) G.Sk.RemoveEntry(key);
            Directory.Delete(_dir, true);
        }

        private DataViewModel Data => _main.DataViewModel;

        private SettingsViewModel Settings => _main.SettingsViewModel;

        /// <summary>
        /// Subfolders are created so names may carry folders, which the extraction tests need.
        /// AddItem must accept the file; it returns false for a path already in the list.
        /// </summary>
        private MusicFileViewModel Add(string name, Action<TagLib.File> tags = null)
        {
            var path = Path.Combine(_dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var ext = Path.GetExtension(path);
            if (ext == ".mp3") AudioFiles.Mp3(path, tags);
            else if (ext == ".flac") AudioFiles.Flac(path, tags);
            else AudioFiles.Wav(path, tags);
            var file = new MusicFileViewModel(path);
            Assert.True(Data.AddItem(file));
            return file;
        }

        /// <summary>
        /// Starts work and waits for its Finished event; an ErrorOccured fails.
        /// </summary>
        private void Await(Action<EventHandler> finished, Action start)
        {
            // Either Finished or ErrorOccured sets done, so an error ends the wait at once and
            // then fails on the null check.
            var done = new ManualResetEventSlim();
            string error = null;
            finished((s, e) => done.Set());
            Data.ErrorOccured += (s, t) => { error = t; done.Set(); };
            start();
            // The 30-second bound makes a lost Finished event fail the test instead of hanging it.
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            Assert.Null(error);
        }

        /// <summary>
        /// The command runs with a null parameter, and completion is signalled by
        /// SaveProgressFinished.
        /// </summary>
        private void Save(ICommand command) => Await(h => Data.SaveProgressFinished += h, () => command.Execute(null));

        [Fact]
        public void EditOneSongThenVerify()
        {
            var file = Add("a.mp3", t => t.Tag.Title = "Old");
            // These values match what is already on disk, with no artist and title "Old". Setting
            // a property to its current value is not counted as an edit.
            file.Artist = "";
            file.Title = "Old";
            Assert.Equal(Status.NoChanges, file.Status);
            Assert.False(file.HasChanges);

            file.Title = "New";
            file.TrackNo = 4;
            Assert.Equal(Status.EditedManually, file.Status);
            Assert.True(file.HasChanges);
            // Verification moves an edited file from EditedManually to Verified.
            file.ChangeVerificationCommand.Execute(null);
            Assert.Equal(Status.Verified, file.Status);
        }

        [Fact]
        public void HandingBackTheSongsOwnCoverKeepsIt()
        {
            // A cover that can't be decoded reads as null; the edit menu hands that back on save.
            var file = Add("a.mp3", t => t.Tag.Pictures = new TagLib.IPicture[] { new TagLib.Picture(new TagLib.ByteVector(1, 2, 3)) });
            // The command with a null parameter marks the song as edited. The save must still
            // leave its original, undecodable picture in place.
            file.ChangeReleaseImageCommand.Execute(null);
            Assert.Equal(Status.EditedManually, file.Status);
            Save(Data.SaveAllCommand);

            using var t = TagLib.File.Create(file.Path);
            Assert.Single(t.Tag.Pictures);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SaveWritesMp3FlacWavWithTheTagSettings(bool on)
        {
            // One flag drives both settings, so the two runs cover all-on and all-off.
            Settings.ClearOtherTags = on;
            Settings.WriteTagV1 = on;
            Action<TagLib.File> tags = t => { t.Tag.Title = "Old"; t.Tag.Comment = "Other"; };
            var files = new[] { Add("a.mp3", tags), Add("b.flac", tags), Add("c.wav", tags) };
            foreach (var f in files)
            {
                f.Artist = "Artist";
                f.Title = "Title";
                f.TrackNo = 3;
            }
            Save(Data.SaveAllCommand);

            foreach (var f in files)
            {
                Assert.Equal(Status.NoChanges, f.Status);
                Assert.Equal("Artist", new MusicFileViewModel(f.Path).Artist);
                using var t = TagLib.File.Create(f.Path);
                // Track reads back as the uint 3u. The comment "Other" survives only when
                // ClearOtherTags is off.
                Assert.Equal(new object[] { "Title", 3u, on ? null : "Other" }, new object[] { t.Tag.Title, t.Tag.Track, t.Tag.Comment });
                // An ID3v1 tag appears only for the mp3 file, and only when WriteTagV1 is on.
                Assert.Equal(on && f.Path.EndsWith(".mp3"), (t.TagTypesOnDisk & TagLib.TagTypes.Id3v1) != 0);
            }
        }

        [Fact]
        public void SaveSelectedReportsMissingAndReadOnlyFiles()
        {
            var gone = Add("gone.mp3");
            var locked = Add("locked.wav");
            var notSelected = Add("other.mp3");
            foreach (var f in new[] { gone, locked, notSelected }) f.Title = "New";
            // notSelected is edited but not selected. SaveSelectedCommand must leave it
            // EditedManually and untouched on disk, where its title is still null.
            gone.Selected = locked.Selected = true;
            // The file is deleted after Add, so the view model still holds a path that no longer
            // exists.
            File.Delete(gone.Path);
            // Save checks the read-only attribute first (on Linux: no write permission bits), so this holds even as root.
            File.SetAttributes(locked.Path, FileAttributes.ReadOnly);
            var before = File.ReadAllBytes(locked.Path);
            Save(Data.SaveSelectedCommand);

            Assert.Equal(Status.FileNotExist, gone.Status);
            Assert.Equal(Status.FileReadOnly, locked.Status);
            Assert.Equal(before, File.ReadAllBytes(locked.Path));
            Assert.Equal(Status.EditedManually, notSelected.Status);
            using var t = TagLib.File.Create(notSelected.Path);
            Assert.Null(t.Tag.Title);
        }

        [Fact]
        public void Id3v1LimitsStopTheMp3SaveOnlyWithWriteTagV1()
        {
            Settings.WriteTagV1 = true;
            // ID3v1 text fields hold 30 characters, so 31 is one too many. The last case sits
            // exactly on each limit and must save.
            var tooLong = new string('x', 31);
            var cases = new (Action<MusicFileViewModel> Edit, Status Status)[]
            {
                (f => f.Artist = tooLong, Status.ID3v1ArtistTooLong),
                (f => f.Title = tooLong, Status.ID3v1TitleTooLong),
                (f => f.Album = tooLong, Status.ID3v1AlbumTooLong),
                (f => f.Genre = "No such genre", Status.ID3v1InvalidGenreString),
                (f => f.TrackNo = 256, Status.ID3v1BadTrackNumFormat),
                (f => f.TrackNo = -1, Status.ID3v1BadTrackNumFormat),
                (f => { f.Artist = new string('x', 30); f.Genre = "Rock"; f.TrackNo = 255; }, Status.NoChanges),
            };
            // The files are named 0.mp3 to 6.mp3 in case order.
            var files = cases.Select((c, i) => { var f = Add(i + ".mp3"); c.Edit(f); return f; }).ToList();
            // A FLAC file with the same long title saves normally, since these limits apply only
            // to the mp3 save.
            var flac = Add("long.flac");
            flac.Title = tooLong;
            var before = files.Select(f => File.ReadAllBytes(f.Path)).ToList();
            Save(Data.SaveAllCommand);

            Assert.Equal(cases.Select(c => c.Status), files.Select(f => f.Status));
            // Every case except the last one, which is within the limits, leaves its file
            // byte-for-byte unchanged.
            for (var i = 0; i < cases.Length - 1; i++) Assert.Equal(before[i], File.ReadAllBytes(files[i].Path));
            Assert.Equal(Status.NoChanges, flac.Status);

            Settings.WriteTagV1 = false;
            Save(Data.SaveAllCommand);
            // With WriteTagV1 off, the too-long title from case 1 now saves.
            Assert.Equal(Status.NoChanges, files[1].Status);
        }

        [Fact]
        public void SaveRenamesBySchemaOrReportsMissingTags()
        {
            Settings.RenameEnabled = true;
            // Traced: artist "AC/DC" becomes "AC_DC", album "Live", track 3 is padded to "03", and
            // title "Song". Together they give "AC_DC-Live-03 Song.mp3".
            Settings.RenameSchema = Settings.FileNameSchemata.First(s => s.Pattern == "{I}-{A}-{N} {T}");
            var full = Add("a.mp3");
            // This file lacks album and track, so it is not renamed. Its tags are still written,
            // as the title "Y" on disk shows.
            var partial = Add("b.flac");
            full.Artist = "AC/DC";
            full.Album = "Live";
            full.TrackNo = 3;
            full.Title = "Song";
            partial.Artist = "X";
            partial.Title = "Y";
            Save(Data.SaveAllCommand);

            Assert.Equal(Status.NoChanges, full.Status);
            Assert.Equal(Path.Combine(_dir, "AC_DC-Live-03 Song.mp3"), full.Path);
            Assert.True(File.Exists(full.Path));
            Assert.False(File.Exists(Path.Combine(_dir, "a.mp3")));
            // The list already tracks the file under its new path, so adding that path again is
            // refused.
            Assert.False(Data.AddItem(new MusicFileViewModel(full.Path)));
            Assert.Equal(Status.RenameErrorMissingTags, partial.Status);
            Assert.Equal(Path.Combine(_dir, "b.flac"), partial.Path);
            using var t = TagLib.File.Create(partial.Path);
            Assert.Equal("Y", t.Tag.Title);
        }

        /// <summary>
        /// Changing to the TagExtractionOverview page starts the extraction. The handler is
        /// attached before that change so the run's end cannot be missed.
        /// </summary>
        private TagExtractionViewModel Extract(Action<TagExtractionViewModel> settings = null)
        {
            _main.ShowTagExtractionViewCommand.Execute(null);
            var vm = _main.TagExtractionViewModel;
            settings?.Invoke(vm);
            var done = new ManualResetEventSlim();
            vm.PropertyChanged += (s, e) => { if (e.PropertyName == "IsTagExtractionRunning" && !vm.IsTagExtractionRunning) done.Set(); };
            _main.ChangePageCommand.Execute(Page.TagExtractionOverview);
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            return vm;
        }

        [Fact]
        public void ExtractTagsFromNamesThenCancelOrApply()
        {
            // "07-Song One" in folder "1999" matches both schemata, while "nomatch" has no dash.
            var hit = Add(Path.Combine("1999", "07-Song One.mp3"), t => t.Tag.Album = "Kept");
            var miss = Add(Path.Combine("misc", "nomatch.mp3"), t => t.Tag.Title = "Own");
            var vm = Extract(s =>
            {
                s.SelectedFileNameSchema = s.FileNameSchemataList.First(x => x.Pattern == "{N}-{T}");
                s.SelectedFolderNameSchema = s.FolderNameSchemataList.First(x => x.Pattern == "{Y}");
                s.IsFolderNameTagExtractionEnabled = true;
            });
            var a = vm.AudioFiles;
            // "{N}-{T}" splits "07-Song One" into TrackNo "07" and Title "Song One", and the
            // folder pattern "{Y}" gives "1999". Album is null in the row even though the file
            // holds "Kept".
            Assert.Equal(new[] { "Song One", "07", "1999", null }, new[] { a[0].Title, a[0].TrackNo, a[0].Year, a[0].Album });
            Assert.Equal((AudioFileStatusType.Edited, true), (a[0].Status, a[0].Selected));
            Assert.Equal((AudioFileStatusType.NotFound, false, "Own"), (a[1].Status, a[1].Selected, a[1].Title));
            // The argument sets the select-all state, but true selects only matched rows, so the
            // NotFound row stays unselected.
            vm.SelectAllCommand.Execute(false);
            Assert.False(a[0].Selected || vm.SelectAllChecked);
            vm.SelectAllCommand.Execute(true);
            Assert.True(a[0].Selected && vm.SelectAllChecked && !a[1].Selected);

            // Cancelling returns to the data view, drops the extraction rows, and leaves the song
            // unedited.
            _main.CancelTagExtractionCommand.Execute(null);
            Assert.Equal(Page.DataView, _main.SelectedPage);
            Assert.Null(_main.TagExtractionViewModel.AudioFiles);
            Assert.Equal((Status.NoChanges, null), (hit.Status, hit.Title));

            // With no settings given, the schema choices made in the first call are still in
            // effect.
            Extract();
            Await(h => Data.ExtractedTagsImportFinished += h, () => _main.ApplyTagExtractionCommand.Execute(null));
            // Applying turns "07" into 7 and "1999" into 1999, and keeps the file's own album
            // "Kept", which extraction left null.
            Assert.Equal((Status.EditedManually, "Song One", (short?)7, (short?)1999, "Kept"), (hit.Status, hit.Title, hit.TrackNo, hit.Year, hit.Album));
            Assert.Equal((Status.NoChanges, "Own"), (miss.Status, miss.Title));

            // Cancelled while it runs, the extraction ends and reports so.
            vm = Extract(s => s.PropertyChanged += (o, e) =>
            {
                // Cancels as soon as the running flag turns true, so the extraction is stopped
                // mid-run.
                if (e.PropertyName == "IsTagExtractionRunning" && s.IsTagExtractionRunning) _main.CancelTagExtractionCommand.Execute(null);
            });
            Assert.False(vm.IsTagExtractionRunning);
        }

        [Theory]
        [InlineData(false, "2001")]
        [InlineData(true, "1999")]
        public void FolderPriorityChoosesBetweenFileAndFolderValues(bool folderFirst, string year)
        {
            // The file name and the folder both give a year, 2001 and 1999.
            // IsFolderNamePriorityEnabled decides which one wins, while artist and title come only
            // from the file name.
            var audio = new AudioFile(Add(Path.Combine("1999", "2001-Band-Song.mp3")))
            {
                IsFileNameTagExtractionEnabled = true, IsFolderNameTagExtractionEnabled = true, IsFolderNamePriorityEnabled = folderFirst,
                SelectedFileNameSchema = new FileNameSchema(17, "{Y}-{I}-{T}"), SelectedFolderNameSchema = new FolderNameSchema(7, "{Y}")
            };
            Assert.Equal((year, "Band", "Song"), (audio.Year, audio.Artist, audio.Title));
        }

        [Theory]
        [InlineData(false, "{N}-{T}", "/m/07 - Song.mp3", "Title=Song;TrackNo=07")]
        [InlineData(false, "{N}-{T}", "/m/A7-Song.mp3", "")]
        [InlineData(false, "{Y}-{I}-{T}", "/m/199-A-B.mp3", "")]
        [InlineData(false, "{N}.{I}-{T}", "/m/07x A-B.mp3", "")]
        [InlineData(false, "{I}-{P}-{T}", @"C:\m\Art-junk-Tit.flac", "Artist=Art;Title=Tit")]
        [InlineData(true, @"{I}\{A}-{Y}", "/m/Band/Live-1999/f.mp3", "Artist=Band;Album=Live;Year=1999")]
        [InlineData(true, @"{Y}\{I}\{A}", "/Band/Live/f.mp3", "")]
        public void SchemaRules(bool folder, string pattern, string path, string expected)
        {
            // GetValues returns key and value pairs, sorted here for a stable comparison; no match
            // gives an empty string. The cases show that spaces around the dash are left out of
            // the values. "A7" is not a track number and "199" is not a year. "07x" breaks the
            // "{N}." part, and a {P} segment is matched but not returned. Backslash paths work,
            // and a three-level folder pattern on a path with two folders yields nothing.
            NameSchema schema = folder ? new FolderNameSchema(0, pattern) : new FileNameSchema(0, pattern);
            Assert.Equal(expected, string.Join(";", schema.GetValues(path).OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value)));
        }
    }
}
