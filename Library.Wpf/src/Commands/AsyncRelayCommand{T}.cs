/*
 * Typed counterpart of AsyncRelayCommand: it has the same overlap guard and requery calls, and
 * also converts the untyped command parameter to T before canExecute or execute sees it.
 */
namespace Library.Wpf.Commands;

using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

public class AsyncRelayCommand<T> : ICommand
{
    private readonly Func<T, Task> _execute;

    private readonly Func<T, bool> _canExecute;

    // For optimized thread-safety
    private long _isExecuting;

    public AsyncRelayCommand(
        Func<T, Task> execute,
        Func<T, bool> canExecute = null)
    {
        this._execute = execute ?? throw new ArgumentNullException(nameof(execute));
        this._canExecute = canExecute;
    }

    public event EventHandler CanExecuteChanged
    {
        add => CommandManager.RequerySuggested += value;

        remove => CommandManager.RequerySuggested -= value;
    }

    /// <summary>
    /// This method is public, so callers can force a requery after changing state that canExecute
    /// reads.
    /// </summary>
    public void RaiseCanExecuteChanged()
    {
        CommandManager.InvalidateRequerySuggested();
    }

    public bool CanExecute(object parameter)
    {
        // As in the untyped command, the overlap guard runs with or without canExecute.
        if (Interlocked.Read(ref this._isExecuting) != 0)
        {
            return false;
        }

        if (this._canExecute == null)
        {
            return true;
        }

        // A null parameter is passed on as default(T), for example 0 when T is int, or null for a
        // reference type.
        if (parameter == null)
        {
            return this._canExecute(default);
        }

        // A parameter of another IConvertible type goes through Convert.ChangeType. For example,
        // the string "5" with T as int yields 5, while "abc" throws a FormatException out of
        // CanExecute.
        if (parameter.GetType() != typeof(T) && parameter is IConvertible)
        {
            return this._canExecute((T)Convert.ChangeType(
                parameter,
                typeof(T),
                null));
        }

        if (parameter is T genericParameter)
        {
            return this._canExecute(genericParameter);
        }

        // A parameter that is neither convertible nor of type T makes the command unavailable.
        return false;
    }

    public async void Execute(object parameter)
    {
        await this.ExecuteAsync(parameter)
            .ConfigureAwait(false);
    }

    private async Task ExecuteAsync(object parameter)
    {
        if (!this.CanExecute(parameter))
        {
            return;
        }

        Interlocked.Exchange(ref this._isExecuting, 1);
        RaiseCanExecuteChanged();

        try
        {
            // The same conversion order as CanExecute, so execution sees the value that was
            // checked. Each run resumes on the caller's context, so the requery in finally
            // reaches the UI dispatcher.
            if (parameter == null)
            {
                await this._execute(default);

                return;
            }

            if (parameter.GetType() != typeof(T) && parameter is IConvertible)
            {
                await this._execute((T)Convert.ChangeType(
                        parameter,
                        typeof(T),
                        null));

                return;
            }

            if (parameter is T genericParameter)
            {
                await this._execute(genericParameter);
            }
        }
        finally
        {
            // There is no catch block, so any exception from _execute, cancellation included,
            // propagates out of Execute after the flag is reset here.
            Interlocked.Exchange(ref this._isExecuting, 0);
            RaiseCanExecuteChanged();
        }
    }
}
