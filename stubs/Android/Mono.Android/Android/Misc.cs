// Stand-in for the phone API (Mono.Android, not available here): Android.Net, Android.Provider,
// Android.Telephony, Android.Bluetooth, Android.Speech and Android.Util, as the app reads them.
using Android.App;
using Android.Content;

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        private readonly string _value;

        private Uri(string value) => _value = value;

        public string Scheme => _value.Contains(":") ? _value.Substring(0, _value.IndexOf(':')) : null;

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => _value;
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
        public const string ActionApplicationDevelopmentSettings = "android.settings.APPLICATION_DEVELOPMENT_SETTINGS";
        public const string ActionBatterySaverSettings = "android.settings.BATTERY_SAVER_SETTINGS";
        public const string ActionBluetoothSettings = "android.settings.BLUETOOTH_SETTINGS";
        public const string ActionDataRoamingSettings = "android.settings.DATA_ROAMING_SETTINGS";
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
        public const string ActionManageOverlayPermission = "android.settings.action.MANAGE_OVERLAY_PERMISSION";
        public const string ActionManageWriteSettings = "android.settings.action.MANAGE_WRITE_SETTINGS";
        public const string ActionWifiSettings = "android.settings.WIFI_SETTINGS";

        /// <summary>
        /// Ignores the context and reads the simulated device's switch, where Android checks
        /// whether the calling app holds the overlay permission.
        /// </summary>
        public static bool CanDrawOverlays(Context context) => AndroidDevice.CanDrawOverlays;

        public static class System
        {
            public static bool CanWrite(Context context) => AndroidDevice.CanWriteSettings;
        }

        public static class Secure
        {
            public const string LocationMode = "location_mode";
            public const string MockLocation = "mock_location";

            /// <summary>location_mode is 3 (high accuracy) with GPS on, else 0; mock_location is 0.</summary>
            public static int GetInt(ContentResolver resolver, string name) => name switch
            {
                LocationMode => AndroidDevice.GpsEnabled ? 3 : 0,
                MockLocation => 0,
                _ => throw new SettingNotFoundException(name)
            };
        }

        public class SettingNotFoundException : Java.Lang.Exception
        {
            public SettingNotFoundException(string name) : base(name)
            {
            }
        }
    }

    public static class MediaStore
    {
        public static class Images
        {
            public static class Media
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/images/media");
            }
        }
    }
}

namespace Android.Telephony
{
    /// <summary>No SIM identifiers are given out: reading them needs a privilege the app never has.</summary>
    public sealed class TelephonyManager : Java.Lang.Object
    {
        internal static readonly TelephonyManager Instance = new TelephonyManager();

        public string GetImei(int slotIndex) => throw new Java.Lang.SecurityException("getImei: The user does not meet the requirements to access device identifiers.");

        public string GetDeviceId(int slotIndex) => throw new Java.Lang.SecurityException("getDeviceId: The user does not meet the requirements to access device identifiers.");
    }
}

namespace Android.Bluetooth
{
    public sealed class BluetoothManager : Java.Lang.Object
    {
        internal static readonly BluetoothManager Instance = new BluetoothManager();

        /// <summary>
        /// Always an adapter in this stub, while Android's BluetoothManager gives null on a device
        /// without Bluetooth.
        /// </summary>
        public BluetoothAdapter Adapter { get; } = new BluetoothAdapter();
    }

    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        public bool IsEnabled => AndroidDevice.BluetoothEnabled;
    }
}

namespace Android.Speech
{
    public static class RecognizerIntent
    {
        public const string ActionRecognizeSpeech = "android.speech.action.RECOGNIZE_SPEECH";
        public const string ExtraLanguage = "android.speech.extra.LANGUAGE";
        public const string ExtraMaxResults = "android.speech.extra.MAX_RESULTS";
        public const string ExtraResults = "android.speech.extra.RESULTS";
        public const string ExtraSpeechInputMinimumLengthMillis = "android.speech.extras.SPEECH_INPUT_MINIMUM_LENGTH_MILLIS";
    }
}

namespace Android.Util
{
    public class AndroidRuntimeException : Java.Lang.Exception
    {
        public AndroidRuntimeException(string message) : base(message)
        {
        }
    }
}
