/*
 * Wraps an action as a WPF ICommand that can always run and passes the command parameter straight
 * to it; CanExecuteChanged subscriptions go to CommandManager.RequerySuggested.
 */
using System;
using System.Windows.Input;

namespace selrira_kryptonite.Utilities
{
    /// <summary>
    /// A command that runs the given action; it can always execute.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;

        public RelayCommand(Action<object> execute)
        {
            // A null action is rejected here, so Execute never has to check for one.
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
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
            execute(parameter);
        }
    }
}
