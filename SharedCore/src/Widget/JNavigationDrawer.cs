/*
 * Lays out a page body with a slide-over navigation panel. The outer grid has no row or column
 * definitions, so all three children share its single cell and each later child covers the earlier
 * ones. The view properties copy whatever is set into fixed ContentView holders, and the two
 * height properties resize the panel's header and footer rows. IsOpen is the single switch: its
 * change callback shows or hides the panel and the dimming scrim together and then runs
 * ToggleCommand. ToggleDrawer and a tap on the scrim only write IsOpen.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Shared.Core.Widget
{
    /// <summary>A layout that shows ContentView and, while open, a side drawer (header and content) over it.</summary>
    public class JNavigationDrawer : Grid
    {
        /// <summary>Width of the drawer panel.</summary>
        private const double DrawerPanelWidth = 280;

        /// <summary>
        /// The holders are created by field initializers before any property can change, so this
        /// callback can always write into _content; setting null empties the holder.
        /// </summary>
        public static readonly BindableProperty ContentViewProperty =
            BindableProperty.Create(nameof(ContentView), typeof(View), typeof(JNavigationDrawer),
                propertyChanged: (bindable, oldValue, newValue) => ((JNavigationDrawer)bindable)._content.Content = (View)newValue);

        public static readonly BindableProperty DrawerHeaderViewProperty =
            BindableProperty.Create(nameof(DrawerHeaderView), typeof(View), typeof(JNavigationDrawer),
                propertyChanged: (bindable, oldValue, newValue) => ((JNavigationDrawer)bindable)._drawerHeader.Content = (View)newValue);

        public static readonly BindableProperty DrawerContentViewProperty =
            BindableProperty.Create(nameof(DrawerContentView), typeof(View), typeof(JNavigationDrawer),
                propertyChanged: (bindable, oldValue, newValue) => ((JNavigationDrawer)bindable)._drawerContent.Content = (View)newValue);

        /// <summary>
        /// Row 0 is the header row built in the constructor, and row 2 is the footer. Default
        /// values do not raise propertyChanged, so the constructor reads both height getters itself
        /// to size these rows.
        /// </summary>
        public static readonly BindableProperty DrawerHeaderHeightProperty =
            BindableProperty.Create(nameof(DrawerHeaderHeight), typeof(double), typeof(JNavigationDrawer), 100d,
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((JNavigationDrawer)bindable)._drawer.RowDefinitions[0].Height = new GridLength((double)newValue));

        /// <summary>Height of the empty space at the foot of the drawer.</summary>
        public static readonly BindableProperty DrawerFooterHeightProperty =
            BindableProperty.Create(nameof(DrawerFooterHeight), typeof(double), typeof(JNavigationDrawer), 0d,
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((JNavigationDrawer)bindable)._drawer.RowDefinitions[2].Height = new GridLength((double)newValue));

        /// <summary>
        /// TwoWay, so a close from a scrim tap or from ToggleDrawer flows back to the bound source.
        /// The callback runs only when the value really changes, so setting false on a closed
        /// drawer runs no ToggleCommand.
        /// </summary>
        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(JNavigationDrawer), false, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((JNavigationDrawer)bindable).OnIsOpenChanged());

        /// <summary>Run with the new IsOpen value each time the drawer opens or closes.</summary>
        public static readonly BindableProperty ToggleCommandProperty =
            BindableProperty.Create(nameof(ToggleCommand), typeof(ICommand), typeof(JNavigationDrawer));

        private readonly Xamarin.Forms.ContentView _content = new Xamarin.Forms.ContentView();
        private readonly Xamarin.Forms.ContentView _drawerHeader = new Xamarin.Forms.ContentView();
        private readonly Xamarin.Forms.ContentView _drawerContent = new Xamarin.Forms.ContentView();
        /// <summary>
        /// A half-transparent cover that lies between the content and the drawer. It is visible
        /// exactly while the drawer is, and a tap on it closes the drawer.
        /// </summary>
        private readonly BoxView _scrim;
        private readonly Grid _drawer;

        public JNavigationDrawer()
        {
            RowSpacing = 0;
            ColumnSpacing = 0;
            // Black at 40 % opacity, so the content behind stays faintly visible.
            _scrim = new BoxView { Color = Color.FromRgba(0, 0, 0, 0.4), IsVisible = false };
            // The tap goes through IsOpen rather than hiding views directly, which keeps the
            // scrim, the drawer, the bound source and ToggleCommand in step.
            _scrim.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => IsOpen = false) });
            // Start alignment with a fixed WidthRequest keeps the panel a 280-unit strip at the
            // start edge instead of filling the cell.
            _drawer = new Grid
            {
                RowSpacing = 0,
                WidthRequest = DrawerPanelWidth,
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = Color.White,
                IsVisible = false,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(DrawerHeaderHeight) },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = new GridLength(DrawerFooterHeight) }
                }
            };
            // The header goes in row 0 and the drawer content in row 1, which takes all the height
            // the other two rows leave; row 2 stays empty as footer space.
            _drawer.Children.Add(_drawerHeader, 0, 0);
            _drawer.Children.Add(_drawerContent, 0, 1);
            // The order of adding sets the stacking: content at the bottom, then the scrim, then
            // the drawer on top.
            Children.Add(_content);
            Children.Add(_scrim);
            Children.Add(_drawer);
        }

        public View ContentView
        {
            get => (View)GetValue(ContentViewProperty);
            set => SetValue(ContentViewProperty, value);
        }

        public View DrawerHeaderView
        {
            get => (View)GetValue(DrawerHeaderViewProperty);
            set => SetValue(DrawerHeaderViewProperty, value);
        }

        public View DrawerContentView
        {
            get => (View)GetValue(DrawerContentViewProperty);
            set => SetValue(DrawerContentViewProperty, value);
        }

        public double DrawerHeaderHeight
        {
            get => (double)GetValue(DrawerHeaderHeightProperty);
            set => SetValue(DrawerHeaderHeightProperty, value);
        }

        public double DrawerFooterHeight
        {
            get => (double)GetValue(DrawerFooterHeightProperty);
            set => SetValue(DrawerFooterHeightProperty, value);
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public ICommand ToggleCommand
        {
            get => (ICommand)GetValue(ToggleCommandProperty);
            set => SetValue(ToggleCommandProperty, value);
        }

        /// <summary>Opens the drawer if it is closed, else closes it.</summary>
        public void ToggleDrawer() => IsOpen = !IsOpen;

        /// <summary>
        /// Both views follow IsOpen before the command runs, so the command sees the drawer already
        /// shown or hidden. CanExecute and Execute both get the new IsOpen value, for example true
        /// when opening.
        /// </summary>
        private void OnIsOpenChanged()
        {
            _drawer.IsVisible = IsOpen;
            _scrim.IsVisible = IsOpen;
            if (ToggleCommand != null && ToggleCommand.CanExecute(IsOpen)) ToggleCommand.Execute(IsOpen);
        }
    }
}
