/*
 * Wraps an asynchronous delegate as a WPF command that refuses to start a second run while one is
 * in progress. The _isExecuting flag is read and written with Interlocked and forms part of
 * CanExecute. Each start and finish calls CommandManager.InvalidateRequerySuggested, so bound
 * controls query again and disable or enable themselves.
 */
namespace Library.Wpf.Commands;

using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

public class AsyncRelayCommand : ICommand
{
    private readonly Func<Task> _execute;

    private readonly Func<bool> _canExecute;

    // For optimized thread-safety
    private long _isExecuting;

    public AsyncRelayCommand(
        Func<Task> execute,
        Func<bool> canExecute = null)
    {
        this._execute = execute ?? throw new ArgumentNullException(nameof(execute));
        this._canExecute = canExecute;
    }

    /// <summary>
    /// Subscriptions go straight to CommandManager.RequerySuggested, so handlers also fire on the
    /// manager's own requery triggers, not only on this command's.
    /// </summary>
    public event EventHandler CanExecuteChanged
    {
        add => CommandManager.RequerySuggested += value;

        remove => CommandManager.RequerySuggested -= value;
    }

    private static void RaiseCanExecuteChanged()
    {
        CommandManager.InvalidateRequerySuggested();
    }

    public bool CanExecute(object parameter)
    {
        // The in-progress guard applies with or without a canExecute delegate.
        return Interlocked.Read(ref this._isExecuting) == 0 && (this._canExecute == null || this._canExecute());
    }

    public async void Execute(object parameter)
    {
        await this.ExecuteAsync(parameter)
            .ConfigureAwait(false);
    }

    private async Task ExecuteAsync(object parameter)
    {
        // CanExecute is checked again here, so a call made during a run, or while canExecute
        // returns false, returns without invoking the delegate.
        if (!this.CanExecute(parameter))
        {
            return;
        }

        Interlocked.Exchange(ref this._isExecuting, 1);
        RaiseCanExecuteChanged();

        try
        {
            // Resumes on the caller's context, so the requery below reaches the UI dispatcher.
            await this._execute();
        }
        catch (OperationCanceledException)
        {
            // ignore
        }
        finally
        {
            Interlocked.Exchange(ref this._isExecuting, 0);
            RaiseCanExecuteChanged();
        }
    }
}
