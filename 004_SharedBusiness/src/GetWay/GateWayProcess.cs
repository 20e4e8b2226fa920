using System;
using Shared.Core.Log;

namespace Shared.Business.GetWay
{
    /// <summary>
    /// The gateway check (only with SessionStore.Option.IsBaGateWay): asks which company domain
    /// the app should use. No gateway is reachable from this app, so the domain stays as it is.
    /// </summary>
    public static class GateWayProcess
    {
        /// <summary>Reports whether the domain changed (always false here) and lets the caller go on.</summary>
        public static void CheckGateWay(Action<bool> domainChanged)
        {
            Logger.Debug("GateWayProcess", "no gateway: the domain is not changed");
            domainChanged?.Invoke(false);
        }
    }
}
