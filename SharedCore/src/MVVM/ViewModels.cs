using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Shared.Core.MVVM
{
    /// <summary>
    /// State of a plain view: visible, background, and a tap command.
    /// </summary>
    public class ViewViewModel : BindableBase
    {
        private bool _isVisible = true;
        private Color _bgColor = Color.Transparent;

        public ViewViewModel(Action command = null, int delay = 0)
        {
            Command = new DelegateCommand(command, delay);
            CommandExecute = command;
        }

        /// <summary>The tap's action itself (without the command's tap interval).</summary>
        public Action CommandExecute { get; }

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        public Color BgColor
        {
            get => _bgColor;
            set => SetProperty(ref _bgColor, value);
        }

        public ICommand Command { get; set; }
    }

    /// <summary>State of a label: its text, and whether it takes taps.</summary>
    public class LabelViewModel : ViewViewModel
    {
        private string _text;
        private bool _isEnable = true;

        public LabelViewModel(Action command = null, int delay = 0) : base(command, delay)
        {
        }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public bool IsEnable
        {
            get => _isEnable;
            set => SetProperty(ref _isEnable, value);
        }
    }

    /// <summary>State of a text with an icon in a bordered box (such as a search box).</summary>
    public class IconTextViewModel : LabelViewModel
    {
        private Color _borderColor;
        private Color _tinColor;

        public IconTextViewModel(Action command = null, int delay = 0) : base(command, delay)
        {
        }

        public Color BorderColor
        {
            get => _borderColor;
            set => SetProperty(ref _borderColor, value);
        }

        public Color TinColor
        {
            get => _tinColor;
            set => SetProperty(ref _tinColor, value);
        }
    }

    /// <summary>A page's list: the items it shows.</summary>
    public class ListViewViewModel<T> : BaseViewModel
    {
        private ObservableCollection<T> _dataSet;

        public ObservableCollection<T> DataSet
        {
            get => _dataSet;
            set => SetProperty(ref _dataSet, value);
        }
    }

    /// <summary>
    /// State of an image: its source and tint.
    /// </summary>
    public class ImageViewModel : BindableBase
    {
        private ImageSource _source;
        private Color _tintColor = Color.Transparent;
        private bool _isVisible = true;

        public ImageSource Source
        {
            get => _source;
            set => SetProperty(ref _source, value);
        }

        public Color TintColor
        {
            get => _tintColor;
            set => SetProperty(ref _tintColor, value);
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }
    }

    /// <summary>A pair of labels (a caption and its value), such as a fare estimate.</summary>
    public class LabelLabelViewModel : LabelViewModel
    {
        private string _title;

        public LabelLabelViewModel(Action command = null, int delay = 0) : base(command, delay)
        {
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }
    }

    /// <summary>A label of any value.</summary>
    public class LabelViewModel<T> : ViewViewModel
    {
        private T _text;

        public LabelViewModel(Action command = null, int delay = 0) : base(command, delay)
        {
        }

        public T Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }
    }

    /// <summary>A text and a title of any values, with the view (Model) that shows them, such as a booking button.</summary>
    public class LabelLabelViewModel<TText, TTitle, TModel> : LabelViewModel<TText>
    {
        private TTitle _title;

        public LabelLabelViewModel(Action command = null, int delay = 0) : base(command, delay)
        {
        }

        public TTitle Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public TModel Model { get; set; }
    }

    /// <summary>
    /// A list loaded from the network, with its state: the items (SetSuccess), or a message in
    /// their place (no network, no result, error); IsRefreshing while it loads.
    /// </summary>
    public class WaitListViewViewModel<T> : BindableLayoutViewModel<T>
    {
        private string _message;
        private bool _isRefreshing = true;

        public string Message
        {
            get => _message;
            set => SetProperty(ref _message, value);
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        protected static bool IsNetConnected() => Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet;

        protected void SetNotNetwork() => SetMessage(Resources.Strings.NotNetwork);

        protected void SetNoResult(string message) => SetMessage(message);

        protected void SetError(string message) => SetMessage(message);

        protected void SetSuccess(ObservableCollection<T> items)
        {
            DataSet = items;
            Message = null;
        }

        protected void RefreshComplete() => IsRefreshing = false;

        private void SetMessage(string message)
        {
            DataSet = new ObservableCollection<T>();
            Message = message;
            IsRefreshing = false;
        }
    }

    /// <summary>A list laid out in place (a bindable layout): its title and items, and the tap on one.</summary>
    public class BindableLayoutViewModel<T> : ListViewViewModel<T>
    {
        private string _title;

        public BindableLayoutViewModel()
        {
            ListViewTapCommand = new DelegateCommand<T>(ItemTappedExecute, 500);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public DelegateCommand<T> ListViewTapCommand { get; }

        public virtual void ItemTappedExecute(T item)
        {
        }
    }
}
