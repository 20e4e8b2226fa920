using System.Collections.Generic;
using Shared.Connect.Model;

namespace Shared.Connect
{
    /// <summary>
    /// Network state shared by every call: the HTTP base address, the server's clock and the API log.
    /// </summary>
    public class NetStore
    {
        /// <summary>Environment setting that overrides the app config's backend address (read by the config).</summary>
        public const string HttpSetting = "TORDENEX_HTTP";

        public static NetStore Current { get; } = new NetStore();

        private NetStore()
        {
        }

        private string _http;

        /// <summary>Base address of the backend, ending with '/'.</summary>
        public string Http
        {
            get => _http;
            set => _http = string.IsNullOrWhiteSpace(value) || value.EndsWith("/") ? value : value + "/";
        }

        /// <summary>The server's clock (unix milliseconds), from the last reply's Date.</summary>
        public long RealServerTime { get; set; }

        public bool IsWriteLogApi { get; set; }

        public List<ApiLogModel> ApiLogModels { get; } = new List<ApiLogModel>();

        public static void AddApiLog(ApiLogModel model)
        {
            lock (Current.ApiLogModels)
            {
                Current.ApiLogModels.Add(model);
                if (Current.ApiLogModels.Count > 100) Current.ApiLogModels.RemoveAt(0);
            }
        }
    }
}
