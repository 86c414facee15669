/*
 * A WPF control that shows a value as a read-only text block and swaps in an editor while the
 * mouse is over it or it has keyboard focus. The editor is a combo box when ComboBoxList has items
 * and a text box otherwise. The Text dependency property is the shared value. The property
 * callback pushes it into all three children, and the text box, combo key-up and combo selection
 * handlers write edits back into it. DigitOnly and Size filter typed and pasted input in the text
 * box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;

namespace Tagman.GuiElements
{
    /// <summary>
    /// Raised with the chosen item whenever the combo box selection becomes a non-null string.
    /// </summary>
    public delegate void SelectionChangedHandler(object sender, string selectedText);

    /// <summary>
    /// Логика взаимодействия для ChangeableTextblock.xaml
    /// </summary>
    public partial class ChangeableTextblock : UserControl
    {
        #region DependencyProperties
        /// <summary>
        /// Changes to Text go through TextChangedCallback, which copies the value into the three
        /// child elements.
        /// </summary>
        public static DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ChangeableTextblock), new PropertyMetadata(TextChangedCallback));
        public static DependencyProperty ListProperty = DependencyProperty.Register("ComboBoxList", typeof(List<string>), typeof(ChangeableTextblock), new PropertyMetadata(ListChangedCallback));
        #endregion

        #region Callback
        /// <summary>
        /// A null value becomes "", so the children never get null. Each child is written only when
        /// its text differs. When textBox_TextChanged sets Text, this callback finds textBox
        /// already equal and does not write it again, which stops the loop.
        /// </summary>
        private static void TextChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            string text = e.NewValue as string;
            if (text == null)
                text = "";

            TextBox textBox = (d as ChangeableTextblock).textBox;
            if ((textBox.Text == null) || (!(textBox.Text.Equals(text))))
                textBox.Text = text;

            ComboBox comboBox = (d as ChangeableTextblock).comboBox;
            if ((comboBox.Text == null) || (!(comboBox.Text.Equals(text))))
                comboBox.Text = text;

            TextBlock textBlock = (d as ChangeableTextblock).textBlock;
            if ((textBlock.Text == null) || (!(textBlock.Text.Equals(text))))
                textBlock.Text = text;
        }

        /// <summary>
        /// A null list is ignored, so the combo box keeps its previous ItemsSource.
        /// </summary>
        private static void ListChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
                return;

            ComboBox comboBox = (d as ChangeableTextblock).comboBox;
            List<string> list = e.NewValue as List<string>;
            comboBox.ItemsSource = list;
        }
        #endregion

        #region Properties
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Browsable(true)]
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Browsable(true)]
        public List<string> ComboBoxList
        {
            get { return (List<string>)GetValue(ListProperty); }
            set { SetValue(ListProperty, value); }
        }

        /// <summary>
        /// A plain field rather than a dependency property, so it is set directly and cannot be
        /// bound. It is read only by the input and paste filters.
        /// </summary>
        private bool _digitOnly;
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Browsable(true)]
        public bool DigitOnly
        {
            get { return _digitOnly; }
            set { _digitOnly = value; }
        }

        /// <summary>
        /// Stored on the combo box itself, so it has no effect on the text box editor.
        /// </summary>
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Browsable(true)]
        public bool AutoCompletion
        {
            get { return comboBox.IsTextSearchEnabled; }
            set { comboBox.IsTextSearchEnabled = value; }
        }

        /// <summary>
        /// Maximum character count for the text box. Null means no limit.
        /// </summary>
        private int? _size;
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Browsable(true)]
        public int? Size
        {
            get { return _size; }
            set { _size = value; }
        }
        #endregion

        public event SelectionChangedHandler SelectionChanged;

        public ChangeableTextblock()
		{
			this.InitializeComponent();
            // Bindings on textBlock that have no explicit source now resolve against the textBox
            // instance.
            textBlock.DataContext = textBox;
        }

        #region Events

        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Text = textBox.Text;
        }

        /// <summary>
        /// Closing the drop-down returns to display mode and drops keyboard focus. Otherwise the
        /// control would stay focused with its editors hidden.
        /// </summary>
        private void comboBox_DropDownClosed(object sender, EventArgs e)
        {
            textBlock.Visibility = Visibility.Visible;
            textBox.Visibility = Visibility.Hidden;
            comboBox.Visibility = Visibility.Hidden;
            FocusManager.SetFocusedElement(FocusManager.GetFocusScope(comboBox), null);
            Keyboard.ClearFocus();
        }

        /// <summary>
        /// Switches back to the text block only when neither editor holds keyboard focus, so an
        /// edit in progress is not hidden.
        /// </summary>
        private void UserControl_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!textBox.IsKeyboardFocused && !comboBox.IsKeyboardFocusWithin)
            {
                textBlock.Visibility = Visibility.Visible;
                textBox.Visibility = Visibility.Hidden;
                comboBox.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Same rule as lost focus. Moving the mouse away while typing leaves the editor visible.
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!textBox.IsKeyboardFocused && !comboBox.IsKeyboardFocusWithin)
            {
                textBlock.Visibility = Visibility.Visible;
                textBox.Visibility = Visibility.Hidden;
                comboBox.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// A non-empty list selects the combo box. Otherwise the text box is shown, focused and
        /// scrolled so the end of the text is visible.
        /// </summary>
        private void UserControl_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            textBlock.Visibility = Visibility.Hidden;
            if (this.ComboBoxList != null && this.ComboBoxList.Count > 0)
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
        /// Same choice of editor as on keyboard focus, but without moving focus, so hovering only
        /// previews the editor.
        /// </summary>
        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            textBlock.Visibility = Visibility.Hidden;
            if (this.ComboBoxList != null && this.ComboBoxList.Count > 0)
            {
                comboBox.Visibility = Visibility.Visible;
            }
            else
            {
                textBox.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Checks the whole pasted string. With Size 3 and current text "12", pasting "34" gives
        /// length 4 &gt; 3 and the paste is cancelled.
        /// </summary>
        private void PastingHandler(object sender, DataObjectPastingEventArgs e)
        {
            string text = (string)e.DataObject.GetData(typeof(string));
            if (_digitOnly)
            {
                if (!IsTextAllowed(text))
                {
                    e.CancelCommand();
                    return;
                }
            }

            if (_size != null)
            {
                if ((textBox.Text + text).Length > _size)
                {
                    e.CancelCommand();
                    return;
                }
            }
            return;
        }

        /// <summary>
        /// The size check runs second and can only block. With Size 3, text "12" (count 2) accepts
        /// one more character and "123" blocks all further input.
        /// </summary>
        private void textBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (_digitOnly)
                e.Handled = !IsTextAllowed(e.Text);

            if (_size != null && textBox.Text.Count() >= _size)
                e.Handled = true;
        }

        /// <summary>
        /// Accepts only text made solely of digits, '.' and '-'. So "1.5" and "-3" pass and "1a"
        /// fails.
        /// </summary>
        private static bool IsTextAllowed(string text)
        {
            Regex regex = new Regex("[^0-9.-]+"); //regex that matches disallowed text
            return !regex.IsMatch(text);
        }

        private void comboBox_KeyUp(object sender, KeyEventArgs e)
        {
            Text = comboBox.Text;
        }

        /// <summary>
        /// With subscribers, the event is raised and textBlock and textBox are written directly
        /// instead of through Text. With none, Text is set and the callback spreads the value to
        /// every child.
        /// </summary>
        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string selected = comboBox.SelectedItem as string;
            if(selected != null)
            {
                if ((SelectionChanged != null))
                {
                    SelectionChanged(this, selected);
                    textBlock.Text = selected;
                    textBox.Text = selected;
                }
                else
                    Text = selected;
            }
        }

        #endregion
    }
}
