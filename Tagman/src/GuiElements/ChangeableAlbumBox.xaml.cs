using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Tagman.JalneLinWrapper;

namespace Tagman.GuiElements
{
    public delegate void ReleaseSelectionChangedHandler(object sender, Release owner);
    /// <summary>
    /// Interaction logic for ChangeableAlbumBox.xaml
    /// </summary>
    public partial class ChangeableAlbumBox : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The callback copies each new Text into all three children, so the display block and both
        /// editors always show the same value. A null value is shown as an empty string.
        /// </summary>
        public static DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string),typeof(ChangeableAlbumBox),new PropertyMetadata(TextChangedCallback));
        private static void TextChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            
            string input = e.NewValue as string;
            if (input == null)
            {
                input = "";
            }
            TextBox textBox = ((ChangeableAlbumBox)d).textBox;
            // Each child is only assigned when its text differs. Assigning textBox.Text raises
            // textBox_TextChanged, which writes Text back.
            if (textBox.Text == null || !textBox.Text.Equals(input))
            {
                textBox.Text = input;
            }
            ComboBox comboBox = ((ChangeableAlbumBox)d).comboBox;
            if (comboBox.Text == null || !comboBox.Text.Equals(input))
            {
                comboBox.Text = input;
            }
            TextBlock textBlock = ((ChangeableAlbumBox)d).textBlock;
            if (textBlock.Text == null || !textBlock.Text.Equals(input))
            {
                textBlock.Text = input;
            }
        }


        public static DependencyProperty ListProperty = DependencyProperty.Register("ComboBoxList", typeof(List<Release>), typeof(ChangeableAlbumBox), new PropertyMetadata(ListChangedCallback));
        private static void ListChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null list is ignored and the previous ItemsSource stays. Setting ComboBoxList to
            // null therefore does not clear the suggestions shown.
            if (e.NewValue == null)
            {
                return;
            }
            ComboBox comboBox = ((ChangeableAlbumBox)d).comboBox;
            var list = e.NewValue as List<Release>;

            comboBox.ItemsSource = list;
        }


        [System.ComponentModel.Browsable(true), System.ComponentModel.Category("Common")]
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        [System.ComponentModel.Browsable(true), System.ComponentModel.Category("Common")]
        public List<Release> ComboBoxList
        {
            get { return (List<Release>)GetValue(ListProperty); }
            set { SetValue(ListProperty, value); }
        }

        private bool _digitOnly;
        private int? _size;
        [System.ComponentModel.Browsable(true), System.ComponentModel.Category("Common")]
        public bool DigitOnly
        {
            get { return _digitOnly; }
            set { _digitOnly = value;}
        }
        [System.ComponentModel.Browsable(true), System.ComponentModel.Category("Common")]
        public bool AutoCompletion
        {
            get { return comboBox.IsTextSearchEnabled; }
            set { comboBox.IsTextSearchEnabled = value;}
        }
        [System.ComponentModel.Browsable(true), System.ComponentModel.Category("Common")]
        public int? Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public event ReleaseSelectionChangedHandler SelectionChanged;
        
        public ChangeableAlbumBox()
        {
            InitializeComponent();
            textBlock.DataContext = textBox;
        }


        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Text = textBox.Text;
        }

        /// <summary>
        /// Closing the drop-down returns to display mode. Clearing the scope's focused element as
        /// well as keyboard focus keeps focus from returning to the combo box. The next focus then
        /// runs UserControl_GotKeyboardFocus again.
        /// </summary>
        private void comboBox_DropDownClosed(object sender, EventArgs e)
        {
            textBlock.Visibility = Visibility.Visible;
            textBox.Visibility = Visibility.Hidden;
            comboBox.Visibility = Visibility.Hidden;
            System.Windows.Input.FocusManager.SetFocusedElement(System.Windows.Input.FocusManager.GetFocusScope(comboBox), null);
            System.Windows.Input.Keyboard.ClearFocus();
        }


        private void UserControl_LostFocus(object sender, RoutedEventArgs e)
        {
            // Display mode is restored only when neither editor holds keyboard focus, so the
            // editor stays while the user is still typing.
            if (!textBox.IsKeyboardFocused && !comboBox.IsKeyboardFocusWithin)
            {
                textBlock.Visibility = Visibility.Visible;
                textBox.Visibility = Visibility.Hidden;
                comboBox.Visibility = Visibility.Hidden;
            }
        }

        private void UserControl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Leaving with the mouse only hides the editors when neither has keyboard focus.
            if (!textBox.IsKeyboardFocused && !comboBox.IsKeyboardFocusWithin)
            {
                textBlock.Visibility = Visibility.Visible;
                textBox.Visibility = Visibility.Hidden;
                comboBox.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Editing uses the suggestion list when it has items, otherwise the text box. The text box
        /// takes focus and scrolls to its end.
        /// </summary>
        private void UserControl_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            textBlock.Visibility = Visibility.Hidden;
            if (ComboBoxList != null && ComboBoxList.Count > 0)
            {
                comboBox.Visibility = Visibility.Visible;
            }
            else
            {
                textBox.Visibility = Visibility.Visible;
                textBox.Focus();
                textBox.ScrollToEnd();
            }
        }

        /// <summary>
        /// Hovering shows the editor without taking focus.
        /// </summary>
        private void UserControl_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock.Visibility = Visibility.Hidden;
            if (ComboBoxList != null && ComboBoxList.Count > 0)
            {
                comboBox.Visibility = Visibility.Visible;
            }
            else
            {
                textBox.Visibility = Visibility.Visible;
            }
        }


        /// <summary>
        /// A paste is refused as a whole rather than trimmed.
        /// </summary>
        private void PastingHandler(object sender, DataObjectPastingEventArgs e)
        {
            var text = (string) e.DataObject.GetData(typeof (string));
            if ((_digitOnly && !IsTextAllowed(text)))
            {
                e.CancelCommand();
                return;
            }

            // The length test adds the pasted text to the whole current text, including any
            // selection. With Size 4 and "19" present, pasting "200" (5 in total) is refused.
            if ((_size != null) && ((textBox.Text + text).Length > _size.Value))
            {
                e.CancelCommand();
                return;    
            }
        }

        private void textBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (_digitOnly)
            {
                e.Handled = !IsTextAllowed(e.Text);    
            }
            
            // Once the text has Size characters, every further keystroke is blocked. With Size 4
            // and "2019", a fifth character is rejected. This check can only set Handled, so it
            // never undoes the digit check.
            if ((_size !=  null) && (textBox.Text.Count() >= _size.Value))
            {
                e.Handled = true;
            }
        }



        /// <summary>
        /// Only digits, '.' and '-' pass, so "1.5" and "-3" are allowed and "3a" is not. An empty
        /// string also passes.
        /// </summary>
        private static bool IsTextAllowed(string text)
        {
            Regex regex = new Regex("[^0-9.-]+");
            return !regex.IsMatch(text);
        }

        /// <summary>
        /// Typing in the editable combo box reaches Text only through this handler, on each key
        /// release.
        /// </summary>
        private void comboBox_KeyUp(object sender, KeyEventArgs e)
        {
            Text = comboBox.Text;
        }

        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a Release item raises SelectionChanged. A cleared selection raises nothing, and
            // Text is not changed here.
            var release = comboBox.SelectedItem as Release;
            if (release != null && SelectionChanged != null)
            {
                SelectionChanged.Invoke(this, release);
            }
        }
    }
}
