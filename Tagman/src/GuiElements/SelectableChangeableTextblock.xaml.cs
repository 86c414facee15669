using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Tagman.GuiElements {
    /// <summary>
    /// Interaction logic for SelectableChangeableTextblock.xaml
    /// </summary>
    public partial class SelectableChangeableTextblock : UserControl {
        public static DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string),typeof(SelectableChangeableTextblock),new PropertyMetadata(TextChangedCallback));
        public static DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(SelectableChangeableTextblock), new PropertyMetadata(CheckBoxIsCheckedCallback));
        public static DependencyProperty IsCheckBoxVisibleProperty = DependencyProperty.Register("IsCheckBoxVisible", typeof(bool), typeof(SelectableChangeableTextblock), new PropertyMetadata(CheckBoxIsVisibleCallback));
        /// <summary>
        /// The list's type is string, unlike the album box's Release list.
        /// </summary>
        public static DependencyProperty ListProperty = DependencyProperty.Register("ComboBoxList", typeof(List<string>), typeof(SelectableChangeableTextblock), new PropertyMetadata(ListChangedCallback));
        public event SelectionChangedHandler SelectionChanged;
        public SelectableChangeableTextblock() {
            InitializeComponent();
            // Both properties default to false. Changing them to true here runs their callbacks,
            // and the IsChecked setter enables EditMenu.
            IsCheckBoxVisible = true;
            IsChecked = true;
        }

        private static void TextChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            TextBox textBox = ((SelectableChangeableTextblock)d).textBox;
            // textBox.Text is compared directly. A null value never equals it, so null becomes "".
            if (!textBox.Text.Equals(e.NewValue as string)) {
                if (e.NewValue == null) {
                    textBox.Text = "";
                } else {
                    textBox.Text = e.NewValue as string;
                }
            }
            ComboBox comboBox = ((SelectableChangeableTextblock)d).comboBox;
            if (!comboBox.Text.Equals(e.NewValue as string)) {
                if (e.NewValue == null) {
                    comboBox.Text = "";
                } else {
                    comboBox.Text = e.NewValue as string;
                }
            }
        }

        /// <summary>
        /// SetValue and bindings skip the CLR setter that enables EditMenu. This callback only
        /// updates the checkbox, whose Checked/Unchecked handlers then call the setter. EditMenu
        /// therefore follows only when the checkbox state actually changes.
        /// </summary>
        private static void CheckBoxIsCheckedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (e.NewValue == null)
                return;
            CheckBox checkBox = ((SelectableChangeableTextblock)d).checkBox;

            if (e.NewValue is bool) {
                checkBox.IsChecked = (bool) e.NewValue;
            }
        }
        private static void CheckBoxIsVisibleCallback(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (e.NewValue == null)
                return;
            CheckBox checkBox = ((SelectableChangeableTextblock)d).checkBox;
            if (e.NewValue is bool) {
                if ((bool)e.NewValue) {
                    checkBox.Visibility = Visibility.Visible;
                } else {
                    // Hidden rather than Collapsed keeps the checkbox's space, so the text field
                    // does not shift.
                    checkBox.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// A null or empty list here clears the items and switches back to the text box. A
        /// non-empty list shows the combo box in place of the text box until the list changes.
        /// </summary>
        private static void ListChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var list = e.NewValue as List<string>;
            ComboBox comboBox = ((SelectableChangeableTextblock)d).comboBox;
            TextBox textBox = ((SelectableChangeableTextblock)d).textBox;
            comboBox.ItemsSource = list;
            if (list != null && list.Count > 0) {
                comboBox.Visibility = Visibility.Visible;
                textBox.Visibility = Visibility.Hidden;
            } else {
                comboBox.Visibility = Visibility.Hidden;
                textBox.Visibility = Visibility.Visible;
            }
        }

        [System.ComponentModel.Browsable(true), System.ComponentModel.Category("Common")]
        public string Text {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        [System.ComponentModel.Browsable(true), System.ComponentModel.Category("Common")]
        public bool IsChecked {
            get { return (bool)GetValue(IsCheckedProperty); }
            set {
                // EditMenu is enabled or disabled only in this setter.
                SetValue(IsCheckedProperty, value);
                if (value) {
                    EditMenu.IsEnabled = true;
                } else {
                    EditMenu.IsEnabled = false;
                }
            }
        }
        [System.ComponentModel.Browsable(true), System.ComponentModel.Category("Common")]
        public bool IsCheckBoxVisible {
            get { return (bool)GetValue(IsCheckBoxVisibleProperty); }
            set { SetValue(IsCheckBoxVisibleProperty, value); }
        }

        [System.ComponentModel.Browsable(true), System.ComponentModel.Category("Common")]
        public List<string> ComboBoxList {
            get { return (List<string>) GetValue(ListProperty); }
            set { SetValue(ListProperty, value); }
        }
       
        private bool _digitOnly;
        private int? _size;
        [System.ComponentModel.Browsable(true), System.ComponentModel.Category("Common")]
        public bool DigitOnly {
            get { return _digitOnly; }
            set { _digitOnly = value; }
        }
        [System.ComponentModel.Browsable(true), System.ComponentModel.Category("Common")]
        public bool AutoCompletion {
            get { return comboBox.IsTextSearchEnabled; }
            set { comboBox.IsTextSearchEnabled = value; }
        }
        [System.ComponentModel.Browsable(true), System.ComponentModel.Category("Common")]
        public int? Size {
            get { return _size; }
            set { _size = value; }
        }
        
        
        

        private void textBox_TextChanged(object sender, TextChangedEventArgs e) {
            Text = textBox.Text;
        }
        private void PastingHandler(object sender, DataObjectPastingEventArgs e) {
            var text = (string)e.DataObject.GetData(typeof(string));
            // Any disallowed character in the pasted text cancels the whole paste.
            if ((_digitOnly && !IsTextAllowed(text))) {
                e.CancelCommand();
                return;
            }

            // The length is counted over the whole current text plus the pasted text. With Size 4
            // and "19", pasting "200" is refused.
            if ((_size != null) && ((textBox.Text + text).Length > _size.Value)) {
                e.CancelCommand();
                return;
            }
        }
        private void textBox_PreviewTextInput(object sender, TextCompositionEventArgs e) {
            if (_digitOnly) {
                e.Handled = !IsTextAllowed(e.Text);
            }

            // At Size characters every further keystroke is blocked, regardless of the digit
            // check's result.
            if ((_size != null) && (textBox.Text.Count() >= _size.Value)) {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Digits, '.' and '-' only; "-3" passes and "3a" fails.
        /// </summary>
        private static bool IsTextAllowed(string text) {
            Regex regex = new Regex("[^0-9.-]+");
            return !regex.IsMatch(text);
        }

        private void comboBox_KeyUp(object sender, KeyEventArgs e) {
            Text = comboBox.Text;
        }

        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            var str = comboBox.SelectedItem as string;
            // With a subscriber, the event is raised before the text changes, so handlers still
            // see the old Text. Text then updates through textBox_TextChanged. Without a
            // subscriber, Text is set directly.
            if (str != null) {
                if (SelectionChanged != null) {
                    SelectionChanged.Invoke(this, str);
                    textBox.Text = str;
                } else {
                    Text = str;
                }
            }
        }

        /// <summary>
        /// The checkbox drives IsChecked through the CLR setter, which keeps EditMenu's enabled
        /// state in step with it.
        /// </summary>
        private void CheckBox_OnChecked(object sender, RoutedEventArgs e) {
            IsChecked = true;
        }

        private void CheckBox_OnUnchecked(object sender, RoutedEventArgs e) {
            IsChecked = false;
        }
    }
}
