/*
 * Draws a single circle with the given paint and starts invisible.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Java.Lang;

namespace Shared.Core.Droid.Ripple
{
    public sealed class RippleView : View
    {
        private readonly float _rippleStrokeWidth;
        private readonly Paint _paint;

        public RippleView(Context context, float rippleStrokeWidth, Paint paint) : base(context)
        {
            Visibility = ViewStates.Invisible;
            _rippleStrokeWidth = rippleStrokeWidth;
            _paint = paint;
        }

        protected override void OnDraw(Canvas canvas)
        {
            // The radius is half the smaller side, using integer division; for example, 101 by 80
            // gives 40. The centre sits at (radius, radius), and subtracting the stroke width
            // keeps the stroke inside the bounds.
            var radius = Math.Min(Width, Height) / 2;

            canvas.DrawCircle(radius, radius, radius - _rippleStrokeWidth, _paint);
        }
    }
}
