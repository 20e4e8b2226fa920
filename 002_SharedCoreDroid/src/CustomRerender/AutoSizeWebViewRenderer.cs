/*
 * Replaces the Android WebViewClient of a Xamarin.Forms WebView with CustomWebViewClient. That
 * client's page-finished hook logs a message and then runs the default handling.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Webkit;
using Shared.Core.Log;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;
using WebView = Xamarin.Forms.WebView;

namespace Shared.Core.Droid.CustomRerender
{
    public class AutoSizeWebViewRenderer : WebViewRenderer
    {
        public AutoSizeWebViewRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            // Runs on every element change, so each new Forms element gets its own client.
            Control.SetWebViewClient(new CustomWebViewClient(e.NewElement));
        }
    }

    class CustomWebViewClient : WebViewClient
    {
        /// <summary>
        /// Holds the Forms element this client was created for.
        /// </summary>
        WebView webView;
        public CustomWebViewClient(WebView webView)
        {
            this.webView = webView;
        }
        public override async void OnPageFinished(Android.Webkit.WebView view, string url)
        {
            Logger.Debug("OnPageFinished====");

         
            base.OnPageFinished(view, url);
        }
    }
}
