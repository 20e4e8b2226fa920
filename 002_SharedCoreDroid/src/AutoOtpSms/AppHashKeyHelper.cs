using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Android.Content;

namespace Shared.Core.Droid.AutoOtpSms
{
    /// <summary>
    /// The 11-character app hash that an SMS must end with for the SMS Retriever to hand it to this
    /// app: Base64 of the first 9 bytes of SHA-256("package-name signature").
    /// </summary>
    public class AppHashKeyHelper
    {
        /// <summary>Hex of the app's signing certificate (the phone stand-in has no signed package).</summary>
        private const string SigningCertificateHex = "5452444e582d44454255472d4b4559";

        public string GetAppHashKey(Context context)
        {
            var appInfo = context.PackageName + " " + SigningCertificateHex;
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(appInfo)).Take(9).ToArray();
            return Convert.ToBase64String(hash).Substring(0, 11);
        }
    }
}
