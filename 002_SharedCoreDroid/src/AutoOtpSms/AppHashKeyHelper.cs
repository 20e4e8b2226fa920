using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Android.Content;
using Android.Content.PM;

namespace Shared.Core.Droid.AutoOtpSms
{
    /// <summary>
    /// The 11-character app hash that an SMS must end with for the SMS Retriever to hand it to this
    /// app: Base64 of the first 9 bytes of SHA-256("package-name signature").
    /// </summary>
    public class AppHashKeyHelper
    {
        public string GetAppHashKey(Context context)
        {
            var signature = context.PackageManager.GetPackageInfo(context.PackageName, PackageInfoFlags.Signatures).Signatures.First();
            var appInfo = context.PackageName + " " + signature.ToCharsString();
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(appInfo)).Take(9).ToArray();
            return Convert.ToBase64String(hash).Substring(0, 11);
        }
    }
}
