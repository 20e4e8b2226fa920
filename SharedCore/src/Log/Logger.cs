using System;
using System.IO;

namespace Shared.Core.Log
{
    /// <summary>
    /// Debug lines go to the console; WriteFile also appends them to the log file once Initialize
    /// has named a folder and file and turned file logging on.
    /// </summary>
    public static class Logger
    {
        private static readonly object Lock = new object();
        private static string _filePath;
        private static bool _isWriteFile;

        public static void Initialize(string folder, string fileName, bool isWriteFile)
        {
            var root = Xamarin.Essentials.FileSystem.AppDataDirectory;
            var dir = Path.Combine(root, folder ?? string.Empty);
            Directory.CreateDirectory(dir);
            _filePath = Path.Combine(dir, string.IsNullOrWhiteSpace(fileName) ? $"log_{DateTime.Now:yyyyMMdd}.txt" : fileName);
            _isWriteFile = isWriteFile;
        }

        /// <summary>True once Initialize has turned file logging on.</summary>
        public static bool IsEnable => _isWriteFile && _filePath != null;

        public static string GetFilePath() => _filePath == null ? null : Path.GetFileName(_filePath);

        public static void Debug(object tag, object log = null, Exception e = null)
        {
            Console.Error.WriteLine(Format(tag, log, e));
        }

        public static void Debug(Exception e) => Debug(e?.GetType().Name, null, e);

        public static void WriteFile(string tag, object log = null, Exception e = null)
        {
            var line = Format(tag, log, e);
            Console.Error.WriteLine(line);
            if (!_isWriteFile || _filePath == null) return;
            lock (Lock)
                File.AppendAllText(_filePath, line + Environment.NewLine);
        }

        private static string Format(object tag, object log, Exception e) =>
            $"{DateTime.Now:HH:mm:ss.fff} {tag} {log}{(e == null ? string.Empty : " " + e)}";
    }
}
