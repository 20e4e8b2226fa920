/*
 * Wraps a .NET exception as a Java exception. Its message is the type name and message, for
 * example "System.InvalidOperationException: Sequence contains no elements", and its stack trace
 * is rebuilt from the frames StackTraceParser reads.
 */
using System;
using System.Linq;
using Java.Lang;
using Shared.Core.FirebaseService;

namespace Shared.Core.Droid.FirebaseService
{
    public sealed class CrashlyticsException : Java.Lang.Exception
    {
        public CrashlyticsException(string message, StackTraceElement[] stackTrace) : base(message)
        {
            SetStackTrace(stackTrace);
        }

        public static CrashlyticsException Create(System.Exception exception)
        {
            if (exception == null)
            {
                // A null input throws ArgumentNullException instead of producing an empty report.
                throw new System.ArgumentNullException();
            }

            var message = $"{exception.GetType()}: {exception.Message}";

            var stackTraceElementArray =
                StackTraceParser.Parse(exception)
                    .Select(frame => new StackTraceElement(frame.ClassName, frame.MethodName, frame.FileName, frame.LineNumber))
                    .ToArray();

            return new CrashlyticsException(message, stackTraceElementArray);
        }
    }
}
