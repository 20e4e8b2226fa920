// The launcher's screen: the current page as text (title, then each visible element), and the
// typed touches that act on it. A stand-in for the phone's display and touch screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace TordeNex.AndroidHost
{
    public static class TextScreen
    {
        /// <summary>The page on top: the top popup, else the top modal page, else the current page.</summary>
        public static Page CurrentPage
        {
            get
            {
                var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
                if (popup != null) return popup;
                var main = Application.Current?.MainPage;
                if (main == null) return null;
                var modal = main.Navigation.ModalStack.LastOrDefault();
                return Visible(modal ?? main);
            }
        }

        private static Page Visible(Page page) => page switch
        {
            NavigationPage nav => Visible(nav.CurrentPage),
            FlyoutPage flyout => Visible(flyout.IsPresented ? flyout.Flyout : flyout.Detail),
            TabbedPage tabs => Visible(tabs.CurrentPage),
            _ => page
        };

        /// <summary>The page as the user sees it, one element a line.</summary>
        public static string Render()
        {
            var page = CurrentPage;
            if (page == null) return "(no page)";
            var text = new StringBuilder();
            text.AppendLine($"== {(string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title)} ==");
            foreach (var line in Elements(page).Select(Describe).Where(l => l != null))
                text.AppendLine("  " + line);
            return text.ToString();
        }

        private static string Describe(Element element) => element switch
        {
            Button b => $"[{b.Text}]",
            InputView e => $"<{Fields(e).FirstOrDefault(f => !string.IsNullOrEmpty(f))}: {e.Text}>",
            Label l when Glyph(l.Text) != null => $"[{Glyph(l.Text)}]",
            Label l => string.IsNullOrWhiteSpace(l.Text ?? l.FormattedText?.ToString()) ? null : l.Text ?? l.FormattedText.ToString(),
            ToolbarItem t => $"[{(string.IsNullOrEmpty(t.Text) ? Glyph((t.IconImageSource as FontImageSource)?.Glyph) : t.Text)}]",
            ActivityIndicator a => a.IsRunning ? "(waiting...)" : null,
            WebView { Source: UrlWebViewSource u } w => $"(web {u.Url}){WebPages.GetValue(w, _ => Served(u.Url))}",
            Image i => i.Source is FileImageSource f ? $"(image {f.File})" : i.Source != null ? "(image)" : null,
            Switch s => $"[{(s.IsToggled ? "x" : " ")}]",
            CheckBox c => $"[{(c.IsChecked ? "x" : " ")}]",
            Map m => $"(map at {At(m.CameraPosition.Target)}{(m.Pins.Count == 0 ? "" : "; pins: " + string.Join(" ", m.Pins.Select(p => $"{p.Label}@{At(p.Position)}")))}"
                      + $"{string.Concat(m.Polylines.Select(l => $"; route of {l.Positions.Count} points"))})",
            _ => null
        };

        /// <summary>Each web view's page, loaded once as a phone's web view loads it.</summary>
        private static readonly ConditionalWeakTable<WebView, string> WebPages = new ConditionalWeakTable<WebView, string>();

        private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        /// <summary>The text an address serves, on lines under the web view's; nothing when it can't be read.</summary>
        private static string Served(string url)
        {
            try
            {
                return "\n    " + Http.GetStringAsync(url).GetAwaiter().GetResult().Trim().Replace("\r\n", "\n").Replace("\n", "\n    ");
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>An icon font's glyph (one private-use character) as "icon XXXX", else null.</summary>
        private static string Glyph(string text) =>
            text?.Length == 1 && text[0] >= '\uE000' && text[0] <= '\uF8FF' ? $"icon {(int)text[0]:x4}" : null;

        private static string At(Position p) => FormattableString.Invariant($"{p.Latitude:F5},{p.Longitude:F5}");

        /// <summary>Visible elements in layout order, list rows through their templates.</summary>
        public static IEnumerable<Element> Elements(Element root)
        {
            if (root is VisualElement v && !v.IsVisible) yield break;
            yield return root;
            IEnumerable<Element> children = root switch
            {
                ContentPage p => p.ToolbarItems.Cast<Element>().Append(p.Content),
                SwipeView s => s.RightItems.Cast<Element>().Append(s.Content),
                ListView list => Rows(list),
                ItemsView items => Rows(items),
                _ => ((IElementController)root).LogicalChildren
            };
            foreach (var child in children.Where(c => c != null))
            foreach (var element in Elements(child))
                yield return element;
        }

        private static IEnumerable<Element> Rows(ListView list)
        {
            foreach (var item in list.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                var content = list.ItemTemplate?.CreateContent();
                var view = content is ViewCell cell ? cell.View : content as View;
                if (view == null) continue;
                view.BindingContext = item;
                view.Parent = list;
                yield return view;
            }
        }

        private static IEnumerable<Element> Rows(ItemsView items)
        {
            foreach (var item in items.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                var template = items.ItemTemplate is DataTemplateSelector s ? s.SelectTemplate(item, items) : items.ItemTemplate;
                if (template?.CreateContent() is not View view) continue;
                view.BindingContext = item;
                view.Parent = items;
                yield return view;
            }
        }

        /// <summary>Taps the element showing TEXT (an icon: "icon XXXX"; "TEXT #N": the Nth of them) or named TEXT (x:Name): a button, toolbar item or swipe action, or a view with a tap gesture or command around it; else the map pin labelled TEXT.</summary>
        public static bool Tap(string text)
        {
            var page = CurrentPage;
            if (page == null) return false;
            var nth = System.Text.RegularExpressions.Regex.Match(text, @"^(.+) #(\d+)$");
            if (nth.Success) text = nth.Groups[1].Value;
            var target = Elements(page).Where(e => Matches(e, text) || e.StyleId == text).ElementAtOrDefault(nth.Success ? int.Parse(nth.Groups[2].Value) - 1 : 0);
            // An input-transparent view passes the tap to the view laid over it (a later child of its grid cell).
            if (target is View { InputTransparent: true } under && under.Parent is Grid grid)
                target = grid.Children.Skip(grid.Children.IndexOf(under) + 1).FirstOrDefault(c => Grid.GetRow(c) == Grid.GetRow(under)
                             && Grid.GetColumn(c) == Grid.GetColumn(under) && c.GestureRecognizers.Count > 0) ?? target;
            for (var element = target; element != null; element = element.Parent)
            {
                switch (element)
                {
                    case ToolbarItem item:
                        ((IMenuItemController)item).Activate();
                        return true;
                    case SwipeItemView swipe:
                        swipe.OnInvoked();
                        return true;
                    case Button button:
                        ((IButtonController)button).SendClicked();
                        return true;
                    case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                        foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                            tap.SendTapped(view);
                        return true;
                    case Switch sw:
                        sw.IsToggled = !sw.IsToggled;
                        return true;
                    case CheckBox box:
                        box.IsChecked = !box.IsChecked;
                        return true;
                }
                if (element is Page) break;
            }
            // A pin is tapped by its label.
            var (map, pin) = Elements(page).OfType<Map>().SelectMany(m => m.Pins.Select(p => (m, p)))
                .FirstOrDefault(mp => string.Equals(mp.p.Label, text, StringComparison.OrdinalIgnoreCase));
            map?.SendPinClicked(pin);
            return map != null;
        }

        /// <summary>What names an entry: its placeholder (spaces and all), else its automation id, else its x:Name.</summary>
        private static string[] Fields(InputView e) => new[] { (e as Entry)?.Placeholder ?? (e as Editor)?.Placeholder, e.AutomationId, e.StyleId };

        /// <summary>"FIELD TEXT": types TEXT into the entry that FIELD names (Fields).</summary>
        public static bool Type(string fieldAndText)
        {
            var page = CurrentPage;
            bool Names(string field) => !string.IsNullOrEmpty(field) && fieldAndText.StartsWith(field + " ", StringComparison.OrdinalIgnoreCase);
            var entry = page == null ? null : Elements(page).OfType<InputView>().FirstOrDefault(e => Fields(e).Any(Names));
            if (entry == null) return false;
            entry.Text = fieldAndText.Substring(Fields(entry).First(Names).Length + 1);
            (entry as Entry)?.SendCompleted();
            return true;
        }

        private static bool Matches(Element element, string text) =>
            string.Equals(Describe(element)?.Trim('[', ']'), text, StringComparison.OrdinalIgnoreCase)
            || element is Label l && string.Equals(l.Text, text, StringComparison.OrdinalIgnoreCase);
    }
}
