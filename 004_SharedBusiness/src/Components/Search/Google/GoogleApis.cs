/*
 * Builds the request URLs for three Google Places web endpoints: autocomplete, nearby search and
 * place details. Each builder starts from Url. Url keeps the endpoint path but can swap in a
 * configured host, and the builder then appends the query parameters by hand. The controllers in
 * this folder forward to these builders and pass the resulting URL to their inherited Get.
 */
using System;
using System.Globalization;
using System.Text;
using Shared.Core.Utilities;

namespace Shared.Business.Components.Search.Google {
    public static class GoogleApis {
        #region google api enum

        /// <summary>
        /// These are the full default URLs. When the GoogleApis setting is present, Url keeps only
        /// their path, so the scheme and host written here are used only when that setting is
        /// blank.
        /// </summary>
        private const string NearSearch    = "https://maps.googleapis.com/maps/api/place/nearbysearch/json";
        private const string AutoComplete  = "https://maps.googleapis.com/maps/api/place/autocomplete/json";
        private const string AddressSearch = "https://maps.googleapis.com/maps/api/place/details/json";

        #endregion

        #region method

        /// <summary>The URL at the Places service's scheme and host: the app setting GoogleApis, else the one written above.</summary>
        private static string Url(string api) {
            var host = Config.ConfigParam.GetString("GoogleApis");
            // Example: a setting ending in "/" loses that slash before
            // "/maps/api/place/autocomplete/json" is appended, so no double slash appears. If the
            // setting has a path of its own, that path stays in front of the endpoint path.
            return string.IsNullOrWhiteSpace(host) ? api : host.TrimEnd('/') + new Uri(api).AbsolutePath;
        }

        public static string GetUrlAutoComplete(double lat, double lng, string googleKey, string searchText, int radiusSearch) {
            // Invariant culture writes '.' as the decimal mark, so the coordinates read as numbers
            // in the query.
            var latStr = lat.ToString(CultureInfo.InvariantCulture).Replace(',', '.');
            var lngStr = lng.ToString(CultureInfo.InvariantCulture).Replace(',', '.');
            var urlString = new StringBuilder();
            urlString.Append(Url(AutoComplete));
            urlString.Append("?key=" + googleKey);
            // The search text is percent-escaped, so spaces and Vietnamese letters survive in the
            // query string.
            urlString.Append("&input=" + Uri.EscapeDataString(searchText));
            urlString.Append("&language=vi");
            // Results are restricted to Vietnam and returned in Vietnamese. The radius, in meters
            // per the Places API, biases them around the location.
            urlString.Append("&components=country:vn");
            urlString.Append("&radius=" + radiusSearch + "");
            // The location bias is added only when Utils.IsOrigin says the point is not the
            // origin, so an unknown position gives a search with no location parameter.
            if (!Utils.IsOrigin(lat, lng))
                urlString.Append("&location=" + latStr + "," + lngStr + "");
            return urlString.ToString();
        }

        public static string GetUrlNearBySearch(double lat, double lng, string googleKey) {
            var latStr = lat.ToString().Replace(',', '.');
            var lngStr = lng.ToString().Replace(',', '.');
            var urlString = new StringBuilder();
            urlString.Append(Url(NearSearch));
            urlString.Append("?location=" + latStr + "," + lngStr + "");
            urlString.Append("&key=" + googleKey + "");
            // rankby=distance orders results nearest first and takes no radius. types=address
            // limits the results to addresses.
            urlString.Append("&rankby=distance");
            urlString.Append("&types=address");
            return urlString.ToString();
        }

        public static string GetUrlSearchFromAddress(string placeId, string googleKey) {
            var urlString = new StringBuilder();
            urlString.Append(Url(AddressSearch));
            urlString.Append("?key=" + googleKey);
            urlString.Append("&placeid=" + placeId);
            urlString.Append("&language=vi");
            return urlString.ToString();
        }

        #endregion
    }
}
