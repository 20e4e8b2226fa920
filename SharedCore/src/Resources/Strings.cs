using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Shared.Core.Resources
{
    /// <summary>
    /// The core's texts, by key, in the language of Culture (LanguageManager sets it): English in
    /// Strings.resx, Vietnamese in Strings.vi.resx.
    /// </summary>
    public static class Strings
    {
        private static readonly ResourceManager Table = new ResourceManager(typeof(Strings));

        /// <summary>The language the texts are read in (null: the phone's).</summary>
        public static CultureInfo Culture { get; set; }

        public static string NoResult => Get();
        public static string SNotServerInFor => Get();
        public static string ApiNotFound => Get();
        public static string Waiting => Get();
        public static string BtnOk => Get();
        public static string BtnCancel => Get();
        public static string BtnSetting => Get();
        public static string NotNetwork => Get();

        /// <summary>Folder (under the app's files folder) that holds the log files.</summary>
        public const string LogFolder = "Logs";

        private static string Get([CallerMemberName] string key = null) => Table.GetString(key, Culture);
    }
}
