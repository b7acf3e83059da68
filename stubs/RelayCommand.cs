// Stand-in for the maker's MVVM library, which no registry serves: a command that runs an action
// with the command's parameter.
using System;
using System.Windows.Input;

namespace Teltonika.WPF.Base
{
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public RelayCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute((T)parameter);
        }
    }
}
