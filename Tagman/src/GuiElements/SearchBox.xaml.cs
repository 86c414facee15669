/*
 * Wraps a text box that raises Search with the current text on every change, showing a clear
 * button only while text is present. Clearing, by button or by setting Text, also passes through
 * TextChanged, so listeners receive the empty string too.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Tagman.ViewModel;

namespace Tagman.GuiElements
{
    /// <summary>
    /// Interaction logic for SearchBox.xaml
    /// </summary>
    public partial class SearchBox : UserControl
    {
        public SearchBox()
        {
            InitializeComponent();
        }

        public event TextEventHandler Search;

        private void textBoxSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (String.IsNullOrEmpty(textBoxSearch.Text))
            {
                buttonClear.Visibility = Visibility.Collapsed;
            }
            else
            {
                buttonClear.Visibility = System.Windows.Visibility.Visible;
            }
            // Raised on each change, with no delay or batching.
            if (Search != null)
            {
                Search(this, textBoxSearch.Text);
            }
        }

        private void buttonClear_Click(object sender, RoutedEventArgs e)
        {
            // Setting the text triggers textBoxSearch_TextChanged, which hides the button and
            // raises Search with an empty string.
            textBoxSearch.Text = "";
        }

        public string Text
        {
            get
            {
                return textBoxSearch.Text;
            }
            set
            {
                // Null becomes an empty string before it reaches the text box.
                if (value != null)
                {
                    textBoxSearch.Text = value;
                }
                else
                {
                    textBoxSearch.Text = "";
                }
            }
        }
    }
}
