// Stand-in for Xamarin.Forms.GoogleMaps (not served here): the map view. Nothing is drawn; it keeps
// its camera, padding, pins and lines, raises CameraIdled on the main thread after each camera move (as
// the real map does when a move ends) and PinClicked when a pin is tapped (SendPinClicked, which
// the launcher's text screen calls for `tap LABEL`).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Forms.GoogleMaps
{
    public class Map : View
    {
        public event EventHandler<CameraIdledEventArgs> CameraIdled;

        public event EventHandler<PinClickedEventArgs> PinClicked;

        public IList<Pin> Pins { get; } = new List<Pin>();

        public IList<Polyline> Polylines { get; } = new List<Polyline>();

        /// <summary>A new map shows the whole world, centred on 0,0.</summary>
        public CameraPosition CameraPosition { get; private set; } = new CameraPosition(new Position(0, 0), 2);

        /// <summary>Space kept clear at the map's edges (for views drawn over it).</summary>
        public Thickness Padding { get; set; }

        public void MoveCamera(CameraUpdate cameraUpdate) => Move(cameraUpdate, null);

        /// <summary>Moves at once (duration is ignored); the task ends after CameraIdled has been raised.</summary>
        public Task<AnimationStatus> AnimateCamera(CameraUpdate cameraUpdate, TimeSpan? duration = null)
        {
            var done = new TaskCompletionSource<AnimationStatus>(TaskCreationOptions.RunContinuationsAsynchronously);
            Move(cameraUpdate, () => done.TrySetResult(AnimationStatus.Finished));
            return done.Task;
        }

        private void Move(CameraUpdate cameraUpdate, Action ended)
        {
            var camera = CameraPosition = cameraUpdate.Apply(CameraPosition);
            Device.BeginInvokeOnMainThread(() =>
            {
                CameraIdled?.Invoke(this, new CameraIdledEventArgs(camera));
                ended?.Invoke();
            });
        }

        /// <summary>A tap on pin: raises PinClicked; true when a handler marked it Handled.</summary>
        public bool SendPinClicked(Pin pin)
        {
            var args = new PinClickedEventArgs(pin);
            PinClicked?.Invoke(this, args);
            return args.Handled;
        }
    }

    /// <summary>A line through points (a route).</summary>
    public sealed class Polyline
    {
        public IList<Position> Positions { get; } = new List<Position>();

        public Color StrokeColor { get; set; }

        public float StrokeWidth { get; set; }
    }

    public sealed class CameraIdledEventArgs : EventArgs
    {
        internal CameraIdledEventArgs(CameraPosition position) => Position = position;

        public CameraPosition Position { get; }
    }

    public sealed class PinClickedEventArgs : EventArgs
    {
        internal PinClickedEventArgs(Pin pin) => Pin = pin;

        public Pin Pin { get; }

        /// <summary>Set by a handler that dealt with the tap itself.</summary>
        public bool Handled { get; set; }
    }

    public enum AnimationStatus
    {
        Finished
    }
}
