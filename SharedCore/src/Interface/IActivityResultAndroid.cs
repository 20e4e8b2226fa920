using System.Collections.Generic;

namespace Shared.Core.Interface
{
    /// <summary>Gets the result of a screen started for a result: its request code, result code
    /// (-1 OK, 0 cancelled) and the returned extras (null when there are none).</summary>
    public interface IActivityResultAndroid
    {
        void OnActivityResult(int requestCode, int resultCode, Dictionary<string, object> data = null);
    }
}
