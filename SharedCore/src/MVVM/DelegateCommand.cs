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
        private readonly int _delay;
        private DateTime _lastRun = DateTime.MinValue;

        public DelegateCommand(Action<T> execute, int delay = 0)
        {
            _execute = execute;
            _delay = delay;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            var now = DateTime.UtcNow;
            if (_delay > 0 && (now - _lastRun).TotalMilliseconds < _delay) return;
            _lastRun = now;
            _execute?.Invoke(Cast(parameter));
        }

        private static T Cast(object parameter) => parameter is T t ? t : default;
    }

    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action execute, int delay = 0)
            : base(_ => execute?.Invoke(), delay)
        {
        }

        public DelegateCommand(Action execute, long delay)
            : this(execute, (int)delay)
        {
        }
    }
}
