using System.Collections.Generic;
using Shared.Core.Interface;

namespace Shared.Core.Utilities
{
    /// <summary>The view models that follow the soft keyboard; the platform tells it when the keyboard shows or hides.</summary>
    public class SoftKeyboardHandler
    {
        private readonly List<ISoftKeyboardCycle> _subscribers = new List<ISoftKeyboardCycle>();

        public static SoftKeyboardHandler Current { get; } = new SoftKeyboardHandler();

        public void Subscribe(ISoftKeyboardCycle subscriber)
        {
            if (!_subscribers.Contains(subscriber)) _subscribers.Add(subscriber);
        }

        public void UnSubscribe(ISoftKeyboardCycle subscriber)
        {
            _subscribers.Remove(subscriber);
        }
    }
}
