// Stand-in for the phone API (Xamarin.Forms.Platform.Android, not available here): renderer bases,
// Platform.GetRenderer, image handlers and colour conversion. A renderer holds its element and a
// native view that mirrors it; SetElement attaches one.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using global::Android.Content;

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }

        global::Android.Views.View View { get; }

        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class VisualElementRenderer<TElement> : global::Android.Views.View, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public global::Android.Views.View View => this;

        /// <summary>
        /// Only swaps the PropertyChanged handler and records the renderer. Unlike Xamarin.Forms,
        /// no renderers are made for the element's children, and no layout or tracking is set up.
        /// </summary>
        public void SetElement(VisualElement element)
        {
            var old = Element;
            if (old != null) old.PropertyChanged -= OnElementPropertyChanged;
            Element = (TElement)element;
            if (Element != null)
            {
                Element.PropertyChanged += OnElementPropertyChanged;
                Platform.SetRenderer(Element, this);
            }
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        /// <summary>
        /// Only stores the control. Xamarin.Forms also adds it to the renderer as a child view.
        /// </summary>
        protected void SetNativeControl(TNativeView control) => Control = control;
    }

    public class FormsEditText : global::Android.Widget.EditText
    {
        public FormsEditText(Context context) : base(context)
        {
        }
    }

    /// <summary>Keeps an EditText whose text follows the Entry's.</summary>
    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
        public EntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null) return;
            if (Control == null) SetNativeControl(new FormsEditText(Context));
            Control.Text = e.NewElement.Text ?? string.Empty;
        }

        /// <summary>
        /// Text goes one way in this stub: typing in the EditText never updates Entry.Text, unlike
        /// the Xamarin.Forms EntryRenderer.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Entry.TextProperty.PropertyName && Control != null) Control.Text = Element.Text ?? string.Empty;
        }
    }

    /// <summary>Keeps a native WebView that loads the element's URL (after the renderer's own set-up).</summary>
    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        public WebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null) return;
            if (Control == null) SetNativeControl(new global::Android.Webkit.WebView(Context));
            if (e.NewElement.Source is UrlWebViewSource url)
                new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper).Post(() => Control.LoadUrl(url.Url));
        }
    }

    public static class Platform
    {
        private static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> Renderers =
            new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

        /// <summary>The element's renderer: the one exported for its type ([assembly: ExportRenderer]), else a plain one.</summary>
        public static IVisualElementRenderer GetRenderer(VisualElement element)
        {
            // Xamarin.Forms' GetRenderer only returns the renderer already attached to the
            // element, and null when none is. This stub instead creates, attaches and returns one
            // on the first call.
            if (Renderers.TryGetValue(element, out var renderer)) return renderer;
            var context = global::Android.App.AndroidDevice.CurrentActivity ?? global::Android.App.Application.Context;
            var exported = Xamarin.Forms.Internals.Registrar.Registered.GetHandlerTypeForObject(element);
            renderer = exported != null && typeof(IVisualElementRenderer).IsAssignableFrom(exported)
                ? (IVisualElementRenderer)Activator.CreateInstance(exported, context)
                : new DefaultRenderer(context);
            renderer.SetElement(element);
            return renderer;
        }

        public static void SetRenderer(VisualElement element, IVisualElementRenderer renderer) => Renderers.AddOrUpdate(element, renderer);

        private sealed class DefaultRenderer : VisualElementRenderer<VisualElement>
        {
            public DefaultRenderer(Context context) : base(context)
            {
            }
        }
    }

    public interface IImageSourceHandler : IRegisterable
    {
        Task<global::Android.Graphics.Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default);
    }

    public interface IImageViewHandler : IRegisterable
    {
        Task LoadImageAsync(ImageSource imagesource, global::Android.Widget.ImageView imageView, CancellationToken cancellationToken = default);
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self) =>
            new global::Android.Graphics.Color((int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255), (int)(self.A * 255));
    }
}

namespace Xamarin.Forms
{
    /// <summary>[assembly: ExportRenderer(typeof(View), typeof(Renderer))]: the renderer Platform.GetRenderer makes for that view.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}
