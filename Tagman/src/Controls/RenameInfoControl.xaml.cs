using System.Windows.Controls;

namespace Tagman.Controls
{
	/// <summary>
	/// Interaction logic for RenameInfoControl.xaml
	/// </summary>
	public partial class RenameInfoControl : UserControl
	{
		/// <summary>
		/// Only loads the XAML; no data context or bindings are set up here.
		/// </summary>
		public RenameInfoControl()
		{
			InitializeComponent();
		}
	}
}
