using System.Collections.ObjectModel;
using System.Threading;

namespace Tagman.Utils
{
	/// <summary>
	/// An ObservableCollection that may be changed from a worker: each change is handed to the
	/// thread that created it, through its SynchronizationContext.
	/// </summary>
	public class ThreadSafeObservableCollection<T> : ObservableCollection<T>
	{
		private readonly SynchronizationContext _context = SynchronizationContext.Current;

		private void Run(SendOrPostCallback change)
		{
			if (_context == null || SynchronizationContext.Current == _context)
				change(null);
			else
				_context.Send(change, null);
		}

		protected override void InsertItem(int index, T item)
		{
			Run(s => base.InsertItem(index, item));
		}

		protected override void RemoveItem(int index)
		{
			Run(s => base.RemoveItem(index));
		}

		protected override void SetItem(int index, T item)
		{
			Run(s => base.SetItem(index, item));
		}

		protected override void MoveItem(int oldIndex, int newIndex)
		{
			Run(s => base.MoveItem(oldIndex, newIndex));
		}

		protected override void ClearItems()
		{
			Run(s => base.ClearItems());
		}
	}
}
