/*
 * A lighter version of the switchable field with only a text box as editor. A text block is shown
 * until the mouse enters or the control gets keyboard focus, and then the text box takes its
 * place. The Text dependency property and the text box are kept in step in both directions: the
 * property callback writes into the box, and TextChanged writes back. DigitOnly and Size filter
 * typed and pasted characters the same way as in the combo-box variant.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;


namespace Tagman.GuiElements
{
    /// <summary>
    /// Логика взаимодействия для ChangeableTextblockTextbox.xaml
    /// </summary>
    /// 
    public partial class ChangeableTextblockTextbox : UserControl
    {

        #region DependencyProperties
        public static DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ChangeableTextblockTextbox), new PropertyMetadata(TextChangedCallback));
        #endregion

        #region Callback
        /// <summary>
        /// Null becomes "". The box is written only when it differs, which breaks the loop with
        /// textBox_TextChanged.
        /// </summary>
        private static void TextChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            string text = "";
            if (e.NewValue != null)
                text = e.NewValue as string;

            TextBox textBox = (d as ChangeableTextblockTextbox).textBox;
            if((textBox.Text == null) || (!(textBox.Text.Equals(text))))
                textBox.Text = text;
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

        /// <summary>
        /// A plain field, not bindable. It is read by the paste and typing filters below.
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
        /// Maximum length of the text box content. Null disables the check.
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
        public ChangeableTextblockTextbox()
		{
			this.InitializeComponent();
		}

        #region Events

        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Text = textBox.Text;
        }

        /// <summary>
        /// Keeps the editor visible if the mouse is still over the text box, for example when
        /// clicking back into it.
        /// </summary>
        private void textBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!textBox.IsMouseOver)
            {
                textBlock.Visibility = Visibility.Visible;
                textBox.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Reverts to the text block only when the text box is not being typed in.
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!textBox.IsKeyboardFocused)
            {
                textBlock.Visibility = Visibility.Visible;
                textBox.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Focus is forwarded to the inner text box and the caret area is scrolled to the end.
        /// </summary>
        private void UserControl_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            textBlock.Visibility = Visibility.Hidden;
            textBox.Visibility = Visibility.Visible;
            textBox.Focus();
            textBox.ScrollToEnd();
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            textBlock.Visibility = Visibility.Hidden;
            textBox.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Cancels the paste when it has disallowed characters or when the old text plus the pasted
        /// text would exceed Size.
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
        /// Empty compositions are skipped, so neither filter runs for them.
        /// </summary>
        private void textBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!String.IsNullOrEmpty(e.Text))
            {
                if (_digitOnly)
                    e.Handled = !IsTextAllowed(e.Text);

                if (_size != null && textBox.Text.Count() >= _size)
                    e.Handled = true;
            }
        }
        #endregion

        /// <summary>
        /// Returns true only when every character is a digit, '.' or '-'.
        /// </summary>
        private static bool IsTextAllowed(string text)
        {
            Regex regex = new Regex("[^0-9.-]+"); //regex that matches disallowed text
            return !regex.IsMatch(text);
        }
    }
}
