/*
 * Binds the history V3 endpoint, so requests go to the route api/OnlineHistoryV3.
 */
using Shared.Connect.Http.Core;

namespace Shared.Connect.Http.ApiHistory
{
    public class OnlineHistoryV3Controller : HttpJsonAction<HistoryRequestV3, HistoryResponseV3>
    {
        protected override string GetMethodName() => "OnlineHistoryV3";
    }
}
