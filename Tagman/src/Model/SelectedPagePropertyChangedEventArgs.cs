/*
 * Property-change arguments that also carry the direction of a page switch, so handlers know which
 * way to move.
 */
using System.ComponentModel;
using GuiUtils;

namespace Tagman.Model
{
	internal class SelectedPagePropertyChangedEventArgs : PropertyChangedEventArgs
	{
		public SelectedPagePropertyChangedEventArgs(string propertyName, FormSwitcher.MoveingTypes direction) : base(propertyName)
		{
			Direction = direction;
		}

		public FormSwitcher.MoveingTypes Direction { get; private set; }
	}
}
