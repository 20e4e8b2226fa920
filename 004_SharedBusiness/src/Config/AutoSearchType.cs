namespace Shared.Business.Config
{
    /// <summary>The address search's provider.</summary>
    public enum SearchAutoCompleteType
    {
        ValneFen,
        GoogleMaps,
        VietMap,
        ValneFenV2
    }

    /// <summary>
    /// The address search: the provider, the Google key, how far around the point it looks
    /// (Distance for a pickup, ToDistance for a destination, in metres), how many places it gives,
    /// and whether the current address (else the default one) is the point.
    /// </summary>
    public class AutoSearchType
    {
        public SearchAutoCompleteType State { get; set; }
        public string KeyGoogle { get; set; }
        public int Distance { get; set; }
        public int ToDistance { get; set; }
        public int Size { get; set; }
        public bool IsCurrentLocation { get; set; }
    }

    /// <summary>The ValneFen v2 search service: its address and its key.</summary>
    public class AutoSearchPnc
    {
        public string Url { get; set; }
        public string Keys { get; set; }
    }

    /// <summary>The map's zoom on each platform (config key ZOOM_MAP).</summary>
    public class ZoomMap
    {
        public double iOS { get; set; }
        public double Android { get; set; }
    }
}
