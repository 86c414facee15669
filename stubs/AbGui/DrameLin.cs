// Small replacement of the maker's registration (sign-in) service: it registers no one.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AbFlexTrans;
using AbGui;
using AbSettingsKeeper;

namespace DrameLin
{
    public static class DrameLin
    {
        public static bool NewlyRegistered
        {
            get { return false; }
        }

        /// <summary>
        /// No sign-in service is at hand: no dialog is shown, nothing is registered, and the app goes on.
        /// </summary>
        public static bool ShowRegistrationDialogIfNecessary(LanguageInfo language, SettingsKeeper settingsKeeper, string affiliate, string appName, bool showDialog, bool allowSkip)
        {
            return true;
        }
    }

    public class RegistrationSuccessfulPopup : UserControl
    {
        public RegistrationSuccessfulPopup()
        {
            Content = new Border
            {
                Background = Brushes.White,
                BorderBrush = Brushes.Gray,
                BorderThickness = new Thickness(1),
                Padding = new Thickness(12),
                Child = new TextBlock { Text = LanguageStrings.Instance.RegistrationSuccessful }
            };
        }
    }
}
