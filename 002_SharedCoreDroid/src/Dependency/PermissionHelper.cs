using System;
using System.Linq;
using Permission = Android.Content.PM.Permission;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Shared.Core.Dependency;
using Shared.Core.Interface;

namespace Shared.Core.Droid.Dependency
{
    /// <summary>
    /// Asks for the permissions not yet held (requestCode is the request code of the ask) and reports
    /// Granted when all are held, Denied otherwise. Nothing is asked below Marshmallow, where
    /// permissions come with the install.
    /// </summary>
    public class PermissionHelper : IPermissionsResultAndroid
    {
        private BaseActivity _activity;
        private Action<PermissionState> _callback;
        private int _requestCode;

        private string Key => GetType().FullName + ":" + _requestCode;

        public void CheckPermissions(BaseActivity activity, string[] permissions, Action<PermissionState> callback, int requestCode)
        {
            var missing = (permissions ?? Array.Empty<string>())
                .Where(p => ContextCompat.CheckSelfPermission(activity, p) != Permission.Granted)
                .ToArray();
            if (!AndroidVersion.Marshmallow || missing.Length == 0)
            {
                callback?.Invoke(PermissionState.Granted);
                return;
            }

            _activity = activity;
            _callback = callback;
            _requestCode = requestCode;
            activity.AddOnPermissionsResultListener(Key, this);
            ActivityCompat.RequestPermissions(activity, missing, requestCode);
        }

        public void OnPermissionsResult(int requestCode, string[] permissions, int[] grantResults)
        {
            if (requestCode != _requestCode)
            {
                return;
            }

            _activity.RemoveOnPermissionsResultListener(Key);
            var granted = grantResults.Length > 0 && grantResults.All(result => result == (int)Permission.Granted);
            _callback?.Invoke(granted ? PermissionState.Granted : PermissionState.Denied);
        }
    }
}
