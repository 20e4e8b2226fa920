namespace Shared.Connect.Http.Core
{
    /// <summary>
    /// Outcome of an API call: the server's ErrorCode in a JSON reply, or what the client saw.
    /// </summary>
    public enum ErrorCode
    {
        NoError = 0,
        NoResult = 1,
        NullableResult = 2,
        InvalidData = 3,
        Exception = 4,
        NotFoundApi = 5
    }

    public static class ErrorCodeExtensions
    {
        public static string ToName(this ErrorCode code) => code.ToString();
    }
}
