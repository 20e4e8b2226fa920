/*
 * An image source that only carries a package name as a bindable property; it counts as empty when
 * that name is null or "", and the class holds no loading logic of its own.
 */
using Xamarin.Forms;

namespace Shared.Core.Widget
{
    /// <summary>The launcher icon of an installed app, by package name.</summary>
    public sealed class PackageNameSource : ImageSource
    {
        public static readonly BindableProperty PackageNameProperty =
            BindableProperty.Create(nameof(PackageName), typeof(string), typeof(PackageNameSource));

        public string PackageName
        {
            get => (string)GetValue(PackageNameProperty);
            set => SetValue(PackageNameProperty, value);
        }

        public override bool IsEmpty => string.IsNullOrEmpty(PackageName);
    }
}
