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
        }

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
    public class LabelLabelViewModel : BindableBase
    {
    }
}
