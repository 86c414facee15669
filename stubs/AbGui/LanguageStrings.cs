// Small replacement of the maker's GUI library: button and notice texts in the UI language (de or en).
using AbSettings;

namespace AbGui
{
    public class LanguageStrings
    {
        public static LanguageStrings Instance { get; } = new LanguageStrings();

        private static bool German
        {
            get { return G.Language.LanguageCultureName == "de"; }
        }

        public string Ok
        {
            get { return "OK"; }
        }

        public string Cancel
        {
            get { return German ? "Abbrechen" : "Cancel"; }
        }

        public string Yes
        {
            get { return German ? "Ja" : "Yes"; }
        }

        public string No
        {
            get { return German ? "Nein" : "No"; }
        }

        internal string DoNotShowAgain
        {
            get { return German ? "Nicht mehr anzeigen" : "Don't show again"; }
        }

        internal string UpdateAvailable
        {
            get { return German ? "Version {0} ist verfügbar." : "Version {0} is available."; }
        }

        internal string Download
        {
            get { return German ? "Herunterladen" : "Download"; }
        }

        internal string RegistrationSuccessful
        {
            get { return German ? "Registrierung erfolgreich." : "Registration successful."; }
        }
    }
}
