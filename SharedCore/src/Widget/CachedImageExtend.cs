/*
 * Adds two bindable values to the cached image: a tint colour, transparent by default, and a
 * command for load failures. This class only stores them and does not itself tint the image or run
 * the command.
 */
using System.Windows.Input;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Shared.Core.Widget
{
    /// <summary>A cached image that can be tinted, with the command run when it fails to load.</summary>
    public class CachedImageExtend : CachedImage
    {
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(CachedImageExtend), Color.Transparent);

        /// <summary>
        /// Has no default, so it is null until it is bound.
        /// </summary>
        public static readonly BindableProperty ErrorCommandProperty =
            BindableProperty.Create(nameof(ErrorCommand), typeof(ICommand), typeof(CachedImageExtend));

        public Color TintColor
        {
            get => (Color)GetValue(TintColorProperty);
            set => SetValue(TintColorProperty, value);
        }

        public ICommand ErrorCommand
        {
            get => (ICommand)GetValue(ErrorCommandProperty);
            set => SetValue(ErrorCommandProperty, value);
        }
    }
}
