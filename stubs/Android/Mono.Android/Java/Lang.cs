// Stand-in for the phone API (Mono.Android, not available here): the Java.Lang types the app uses.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Lang
{
    /// <summary>Base of every Java-side object. Disposable, as bound Java objects are.</summary>
    public class Object : IJavaObject, IDisposable
    {
        private static long _nextHandle;

        /// <summary>
        /// The handle is only a running count, not a JNI reference.
        /// </summary>
        public Object() => Handle = new IntPtr(System.Threading.Interlocked.Increment(ref _nextHandle));

        public Object(IntPtr handle, JniHandleOwnership transfer) => Handle = handle;

        public IntPtr Handle { get; }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            // Only marks the object; Handle keeps its value, where Xamarin's Dispose releases the
            // Java reference and sets Handle to zero.
            IsDisposed = true;
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public static explicit operator string(Object value) => value?.ToString();
    }

    public interface ICharSequence : IJavaObject
    {
    }

    public sealed class String : Object, ICharSequence
    {
        private readonly string _value;

        public String(string value) => _value = value ?? string.Empty;

        public override string ToString() => _value;

        public override bool Equals(object obj) => obj is String s && s._value == _value;

        public override int GetHashCode() => _value.GetHashCode();
    }

    public sealed class Integer : Object
    {
        public Integer(int value) => Value = value;

        public int Value { get; }

        public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>Java exceptions are .NET exceptions, so a catch of System.Exception sees them.</summary>
    public class Throwable : System.Exception, IJavaObject, IDisposable
    {
        private StackTraceElement[] _stackTrace = System.Array.Empty<StackTraceElement>();

        public Throwable()
        {
        }

        public Throwable(string message) : base(message)
        {
        }

        public IntPtr Handle => IntPtr.Zero;

        public void SetStackTrace(StackTraceElement[] stackTrace) => _stackTrace = stackTrace ?? System.Array.Empty<StackTraceElement>();

        /// <summary>
        /// Empty unless SetStackTrace was called; a Java exception gets its trace filled in when it
        /// is thrown.
        /// </summary>
        public StackTraceElement[] GetStackTrace() => _stackTrace;

        public void Dispose()
        {
        }
    }

    public class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }

    public class SecurityException : Exception
    {
        public SecurityException(string message) : base(message)
        {
        }
    }

    public sealed class StackTraceElement : Object
    {
        public StackTraceElement(string declaringClass, string methodName, string fileName, int lineNumber)
        {
            ClassName = declaringClass;
            MethodName = methodName;
            FileName = fileName;
            LineNumber = lineNumber;
        }

        public string ClassName { get; }
        public string MethodName { get; }
        public string FileName { get; }
        public int LineNumber { get; }

        public override string ToString() => $"{ClassName}.{MethodName}({FileName}:{LineNumber})";
    }

    public static class Math
    {
        public static int Min(int a, int b) => a < b ? a : b;
    }
}

namespace Java.IO
{
    /// <summary>A path on the phone's storage, which here is a folder of the run.</summary>
    public class File : Java.Lang.Object
    {
        public File(string path) => AbsolutePath = System.IO.Path.GetFullPath(path);

        public File(File parent, string child) : this(System.IO.Path.Combine(parent.AbsolutePath, child))
        {
        }

        public static string Separator => "/";

        public string AbsolutePath { get; }

        public string Path => AbsolutePath;

        public string Name => System.IO.Path.GetFileName(AbsolutePath);

        public bool Exists() => System.IO.File.Exists(AbsolutePath) || System.IO.Directory.Exists(AbsolutePath);

        /// <summary>
        /// True whenever the folder exists afterwards, also when it existed before; Java's mkdirs
        /// gives false in that case.
        /// </summary>
        public bool Mkdirs() => System.IO.Directory.CreateDirectory(AbsolutePath).Exists;

        public override string ToString() => AbsolutePath;
    }
}

namespace Java.Util
{
    /// <summary>java.util.Properties: key=value (or key:value) lines, # and ! start comments.</summary>
    public class Properties : Java.Lang.Object
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public void Load(System.IO.Stream stream)
        {
            var reader = new System.IO.StreamReader(stream);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line[0] == '#' || line[0] == '!') continue;
                // Splits only at the first '=' or ':'; Java also takes whitespace as a separator,
                // along with backslash escapes and continued lines.
                var cut = line.IndexOfAny(new[] { '=', ':' });
                if (cut < 0) _values[line] = string.Empty;
                else _values[line.Substring(0, cut).Trim()] = line.Substring(cut + 1).Trim();
            }
        }

        public string GetProperty(string key) => _values.TryGetValue(key, out var value) ? value : null;

        public ICollection<string> StringPropertyNames() => new List<string>(_values.Keys);
    }
}

namespace Java.Util.Concurrent
{
    /// <summary>Runs work on some thread; the app only passes the main executor on.</summary>
    public interface IExecutor : IJavaObject
    {
    }
}
