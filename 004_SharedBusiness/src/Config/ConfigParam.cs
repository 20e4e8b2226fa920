using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shared.Business.Storage;
using Shared.Business.Storage.Dao;
using Shared.Connect;
using Shared.Core.Log;

namespace Shared.Business.Config
{
    /// <summary>
    /// The app's settings, from two sources:
    /// - the app config: AppConfig.json bundled in this assembly; the first launch copies it to
    ///   app_config.json in the app's files folder, which later launches read (the bundled one
    ///   when that file is missing or unreadable). Keys: Http (the backend's base address; the
    ///   TORDENEX_HTTP environment setting, NetStore.HttpSetting, overrides it), TcpHost, TcpPort,
    ///   Admin (SessionStore.Net), IsBaGateWay, IsTaxiG7 (SessionStore.Option), AppStyleConfig
    ///   {Theme, Style}, AutoSearchType, AutoSearchPnc, GoogleApis (the scheme and host of the Google
    ///   Places calls), AccountConfig;
    /// - the config rows of the start-up sync (SettingDao: key and text value, some values JSON),
    ///   read at each load, which win over the app config for the same key.
    /// Each load also applies the host settings (NetStore.Current.Http, SessionStore.Net/Option).
    /// </summary>
    public static class ConfigParam
    {
        private const string ResourceName = "Shared.Business.Config.AppConfig.json";
        private const string StoredFileName = "app_config.json";
        private const string HttpKey = "Http";

        private static readonly object Gate = new object();
        private static JObject _appConfig;
        private static Dictionary<string, string> _settings = new Dictionary<string, string>();

        /// <summary>Stores the bundled app config in the files folder (over any stored one) and loads it.</summary>
        public static void LoadResourceConfig()
        {
            var text = ReadBundled();
            var path = StoredPath;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, text);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Logger.Debug("ConfigParam: the app config could not be stored", path, e);
            }

            Load(Parse(text));
        }

        /// <summary>Loads the stored app config (else the bundled one) and the synced config rows.</summary>
        public static void LoadDefaultConfig()
        {
            Load(ReadStored() ?? Parse(ReadBundled()));
        }

        /// <summary>
        /// The setting as a flag: a JSON boolean, a number (non-zero = true) or the text "true"/"1";
        /// false when the key is missing or holds anything else.
        /// </summary>
        public static bool GetBoolean(string key)
        {
            var token = GetToken(key);
            switch (token?.Type)
            {
                case JTokenType.Boolean:
                    return token.Value<bool>();
                case JTokenType.Integer:
                    return token.Value<long>() != 0;
                case JTokenType.String:
                    var text = token.Value<string>().Trim();
                    return text == "1" || (bool.TryParse(text, out var value) && value);
                default:
                    return false;
            }
        }

        /// <summary>The app's look (key AppStyleConfig); the default look when it is missing or unreadable.</summary>
        public static AppThemeConfig AppStyleConfig => GetObject<AppThemeConfig>("AppStyleConfig") ?? new AppThemeConfig();

        /// <summary>The address search: its provider and how far and how many it finds (key AutoSearchType).</summary>
        public static AutoSearchType GetAutoSearchType() => GetObject<AutoSearchType>("AutoSearchType") ?? new AutoSearchType();

        /// <summary>The ValneFen v2 search service: its address and key (key AutoSearchPnc).</summary>
        public static AutoSearchPnc GetAutoSearchPnc() => GetObject<AutoSearchPnc>("AutoSearchPnc") ?? new AutoSearchPnc();

        /// <summary>A JSON object setting, else defaultValue.</summary>
        public static T GetMapJsonObj<T>(string key, T defaultValue = null) where T : class => GetObject<T>(key) ?? defaultValue;

        /// <summary>Which account fields the sign-up and profile forms show and require (key AccountConfig).</summary>
        public static AccountConfig GetAccountConfig() => GetObject<AccountConfig>("AccountConfig") ?? new AccountConfig();

        /// <summary>The backend's base address: TORDENEX_HTTP when set, else the config's Http.</summary>
        internal static string Http
        {
            get
            {
                var setting = Environment.GetEnvironmentVariable(NetStore.HttpSetting);
                return string.IsNullOrWhiteSpace(setting) ? GetString(HttpKey) : setting;
            }
        }

        internal static string TcpHost => GetString("TcpHost");

        internal static int TcpPort => GetToken("TcpPort") is JValue { Type: JTokenType.Integer or JTokenType.String } value &&
                                       int.TryParse(value.ToString(), out var port) ? port : 0;

        internal static string Admin => GetString("Admin");

        private static string StoredPath => Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, StoredFileName);

        private static JObject AppConfig
        {
            get
            {
                lock (Gate)
                {
                    return _appConfig ??= ReadStored() ?? Parse(ReadBundled());
                }
            }
        }

        private static void Load(JObject appConfig)
        {
            var settings = new Dictionary<string, string>();
            try
            {
                foreach (var row in SettingDao.All())
                {
                    if (!string.IsNullOrWhiteSpace(row?.Key)) settings[row.Key] = row.Value;
                }
            }
            catch (Exception e)
            {
                Logger.Debug("ConfigParam: the synced config could not be read", null, e);
            }

            lock (Gate)
            {
                _appConfig = appConfig;
                _settings = settings;
            }

            SessionStore.ApplyConfig();
        }

        /// <summary>A synced row's value (JSON when it reads as an object or array, else text), else the app config's.</summary>
        private static JToken GetToken(string key)
        {
            if (string.IsNullOrEmpty(key)) return null;
            string synced;
            lock (Gate)
            {
                _settings.TryGetValue(key, out synced);
            }

            if (synced == null) return AppConfig[key];
            var trimmed = synced.Trim();
            if (trimmed.StartsWith("{") || trimmed.StartsWith("["))
            {
                try
                {
                    return JToken.Parse(trimmed);
                }
                catch (JsonException)
                {
                    // Not JSON after all: the text itself.
                }
            }

            return new JValue(synced);
        }

        internal static string GetString(string key)
        {
            var token = GetToken(key);
            return token == null || token.Type == JTokenType.Null ? null : token.ToString();
        }

        private static T GetObject<T>(string key) where T : class
        {
            var token = GetToken(key);
            if (token == null || token.Type != JTokenType.Object) return null;
            try
            {
                return token.ToObject<T>();
            }
            catch (JsonException e)
            {
                Logger.Debug($"ConfigParam: {key} is unreadable", token.ToString(Formatting.None), e);
                return null;
            }
        }

        private static string ReadBundled()
        {
            using var stream = typeof(ConfigParam).Assembly.GetManifestResourceStream(ResourceName)
                               ?? throw new InvalidOperationException($"{ResourceName} is not bundled with Shared.Business");
            using var reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }

        private static JObject ReadStored()
        {
            try
            {
                var path = StoredPath;
                return File.Exists(path) ? Parse(File.ReadAllText(path)) : null;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException)
            {
                Logger.Debug("ConfigParam: the stored app config is unreadable", null, e);
                return null;
            }
        }

        private static JObject Parse(string text) => JObject.Parse(text);
    }
}
