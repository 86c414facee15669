/*
 * Holds the program's interface texts as string properties of a shared Language object that raises
 * PropertyChanged so that bound views can re-read them. Construction and every
 * CurrentLanguageChanged event refill the object through LanguageFactory.FillInstance and then
 * raise one notification for each public property name stored in m_properties. WriteLanguageFiles
 * reloads every writable string from the current language and falls back to the DefaultValue text
 * when an entry is empty. It then merges the DefaultValue and German attribute texts into
 * default.lang and de.lang. The link and manual helpers build a settings property name from a
 * prefix and the lowercased culture name, read it by reflection, and return an empty string on any
 * failure. The static constructor points the string converter at this type before the first
 * instance is built or Instance is read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms.VisualStyles;
using AbFlexTrans;
using AbSettings;
using AbSettingsKeeper;
using AbSettingsKeeper.Managers;

namespace Tagman
{
    /// <summary>
    /// Bindable interface texts for the current language. Each string property is refilled and
    /// announced when the language changes, and its attributes give the English and German texts
    /// written to the language files.
    /// </summary>
    public class Language : INotifyPropertyChanged
    {
        /// <summary>
        /// The Instance getter, both event handlers and the constructor share this field. The
        /// constructor assigns it on every construction, so after each new Language it refers to
        /// that newest object.
        /// </summary>
        private static Language _instance = null;
        /// <summary>
        /// Raised only through NotifyPropertyChanged, once for each name in m_properties. Handlers
        /// run synchronously on the thread that triggered the refill, whether that is the language
        /// change or a WriteLanguageFiles call.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// It is read-only, so WriteLanguageFiles skips it, but allPropertyChanged still notifies
        /// it.
        /// </summary>
        public string VersionInfo
        {
            get
            {
                // Nothing is cached here, so a notification for VersionInfo makes a binding read
                // C.VersionInfo again.
                return C.VersionInfo;
            }
        }

        /// <summary>
        /// Lazily creates the shared instance on first access. The constructor already stores
        /// itself in _instance, and the getter then returns that object.
        /// </summary>
        public static Language Instance
        {
            // The first read pays for construction, the initial fill and two event subscriptions.
            // Later reads only test the field and return it.
            get
            {
                if (_instance == null)
                {
                    // new Language() already stores itself in _instance and subscribes its own
                    // handler inside the constructor, so this assignment stores the same object
                    // again. From now on, that handler and the one below both run on each language
                    // change while _instance still holds this object.
                    _instance = new Language();
                    // This handler reads the static field when it fires. It refills whichever
                    // instance _instance holds at that moment, which can be a later one if another
                    // Language was constructed.
                    G.CurrentLanguageChanged += (sender, args) =>
                    {
                        // The handler uses the same arguments as the constructor's fill, so a
                        // language change leaves the object in the same state a fresh construction
                        // would.
                        LanguageFactory.FillInstance(typeof(Language), _instance, "");
                        // The notifications follow the fill so that listeners re-read texts that
                        // are already replaced, not the previous language's ones.
                        _instance.allPropertyChanged();
                    };
                }
                // The subscription above is attached only in the creating branch, so repeated
                // reads of Instance add no further handlers.
                return _instance;
            }
            private set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// It returns the current language object on every read, with no copy held here.
        /// </summary>
        public LanguageInfo LanguageInfo
        {
            get
            {
                // The value is fetched again on every read, so a notification for LanguageInfo
                // after a switch lets a binding pick up the language object that is current at
                // that moment.
                return G.Language;
            }
        }

        /// <summary>
        /// The result is computed on each call from the current culture name. Nothing is cached, so
        /// it follows a language change at once. For example, "EN" lowercases to "en" and returns
        /// true.
        /// </summary>
        public bool IsEnglish()
        {
            // The whole culture name is compared, so only a name that lowercases to exactly "en"
            // counts; "en-US" would not. It returns false when no language or culture name is set.
            return !string.IsNullOrEmpty(GetLanguageShortLettersLowercase()) && GetLanguageShortLettersLowercase() == "en";
        }

        /// <summary>
        /// For example, culture name "DE" becomes "de" and returns true, while "de-DE" becomes
        /// "de-de" and returns false.
        /// </summary>
        public bool IsGerman()
        {
            // Same rule as IsEnglish: only a culture name that lowercases exactly to "de" matches.
            return !string.IsNullOrEmpty(GetLanguageShortLettersLowercase()) && GetLanguageShortLettersLowercase() == "de";
        }

        /// <summary>
        /// This is the static counterpart of IsGerman for callers that hold no instance. It applies
        /// the same exact-match rule through the shared object.
        /// </summary>
        public static bool IsGermanStatic()
        {
            // Going through Instance creates the shared object, with its fill and event
            // subscriptions, if it does not exist yet.
            return !string.IsNullOrEmpty(Instance.GetLanguageShortLettersLowercase()) && Instance.GetLanguageShortLettersLowercase() == "de";
        }

        /// <summary>
        /// Returns null when no language or culture name is set; otherwise the lowercased name,
        /// e.g. "DE" gives "de". The result is the suffix of the settings property names read
        /// below.
        /// </summary>
        public string GetLanguageShortLettersLowercase()
        {
            // Either the language object or its culture name may be unset. Both cases give null,
            // which the Is... checks treat as no match and the settings lookups append as an empty
            // suffix.
            if (G.Language == null || G.Language.LanguageCultureName == null)
            {
                return null;
            }
            // ToLower follows the current culture's casing rules. For two-letter names such as
            // "EN" or "DE" the result is plain "en" or "de", which is what the comparisons and the
            // settings names expect.
            return G.Language.LanguageCultureName.ToLower();
        }

        /// <summary>
        /// A field initializer runs before the constructor body, so the names are ready when the
        /// constructor raises notifications. The list holds every public instance property,
        /// including VersionInfo, LanguageInfo and HasManual, not only the texts.
        /// </summary>
        private string[] m_properties = typeof(Language).GetProperties(BindingFlags.Instance | BindingFlags.Public).Select(item => item.Name).ToArray();

        /// <summary>
        /// Every construction fills the texts at once and raises change notifications before
        /// anything outside can subscribe.
        /// </summary>
        public Language()
        {
            // This is the same call the language-change handlers make, so a new object and a
            // refreshed one start from the same texts.
            LanguageFactory.FillInstance(typeof(Language), this, "");
            // No outside code can have subscribed yet, so PropertyChanged is still null here. Each
            // NotifyPropertyChanged call returns without raising anything, and this call only
            // walks the names.
            allPropertyChanged();
            // Constructing a Language directly replaces the shared instance, so Instance returns
            // the newest object from then on.
            _instance = this;
            // This handler captures this object, so the event keeps it reachable and refreshes it
            // on every language change, even after _instance points to another object.
            G.CurrentLanguageChanged += (sender, args) =>
            {
                LanguageFactory.FillInstance(typeof(Language), this, "");
                // Anything subscribed to this object's PropertyChanged hears one full round of
                // names per language change for as long as the handler keeps the object alive.
                allPropertyChanged();
            };
        }

        /// <summary>
        /// The null check covers the case of no subscribers.
        /// </summary>
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                // Each event carries only the property name, and the sender is always this object.
                // A listener must read the property again to get the new text.
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Raises one notification per public property name so every binding re-reads after a
        /// language switch, the non-string properties included.
        /// </summary>
        private void allPropertyChanged()
        {
            // The names come in the order Type.GetProperties returned them. The runtime does not
            // promise declaration order, so listeners should not rely on the sequence of
            // notifications.
            foreach (var propertyName in m_properties)
            {
                // Each name gets its own event, so a listener receives as many events per refresh
                // as the class has public instance properties.
                NotifyPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// Refreshes every writable string property from the current language and falls back to its
        /// DefaultValue when the entry is empty. It then writes the English DefaultValue texts and
        /// German attribute texts into the language files. The file entries come from the
        /// attributes, never from the values just loaded.
        /// </summary>
        public void WriteLanguageFiles(bool fromApplication = false)
        {
            // One try block covers both the collection loop and the file writing. A failure in
            // either step is logged and passed on to the caller.
            try
            {
                // Both dictionaries are keyed by property name and handed to
                // writeAttributeValuesToLangFiles together once the loop has finished. They hold
                // attribute texts, never the loaded entries.
                var englishEntries = new Dictionary<string, string>();
                var germanEntries = new Dictionary<string, string>();
                // m_properties lists every public instance property, so the type and setter test
                // below is what limits the loop to the text properties.
                foreach (var propertyName in m_properties)
                {
                    // Each name came from a public instance property of this type, and a class
                    // cannot declare two properties with one name, so the lookup by name finds
                    // that same property.
                    var property = typeof(Language).GetProperty(propertyName);
                    // This skips VersionInfo, LanguageInfo and HasManual, which are read-only or
                    // not strings. Only auto-properties with a setter take part.
                    if (property.PropertyType != typeof(string) || !property.CanWrite)
                    {
                        // A skipped property gets neither a refreshed value nor an entry in either
                        // dictionary.
                        continue;
                    }

                    // This overwrites whatever the property held, so a value set earlier in code
                    // is lost here.
                    property.SetValue(this, G.Language.GetEntry(propertyName), null);
                    // With fromApplication false, the manager is initialized and queried again for
                    // every qualifying property, not once per call.
                    if (!fromApplication)
                    {
                        LanguageManager.InitializeLanguageManager(new SettingsKeeper(ManagerType.Registry, G.S.AppName, true));
                        LanguageManager.Instance.GetSupportedLanguages();
                    }

                    // Read back after the set, so this is the language entry just stored, not the
                    // earlier value.
                    var currentValue = (string)property.GetValue(this, null);
                    // With inherit false, only attributes declared directly on this property
                    // count. DefaultValueAttribute cannot be applied twice, so Length == 1 simply
                    // means the attribute is present.
                    var defaultAttributes = property.GetCustomAttributes(typeof(DefaultValueAttribute), false);
                    // GermanAttribute is read the same way. Only a property with exactly one such
                    // attribute adds a German entry below.
                    var germanAttributes = property.GetCustomAttributes(typeof(GermanAttribute), false);
                    // A property needs exactly one DefaultValue to get a fallback and an English
                    // file entry. Without one, an empty entry leaves it empty and unlisted.
                    if (defaultAttributes.Length == 1)
                    {
                        // The attribute value is cast to string. A non-string DefaultValue throws
                        // here, which is logged and rethrown below, and no files are written.
                        var defaultValue = (string)((DefaultValueAttribute)defaultAttributes[0]).Value;
                        // A null entry and an empty string both count as missing. A
                        // whitespace-only entry counts as set and is kept as loaded.
                        if (string.IsNullOrEmpty(currentValue))
                        {
                            // The log line names the property, e.g. "PROPERTY Ok NOT SET!
                            // Replacing with DefaultValue ", with the trailing space included.
                            G.log(string.Format("PROPERTY {0} NOT SET! Replacing with DefaultValue ", propertyName));
                            // Only this object's property changes. The loaded language entry is
                            // not updated by this call.
                            property.SetValue(this, defaultValue, null);
                        }
                        // The English entry is always the attribute default, also when the loaded
                        // entry was non-empty. Keys are property names, so Add sees each one once.
                        englishEntries.Add(propertyName, defaultValue);
                    }
                    // For example, Yes carries German("Ja") and DefaultValue("Yes"). It ends with
                    // "Yes" in englishEntries and "Ja" in germanEntries under the same key "Yes".
                    if (germanAttributes.Length == 1)
                    {
                        // German entries are collected independently of DefaultValue, so a
                        // property with only a German attribute still reaches de.lang.
                        germanEntries.Add(propertyName, ((GermanAttribute)germanAttributes[0]).Value);
                    }
                }
                // Files are written only after every property was processed; an exception in the
                // loop leaves both files untouched.
                writeAttributeValuesToLangFiles(englishEntries, germanEntries);
            }
            catch (Exception ex)
            {
                // Only the message is logged. The bare throw keeps the original stack trace for
                // the caller.
                G.log(ex.Message);
                throw;
            }
            // This runs only when no exception escaped, so bindings are not refreshed after a
            // failed write.
            allPropertyChanged();
        }

        /// <summary>
        /// Both files are read from a "lang" folder under the process's current directory, which
        /// may differ from the executable's folder. A file is skipped when it is missing or when no
        /// entries were collected for it.
        /// </summary>
        private void writeAttributeValuesToLangFiles(Dictionary<string, string> EnglishAttributeEntries, Dictionary<string, string> GermanAttributeEntries)
        {
            // Path.Combine with a single argument returns it unchanged, so the path is a plain
            // concatenation with Windows separators. A current directory D gives
            // D\lang\default.lang.
            var englishFile = Path.Combine(Directory.GetCurrentDirectory() + "\\lang\\default.lang");
            // The count test comes first, so when there are no entries the file system is not
            // touched for this file.
            if (EnglishAttributeEntries.Count > 0 && File.Exists(englishFile))
            {
                // The loop below touches only keys present in EnglishAttributeEntries. Entries for
                // all other keys stay as loaded.
                var english = AbFlexTrans.AbFlexTrans.LoadFromFile(englishFile);
                // Keys are distinct, so each one is handled independently and the iteration order
                // does not change the result.
                foreach (var entry in EnglishAttributeEntries)
                {
                    // Keys ending in "immutable" or "nochange" (case-insensitive) keep an existing
                    // non-empty translation and are only added when the file has none. All other
                    // keys are overwritten with the attribute text.
                    if (entry.Key.ToLower().EndsWith("immutable") || entry.Key.ToLower().EndsWith("nochange"))
                    {
                        // Only this file's existing entry decides the outcome. A protected key
                        // that already has a non-empty text keeps it, and the attribute text is
                        // dropped.
                        if (string.IsNullOrEmpty(english.GetEntry(entry.Key)))
                        {
                            // This is reached only when GetEntry returned null or empty for this
                            // key.
                            english.Entries.Add(entry.Key, entry.Value);
                        }
                    }
                    else
                    {
                        // For example, NoMultipleChange lowercases to "nomultiplechange", which
                        // ends in neither suffix. It therefore takes this branch and its attribute
                        // text is assigned over whatever default.lang held.
                        english.Entries[entry.Key] = entry.Value;
                    }
                }
                // The target path is relative to the current directory, so the result goes two
                // levels above it rather than back into the lang folder it was read from.
                AbFlexTrans.AbFlexTrans.WriteToFile(english, "../../default.lang");
            }

            // This path is built the same way as englishFile, with de.lang in place of
            // default.lang.
            var germanFile = Path.Combine(Directory.GetCurrentDirectory() + "\\lang\\de.lang");
            // The German file is handled on its own and written even when the English step was
            // skipped for lack of entries or a missing file. It is not reached if the English step
            // threw.
            if (GermanAttributeEntries.Count > 0 && File.Exists(germanFile))
            {
                // This loads the same path that germanFile holds.
                var german = AbFlexTrans.AbFlexTrans.LoadFromFile(Directory.GetCurrentDirectory() + "\\lang\\de.lang");
                // The same two-branch rule as for English applies, checked against de.lang's own
                // entries.
                foreach (var entry in GermanAttributeEntries)
                {
                    if (entry.Key.ToLower().EndsWith("immutable") || entry.Key.ToLower().EndsWith("nochange"))
                    {
                        // Only the German file is consulted here, so a protected key can keep its
                        // text in one file and be filled in the other.
                        if (string.IsNullOrEmpty(german.GetEntry(entry.Key)))
                        {
                            german.Entries.Add(entry.Key, entry.Value);
                        }
                    }
                    else
                    {
                        // Non-protected keys get the German attribute text regardless of what
                        // de.lang held before.
                        german.Entries[entry.Key] = entry.Value;
                    }
                }
                // The result goes to the same place as the English one, two levels above the
                // current directory.
                AbFlexTrans.AbFlexTrans.WriteToFile(german, "../../de.lang");
            }
        }

        /// <summary>
        /// The static constructor runs before the first use of the type, including the first
        /// Instance access. The converter therefore has Language as its default type before any
        /// instance exists.
        /// </summary>
        static Language()
        {
            // The static property receives the Type itself, not an object. The converter is handed
            // no Language instance here.
            AbGui.Converters.StringToLocalizedStringFormatConverter.DefaultLanguageTypeToApplyToConversions = typeof(Language);
        }

        #region english attributes
        /// <summary>
        /// The property name is the key for the language entry and for the file entries, so
        /// renaming a property changes its key in both lang files. German holds the de.lang text
        /// and DefaultValue the English text and fallback.
        /// </summary>
        [German("Es wurde kein Update gefunden.")]
        [DefaultValue("No update was found.")]
        public string NoUpdateFound { get; set; }
        
        /// <summary>
        /// Both texts end in the same emoticon, which is stored character for character in each
        /// lang file.
        /// </summary>
        [German("Ich nutze CCFinder, um kostenlose und frei nutzbare Bilder herunterladen - und es funktioniert super :-)")]
        [DefaultValue("I use CCFinder to download pictures that are free to use - and it works great :-)")]
        public string SocialMessageFreePictures { get; set; }

        /// <summary>
        /// This text has no placeholder and no line break, so it goes to both files as a single
        /// plain line.
        /// </summary>
        [German("Frei nutzbare Bilder")]
        [DefaultValue("Free-to-use pictures")]
        public string SocialTitle { get; set; }

        /// <summary>
        /// MsgBox_OK and Ok are separate keys with different casing, "OK" versus "Ok". Changing one
        /// text leaves the other as it is.
        /// </summary>
        [German("OK")]
        [DefaultValue("OK")]
        public string MsgBox_OK { get; set; }

        [German("Ok")]
        [DefaultValue("Ok")]
        public string Ok { get; set; }

        /// <summary>
        /// Yes, No and Buy_NoTitle share their wording but not their keys. Each is refilled and
        /// written on its own.
        /// </summary>
        [German("Ja")]
        [DefaultValue("Yes")]
        public string Yes { get; set; }

        /// <summary>
        /// No and Buy_NoTitle hold the same text in both languages under different keys.
        /// </summary>
        [German("Nein")]
        [DefaultValue("No")]
        public string No { get; set; }

        /// <summary>
        /// The program name is the same in both languages, so only the verb differs between the two
        /// files.
        /// </summary>
        [German("Tagman anzeigen")]
        [DefaultValue("Show Tagman")]
        public string ShowTagman { get; set; }

       
        
        /// <summary>
        /// This text is identical in both languages and ends in a colon, so both files receive the
        /// same string.
        /// </summary>
        [German("Version:")]
        [DefaultValue("Version:")]
        public string Version { get; set; }

        [German("Felder löschen, die nicht von Tagman gesetzt werden, wie z.B. Kommentare oder Verleger")]
        [DefaultValue("Clear other tag fields which won't be set by Tagman, like comments or publisher")]
        public string ClearOtherTags { get; set; }

        /// <summary>
        /// German says "ID3Tag Version 1" and English says "Id3V1". The key WriteTagV1 links them
        /// regardless of wording.
        /// </summary>
        [German("Auch den ID3Tag Version 1 ausfüllen")]
        [DefaultValue("Fill Id3V1 Tag too")]
        public string WriteTagV1 { get; set; }

        /// <summary>
        /// LoadImages and LoadAlbum are parallel texts that differ only in what is loaded, and each
        /// has its own key.
        /// </summary>
        [German("Herunterladen von Album-Bildern bei automatischer Suche")]
        [DefaultValue("Load images at automatic search")]
        public string LoadImages { get; set; }

        [German("Herunterladen von Album-Informationen bei automatischer Suche")]
        [DefaultValue("Load album at automatic search")]
        public string LoadAlbum { get; set; }


        [German("Schwarze Liste anzeigen")]
        [DefaultValue("Show black list")]
        public string ShowBlackList { get; set; }

        [German("Schwarze Liste")]
        [DefaultValue("Black list")]
        public string BlackList { get; set; }

        /// <summary>
        /// The two languages word this text differently. Each file stores its own version under the
        /// key BlackListDescription.
        /// </summary>
        [German("Ordner in der Schwarzen Liste werden bei der automatischen Suche ignoriert. Andere Ordner werden nach Musikdateien gescannt!")]
        [DefaultValue("Folders added here will be ignored. Other folder will be scanned!")]
        public string BlackListDescription { get; set; }

        [German("Laufwerksauswahl")]
        [DefaultValue("Drive selection")]
        public string DriveSelection { get; set; }

        /// <summary>
        /// This text is a question ending in "?" in both languages and has no placeholder.
        /// </summary>
        [German("Welche Laufwerke sollen nach Musikdateien durchsucht werden?")]
        [DefaultValue("Which drives should be included to the search for music files?")]
        public string DriveSelectionDescription { get; set; }

        [German("Spracheinstellungen")]
        [DefaultValue("Language settings")]
        public string SettingsLanguage { get; set; }

        [German("Ausgewählte Sprache:")]
        [DefaultValue("Selected language:")]
        public string SelectedLanguage { get; set; }

        [German("Allgemein")]
        [DefaultValue("General")]
        public string OtherSettings { get; set; }

        /// <summary>
        /// Both languages use the same word, so default.lang and de.lang receive identical text for
        /// TagSettings.
        /// </summary>
        [German("Tagging")]
        [DefaultValue("Tagging")]
        public string TagSettings { get; set; }

        /// <summary>
        /// The key is Folders, but both texts name a temporary folder. The key and the wording are
        /// independent.
        /// </summary>
        [German("Temp-Ordner")]
        [DefaultValue("Temporary folder")]
        public string Folders { get; set; }

        [German("Ordner für temporäre Dateien, die während der Bearbeitung von Tagman zwischengespeichert werden.")]
        [DefaultValue("Path for temporary files that will be buffered during working process.")]
        public string FolderDescription { get; set; }

        #endregion english attributes

        /// <summary>
        /// Settings and SettingsView_Title carry identical texts in both languages under separate
        /// keys.
        /// </summary>
        [German("Einstellungen")]
        [DefaultValue("Settings")]
        public string Settings { get; set; }
        /// <summary>
        /// CommonSettings is separate from Settings and OtherSettings, so each can be translated on
        /// its own.
        /// </summary>
        [German("Allgemeine Einstellungen")]
        [DefaultValue("Common settings")]
        public string CommonSettings { get; set; }

        [German("Analyse")]
        [DefaultValue("Analysis")]
        public string Analysis { get; set; }

        [German("Hilfe")]
        [DefaultValue("Help")]
        public string Help { get; set; }
        /// <summary>
        /// Cancel and Abort share the German text "Abbrechen" but differ in English.
        /// </summary>
        [German("Abbrechen")]
        [DefaultValue("Cancel")]
        public string Cancel { get; set; }
        [German("Hinzufügen")]
        [DefaultValue("Add")]
        public string Add { get; set; }
        /// <summary>
        /// This text points to a manual folder. This class looks up manual names only through
        /// GetManualName and checks no folder.
        /// </summary>
        [German("Fehler beim Anzeigen des Handbuchs. Bitte gehe in den Ordner manual im Installationsordner des Programms. Dort befinden sich die Handbücher als PDF-Dateien.")]
        [DefaultValue("Showing the manual failed. Please navigate to the manual folder in the installation folder of the program. There you can find the manual files as PDF.")]
        public string ManualError { get; set; }
        /// <summary>
        /// The manual is not available at the moment.
        /// </summary>
        [German("Handbuch ist derzeit nicht verfügbar.")]
        [DefaultValue("Manual is not available at the moment.")]
        public string ManualNotAvailable { get; set; }
        /// <summary>
        /// Delete, Clear and ClearList are three separate keys, so their texts can change
        /// independently.
        /// </summary>
        [German("Löschen")]
        [DefaultValue("Delete")]
        public string Delete { get; set; }
        [German("Leeren")]
        [DefaultValue("Clear")]
        public string Clear { get; set; }
        /// <summary>
        /// RevertCommand and Revert are separate keys with different texts in both languages.
        /// </summary>
        [German("Zurücksetzen")]
        [DefaultValue("Revert")]
        public string RevertCommand { get; set; }
        /// <summary>
        /// Both placeholders are {0}, so one argument fills both, e.g. "X" gives "...{0} is
        /// running... open X again?" with X in both places.
        /// </summary>
        [German("The Anwendung {0} läuft noch. Willst Du diese beenden und {0} erneut öffnen?")]
        [DefaultValue("The application {0} is running. Do you want to terminate it and open {0} again?")]
        public string IsRunning { get; set; }
        /// <summary>
        /// DownloadUpdateYesOrNo and UpdateNowMessage both ask about updating but are separate
        /// entries. Editing one leaves the other unchanged.
        /// </summary>
        [German("Es steht ein Update zur Verfügung. Möchtest Du es jetzt installieren?")]
        [DefaultValue("An Update is available. Install now?")]
        public string DownloadUpdateYesOrNo
        { get; set; }
        /// <summary>
        /// This text has no placeholder and no question, unlike the two update prompts.
        /// </summary>
        [German("Update verfügbar")]
        [DefaultValue("Update available")]
        public string UpdateAvailable { get; set; }

        /// <summary>
        /// The key MainWindow_Manual is separate from Help and ManualError.
        /// </summary>
        [German("Handbuch")]
        [DefaultValue("Manual")]
        public string MainWindow_Manual { get; set; }

        [German("Einstellungen")]
        [DefaultValue("Settings")]
        public string SettingsView_Title { get; set; }

        /// <summary>
        /// Buy_YesTitle, Buy_YesText and Buy_NoTitle are filled and written like every other text.
        /// The prefix groups them by name only.
        /// </summary>
        [German("Ja!")]
        [DefaultValue("Yes!")]
        public string Buy_YesTitle { get; set; }

        [German("Jetzt kaufen!")]
        [DefaultValue("Donate now!")]
        public string Buy_YesText { get; set; }

        [German("Nein")]
        [DefaultValue("No")]
        public string Buy_NoTitle { get; set; }

        /// <summary>
        /// Error is a plain label and differs from ErrorStatus and ErrorStatusDescription in both
        /// key and text.
        /// </summary>
        [German("Fehler")]
        [DefaultValue("Error")]
        public string Error { get; set; }

        [German("Es ist ein Update verfügbar, möchtest Du updaten?")]
        [DefaultValue("There's an update available. Do you want to update now?")]
        public string UpdateNowMessage { get; set; }

        /// <summary>
        /// Both languages carry one {0}, which takes the URL, so both versions can be formatted
        /// with the same single argument.
        /// </summary>
        [German("Die Update URL {0} ist momentan nicht erreichbar.")]
        [DefaultValue("Update URL {0} is not reachable at the moment")]
        public string UpdateUrlNotReachable { get; set; }

        /// <summary>
        /// The text is one long paragraph without line breaks in both languages. This class leaves
        /// any wrapping to whatever displays it.
        /// </summary>
        [German("Willkommen bei Tagman. Dieses Programm hilft Dir die Tags in Mp3 Dateien auszufüllen. Dabei handelt es sich um Metadaten mit Informationen zu den jeweiligen Musikstücken. Diese Metadaten werden von den meisten gängigen Abspielgeräten ausgelesen und angezeigt. Falls Du nicht weißt, was es mit den Mp3Tags auf sich hat oder falls Du wissen möchtest wie das Programm bedient wird, rufe unter Hilfe das Handbuch auf. Dort findest Du eine Schritt für Schritt-Anleitung zur Bedienung von Tagman.")]
        [DefaultValue("Welcome to Tagman. This program will help you to fill out the tags in mp3 files. Tags are metadata with information of the various music files. This metadata can be read and displayed by popular players. If you do not know what mp3 tags are or if you want to know how to use this program, click on the help button to open the manual. There you can find a step by step guide of the workflow of Tagman.")]
        public string Welcome { get; set; }

        /// <summary>
        /// Continue and Next are distinct keys, translated as "Fortsetzen" and "Weiter".
        /// </summary>
        [German("Fortsetzen")]
        [DefaultValue("Continue")]
        public string Continue { get; set; }

        [German("Weiter")]
        [DefaultValue("Next")]
        public string Next { get; set; }

        [German("Zurück")]
        [DefaultValue("Back")]
        public string Back { get; set; }

        /// <summary>
        /// Abort differs from Cancel only in its English text. Both German texts are the same word.
        /// </summary>
        [German("Abbrechen")]
        [DefaultValue("Abort")]
        public string Abort { get; set; }

        /// <summary>
        /// This text has no trailing colon, unlike labels such as Version or Filter.
        /// </summary>
        [German("Sortiert nach")]
        [DefaultValue("Sort by")]
        public string SortBy { get; set; }

        /// <summary>
        /// The English text is written as one word and matches the property name.
        /// </summary>
        [German("Dateiname")]
        [DefaultValue("FileName")]
        public string FileName { get; set; }

        /// <summary>
        /// SelectAll and DeselectAll form a pair of independent keys.
        /// </summary>
        [German("Alle auswählen")]
        [DefaultValue("Select all")]
        public string SelectAll { get; set; }

        [German("Alle abwählen")]
        [DefaultValue("Deselect all")]
        public string DeselectAll { get; set; }

        /// <summary>
        /// AddDirectory and AddFile are separate entries even though their German texts differ in a
        /// single noun.
        /// </summary>
        [German("Ordner hinzufügen")]
        [DefaultValue("Add directory")]
        public string AddDirectory { get; set; }

        [German("Datei hinzufügen")]
        [DefaultValue("Add file")]
        public string AddFile { get; set; }

        /// <summary>
        /// The blank line between the two attributes has no effect, and both still apply to
        /// RecognizeAll.
        /// </summary>
        [German("Alle Lieder erkennen")]

        [DefaultValue("Recognize all songs")]
        public string RecognizeAll { get; set; }

        [German("Ausgewählte Lieder erkennen")]
        [DefaultValue("Recognize selected songs")]
        public string RecognizeSelected { get; set; }

        /// <summary>
        /// The three Recognize... keys share a prefix but are separate texts and are written
        /// separately.
        /// </summary>
        [German("Unbeschriftete Lieder erkennen")]
        [DefaultValue("Recognize untagged songs")]
        public string RecognizeUntagged { get; set; }

        /// <summary>
        /// SaveAll and SaveSelected mirror RecognizeAll and RecognizeSelected in naming only.
        /// </summary>
        [German("Alle Lieder speichern")]
        [DefaultValue("Save all songs")]
        public string SaveAll { get; set; }

        [German("Ausgewählte Lieder speichern")]
        [DefaultValue("Save selected songs")]
        public string SaveSelected { get; set; }

        [German("Liste leeren")]
        [DefaultValue("Clear list")]
        public string ClearList { get; set; }

        /// <summary>
        /// The key's wording differs from its text, which is about adopting tags. Only the key name
        /// links the entry in the files.
        /// </summary>
        [German("Tags aus Dateinamen übernehmen")]
        [DefaultValue("Adopt tags from file names")]
        public string ExtractFilesFromFileSystem { get; set; }

        /// <summary>
        /// The paired File and Folder texts for extraction are separate keys, so each side can be
        /// changed on its own.
        /// </summary>
        [German("Tagextraktion aus Dateinamen aktivieren")]
        [DefaultValue("Enable tag extraction from file names")]
        public string ActivateTagFileNameExtraction { get; set; }

        [German("Tags aus Dateinamen")]
        [DefaultValue("Tags from file names")]
        public string TagFileNameExtractionHeader { get; set; }

        [German("Tags aus Ordnernamen")]
        [DefaultValue("Tags from folder names")]
        public string TagFolderNameExtractionHeader { get; set; }

        [German("Tagextraktion aus Ordnernamen aktivieren")]
        [DefaultValue("Enable tag extraction from folder names")]
        public string ActivateTagFolderNameExtraction { get; set; }

        /// <summary>
        /// This text is a question in both languages and carries no placeholder.
        /// </summary>
        [German("Nach welchem Schema sind deine Musikdateien benannt?")]
        [DefaultValue("According to which scheme are your music files named?")]
        public string FileNameSchema { get; set; }

        /// <summary>
        /// SchemaFileName and SchemaFolderName are short labels, while FileNameSchema and
        /// FolderNameSchema hold the longer questions.
        /// </summary>
        [German("Dateinamen Schema")]
        [DefaultValue("File name schema")]
        public string SchemaFileName { get; set; }

        [German("Ordnernamen Schema")]
        [DefaultValue("Folder name schema")]
        public string SchemaFolderName { get; set; }

        /// <summary>
        /// The doubled backslash is one backslash in the displayed text.
        /// </summary>
        [German("Nach welchem Schema sind deine Musikdateien organisiert und deine Ordner benannt? Schemata mit einem \\ enthalten Unterordner.")]
        [DefaultValue("According to which scheme are your music files organized and the folders named? Schema with an \\ uses subfolders.")]
        public string FolderNameSchema { get; set; }

        /// <summary>
        /// This prompt is phrased as a yes-or-no question in both languages.
        /// </summary>
        [German("Die Datei konnte nicht gespeichert werden, möchten Sie es erneut versuchen?")]
        [DefaultValue("The file could not be saved. Do you want to try again?")]
        public string FileCouldNotBeSaved { get; set; }

        /// <summary>
        /// The text has no placeholder and is the same kind of short label as its neighbours.
        /// </summary>
        [German("Tags aus Ordnerstruktur bevorzugen")]
        [DefaultValue("Prefer tags from folder structure")]
        public string FolderNamePriority { get; set; }

        /// <summary>
        /// This is a header text, followed by the two long description texts for the extraction
        /// pages.
        /// </summary>
        [German("Erkannte Tags auf Basis der ersten Datei")]
        [DefaultValue("Detected tags based on the first file")]
        public string ExtractionExampleHeader { get; set; }

        /// <summary>
        /// Both languages hold a single long paragraph here with no line breaks.
        /// </summary>
        [German("Wenn Du eine sauber benannte Dateistruktur hast, kannst Du mit dieser Funktion die Tags aus Datei- und Ordnernamen übernehmen. Hier kannst Du angeben, nach welchem Schema deine Dateien und Ordner benannt sind, damit Tagman die Daten korrekt auslesen kann. Unten siehst Du auf Basis der ersten Datei, welche Tags von Tagman erkannt werden. Somit kannst Du erkennen, ob das korrekte Schema gewählt oder eingetragen wurde.Im nächsten Schritt wird dir dann eine Übersicht über alle Dateien und die erkannten Tags angezeigt.")]
        [DefaultValue("If you have a cleanly named file structure, you can use this function to copy the tags from file and folder names. Here you can specify the naming scheme for your files and folders so that Tagman can read the data correctly. Below you can see which tags are recognized by Tagman based on the first file. So you can see if the correct scheme has been chosen. In the next step you will see an overview of all files and the detected tags.")]
        public string ExtractFilesFromFileSystemDescription { get; set; }

        /// <summary>
        /// This is also one long paragraph without line breaks in either language.
        /// </summary>
        [German("Hier kannst Du die extrahierten Daten zu allen Dateien sehen und prüfen, ob alle korrekt benannt sind. Das Icon in der linken oberen Ecke zeigt an, ob auf Basis des gewählten Schemas Tags gefunden wurden. Du hast zudem für jeden Eintrag die Möglichkeit ein anderes Schema auszuwählen, das zu der jeweiligen Datei passt. Über die CheckBox links kannst Du zudem entscheiden, ob für die jeweiligen Dateien die Tags exportiert werden sollen.")]
        [DefaultValue("Here you can see the extracted data of all files and check if they are correctly named. The icon in the upper left corner indicates whether tags were found based on the selected schema. You also have the option of selecting a different scheme for each entry that matches the respective file.You can also use the checkbox on the left to decide whether the tags should be exported for the respective files.")]
        public string TagExtractionOverviewDescription { get; set; }

        /// <summary>
        /// ClearItems is the short label and ClearItemsDescription the longer text. They are linked
        /// only by name.
        /// </summary>
        [German("Einträge bereinigen")]
        [DefaultValue("Clear items")]
        public string ClearItems { get; set; }

        [German("Metadaten aller Musikstücke löschen")]
        [DefaultValue("Clear metadata of all music files")]
        public string ClearItemsDescription { get; set; }

        [German("Ordner")]
        [DefaultValue("Folder")]
        public string Folder { get; set; }

        /// <summary>
        /// Both texts end in " ..." with a space before the dots, as do the other progress
        /// messages.
        /// </summary>
        [German("Tagman sucht die Musikdateien ...")]
        [DefaultValue("Tagman is looking for music files ...")]
        public string TagmanSearch { get; set; }

        /// <summary>
        /// The English text ends in a space that the German one lacks, and each file stores its
        /// text as given.
        /// </summary>
        [German("Suche wurde abgeschlossen!")]
        [DefaultValue("Search complete! ")]
        public string SearchComplete { get; set; }

        /// <summary>
        /// The German line has trailing spaces after the attribute in the source. These lie outside
        /// the string and change nothing.
        /// </summary>
        [German("Alle Musikdateien suchen")]        
        [DefaultValue("Search all music files")]
        public string SearchAllMusic { get; set; }

        [German("Neue Musikdateien suchen")]
        [DefaultValue("Search new music files")]
        public string SearchNewMusic { get; set; }

        [German("Dateien manuell wählen")]
        [DefaultValue("Select files manually")]
        public string SelectManually { get; set; }

        /// <summary>
        /// The key ReturnToStartpage is independent of Back and Abort.
        /// </summary>
        [German("Zur Startseite zurückkehren")]
        [DefaultValue("Return to Startpage")]
        public string ReturnToStartpage { get; set; }

        /// <summary>
        /// This text has no ellipsis, unlike the other progress messages.
        /// </summary>
        [German("Warte auf Abbruch")]
        [DefaultValue("Waiting for abort")]
        public string WaitingForAbort { get; set; }

        /// <summary>
        /// {0} takes the drive in both languages. LoadingMessage holds a similar text under its own
        /// key.
        /// </summary>
        [German("Tagman durchsucht Laufwerk {0} nach Musikdateien.")]
        [DefaultValue("Tagman is searching for music files on drive {0}.")]
        public string TagmanSearchOnDrive { get; set; }

        /// <summary>
        /// For example, formatting with 12 gives "Search complete! 12 music files found." and
        /// "Suche beendet! 12 Musikdateien wurden gefunden.".
        /// </summary>
        [German("Suche beendet! {0} Musikdateien wurden gefunden.")]
        [DefaultValue("Search complete! {0} music files found.")]
        public string SearchCompleteFilesFound { get; set; }

        /// <summary>
        /// DriveLetter and FileSystem both end in a colon in both languages.
        /// </summary>
        [German("Laufwerksbuchstabe:")]
        [DefaultValue("Drive letter:")]
        public string DriveLetter { get; set; }

        [German("Dateisystem:")]
        [DefaultValue("Filesystem:")]
        public string FileSystem { get; set; }

        [German("Dieses Laufwerk nach Musikdateien durchsuchen")]
        [DefaultValue("Search music files on this drive")]
        public string SearchDrive { get; set; }

        /// <summary>
        /// Artist, Title, Album, Genre and Year are field labels. Album and Genre use the same word
        /// in both files.
        /// </summary>
        [German("Interpret")]
        [DefaultValue("Artist")]
        public string Artist { get; set; }
        [German("Titel")]
        [DefaultValue("Title")]
        public string Title { get; set; }

        [German("Album")]
        [DefaultValue("Album")]
        public string Album { get; set; }

        [German("Genre")]
        [DefaultValue("Genre")]
        public string Genre { get; set; }

        [German("Jahr")]
        [DefaultValue("Year")]
        public string Year { get; set; }

        /// <summary>
        /// The key Placeholder holds the word for "ignored". It is only a lookup key and not a
        /// format slot.
        /// </summary>
        [German("Ignoriert")]
        [DefaultValue("Ignored")]
        public string Placeholder { get; set; }

        [German("Albumcover")]
        [DefaultValue("Album cover")]
        public string AlbumImage { get; set; }

        /// <summary>
        /// Number and TrackNumber are separate keys. TrackNumber's texts are single words in both
        /// languages.
        /// </summary>
        [German("Nummer")]
        [DefaultValue("Number")]
        public string Number { get; set; }

        [German("TitelNummer")]
        [DefaultValue("TrackNumber")]
        public string TrackNumber { get; set; }

        /// <summary>
        /// The English text is written as one word, and the German one is a single compound.
        /// </summary>
        [German("Dateiformat")]
        [DefaultValue("FileFormat")]
        public string FileFormat { get; set; }

        [German("Dateipfad")]
        [DefaultValue("File path")]
        public string FilePath { get; set; }

        /// <summary>
        /// More is a one-word label with no placeholder.
        /// </summary>
        [German("Mehr")]
        [DefaultValue("More")]
        public string More { get; set; }

        /// <summary>
        /// AddFileToBlackList and AddFolderToBlackList are parallel texts under separate keys.
        /// </summary>
        [German("Datei zur Schwarzen Liste hinzufügen")]
        [DefaultValue("Add File to blacklist")]
        public string AddFileToBlackList { get; set; }

        [German("Ordner von der Liste entfernen")]
        [DefaultValue("Remove this folder from list")]
        public string RemoveFolder { get; set; }

        [German("Ordner zur Schwarzen Liste hinzufügen")]
        [DefaultValue("Add this folder to blacklist")]
        public string AddFolderToBlackList { get; set; }

        /// <summary>
        /// BlackListItemExists and BlackListSelectOne both end in an exclamation mark in both
        /// languages.
        /// </summary>
        [German("Dieser Eintrag existiert bereits in der Schwarzen Liste!")]
        [DefaultValue("This item still exists in the black list!")]
        public string BlackListItemExists { get; set; }

        [German("Bitte wähle einen Eintrag zum Löschen aus!")]
        [DefaultValue("Please select an item to delete!")]
        public string BlackListSelectOne { get; set; }

        /// <summary>
        /// {0} receives the error text. Although the property is named Exception, it is only a
        /// string key here.
        /// </summary>
        [German("Es ist folgender Fehler aufgetreten: {0}")]
        [DefaultValue("The following error occurs: {0}")]
        public string Exception { get; set; }

        /// <summary>
        /// SelectionSelectOne and SelectionAllBlackListed are the two drive-selection messages.
        /// </summary>
        [German("Bitte wähle mindestens ein Laufwerk aus!")]
        [DefaultValue("Please select at least one drive!")]
        public string SelectionSelectOne { get; set; }

        [German("Alle gewählten Laufwerke befinden sich auf der Schwarzen Liste!")]
        [DefaultValue("All selected drives are black listed!")]
        public string SelectionAllBlackListed { get; set; }

        /// <summary>
        /// The English text uses the ´ character inside "can´t", and the file stores it like any
        /// other character.
        /// </summary>
        [German("Das Einlesen der Dateien wird bereits ausgeführt und kann kein zweites Mal gestartet werden!")]
        [DefaultValue("FileReader is still running and can´t be started twice!")]
        public string FileReaderStillRunning { get; set; }

        /// <summary>
        /// The ...StillRunning texts share one pattern in both languages but are five separate
        /// keys.
        /// </summary>
        [German("Die Erkennung der Musikdateien läuft bereits und kann kein zweites Mal gestartet werden!")]
        [DefaultValue("The music file recognition progress is still running and can´t be started twice!")]
        public string RecognizerStillRunning { get; set; }

        /// <summary>
        /// The German text uses "Extraction" while the English says "extraction". Each file keeps
        /// its own spelling.
        /// </summary>
        [German("Die Extraction der Dateinamen läuft bereits und kann kein zweites Mal gestartet werden!")]
        [DefaultValue("The extraction of file names is still running and can´t be started twice!")]
        public string ExtractedTagsImporterStillRunning { get; set; }

        /// <summary>
        /// This follows the same pattern as RecognizerStillRunning, for the restore step.
        /// </summary>
        [German("Die Wiederherstellung der Musikdateien läuft bereits und kann kein zweites Mal gestartet werden!")]
        [DefaultValue("The music file restore progress is still running and can´t be started twice!")]
        public string DeserializerStillRunning { get; set; }

        /// <summary>
        /// The blank line before the declaration has no effect, and both attributes still apply to
        /// SaveProgressStillRunning.
        /// </summary>
        [German("Die Speicherung der Musikdateien läuft bereits und kann kein zweites Mal gestartet werden!")]
        [DefaultValue("The music file saving progress is still running and can´t be started twice!")]

        public string SaveProgressStillRunning { get; set; }

        /// <summary>
        /// The line breaks are part of the text and split the message into three lines.
        /// </summary>
        [German("Es darf nur einer der folgenden Prozesse gleichzeitig ausgeführt werden:\r\nEinlesen der Musikdateien, Erkennen der Musikdateien oder Speichern der Musikdateien.\r\nDerzeit wird bereits ein Prozess ausgeführt!")]
        [DefaultValue("There only may be executed one of the following processes at once:\r\nReading music files, recognize music files or save music files.\r\nCurrently, a process is already running!")]
        public string ProcessStillRunning
        { get; set; }

        /// <summary>
        /// {0} takes the drive, in the same way as TagmanSearchOnDrive.
        /// </summary>
        [German("Suche nach Musikdateien auf Laufwerk {0}")]
        [DefaultValue("Searching for music files on drive {0}")]
        public string LoadingMessage
        { get; set; }

        /// <summary>
        /// RecognitionMessage, SavingMessage and DeserializationMessage all end in " ..." in both
        /// languages.
        /// </summary>
        [German("Identifiziere Dateien ...")]
        [DefaultValue("Recognizing files ...")]
        public string RecognitionMessage
        { get; set; }

        [German("Speichere Dateien ...")]
        [DefaultValue("Storing files ...")]
        public string SavingMessage
        { get; set; }

        /// <summary>
        /// This is also a progress text ending in " ...". The blank line before the next attribute
        /// is absent, but that has no effect.
        /// </summary>
        [German("Übernehme die Tags ...")]
        [DefaultValue("Applying tags ...")]
        public string ExtractedTagsImportStarted
        { get; set; }
        /// <summary>
        /// The German text is a full sentence, while the English is a single word with an ellipsis.
        /// </summary>
        [German("Wiederherstellung wird ausgeführt ...")]
        [DefaultValue("Restoring ...")]
        public string DeserializationMessage
        { get; set; }

        /// <summary>
        /// The line break comes before {0}, so the formatted folder appears on its own second line
        /// in both languages.
        /// </summary>
        [German("Ordner wird durchsucht:\r\n{0}")]
        [DefaultValue("Searching for music files in folder\r\n{0}")]
        public string LoadingFolderMessage
        { get; set; }

        /// <summary>
        /// Both texts end in a colon and carry no placeholder, so any time value must be appended
        /// outside this text.
        /// </summary>
        [German("Voraussichtliche Dauer:")]
        [DefaultValue("Remaining time:")]
        public string RemainingTime
        { get; set; }

        /// <summary>
        /// The ...Aborted texts all end in an exclamation mark and are separate keys.
        /// </summary>
        [German("Einlesen der Musikdateien wurde abgebrochen!")]
        [DefaultValue("Reading of music files was aborted!")]
        public string SearchAborted
        { get; set; }

        [German("Erkennung der Musikdateien wurde abgebrochen!")]
        [DefaultValue("Recognition of music files was aborted!")]
        public string RecognitionAborted
        { get; set; }

        [German("Wiederherstellung wurde abgebrochen!")]
        [DefaultValue("Restoring data was aborted!")]
        public string DeserializationAborted
        { get; set; }

        [German("Speicherung wurde abgebrochen!")]
        [DefaultValue("Saving data was aborted!")]
        public string SavingProgressAborted
        { get; set; }

        [German("Der Import der Tags aus Dateinamen wurde abgebrochen!")]
        [DefaultValue("The import of tags from file names was aborted!")]
        public string ExtractionProgressAborted
        { get; set; }

        /// <summary>
        /// LoadAnotherImage, UseImageFromSong, SaveImage and ClearImage are four independent image
        /// action texts.
        /// </summary>
        [German("Bild aus Datei laden")]
        [DefaultValue("Load image from file")]
        public string LoadAnotherImage
        { get; set; }

        [German("Bild aus gewähltem Lied übernehmen")]
        [DefaultValue("Use the image from selected song")]
        public string UseImageFromSong
        { get; set; }

        [German("Aktuelles Bild speichern")]
        [DefaultValue("Save actual image")]
        public string SaveImage
        { get; set; }

        [German("Bild entfernen")]
        [DefaultValue("Clear Image")]
        public string ClearImage
        { get; set; }

        /// <summary>
        /// All is a single word in both languages.
        /// </summary>
        [German("Alle")]
        [DefaultValue("All")]
        public string All { get; set; }

        /// <summary>
        /// NoChanges is the status name. NoChangesDescription holds the longer text, and they are
        /// linked by name only.
        /// </summary>
        [German("Keine Änderung")]
        [DefaultValue("No changes")]
        public string NoChanges { get; set; }

        /// <summary>
        /// Recognized pairs with RecognizedDescription by name only.
        /// </summary>
        [German("Erkannt")]
        [DefaultValue("Recognized")]
        public string Recognized { get; set; }

        /// <summary>
        /// Edited pairs with EditedDescription by name only.
        /// </summary>
        [German("Manuell bearbeitet")]
        [DefaultValue("Edited manually")]
        public string Edited { get; set; }

        /// <summary>
        /// NotFound pairs with NotFoundDescription by name only.
        /// </summary>
        [German("Nicht erkannt")]
        [DefaultValue("Not found")]
        public string NotFound { get; set; }

        /// <summary>
        /// Verified pairs with VerifiedDescription by name only.
        /// </summary>
        [German("Verifiziert")]
        [DefaultValue("Verified")]
        public string Verified { get; set; }

        /// <summary>
        /// ErrorStatus pairs with ErrorStatusDescription by name only.
        /// </summary>
        [German("Fehlerhaft")]
        [DefaultValue("Faulty")]
        public string ErrorStatus { get; set; }

        /// <summary>
        /// AutoTag, Save, Revert, Play, Stop and RemoveFile are action texts with no placeholder.
        /// </summary>
        [German("Lied automatisch erkennen")]
        [DefaultValue("Recognize song")]
        public string AutoTag { get; set; }

        [German("Metadaten in der Musikdatei speichern")]
        [DefaultValue("Save metadata in the music file")]
        public string Save { get; set; }

        [German("Änderungen verwerfen")]
        [DefaultValue("Revert changes")]
        public string Revert { get; set; }

        [German("Musik abspielen")]
        [DefaultValue("Play music")]
        public string Play { get; set; }

        [German("Musik stoppen")]
        [DefaultValue("Stop music")]
        public string Stop { get; set; }

        [German("Datei aus der Liste entfernen")]
        [DefaultValue("Remove file from list")]
        public string RemoveFile { get; set; }

        /// <summary>
        /// There is one line break in both languages, so the text splits into two lines.
        /// </summary>
        [German("Ein Bild für das Album wird in den Meta-Daten der Musikdatei gespeichert.\r\nHier kannst Du das Bild ändern, entfernen oder das aktuelle Bild als Bilddatei speichern.")]
        [DefaultValue("An image for the album will be stored in the meta data of the music file.\r\nHere you can change or remove the image or save the actual image in an image file.")]
        public string ChangeImage { get; set; }

        /// <summary>
        /// This text has two lines in both languages, and the second asks for validation.
        /// </summary>
        [German("Daten wurden bisher nicht geändert!\r\nKlicke hier, um zu validieren, wenn alle Daten korrekt sind.")]
        [DefaultValue("Data was not changed!\r\nClick here to validate, if all data is correct.")]
        public string NoChangesDescription { get; set; }

        /// <summary>
        /// This text has two lines in both languages, with the same second line as
        /// EditedDescription apart from the first words.
        /// </summary>
        [German("Lied wurde automatisch erkannt.\r\nKlicke hier, um zu validieren, wenn die Daten korrekt sind.")]
        [DefaultValue("Song was recognized succesfully.\r\nClick here to validate, if data is correct.")]
        public string RecognizedDescription { get; set; }

        /// <summary>
        /// This text has two lines in both languages.
        /// </summary>
        [German("Daten wurden manuell bearbeitet.\r\nKlicke hier, um zu validieren, wenn die Daten korrekt sind.")]
        [DefaultValue("Data was changed manually.\r\nClick here to validate, if data is correct.")]
        public string EditedDescription { get; set; }

        /// <summary>
        /// NotFoundDescription, VerifiedDescription and UndefinedStatus are single lines with no
        /// line break.
        /// </summary>
        [German("Lied wurde nicht erkannt!")]
        [DefaultValue("Song was not found!")]
        public string NotFoundDescription { get; set; }

        [German("Daten validiert!")]
        [DefaultValue("Data validated!")]
        public string VerifiedDescription { get; set; }

        [German("Undefinierter Status")]
        [DefaultValue("Undefined status")]
        public string UndefinedStatus { get; set; }

        /// <summary>
        /// EditPanel and EditPanelAutoControl are separate keys.
        /// </summary>
        [German("Editiermenü")]
        [DefaultValue("Edit Panel")]
        public string EditPanel { get; set; }

        [German("Automatische Steuerung bei Mehrfachauswahl")]
        [DefaultValue("Auto control for multiple selection")]
        public string EditPanelAutoControl { get; set; }

        /// <summary>
        /// The key NoMultipleChange does not end in "nochange", so the file writer overwrites this
        /// entry like any ordinary key.
        /// </summary>
        [German("Nicht ändern")]
        [DefaultValue("Do not change")]
        public string NoMultipleChange { get; set; }

        /// <summary>
        /// Apply is a single word in both languages.
        /// </summary>
        [German("Übernehmen")]
        [DefaultValue("Apply")]
        public string Apply { get; set; }

        /// <summary>
        /// SavingAppState is a short status text. SavingAppStateQuestion holds the full question.
        /// </summary>
        [German("Speichere Programmzustand")]
        [DefaultValue("Save program state")]
        public string SavingAppState { get; set; }

        /// <summary>
        /// RecognitionRunning and SaveProcessRunning are closing prompts phrased as questions in
        /// both languages.
        /// </summary>
        [German("Die automatische Erkennung der Lieder wird derzeit ausgeführt. Möchtest Du dennoch Tagman jetzt beenden?")]
        [DefaultValue("Song recognition is still running. Do you really want to close Tagman now?")]
        public string RecognitionRunning { get; set; }

        [German("Die Speicherung der Lieder wird derzeit durchgeführt. Möchten Du dennoch Tagman jetzt beenden?")]
        [DefaultValue("Songs are currently beeing saved. Do you really want to close Tagman now?")]
        public string SaveProcessRunning { get; set; }

        /// <summary>
        /// The escaped quotes put the answer word in quotation marks in both languages.
        /// </summary>
        [German("Einige Änderungen wurden noch nicht gespeichert.\r\nSoll der aktuelle Programmzustand für die spätere Bearbeitung gespeichert werden?\r\nWenn Du mit \"Nein\" antwortest, werden alle nicht gespeicherten Änderungen gelöscht!")]
        [DefaultValue("Some changes are not saved.\r\nShould the current program state be saved for later processing?\r\nIf you answer is \"no\" the unsaved changes will be lost!")]
        public string SavingAppStateQuestion { get; set; }

        /// <summary>
        /// The line breaks split the text into three lines, and {0} takes the remaining count in
        /// both languages.
        /// </summary>
        [German("Testversion\r\nEs können noch {0} Titel\r\nautomatisch erkannt werden")]
        [DefaultValue("Testversion\r\nYou can still recognize\r\n{0} item automatically")]
        public string LimitedItems { get; set; }

        /// <summary>
        /// The 30 days and 500 songs are fixed in both texts; changing a limit means editing both
        /// strings and LimitedItemsReached.
        /// </summary>
        [German("Du nutzt eine Testversion, die auf 30 Tage und 500 automatisch erkannte Lieder limitiert ist.")]
        [DefaultValue("You are using a testversion that is limited for 30 days and a automatically recognition up to 500 songs.")]
        public string Testversion { get; set; }

        /// <summary>
        /// TimeLimitReached and LimitedItemsReached end in an exclamation mark, with no
        /// placeholder.
        /// </summary>
        [German("Die Testzeitdauer ist abgelaufen!")]
        [DefaultValue("The test period has expired!")]
        public string TimeLimitReached { get; set; }

        /// <summary>
        /// The 500 is literal text in both languages.
        /// </summary>
        [German("Das Limit von 500 Liedern wurde erreicht!")]
        [DefaultValue("The limit of 500 songs reached!")]
        public string LimitedItemsReached { get; set; }

        /// <summary>
        /// This text is a single question with no placeholder.
        /// </summary>
        [German("Möchtest Du die unbeschränkte Vollversion erwerben?")]
        [DefaultValue("Do you want to order the unlimited full version?")]
        public string UpradeRequest { get; set; }


        /// <summary>
        /// GoPro is a short label separate from UpradeRequest. The key is used exactly as spelled.
        /// </summary>
        [German("Hole Dir die Vollversion!")]
        [DefaultValue("Get the full version!")]
        public string GoPro { get; set; }

        /// <summary>
        /// {0} takes the number of days. For example, 3 gives "You can still use this program for 3
        /// days.".
        /// </summary>
        [German("Du kannst dieses Programm noch {0} Tage verwenden.")]
        [DefaultValue("You can still use this program for {0} days.")]
        public
        string TimeLimit { get; set; }

        /// <summary>
        /// LastDay carries no placeholder, unlike TimeLimit.
        /// </summary>
        [German("Die restliche Testdauer beträgt weniger als einen Tag.")]
        [DefaultValue("The remaining test period is less than one day.")]
        public string LastDay { get; set; }

        /// <summary>
        /// ItemExists, AllItemsExists and SomeItemsExists are three separate messages about already
        /// loaded files.
        /// </summary>
        [German("Die Datei wurde bereits geladen.")]
        [DefaultValue("File has already been loaded.")]
        public string ItemExists { get; set; }

        [German("Die Dateien wurden vorher bereits geladen und wurden nun ignoriert.")]
        [DefaultValue("Files has already been loaded and ignored now.")]
        public string AllItemsExists { get; set; }

        [German("Einige Dateien wurden vorher bereits geladen und wurden nun übersprungen.")]
        [DefaultValue("Some files has been already loaded and has been skipped now.")]
        public string SomeItemsExists { get; set; }

        /// <summary>
        /// StartRecognition is phrased as a question in both languages.
        /// </summary>
        [German("Dateien wurden geladen. Soll die automatische Erkennung gestartet werden?")]
        [DefaultValue("Files were loaded. Should the recognition be started now?")]
        public string StartRecognition { get; set; }

        /// <summary>
        /// FileReadOnlyDescription and FileLockedByOtherProcessDescription both end in an
        /// exclamation mark.
        /// </summary>
        [German("Datei ist schreibgeschützt!")]
        [DefaultValue("File is readonly!")]
        public string FileReadOnlyDescription { get; set; }

        [German("Datei wird von einem anderen Prozess verwendet!")]
        [DefaultValue("File is blocked by other process!")]
        public string FileLockedByOtherProcessDescription { get; set; }

        /// <summary>
        /// This text is identical in both languages, colon included.
        /// </summary>
        [German("Filter:")]
        [DefaultValue("Filter:")]
        public string Filter { get; set; }

        [German("Es ist ein unvorhergesehner Fehler aufgetreten!")]
        [DefaultValue("An unexpected error occurred!")]
        public string ErrorStatusDescription { get; set; }

        /// <summary>
        /// CheckUpdate and AutomaticUpdateSearch are separate update texts.
        /// </summary>
        [German("Updates suchen")]
        [DefaultValue("Find updates")]
        public string CheckUpdate { get; set; }

        
        /// <summary>
        /// LanguageMissing is a question and TranslatorNotFound an error, and they are unrelated
        /// keys.
        /// </summary>
        [German("Ihre Sprache fehlt oder ist nicht vollständig?")]
        [DefaultValue("Your language is missing or incomplete?")]
        public string LanguageMissing { get; set; }

        [German("Der Editor zum bearbeiten der Sprachdateien konnte nicht gefunden werden!")]
        [DefaultValue("The editor for our language files could not be found!")]
        public string TranslatorNotFound { get; set; }

        [German("Beim Programmstart automatisch nach Updates suchen")]
        [DefaultValue("Search for updates automatically at program start")]
        public string AutomaticUpdateSearch { get; set; }

        /// <summary>
        /// LogFolder is a single-line label.
        /// </summary>
        [German("Ordner mit Log-Dateien öffnen")]
        [DefaultValue("Open folder with log files")]
        public string LogFolder { get; set; }

        /// <summary>
        /// The price is literal text and written differently per language: 29,90 in German and
        /// 29.90 in English.
        /// </summary>
        [German("Ja, ich möchte Tagman für nur 29,90 € kaufen")]
        [DefaultValue("Yes, I want to buy Tagman for only 29.90 €")]
        public string BuyYes { get; set; }

        /// <summary>
        /// The English text uses the ´ character inside "don´t", stored as is in default.lang.
        /// </summary>
        [German("Nein, ich möchte nicht meine komplette Musiksammlung taggen")]
        [DefaultValue("No, I don´t want to tag my whole music collection")]
        public string BuyNo { get; set; }
        
        /// <summary>
        /// The ID3v1 texts each have two lines in both languages. The first line states the ID3v1
        /// problem and the second line gives the two ways out.
        /// </summary>
        [German("Der Albumname ist zu lang für die erste Version des ID3 Tags.\r\nKürze den Namen oder deaktiviere die Einstellung das die 1. Version des ID3-Tags geschrieben werden soll.")]
        [DefaultValue("Album name is too long for the 1. ID3 Tag version.\r\nShorten the name or disable the setting that the first version of the ID3 tag will be written.")]
        public string ID3v1AlbumTooLongDescription { get; set; }

        /// <summary>
        /// This has the same two-line layout as ID3v1AlbumTooLongDescription, for the artist name.
        /// </summary>
        [German("Der Interpretenname ist zu lang für die erste Version des ID3 Tags.\r\nKürze den Interpreten oder deaktiviere die Einstellung das die 1. Version des ID3-Tags geschrieben werden soll.")]
        [DefaultValue("Artist name is too long for the 1. ID3 Tag version.\r\nShorten the artist name or disable the setting that the first version of the ID3 tag will be written.")]
        public string ID3v1ArtistTooLongDescription { get; set; }

        /// <summary>
        /// This has the same two-line layout, for the genre.
        /// </summary>
        [German("Das Genre ist ungültig für die erste Version des ID3 Tags.\r\nÄndere das Genre oder deaktiviere die Einstellung das die 1. Version des ID3-Tags geschrieben werden soll.")]
        [DefaultValue("Genre is not valid for the 1. ID3 Tag version.\r\nChange the genre or disable the setting that the first version of the ID3 tag will be written.")]
        public string ID3v1InvalidGenreStringDescription { get; set; }

        /// <summary>
        /// This has the same two-line layout, for the title.
        /// </summary>
        [German("Der Titel ist zu lang für die erste Version des ID3 Tags.\r\nKürze den Titel oder deaktiviere die Einstellung das die 1. Version des ID3-Tags geschrieben werden soll.")]
        [DefaultValue("Title is too long for the 1. ID3 Tag version.\r\nShorten the title or disable the setting that the first version of the ID3 tag will be written.")]
        public string ID3v1TitleTooLongDescription { get; set; }

        /// <summary>
        /// This has the same two-line layout, for the track number format.
        /// </summary>
        [German("Die Tracknummer ist in einem ungültigen Format für die erste Version des ID3 Tags.\r\nÄndere die Tracknummer oder deaktiviere die Einstellung das die 1. Version des ID3-Tags geschrieben werden soll.")]
        [DefaultValue("The track number format is not valid for the 1. ID3 Tag version.\r\nChange the track number or disable the setting that the first version of the ID3 tag will be written.")]
        public string ID3v1BadTrackNumFormatDescription { get; set; }

        /// <summary>
        /// FileNotExistStatusDescription is a single line ending in an exclamation mark.
        /// </summary>
        [German("Diese Datei existiert nicht mehr!")]
        [DefaultValue("File does not exist!")]
        public string FileNotExistStatusDescription { get; set; }

        /// <summary>
        /// The German text has two line breaks and therefore three lines. The English text has one
        /// line break and therefore two lines.
        /// </summary>
        [German("Die Abfrage der Daten war fehlerhaft. Eventuell war die Internetverbindung getrennt oder die Verbindung wird von einer Firewall blockiert.\r\nIn Ausnahmefällen ist eventuell auch der Server nicht erreichbar.\r\nWenn Du die ersten beiden Fehler ausschließen kannst, versuche es bitte zu einem späteren Zeitpunkt nochmal.")]
        [DefaultValue("Request failed. This can be caused if the internet connection is missing or the connection is blocked by a firewall.\r\nIn rare cases the server could be down. If you can exclude the first two errors, please try again later.")]
        public string ConnectionErrorStatusDescription { get; set; }

        /// <summary>
        /// ImageFiles is a short label with no placeholder.
        /// </summary>
        [German("Bild-Dateien")]
        [DefaultValue("Image files")]
        public string ImageFiles { get; set; }
        
        /// <summary>
        /// ImageError is a single line in both languages.
        /// </summary>
        [German("Das Cover-Bild konnte nicht gespeichert werden. Entweder ist das Bild zu groß oder wurde fehlerhaft heruntergeladen.")]
        [DefaultValue("The Cover image could not be saved. Either the image size is to high or the image was downloaded incorrect.")]
        public string ImageError { get; set; }

        /// <summary>
        /// RenameError is the plain message. RenameErrorMissingTags and
        /// RenameErrorMissingTagsAttribute add a reason.
        /// </summary>
        [German("Datei konnte nicht umbenannt werden.")]
        [DefaultValue("File name could not be changed.")]
        public string RenameError { get; set; }

        /// <summary>
        /// MusicFolderNotExist and NoMusicFolder are separate keys about the music folder.
        /// </summary>
        [German("Bitte gebe in den Einstellungen einen gültigen Musikordner an.")]
        [DefaultValue("Please set a valid music folder in the settings.")]
        public string MusicFolderNotExist { get; set; }


        /// <summary>
        /// This text has two lines in both languages, with the reason on the second line.
        /// </summary>
        [German("Datei konnte nicht umbenannt werden.\r\nWahrscheinlich ist keines der für das Umbennenungsschema benötigten Tags gesetzt.")]
        [DefaultValue("File name could not be changed.\r\nProbably None of the required tags is set, needed for the rename pattern.")]
        public string RenameErrorMissingTags { get; set; }

        /// <summary>
        /// {0} takes the field name. For example, "Album" gives "...because the field Album is
        /// missing and required for the selected pattern.".
        /// </summary>
        [German("Datei konnte nicht umbenannt werden, da das für das gewählte Schema benötigte Feld {0} nicht gesetzt ist.")]
        [DefaultValue("File name could not be changed, because the field {0} is missing and required for the selected pattern.")]
        public string RenameErrorMissingTagsAttribute { get; set; }

        /// <summary>
        /// English writes this word in lower case and German capitalises it as a noun.
        /// </summary>
        [German("Pixel")]
        [DefaultValue("pixel")]
        public string Pixel { get; set; }

        /// <summary>
        /// Both texts end in a space that belongs to the text.
        /// </summary>
        [German("Maximale Bildgröße beim Speichern als Tag: ")]
        [DefaultValue("Maximum string image size: ")]
        public string ImageSize { get; set; }
        
        /// <summary>
        /// {0} takes the drive. DriveError is the variant without a placeholder.
        /// </summary>
        [German("Auf das Laufwerk {0} kann nicht zugegriffen werden!")]
        [DefaultValue("The drive {0} is not accessible!")]
        public string SpecificDriveError { get; set; }

        [German("Auf ein ausgewähltes Laufwerk kann nicht zugegriffen werden!")]
        [DefaultValue("One selected drive is not accessible!")]
        public string DriveError { get; set; }

        /// <summary>
        /// RenameSettings and SortSettings are section titles under separate keys.
        /// </summary>
        [German("Dateiumbennenungseinstellungen")]
        [DefaultValue("File rename settings")]
        public string RenameSettings { get; set; }

        [German("Dateisortierungseinstellungen")]
        [DefaultValue("File sort settings")]
        public string SortSettings { get; set; }

        [German("Beispiel")]
        [DefaultValue("Example")]
        public string ExampleHeader { get; set; }

        /// <summary>
        /// RenameSettingsDescription is a single line. RenameSettingsDescriptionLong holds the
        /// two-line version.
        /// </summary>
        [German("Wenn Du diese Einstellung aktivierst, wird die Datei anhand des gewählten Schemas umbenannt.")]
        [DefaultValue("If you activate this setting, The file will be renamed based on the selected pattern.")]
        public string RenameSettingsDescription { get; set; }

        /// <summary>
        /// The German text ends in a period and the English one does not.
        /// </summary>
        [German("Automatische Umbenennung aktivieren.")]
        [DefaultValue("Activate automatic file renaming")]
        public string RenameSettingEnabled { get; set; }

        [German("Umbenennungsschema")]
        [DefaultValue("Rename pattern")]
        public string RenamePattern { get; set; }

        /// <summary>
        /// This text has two lines in both languages, and the question sits on the second line.
        /// </summary>
        [German("Tagman schafft Ordnung in Deiner Musiksammlung, indem es fehlende Informationen ergänzt. Ab sofort kann Tagman auch den Dateinamen anhand des unten ausgewählten Schemas automatisch anpassen. Viele Nutzer finden diese Option hilfreich.\r\nMöchtest Du das Umbenennen aktivieren?")]
        [DefaultValue("Taqman can clean up your music collection by supplementing missing information. From now on Taqman can also adjust the file name based on the selected pattern. Many users find this option useful.\r\nDo you want to activate the renaming?")]
        public string RenameSettingsDescriptionLong { get; set; }

        /// <summary>
        /// ShortWelcome is the one-line counterpart of Welcome.
        /// </summary>
        [German("Willkommen bei Tagman")]
        [DefaultValue("Welcome to Tagman")]
        public string ShortWelcome { get; set; }

        [German("Dateiverwaltung")]
        [DefaultValue("File management")]
        public string ManagementSettings { get; set; }

        /// <summary>
        /// FileManagementSettingEnabled and RenameSettingEnabled are parallel switch texts.
        /// </summary>
        [German("Dateisortierung aktivieren")]
        [DefaultValue("Activate file sort")]
        public string FileManagementSettingEnabled { get; set; }

        [German("Ordnerstruktur")]
        [DefaultValue("Folder structure")]
        public string FolderStructure { get; set; }

        /// <summary>
        /// FileManagementSettingDescription is a single paragraph in both languages.
        /// </summary>
        [German("Mit dieser Einstellung kannst Du Tagman die Dateien umbenennen und die Lieder in der ausgewählten Ordnerstruktur sortieren lassen. Dabei werden die Dateien beim Speichern entsprechend des gewählten Musters umbenannt, verschoben und somit sortiert.")]
        [DefaultValue("This feature enables the Tagman file management, so that Tagman renames the files and sorts your songs in the selected folder structure. This causes that Tagman renames and moves the files according to the selected pattern during the safe process.")]
        public string FileManagementSettingDescription { get; set; }

        /// <summary>
        /// NewLocation and OldLocation both end in a colon.
        /// </summary>
        [German("Dateiposition nach dem Speichern:")]
        [DefaultValue("File location after saving:")]
        public string NewLocation { get; set; }

        [German("Dateiposition vor dem Speichern:")]
        [DefaultValue("File location before saving:")]
        public string OldLocation { get; set; }

        [German("Zielordner auswählen, in dem die Musikdateien sortiert werden sollen")]
        [DefaultValue("Destination folder where Tagman should sort the files")]
        public string DestinationFolder { get; set; }

        /// <summary>
        /// DeleteEmptyFolders is the label and DeleteEmptyFoldersDescription the two-line
        /// explanation.
        /// </summary>
        [German("Leere Ordner löschen")]
        [DefaultValue("Delete empty folders")]
        public string DeleteEmptyFolders { get; set; }

        /// <summary>
        /// This text has two lines in both languages.
        /// </summary>
        [German("Wenn Dateien in den gewählten Ordner verschoben werden, kann Tagman die Quellordner löschen, wenn sie leer sind.\r\nAktiviere diese Option, wenn die leeren Ordner gelöscht werden sollen.")]
        [DefaultValue("Tagman can delete empty folders, if files will be moved to selected folder and the source folder will be empty afterwards.\r\nActivate this setting, if the empty folders should be deleted.")]
        public string DeleteEmptyFoldersDescription { get; set; }

        /// <summary>
        /// FirstArtistLetter names a part of the folder pattern and carries no placeholder.
        /// </summary>
        [German("Erster Buchstabe des Interpreten")]
        [DefaultValue("First character of artist name")]
        public string FirstArtistLetter { get; set; }

        [German("Kein Musik Ausgabeorder gewählt.")]
        [DefaultValue("No music output folder set.")]
        public string NoMusicFolder { get; set; }

        /// <summary>
        /// DefaultMusicFolder is a single-line label.
        /// </summary>
        [German("Standard-Windows-Musikordner durchsuchen")]
        [DefaultValue("Search in default Windows music folder")]
        public string DefaultMusicFolder { get; set; }

        /// <summary>
        /// The escaped quotes and doubled backslashes show as plain quotes and single backslashes.
        /// </summary>
        [German("Beispiel für das Lied \"Wake Up\" von \"Josh Woodward\" vom Album \"Here Today\" aus dem Jahr \"2004\" das sich mit dem Dateinamen Josh.mp3 im Ordner C:\\Obrotia\\Music befindet.")]
        [DefaultValue("Example for the song \"Wake Up\" from \"Josh Woodward\" from the Album \"Here Today\" from the year \"2004\" which has the file name Josh.mp3 and is located in the folder C:\\Obrotia\\Music")]
        public string RenameExample { get; set; }

        /// <summary>
        /// NewFileName ends in a colon in both languages.
        /// </summary>
        [German("Dateiname nach Umbennenung:")]
        [DefaultValue("Filename after renaming:")]
        public string NewFileName { get; set; }

        /// <summary>
        /// FileRenamingActivated and FileRenamingDeactivated are an independent pair of status
        /// texts.
        /// </summary>
        [German("Umbenennung der Dateinamen ist aktiviert. Der Dateiname wird anhand des gewählten Schemas geändert.")]
        [DefaultValue("File renaming is activated. The file name will be changed using the selected schema.")]
        public string FileRenamingActivated { get; set; }

        [German("Umbenennung der Dateinamen ist deaktiviert. Der Dateiname wird nicht geändert.")]
        [DefaultValue("File renaming is deactivated. The file name will not be changed.")]
        public string FileRenamingDeactivated { get; set; }

        /// <summary>
        /// FileSortingActivated and FileSortingDeactivated are the matching pair for sorting.
        /// </summary>
        [German("Dateisortierung ist aktiviert. Die Dateien werden in den gewählten Ordner anhand des gewählten Schemas verschoben und sortiert.")]
        [DefaultValue("File sorting is activated. The files will be moved to the selected folder and sorted using the selected schema.")]
        public string FileSortingActivated { get; set; }

        [German("Dateisortierung ist deaktiviert. Die Dateien werden nicht verschoben.")]
        [DefaultValue("File sorting is deactivated. The files will not be moved.")]
        public string FileSortingDeactivated { get; set; }

        /// <summary>
        /// The three TempFolder... texts cover three separate conditions, each under its own key.
        /// </summary>
        [German("Der Ordner für die temporären Dateien ist nicht gesetzt!")]
        [DefaultValue("The temp folder value is not set!")]
        public string TempFolderNull { get; set; }

        [German("Der gewählte Ordner für die temporären Dateien existiert nicht!")]
        [DefaultValue("The selected temp folder does not exist!")]
        public string TempFolderNotExists { get; set; }

        [German("Der gewählte Ordner für die temporären Dateien ist schreibgeschützt!")]
        [DefaultValue("The Ordner temp folder is read-only!")]
        public string TempFolderIsReadonly { get; set; }

        /// <summary>
        /// TagSecureFields is the section title. The TagField... keys hold the individual options.
        /// </summary>
        [German("Felder schützen")]
        [DefaultValue("Protect fields")]
        public string TagSecureFields { get; set; }

        /// <summary>
        /// TagSecureFieldsDescription is one paragraph with no line breaks in either language.
        /// </summary>
        [German("Hier kannst Du wählen welche Felder geschützt werden sollen. Diese Felder werden dann nicht automatisch ausgefüllt. Wenn Du z.B. den Interpreten überall korrekt gesetzt hast oder möchtest, dass das Feld Album leer bleibt, da Du diese Information nicht benötigst, dann aktiviere einfach den Schutz für das entsprechende Feld.")]
        [DefaultValue("Here you can select, which fields should be protect. These fields won´t be set anyway. So if you still have set all artists correctly or you want that the album field stays empty, because you don´t need that information, you can enable the protection of the specific field.")]
        public string TagSecureFieldsDescription { get; set; }

        [German("Interpret Feld schützen")]
        [DefaultValue("Protect artist field")]
        public string TagFieldArtist { get; set; }

        [German("Titel Feld schützen")]
        [DefaultValue("Protect title field")]
        public string TagFieldTitle { get; set; }


        /// <summary>
        /// One option text covers the album, track number and year fields together.
        /// </summary>
        [German("Album, TrackNummmer und Jahr Felder schützen")]
        [DefaultValue("Protect album, tracknumber and year fields")]
        public string TagFieldAlbum { get; set; }

        /// <summary>
        /// TagFieldEmpty uses the TagField prefix but names a fill rule, not a field.
        /// </summary>
        [German("Nur leere Felder automatisch füllen")]
        [DefaultValue("Fill only empty fields")]
        public string TagFieldEmpty { get; set; }

        /// <summary>
        /// English writes "files" in lower case and German capitalises "Dateien".
        /// </summary>
        [German("Dateien")]
        [DefaultValue("files")]
        public string Files
       { get; set; }

        [German("Unterstützte Dateien")]
        [DefaultValue("Supported Files")]
        public string SupportedFiles
        { get; set; }

        /// <summary>
        /// MoveToOneFolder is an option label with no placeholder.
        /// </summary>
        [German("Alles in einen Musikordner")]
        [DefaultValue("All in one music folder")]
        public string MoveToOneFolder
        { get; set; }

        [German("Vorschau")]
        [DefaultValue("Preview")]
        public string Preview
        { get; set; }

        /// <summary>
        /// Sources, SearchForCovers, SaveImageLocally and SelectAlbumCover are separate
        /// cover-editor labels.
        /// </summary>
        [German("Quellen")]
        [DefaultValue("Sources")]
        public string Sources { get; set; }

        [German("Suchen")]
        [DefaultValue("Search")]
        public string SearchForCovers { get; set; }

        [German("Bild lokal speichern")]
        [DefaultValue("Save image locally")]
        public string SaveImageLocally { get; set; }

        [German("Auswählen")]
        [DefaultValue("Select")]
        public string SelectAlbumCover { get; set; }

        /// <summary>
        /// This text is identical in both languages, so both files receive the same string.
        /// </summary>
        [German("Album Cover Editor")]
        [DefaultValue("Album Cover Editor")]
        public string AlbumCoverEditor { get; set; }


        /// <summary>
        /// Returns the url to the buy page.
        /// </summary>
        /// <returns></returns>
        public string GetBuyLink()
        {
            // The lookup, the read and the cast all sit inside the try, so this method returns a
            // string instead of throwing.
            try
            {
                // The setting is found by name, e.g. culture "de" reads "BuyLink_de". A null
                // culture name concatenates to "BuyLink_". A missing property makes GetProperty
                // return null, and the exception that follows yields an empty string. GetProperty
                // is case-sensitive, hence the lowercase suffix.
                return (string)typeof (Tagman.Properties.Settings).GetProperty("BuyLink_" + GetLanguageShortLettersLowercase()).GetValue(C.S, null);
            }
            catch (Exception)
            {
                // Any failure, including a missing setting for the language, is reported as an
                // empty link.
                return string.Empty;
            }
        }
        /// <summary>
        /// Returns the url to the program website.
        /// </summary>
        /// <returns></returns>
        public string GetProgramWebsiteLink()
        {
            // A non-string setting value makes the cast throw InvalidCastException, which the
            // catch below also turns into an empty string.
            try
            {
                // Same lookup as GetBuyLink with the "WebsiteLink_" prefix; e.g. "en" reads
                // "WebsiteLink_en".
                return (string)typeof (Tagman.Properties.Settings).GetProperty("WebsiteLink_" + GetLanguageShortLettersLowercase()).GetValue(C.S, null);
            }
            catch (Exception)
            {
                // The result is an empty string on failure. A setting that exists but holds null
                // comes back as null from the try branch.
                return string.Empty;
            }
        }
        /// <summary>
        /// Returns the url to the company website.
        /// </summary>
        /// <returns></returns>
        public string GetCompanyWebsiteLink()
        {
            try
            {
                // Same lookup with the "WebSiteCompany_" prefix; the capital S must match the
                // settings property name exactly.
                return (string)typeof (Tagman.Properties.Settings).GetProperty("WebSiteCompany_" + GetLanguageShortLettersLowercase()).GetValue(C.S, null);
            }
            catch (Exception)
            {
                // This is the same empty-string fallback as in the other link getters.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the name of the manual for the actual language.
        /// </summary>
        /// <returns></returns>
        public string GetManualName()
        {
            // The name is built inside the try. A null culture name just gives "ManualName_",
            // which is then looked up like any other name.
            try
            {
                // For example, culture "EN" gives "ManualName_en".
                var propName = "ManualName_" + GetLanguageShortLettersLowercase();
                // For example, "de" reads "ManualName_de". An unknown language gives an empty
                // name, which HasManual treats as no manual.
                return (string)typeof(Tagman.Properties.Settings).GetProperty(propName).GetValue(C.S, null);
            }
            catch (Exception)
            {
                // A missing setting, a non-string value or any other error gives an empty name,
                // which HasManual reads as false.
                return string.Empty;
            }
        }
        /// <summary>
        /// Gets a boolean which indicates if the selected language has a manual.
        /// </summary>
        public bool HasManual
        {
            // For example, with culture "de" and a non-empty ManualName_de setting this returns
            // true. Without that setting it returns false.
            get
            {
                // This is evaluated by reflection on every read. It raises no change of its own;
                // allPropertyChanged covers it after a language switch.
                return !string.IsNullOrEmpty(GetManualName());
            }
        }
    }
}
