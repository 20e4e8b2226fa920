/*
 * Turns an event named by a string into a command call. On attach, it finds the event on the
 * view's runtime type by reflection, wraps OnEvent in a delegate of that event's own handler type
 * and subscribes it. On detach, it removes the same delegate. The behaviour's BindingContext
 * follows the view's, so Command and CommandParameter can bind to the view model. EventName must
 * be set before the behaviour is attached.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Shared.Core.Behavior
{
    /// <summary>Runs Command with CommandParameter when the view raises the event named EventName.</summary>
    public class EventToCommandBehavior : Behavior<View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

        private View _view;
        private EventInfo _event;
        private Delegate _handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        protected override void OnAttachedTo(View view)
        {
            base.OnAttachedTo(view);
            _view = view;
            // The behaviour binds in the view's context.
            BindingContext = view.BindingContext;
            view.BindingContextChanged += OnViewBindingContextChanged;
            // An unknown or misspelled event name throws here, when the behaviour is attached, not
            // later when the event would fire.
            _event = view.GetType().GetRuntimeEvent(EventName)
                     ?? throw new ArgumentException($"{view.GetType().Name} has no event {EventName}");
            // CreateDelegate accepts OnEvent's (object, EventArgs) signature for any handler type
            // whose args derive from EventArgs, because delegate parameters may be less derived.
            _handler = GetType().GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(_event.EventHandlerType, this);
            _event.AddEventHandler(view, _handler);
        }

        protected override void OnDetachingFrom(View view)
        {
            // Removal needs the very delegate that was added, which is why it is kept in _handler.
            _event?.RemoveEventHandler(view, _handler);
            view.BindingContextChanged -= OnViewBindingContextChanged;
            _view = null;
            base.OnDetachingFrom(view);
        }

        /// <summary>
        /// Without this, a view model set on the view after attaching would never reach the command
        /// bindings.
        /// </summary>
        private void OnViewBindingContextChanged(object sender, EventArgs e) => BindingContext = _view.BindingContext;

        private void OnEvent(object sender, EventArgs e)
        {
            // The event's own args are ignored. A command that is null or whose CanExecute is
            // false is skipped silently.
            if (Command?.CanExecute(CommandParameter) == true) Command.Execute(CommandParameter);
        }
    }
}
