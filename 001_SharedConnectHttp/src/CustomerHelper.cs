/*
 * Help topics are fetched by posting an empty request and reading a list of bilingual entries from
 * the binary reply.
 */
using System.Collections.Generic;
using Shared.Connect.SerializeByte;

namespace Shared.Connect.Http
{
    /// <summary>The customer support topics (binary): a title, an icon and a help page each, in Vietnamese and English.</summary>
    public class GetCustomerHelperController : Core.HttpAction<GetCustomerHelperRequest, GetCustomerHelperResponse>
    {
    }

    /// <summary>
    /// With no [PropertyIndex] properties, this serializes to zero bytes, so the call posts an
    /// empty body.
    /// </summary>
    public class GetCustomerHelperRequest
    {
    }

    public class GetCustomerHelperResponse
    {
        /// <summary>
        /// As the only field, it opens the reply body with a null marker; a zero marker sets
        /// Helpers to null, replacing this empty list.
        /// </summary>
        [PropertyIndex(Index = 0)]
        public List<HelperNewResponse> Helpers { get; set; } = new List<HelperNewResponse>();
    }

    public class HelperNewResponse
    {
        [PropertyIndex(Index = 0)]
        public string TitleVi { get; set; }
        [PropertyIndex(Index = 1)]
        public string TitleEn { get; set; }
        [PropertyIndex(Index = 2)]
        public string IconVi { get; set; }
        [PropertyIndex(Index = 3)]
        public string IconEn { get; set; }
        [PropertyIndex(Index = 4)]
        public string LinkVi { get; set; }
        [PropertyIndex(Index = 5)]
        public string LinkEn { get; set; }
    }
}
