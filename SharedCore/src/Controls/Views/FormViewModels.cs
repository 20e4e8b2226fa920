/*
 * Bindable state objects for form controls, where each setter goes through SetProperty so that
 * bound views refresh only when a value really changes. Text-field models build on one another,
 * from a plain entry to a required entry to one that also carries a typed Model. A radio group
 * holds a picked value. A combo box holds a collection plus an index, and its picked item is
 * derived from that index on each read. A check box wraps its tap action in a command.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Shared.Core.MVVM;
using Xamarin.Forms;

namespace Shared.Core.Controls.Views
{
    /// <summary>State of a text field: its text, placeholder, visibility and error mark.</summary>
    public class EntryViewModel : BindableBase
    {
        private string _text;
        private string _placeholder;
        /// <summary>
        /// Starts true, so a new field shows until a caller hides it.
        /// </summary>
        private bool _isVisible = true;
        private bool _isError;
        /// <summary>
        /// Text starts black until a caller sets another colour.
        /// </summary>
        private Color _textColor = Color.Black;
        private Thickness _margin;

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public string Placeholder
        {
            get => _placeholder;
            set => SetProperty(ref _placeholder, value);
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        public bool IsError
        {
            get => _isError;
            set => SetProperty(ref _isError, value);
        }

        public Color TextColor
        {
            get => _textColor;
            set => SetProperty(ref _textColor, value);
        }

        public Thickness Margin
        {
            get => _margin;
            set => SetProperty(ref _margin, value);
        }
    }

    /// <summary>A text field that the form may require.</summary>
    public class EntryRequireViewModel : EntryViewModel
    {
        private bool _isRequiredInput;

        public bool IsRequiredInput
        {
            get => _isRequiredInput;
            set => SetProperty(ref _isRequiredInput, value);
        }
    }

    /// <summary>A required field whose text shows a value (Model), such as a picked date.</summary>
    public class EntryRequireViewModel<T> : EntryRequireViewModel
    {
        private T _model;

        public T Model
        {
            get => _model;
            set => SetProperty(ref _model, value);
        }
    }

    /// <summary>A group of radio buttons: the value picked.</summary>
    public class RadioButtonViewModel<T> : BindableBase
    {
        private bool _isVisible = true;
        private T _selectedValue;

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        public T SelectedValue
        {
            get => _selectedValue;
            set => SetProperty(ref _selectedValue, value);
        }
    }

    /// <summary>One choice of a combo box: the value and its text.</summary>
    public class ComboBoxItemViewModel<T>
    {
        public ComboBoxItemViewModel(T model, Func<T, string> toText)
        {
            Model = model;
            // Text is fixed here: toText runs once, so later changes inside the model are not
            // reflected, and a null toText throws.
            Text = toText(model);
        }

        public T Model { get; }

        public string Text { get; }

        /// <summary>
        /// Lets views that show an item through ToString display Text.
        /// </summary>
        public override string ToString() => Text;
    }

    /// <summary>A combo box: its choices and the index picked.</summary>
    public class ComboBoxViewModel<T> : BindableBase
    {
        private bool _isVisible = true;
        /// <summary>
        /// -1 means nothing is picked, and SelectedItem then yields default.
        /// </summary>
        private int _selectedIndex = -1;

        public ComboBoxViewModel(ObservableCollection<T> items)
        {
            // Only the reference is kept, so the caller's later adds and removes show up in Items.
            Items = items;
        }

        public ObservableCollection<T> Items { get; }

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        public int SelectedIndex
        {
            get => _selectedIndex;
            // Only SelectedIndex is announced here, so a binding to SelectedItem gets no change
            // notice from this setter.
            set => SetProperty(ref _selectedIndex, value);
        }

        /// <summary>
        /// Computed on each read. An out-of-range index, for example -1, or Items.Count after items
        /// are removed, gives default instead of throwing.
        /// </summary>
        public T SelectedItem => SelectedIndex >= 0 && SelectedIndex < Items.Count ? Items[SelectedIndex] : default;
    }

    /// <summary>A check box whose tap runs the action given.</summary>
    public class CheckBoxViewModel : BindableBase
    {
        private bool _isChecked;

        public CheckBoxViewModel(Action toggle)
        {
            // The toggle runs on each tap with no delay, and the command itself does not change
            // IsChecked.
            Command = new DelegateCommand(toggle);
        }

        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }

        public ICommand Command { get; }
    }
}
