using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace Tagman.Controls
{
    /// <summary>
    /// Split button: the button runs the chosen entry, the combo box chooses it. The entries are
    /// the SelectButtonMenuItems written as content.
    /// </summary>
    [ContentProperty("Items")]
    public class SelectButton : UserControl
    {
        private readonly Button _button = new Button();
        private readonly ComboBox _comboBox = new ComboBox();
        private bool _filling;

        public SelectButton()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(_button);
            panel.Children.Add(_comboBox);
            Content = panel;

            _button.Click += (sender, e) => Click?.Invoke(this, e);
            _comboBox.SelectionChanged += (sender, e) =>
            {
                e.Handled = true;
                _button.SetBinding(ContentProperty, new Binding("Text") { Source = SelectedIndex >= 0 ? Items[SelectedIndex] : null });
                if (!_filling) SelectionChanged?.Invoke(this, e);
            };
        }

        public SelectButtonMenuItemCollection Items { get; } = new SelectButtonMenuItemCollection();

        public int SelectedIndex
        {
            get { return _comboBox.SelectedIndex; }
            set { _comboBox.SelectedIndex = value; }
        }

        public event RoutedEventHandler Click;

        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// The items are all read once XAML has set them; the first is chosen without raising
        /// SelectionChanged.
        /// </summary>
        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);

            _filling = true;
            foreach (var item in Items)
            {
                var comboBoxItem = new ComboBoxItem();
                comboBoxItem.SetBinding(ContentProperty, new Binding("Text") { Source = item });
                _comboBox.Items.Add(comboBoxItem);
            }
            if (Items.Count > 0) _comboBox.SelectedIndex = 0;
            _filling = false;
        }
    }
}
