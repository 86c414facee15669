/*
 * A command whose parameter is converted to T before the delegate runs. It can always execute and
 * uses CommandManager requeries like RelayCommand.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace Tagman.ViewModel
{
	/// <summary>
	/// A string parameter (from XAML) is converted to T, e.g. a Page name.
	/// </summary>
	internal class RelayCommandGeneric<T> : ICommand
	{
		private readonly Action<T> _execute;

		public RelayCommandGeneric(Action<T> execute)
		{
			_execute = execute;
		}

		public event EventHandler CanExecuteChanged
		{
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// Conversion uses T's type converter with the invariant culture; for an enum, a member
			// name becomes that value.
			if (parameter is string && typeof(T) != typeof(string))
				parameter = TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString((string)parameter);

			// Null gives default(T); a non-string parameter of another type fails on the cast.
			_execute(parameter == null ? default(T) : (T)parameter);
		}
	}
}
