// Stand-in for the maker's MVVM library, which no registry serves: a command that runs an
// asynchronous action.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Teltonika.WPF.Base
{
    public class AsyncCommand : ICommand
    {
        private readonly Func<CancellationToken, Task> _execute;

        public AsyncCommand(Func<CancellationToken, Task> execute)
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

        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }

        public Task ExecuteAsync(object parameter)
        {
            return _execute(CancellationToken.None);
        }
    }
}
