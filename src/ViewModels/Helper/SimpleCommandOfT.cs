using System;
using System.Windows.Input;

namespace DeepL.ViewModels.Helper;

/// <summary>
/// A command that can always execute, with a parameter of type T.
/// </summary>
public class SimpleCommand<T> : ICommand
{
    private readonly Action<T> execute;

    public SimpleCommand(Action<T> execute) => this.execute = execute;

    public event EventHandler? CanExecuteChanged { add { } remove { } }

    public bool CanExecute(object? parameter) => true;

    public void Execute(object? parameter) => execute((T)parameter!);
}
