/*
 * Turns an exception's stack trace into plain frame records with class, method, file and line.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Shared.Core.FirebaseService
{
    public interface IFirebaseAnalytics
    {
    }

    public sealed class StackFrameInfo
    {
        public string ClassName { get; set; }
        public string MethodName { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// Zero when the trace has no line information, since GetFileLineNumber returns 0 in that
        /// case.
        /// </summary>
        public int LineNumber { get; set; }
    }

    /// <summary>
    /// Frames with no method are dropped. A missing declaring type or file name becomes the text
    /// &lt;unknown&gt;. The list is built at once rather than lazily.
    /// </summary>
    public static class StackTraceParser
    {
        /// <summary>The frames of the exception's stack trace, innermost first.</summary>
        public static IEnumerable<StackFrameInfo> Parse(System.Exception exception) =>
            new StackTrace(exception, true).GetFrames()
                .Where(frame => frame.GetMethod() != null)
                .Select(frame => new StackFrameInfo
                {
                    ClassName = frame.GetMethod().DeclaringType?.FullName ?? "<unknown>",
                    MethodName = frame.GetMethod().Name,
                    FileName = frame.GetFileName() ?? "<unknown>",
                    LineNumber = frame.GetFileLineNumber()
                })
                .ToList();
    }
}
