using System;
using System.Windows.Input;

namespace Shared.Core.MVVM
{
    /// <summary>
    /// A command over an action; with a delay, taps within that many milliseconds of the last run
    /// are ignored, so a double tap runs it once.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;
        private readonly int _delay;
        private DateTime _lastRun = DateTime.MinValue;

        public DelegateCommand(Action<T> execute, int delay = 0, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _delay = delay;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(Cast(parameter));

        public void Execute(object parameter)
        {
            var now = DateTime.UtcNow;
            if (_delay > 0 && (now - _lastRun).TotalMilliseconds < _delay) return;
            _lastRun = now;
            _execute?.Invoke(Cast(parameter));
        }

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        private static T Cast(object parameter) => parameter is T t ? t : default;
    }

    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action execute, int delay = 0)
            : base(_ => execute?.Invoke(), delay)
        {
        }
    }
}
