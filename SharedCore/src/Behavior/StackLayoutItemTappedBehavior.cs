/*
 * Attaches a tap recognizer to each child of the StackLayout, both those present at attach and any
 * added later. A tap runs Command with that child's BindingContext, which for a bindable layout is
 * the item it shows. The behaviour's context follows the layout's so Command can bind to the view
 * model.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Shared.Core.Behavior
{
    /// <summary>A tap on an item of a bindable-layout StackLayout runs Command with that item.</summary>
    public class StackLayoutItemTappedBehavior : Behavior<StackLayout>
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(StackLayoutItemTappedBehavior));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(StackLayout layout)
        {
            base.OnAttachedTo(layout);
            BindingContext = layout.BindingContext;
            layout.BindingContextChanged += (sender, e) => BindingContext = layout.BindingContext;
            foreach (var child in layout.Children) AddTap(child);
            // Rows that BindableLayout adds after items change also get a tap. An added element
            // that is not a View arrives as null and is skipped.
            layout.ChildAdded += (sender, e) => AddTap(e.Element as View);
        }

        private void AddTap(View item)
        {
            item?.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    // The item is read when the tap happens, so a row whose context changed passes
                    // its current item.
                    if (Command?.CanExecute(item.BindingContext) == true) Command.Execute(item.BindingContext);
                })
            });
        }
    }
}
