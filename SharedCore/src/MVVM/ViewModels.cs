using System;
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

        public ICommand Command { get; }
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
