/*
 * View model for extracting tags from file and folder names. It holds the audio files to process,
 * the lists of schemata to choose from, and three extraction switches, and it saves each choice
 * through AbSettings.G.Sk. Every setter that affects the result calls CheckExample, which rebuilds
 * ExampleFile from the first file and fills it so the view can preview the outcome.
 * StartExtraction runs ExtractTags as a task that copies the current settings onto each AudioFile,
 * and StopExtraction cancels through one shared token source. A static selection event keeps
 * SelectAllChecked in step with the selection of Edited files.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Tagman.Helper;
using Tagman.Model;

namespace Tagman.ViewModel
{
    public class TagExtractionViewModel : INotifyPropertyChanged
    {
        private FileNameSchema _selectedFileNameSchema;
        private FolderNameSchema _selectedFolderNameSchema;
        /// <summary>
        /// Starts as true so that file-name extraction is on until the constructor loads the saved
        /// setting.
        /// </summary>
        private bool _isFileNameTagExtractionEnabled = true;
        private bool _isFolderNameTagExtractionEnabled;
        private bool _isFolderNamePriorityEnabled;
        private RelayCommandGeneric<bool> _selectAllCommand;
        private bool _selectAllChecked;
        private bool _isTagExtractionRunning;

        /// <summary>
        /// Created once for the life of the object and never replaced. After StopExtraction, later
        /// StartExtraction calls pass an already cancelled token, so Task.Factory.StartNew does not
        /// run ExtractTags.
        /// </summary>
        private readonly CancellationTokenSource _tokenSource = new CancellationTokenSource();

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Write-only input. A non-empty list is wrapped into new AudioFile objects and the preview
        /// is recomputed. Null or empty gives an empty list and a blank example file. Both change
        /// notifications are raised in either case.
        /// </summary>
        public List<MusicFileViewModel> Files
        {
            set
            {
                if (value != null && value.Count > 0)
                {
                    AudioFiles = value.Select(item => new AudioFile(item)).ToList();
                    CheckExample();
                }
                else
                {
                    AudioFiles = new List<AudioFile>();
                    ExampleFile = new AudioFile();
                }
                OnPropertyChanged("ExampleFile");
                OnPropertyChanged("AudioFiles");
            }
        }

        public AudioFile ExampleFile { get; set; } = new AudioFile();

        public List<AudioFile> AudioFiles { get; set; }

        public bool SelectAllChecked
        {
            get => _selectAllChecked;
            set
            {
                _selectAllChecked = value;
                OnPropertyChanged("SelectAllChecked");
            }
        }

        public ObservableCollection<FileNameSchema> FileNameSchemataList { get; } = new ObservableCollection<FileNameSchema>();

        public ObservableCollection<FolderNameSchema> FolderNameSchemataList { get; } = new ObservableCollection<FolderNameSchema>();

        public FileNameSchema SelectedFileNameSchema
        {
            get => _selectedFileNameSchema;
            set
            {
                _selectedFileNameSchema = value;
                // A null selection is saved as Id 1 but leaves the field null, so the stored
                // setting and the current selection can differ until the next start.
                if (value != null) AbSettings.G.Sk.SetEntry("SelectedFileNameSchema", value.Id);
                else AbSettings.G.Sk.SetEntry("SelectedFileNameSchema", 1);
                OnPropertyChanged("SelectedFileNameSchema");
                // The preview is refreshed on every change, including the assignments made in the
                // constructor.
                CheckExample();
            }
        }

        public FolderNameSchema SelectedFolderNameSchema
        {
            get => _selectedFolderNameSchema;
            set
            {
                _selectedFolderNameSchema = value;
                if (value != null) AbSettings.G.Sk.SetEntry("SelectedFolderNameSchema", value.Id);
                else AbSettings.G.Sk.SetEntry("SelectedFolderNameSchema", 1);
                OnPropertyChanged("SelectedFolderNameSchema");
                CheckExample();
            }
        }

        public bool IsFileNameTagExtractionEnabled
        {
            get => _isFileNameTagExtractionEnabled;
            set
            {
                _isFileNameTagExtractionEnabled = value;
                // Each switch is saved at once, so the constructor's own assignments also write
                // back the values they just read.
                AbSettings.G.Sk.SetEntry("IsFileNameTagExtractionEnabled", value);
                OnPropertyChanged("IsFileNameTagExtractionEnabled");
                CheckExample();
            }
        }

        public bool IsFolderNameTagExtractionEnabled
        {
            get => _isFolderNameTagExtractionEnabled;
            set
            {
                _isFolderNameTagExtractionEnabled = value;
                AbSettings.G.Sk.SetEntry("IsFolderNameTagExtractionEnabled", value);
                OnPropertyChanged("IsFolderNameTagExtractionEnabled");
                CheckExample();
            }
        }

        public bool IsFolderNamePriorityEnabled
        {
            get => _isFolderNamePriorityEnabled;
            set
            {
                _isFolderNamePriorityEnabled = value;
                // Controls whether folder-name values win over file-name values when both supply
                // the same tag, through the folderFirst argument of FillAudioFile.
                AbSettings.G.Sk.SetEntry("IsFolderNamePriorityEnabled", value);
                OnPropertyChanged("IsFolderNamePriorityEnabled");
                CheckExample();
            }
        }

        public bool IsTagExtractionRunning
        {
            get => _isTagExtractionRunning;
            set
            {
                _isTagExtractionRunning = value;
                OnPropertyChanged("IsTagExtractionRunning");
            }
        }

        public TagExtractionViewModel()
        {
            // Ids must stay unique and unchanged, because the selected Id is saved in settings and
            // matched against these lists on the next start. Codes: {I} artist, {A} album, {T}
            // title, {N} track number, {Y} year.
            FileNameSchemataList.Add(new FileNameSchema(1, @"{I}-{T}"));
            FileNameSchemataList.Add(new FileNameSchema(2, @"{I}-{A}-{T}"));
            FileNameSchemataList.Add(new FileNameSchema(3, @"{I}-{T}-{A}"));
            FileNameSchemataList.Add(new FileNameSchema(4, @"{I}-{A}-{N} {T}"));
            FileNameSchemataList.Add(new FileNameSchema(5, @"{I}-{A}-{N}-{T}"));
            FileNameSchemataList.Add(new FileNameSchema(6, @"{T}"));
            FileNameSchemataList.Add(new FileNameSchema(7, @"{T}-{A}"));
            FileNameSchemataList.Add(new FileNameSchema(8, @"{T}-{I}"));
            FileNameSchemataList.Add(new FileNameSchema(9, @"{T}-{N}-{I}-{A}"));
            FileNameSchemataList.Add(new FileNameSchema(10, @"{N}-{T}"));
            FileNameSchemataList.Add(new FileNameSchema(11, @"{N} {I}-{T}"));
            FileNameSchemataList.Add(new FileNameSchema(12, @"{N}.{I}-{T}"));
            FileNameSchemataList.Add(new FileNameSchema(13, @"{N}-{I}-{T}"));
            FileNameSchemataList.Add(new FileNameSchema(14, @"{N} {I}-{A}-{T}"));
            FileNameSchemataList.Add(new FileNameSchema(15, @"{N}.{I}-{A}-{T}"));
            FileNameSchemataList.Add(new FileNameSchema(16, @"{N}-{I}-{A}-{T}"));
            FileNameSchemataList.Add(new FileNameSchema(17, @"{Y}-{I}-{T}"));
            FileNameSchemataList.Add(new FileNameSchema(18, @"{I}-{T}-{Y}"));
            FileNameSchemataList.Add(new FileNameSchema(19, @"{N}.{Y}-{I}-{T}"));
            FileNameSchemataList.Add(new FileNameSchema(20, @"{N}.{I}-{T}-{Y}"));

            FolderNameSchemataList.Add(new FolderNameSchema(1, @"{I}"));
            FolderNameSchemataList.Add(new FolderNameSchema(2, @"{I}-{A}"));
            FolderNameSchemataList.Add(new FolderNameSchema(3, @"{I}\{A}"));
            FolderNameSchemataList.Add(new FolderNameSchema(4, @"{I}\{A}-{Y}"));
            FolderNameSchemataList.Add(new FolderNameSchema(5, @"{A}"));
            FolderNameSchemataList.Add(new FolderNameSchema(6, @"{A}-{Y}"));
            FolderNameSchemataList.Add(new FolderNameSchema(7, @"{Y}"));
            FolderNameSchemataList.Add(new FolderNameSchema(8, @"{Y}\{I}\{A}"));
            FolderNameSchemataList.Add(new FolderNameSchema(9, @"{Y}\{I}-{A}"));
            FolderNameSchemataList.Add(new FolderNameSchema(10, @"{Y}\{A}"));


            // A saved Id that is not in a list makes FirstOrDefault return null; the setter then
            // stores 1 and leaves nothing selected.
            var selectedFileNameSchemaId = AbSettings.G.Sk.GetValue("SelectedFileNameSchema", 1);
            var selectedFolderNameSchemaId = AbSettings.G.Sk.GetValue("SelectedFolderNameSchema", 1);
            // These setters run CheckExample while AudioFiles is still null, so the first preview
            // is built from a null reference and stays blank.
            SelectedFileNameSchema = FileNameSchemataList.FirstOrDefault(c => c.Id == selectedFileNameSchemaId);
            SelectedFolderNameSchema = FolderNameSchemataList.FirstOrDefault(c => c.Id == selectedFolderNameSchemaId);
            IsFileNameTagExtractionEnabled = AbSettings.G.Sk.GetValue("IsFileNameTagExtractionEnabled", true);
            IsFolderNameTagExtractionEnabled = AbSettings.G.Sk.GetValue("IsFolderNameTagExtractionEnabled", false);
            IsFolderNamePriorityEnabled = AbSettings.G.Sk.GetValue("IsFolderNamePriorityEnabled", false);

            // Subscribes to a static event on AudioFile, which keeps this instance referenced for
            // as long as the handler stays attached.
            AudioFile.SelectionChangedHandler += (sender, args) =>
            {
                if (AudioFiles != null && AudioFiles.Count > 0)
                {
                    // True when every Edited file is selected. This includes the case with no
                    // Edited files at all, because the count test becomes 0 == 0.
                    if (AudioFiles.Where(p => p.Selected && p.Status == AudioFileStatusType.Edited).Count() ==
                        AudioFiles.Where(p => p.Status == AudioFileStatusType.Edited).Count())
                    {
                        SelectAllChecked = true;
                    }
                    else
                    {
                        SelectAllChecked = false;
                    }
                }
                else
                {
                    SelectAllChecked = false;
                }
            };
        }

        /// <summary>
        /// Only the first file is previewed. A new AudioFile is built from its Reference on every
        /// call, so values from the previous preview are discarded.
        /// </summary>
        private void CheckExample()
        {
            ExampleFile = new AudioFile(AudioFiles?.FirstOrDefault()?.Reference);

            Dictionary<Tag, string> fileNameTags = null;
            Dictionary<Tag, string> folderNameTags = null;
            // Each source is parsed only when its switch is on, a schema is selected, and the
            // example has a non-empty path.
            if (IsFileNameTagExtractionEnabled && SelectedFileNameSchema != null && ExampleFile != null && !string.IsNullOrEmpty(ExampleFile.Path))
            {
                fileNameTags = SelectedFileNameSchema.GetValues(ExampleFile.Path);
            }

            if (IsFolderNameTagExtractionEnabled && SelectedFolderNameSchema != null && ExampleFile != null && !string.IsNullOrEmpty(ExampleFile.Path))
            {
                folderNameTags = SelectedFolderNameSchema.GetValues(ExampleFile.Path);
            }

            if ((fileNameTags != null && fileNameTags.Count > 0) || (folderNameTags != null && folderNameTags.Count > 0))
            {
                AudioFileFillTagsHelper.FillAudioFile(ExampleFile, fileNameTags, folderNameTags, IsFolderNamePriorityEnabled);
            }

            OnPropertyChanged("ExampleFile");
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns immediately. ExtractTags runs as a separate task, so its IsTagExtractionRunning
        /// notifications come from that task's thread rather than the caller's.
        /// </summary>
        public void StartExtraction()
        {
            Task.Factory.StartNew(() => ExtractTags(_tokenSource.Token), _tokenSource.Token);
        }

        private void ExtractTags(CancellationToken token)
        {
            if (AudioFiles != null && AudioFiles.Count > 0)
            {
                IsTagExtractionRunning = true;
                // The settings are read again for each file, so a change made during a run applies
                // to the files still to be processed.
                foreach (var file in AudioFiles)
                {
                    // Cancellation is checked only between files. A break leaves the loop but
                    // still reaches the line that clears IsTagExtractionRunning.
                    if (token.IsCancellationRequested) break;
                    // Each file's five assignments are made while IsTagExtractionDisabled is true,
                    // and the flag ends false once they are done.
                    file.IsTagExtractionDisabled = true;

                    file.IsFolderNamePriorityEnabled = IsFolderNamePriorityEnabled;

                    file.IsFileNameTagExtractionEnabled = IsFileNameTagExtractionEnabled;
                    file.IsFolderNameTagExtractionEnabled = IsFolderNameTagExtractionEnabled;

                    file.SelectedFileNameSchema = SelectedFileNameSchema;
                    file.SelectedFolderNameSchema = SelectedFolderNameSchema;

                    file.IsTagExtractionDisabled = false;
                }
                IsTagExtractionRunning = false;
            }
        }

        public void StopExtraction()
        {
            _tokenSource.Cancel();
        }

        /// <summary>
        /// Created on first access and the same instance returned afterwards; the bool parameter
        /// becomes the new selection state.
        /// </summary>
        public System.Windows.Input.ICommand SelectAllCommand
        {
            get
            {
                if (_selectAllCommand == null)
                {
                    _selectAllCommand = new RelayCommandGeneric<bool>(ExecuteSelectAllCommand);
                }
                return _selectAllCommand;
            }
        }

        /// <summary>
        /// Only files with Edited status change selection; the others keep their state. This is the
        /// same set the selection handler counts when it sets SelectAllChecked.
        /// </summary>
        private void ExecuteSelectAllCommand(bool b)
        {
            if (AudioFiles != null && AudioFiles.Count > 0)
            {
                foreach (var file in AudioFiles)
                {
                    if (file.Status == AudioFileStatusType.Edited)
                    {
                        file.Selected = b;
                    }
                }
            }
        }
    }
}
