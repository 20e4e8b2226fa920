/*
 * Builds one address row from an Entry and a Label that both show Text, with IsEdit choosing
 * between them: the Entry when true, the Label when false. A third label shows RightIcon when
 * IsVisibleRight is set. Each handler reads its command when the event fires, so commands may be
 * set or swapped after the row is built. Subclasses only choose the placeholder.
 */
using System.Windows.Input;
using Shared.Business.Resources;
using Xamarin.Forms;

namespace Shared.Business.Form.OldUi
{
    /// <summary>
    /// An address row of the old layout: the address, typed over when IsEdit (each change goes to
    /// TextChangeCommand) or shown as text that opens Command when tapped, and a right icon that
    /// runs RightCommand.
    /// </summary>
    public class AddressLayoutOldUi : ContentView
    {
        /// <summary>
        /// Two-way by default, so what is typed in the Entry flows through Text back to whatever
        /// property the page binds it to.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(AddressLayoutOldUi), null, BindingMode.TwoWay);
        /// <summary>
        /// True by default, so the Entry shows unless a subclass or page turns it off, as the newer
        /// rows do.
        /// </summary>
        public static readonly BindableProperty IsEditProperty = BindableProperty.Create(nameof(IsEdit), typeof(bool), typeof(AddressLayoutOldUi), true);
        public static readonly BindableProperty IsVisibleRightProperty = BindableProperty.Create(nameof(IsVisibleRight), typeof(bool), typeof(AddressLayoutOldUi), true);
        public static readonly BindableProperty RightIconProperty = BindableProperty.Create(nameof(RightIcon), typeof(string), typeof(AddressLayoutOldUi), "\uf002");
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(AddressLayoutOldUi));
        public static readonly BindableProperty RightCommandProperty = BindableProperty.Create(nameof(RightCommand), typeof(ICommand), typeof(AddressLayoutOldUi));
        public static readonly BindableProperty TextChangeCommandProperty = BindableProperty.Create(nameof(TextChangeCommand), typeof(ICommand), typeof(AddressLayoutOldUi));

        protected AddressLayoutOldUi(string placeholder)
        {
            var entry = new Entry { Placeholder = placeholder, HorizontalOptions = LayoutOptions.FillAndExpand };
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), source: this));
            entry.SetBinding(IsVisibleProperty, new Binding(nameof(IsEdit), source: this));
            // Fires on every keystroke and also when Text is set from code or a binding, since the
            // Entry follows Text. The new value goes to TextChangeCommand, and nothing happens
            // while that command is unset.
            entry.TextChanged += (sender, args) => TextChangeCommand?.Execute(args.NewTextValue);
            var label = new Label { HorizontalOptions = LayoutOptions.FillAndExpand };
            // TargetNullValue applies only to null, so a null Text shows the hint while an empty
            // string shows a blank label.
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this) { TargetNullValue = placeholder });
            // The inverted IsEdit keeps exactly one of the Entry and this label visible at any
            // time.
            label.SetBinding(IsVisibleProperty, new Binding(nameof(IsEdit), source: this, converter: new Core.Converter.InvertBooleanConverter()));
            // The tap reads Command at tap time and always passes null as its parameter.
            label.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Command?.Execute(null)) });
            var right = new Label { FontFamily = FontFamily.FontAwesome5ProLight };
            right.SetBinding(Label.TextProperty, new Binding(nameof(RightIcon), source: this));
            right.SetBinding(IsVisibleProperty, new Binding(nameof(IsVisibleRight), source: this));
            // Works like the text tap: RightCommand is read when tapped and gets null.
            right.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => RightCommand?.Execute(null)) });
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { entry, label, right } };
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public bool IsEdit
        {
            get => (bool)GetValue(IsEditProperty);
            set => SetValue(IsEditProperty, value);
        }

        public bool IsVisibleRight
        {
            get => (bool)GetValue(IsVisibleRightProperty);
            set => SetValue(IsVisibleRightProperty, value);
        }

        public string RightIcon
        {
            get => (string)GetValue(RightIconProperty);
            set => SetValue(RightIconProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public ICommand RightCommand
        {
            get => (ICommand)GetValue(RightCommandProperty);
            set => SetValue(RightCommandProperty, value);
        }

        public ICommand TextChangeCommand
        {
            get => (ICommand)GetValue(TextChangeCommandProperty);
            set => SetValue(TextChangeCommandProperty, value);
        }
    }

    /// <summary>The pickup row.</summary>
    public class FromAddressLayoutOldUi : AddressLayoutOldUi
    {
        public FromAddressLayoutOldUi() : base(Strings.FromAddressHint)
        {
        }
    }

    /// <summary>The destination row.</summary>
    public class ToAddressLayoutOldUi : AddressLayoutOldUi
    {
        public ToAddressLayoutOldUi() : base(Strings.ToAddressHint)
        {
        }
    }
}
