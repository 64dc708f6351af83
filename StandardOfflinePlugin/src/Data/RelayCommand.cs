using System;
using System.Windows.Input;

namespace StandardOfflinePlugin.Data
{
  /// <summary>
  /// A command that runs the given action with the command parameter; it can always execute.
  /// </summary>
  public class RelayCommand : ICommand
  {
    private readonly Action<object> _execute;

    public RelayCommand(Action<object> execute)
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
      _execute(parameter);
    }
  }
}
