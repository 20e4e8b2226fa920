using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shared.Business.Models;

namespace Shared.Business.Storage.Preference
{
    /// <summary>
    /// Small values the app keeps between launches (its preferences), in shared_cache.json in the
    /// app's files folder (Xamarin.Essentials.FileSystem.AppDataDirectory). Each read goes to the
    /// file and each write rewrites it; a missing or unreadable file reads as empty.
    /// </summary>
    public static partial class SharedCache
    {
        private const string FileName = "shared_cache.json";
        private static readonly object Gate = new object();

        /// <summary>The Firebase token of the last launch that got one.</summary>
        public static string TokenKeyFirebase
        {
            get => Get<string>(nameof(TokenKeyFirebase));
            set => Set(nameof(TokenKeyFirebase), value);
        }

        /// <summary>The path of the log file in use.</summary>
        public static string LogFileName
        {
            get => Get<string>(nameof(LogFileName));
            set => Set(nameof(LogFileName), value);
        }

        public static PreferenceVersionApp LibVersionApp
        {
            get => Get<PreferenceVersionApp>(nameof(LibVersionApp));
            set => Set(nameof(LibVersionApp), value);
        }

        /// <summary>The app id sent by the gateway sync (null: the package name is used).</summary>
        public static string AppId
        {
            get => Get<string>(nameof(AppId));
            set => Set(nameof(AppId), value);
        }

        /// <summary>The last pickup location known, used when no location can be had at start (null: none).</summary>
        public static BaAddress LastLocation
        {
            get => Get<BaAddress>(nameof(LastLocation));
            set => Set(nameof(LastLocation), value);
        }

        /// <summary>The window in which the sign-in code last sent by SMS may still be typed.</summary>
        public static SharedTimeWaitSms TimeWaitSmsV2
        {
            get => Get<SharedTimeWaitSms>(nameof(TimeWaitSmsV2));
            set => Set(nameof(TimeWaitSmsV2), value);
        }

        /// <summary>The language picked on the sign-in page (null: none picked yet).</summary>
        public static Languages.Language? Language
        {
            get => Get<Languages.Language?>(nameof(Language));
            set => Set(nameof(Language), value);
        }

        private static string FilePath =>
            Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, FileName);

        /// <summary>The stored value, or default(T) when there is none.</summary>
        private static T Get<T>(string key)
        {
            lock (Gate)
            {
                var token = Load()[key];
                if (token == null || token.Type == JTokenType.Null) return default;
                try
                {
                    return token.ToObject<T>();
                }
                catch (JsonException)
                {
                    return default;
                }
            }
        }

        /// <summary>Stores the value; null removes the key.</summary>
        private static void Set<T>(string key, T value)
        {
            lock (Gate)
            {
                var values = Load();
                if (value == null) values.Remove(key);
                else values[key] = JToken.FromObject(value);
                var path = FilePath;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, values.ToString(Formatting.Indented));
            }
        }

        private static JObject Load()
        {
            try
            {
                var path = FilePath;
                return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
            }
            catch (Exception e) when (e is IOException || e is JsonException)
            {
                return new JObject();
            }
        }
    }
}
