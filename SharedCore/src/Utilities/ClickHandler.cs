/*
 * Forwards a tap to the wrapped handler only when the interval has passed since the last forwarded
 * tap.
 */
using System;

namespace Shared.Core.Utilities
{
    /// <summary>A tap handler that ignores a second tap within the interval (ms).</summary>
    public class ClickHandler
    {
        private readonly EventHandler _handler;
        private readonly int _interval;
        private DateTime _last = DateTime.MinValue;

        public ClickHandler(EventHandler handler, int interval = 500)
        {
            _handler = handler;
            _interval = interval;
        }

        public void Click(object sender, EventArgs e)
        {
            // Dropped taps leave _last unchanged. With 500 ms, taps at 0, 300 and 600 ms run the
            // handler at 0 and 600.
            if ((DateTime.Now - _last).TotalMilliseconds < _interval) return;
            _last = DateTime.Now;
            _handler?.Invoke(sender, e);
        }
    }
}
