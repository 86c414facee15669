using System.Windows;
using System.Windows.Media;
using AbGui;
using AbGui.InternalMessageBox;

namespace Tagman.GuiElements
{
    /// <summary>
    /// Interaktionslogik für ExternalMessageBox.xaml
    /// </summary>
    public partial class ExternalMessageBox : Window
    {
        /// <summary>
        /// Holds the control from the most recent control-based Show. It is shared by all dialogs.
        /// </summary>
        public static System.Windows.Controls.Control Control
        {
            get { return _control; }
        }

        static MessageBoxPanel _messageBoxPanel;
        private static System.Windows.Controls.Control _control;

        private ExternalMessageBox(Window owner, System.Windows.Controls.Control control, MessageBoxButton buttons)
        {
            InitializeComponent();
            Owner = owner;
            _control = control;
            System.Windows.Controls.Grid.SetColumnSpan(control, 2);
            ContentGrid.Children.Add(control);
            SetButtons(buttons);
        }
        /// <summary>
        /// An image value other than the four handled leaves image1 without a source.
        /// </summary>
        private ExternalMessageBox(Window owner, string text, ExternalMessageBoxImage image, MessageBoxButton buttons)
        {
            InitializeComponent();
            Owner = owner;
            textBlock1.Text = text;

            if (image == ExternalMessageBoxImage.Question)
            {
                image1.Source = (ImageSource)FindResource("imageQuestion");
            }
            else if (image == ExternalMessageBoxImage.Warning)
            {
                image1.Source = (ImageSource)FindResource("imageWarning");
            }
            else if (image == ExternalMessageBoxImage.Error)
            {
                image1.Source = (ImageSource)FindResource("imageError");
            }
            else if (image == ExternalMessageBoxImage.Info)
            {
                image1.Source = (ImageSource)FindResource("imageInfo");
            }
            
            SetButtons(buttons);
        }
        private ExternalMessageBox(Window owner, string text, ImageSource image, MessageBoxButton buttons)
        {
            InitializeComponent();
            Owner = owner;
            textBlock1.Text = text;
            
            // Without an image the image is collapsed, so the text starts at the left edge.
            if (image != null)
            {
                image1.Source = image;
            }
            else
            {
                image1.Visibility = Visibility.Collapsed;
            }
           SetButtons(buttons);
        }

        /// <summary>
        /// OK uses the standalone button4 and hides the two-button panel. The other sets caption
        /// button1 and button2, and only YesNoCancel shows button3. Any other value leaves the XAML
        /// defaults.
        /// </summary>
        private void SetButtons(MessageBoxButton buttons) {
            if (buttons == MessageBoxButton.OK)
            {
                button4.Content = LanguageStrings.Instance.Ok;
                stackPanel1.Visibility = Visibility.Hidden;
                button4.Visibility = Visibility.Visible;
            }
            else if (buttons == MessageBoxButton.OKCancel)
            {
                button1.Content = LanguageStrings.Instance.Ok;
                button2.Content = LanguageStrings.Instance.Cancel;
            }
            else if (buttons == MessageBoxButton.YesNo)
            {
                button1.Content = LanguageStrings.Instance.Yes;
                button2.Content = LanguageStrings.Instance.No;
            }
            else if (buttons == MessageBoxButton.YesNoCancel)
            {
                button1.Content = LanguageStrings.Instance.Yes;
                button2.Content = LanguageStrings.Instance.No;
                button3.Content = LanguageStrings.Instance.Cancel;
                button3.Visibility = Visibility.Visible;
            }
        }

        private void Button1_OnClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window and becomes the value ShowDialog returns.
            // button1 means OK or Yes.
            DialogResult = true;
        }

        private void Button2_OnClick(object sender, RoutedEventArgs e)
        {
            // button2 means Cancel in OKCancel and No otherwise.
            DialogResult = false;
        }

        private void Button3_OnClick(object sender, RoutedEventArgs e)
        {
            // DialogResult is already null, so setting it does not close the window.
            DialogResult = null;
            Close();
        }

        private void Button4_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
        
        /// <summary>
        /// Creates one shared panel on first call. Show only toggles a panel that has been created,
        /// so no overlay appears before this is called.
        /// </summary>
        public static MessageBoxPanel GetMessageboxPanel()
        {
            return _messageBoxPanel ?? (_messageBoxPanel = new MessageBoxPanel());
        }

        /// <summary>
        /// The shared panel is visible only while the modal dialog blocks, and is hidden again once
        /// it returns.
        /// </summary>
        public static bool? Show(Window owner, string text, ExternalMessageBoxImage image, MessageBoxButton buttons)
        {
            if (_messageBoxPanel != null) _messageBoxPanel.Visibility = Visibility.Visible;
            bool? result = new ExternalMessageBox(owner, text, image, buttons).ShowDialog();
            if (_messageBoxPanel != null) _messageBoxPanel.Visibility = Visibility.Hidden;
            return result;
        }
        public static bool? Show(Window owner, System.Windows.Controls.Control control, MessageBoxButton buttons)
        {
            if (_messageBoxPanel != null) _messageBoxPanel.Visibility = Visibility.Visible;
            bool? result = new ExternalMessageBox(owner, control, buttons).ShowDialog();
            if (_messageBoxPanel != null) _messageBoxPanel.Visibility = Visibility.Hidden;
            return result;
        }
        public static bool? Show(Window owner, string text, ImageSource image, MessageBoxButton buttons)
        {
            if (_messageBoxPanel != null) _messageBoxPanel.Visibility = Visibility.Visible;    
            bool? result = new ExternalMessageBox(owner, text, image, buttons).ShowDialog();
            if (_messageBoxPanel != null) _messageBoxPanel.Visibility = Visibility.Hidden;
            return result;
        }
        /// <summary>
        /// Info icon with a single OK button, whose click returns true.
        /// </summary>
        public static bool? Show(Window owner, string text)
        {
            if (_messageBoxPanel != null) _messageBoxPanel.Visibility = Visibility.Visible;
            bool? result = new ExternalMessageBox(owner, text, ExternalMessageBoxImage.Info, MessageBoxButton.OK).ShowDialog();
            if (_messageBoxPanel != null) _messageBoxPanel.Visibility = Visibility.Hidden;
            return result;
        }
    }
}
