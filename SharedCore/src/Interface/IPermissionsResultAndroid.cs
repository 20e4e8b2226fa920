namespace Shared.Core.Interface
{
    /// <summary>Gets the answer to a permission request; each grant result is 0 (granted) or -1 (denied).</summary>
    public interface IPermissionsResultAndroid
    {
        void OnPermissionsResult(int requestCode, string[] permissions, int[] grantResults);
    }
}
