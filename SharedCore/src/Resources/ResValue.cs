using System.Collections.Generic;
using Xamarin.Forms;

namespace Shared.Core.Resources
{
    /// <summary>
    /// App-wide resource values (theme colours, texts) set at run time. A value goes into the running
    /// application's Resources, where DynamicResource references pick it up; before there is an
    /// application it is kept here and moved into the application's Resources at the next Add once one
    /// exists.
    /// </summary>
    public static class ResValue
    {
        private static readonly object Lock = new object();
        private static readonly Dictionary<string, object> Pending = new Dictionary<string, object>();

        public static void Add(string key, object value)
        {
            var application = Application.Current;
            lock (Lock)
            {
                if (application == null)
                {
                    Pending[key] = value;
                    return;
                }

                foreach (var pair in Pending)
                {
                    application.Resources[pair.Key] = pair.Value;
                }

                Pending.Clear();
            }

            application.Resources[key] = value;
        }
    }
}
