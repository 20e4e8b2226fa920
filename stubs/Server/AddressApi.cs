// Stand-in backend: a replacement for the company's server (which can't be had here), for running
// and testing the app here. The address calls, over the places of data/addresses.json (a place's
// text: its name, then "house number street, ward, district, city"; a text matches when it holds
// the typed words, letter case and Vietnamese accents aside):
//   UpsertCustAddress (JSON)  a customer's saved places, by Mobile, kept in state.json: Read, Insert
//              (a new Id), Update or Delete by Id (an unknown Id or no Mobile: InvalidData). The
//              reply is the customer's whole list.
//   SearchAddress (binary, ValneFen)  the matching places, nearest (Lat, Lng) first (0,0: in file
//              order), at most Size (5 when 0); State false when none. Searchstr = the address line.
//   SearchAddressBySearchStr (binary)  the same for a place's search text.
//   Search / Add2Geo (JSON, ValneFen v2; reply {Status, Data} without the envelope)  Search: the
//              matching places within Distance metres of (Lat, Lng) (any distance at 0,0), nearest
//              first, at most Size; Add2Geo: the places the text names. Each with Coords [{Lat, Lng}].
//   GET /maps/api/place/autocomplete/json?input=&location=LAT,LNG  (Google Places replacement)
//              predictions {description, place_id ("place-N", N = the place's line in the file),
//              structured_formatting.main_text}, nearest the location first; status ZERO_RESULTS
//              when none.
//   GET /maps/api/place/details/json?placeid=  result {name, formatted_address, geometry.location};
//              status NOT_FOUND (no result) for an unknown id.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Shared.Connect.BASearch;
using SearchAddressResponse = Shared.Connect.Http.SearchAddressResponse;
using Shared.Connect.Http;
using Shared.Core.Model;

namespace TordeNex.Server
{
    public sealed partial class BackendServer
    {
        private void RegisterAddressApis()
        {
            Json<UpsertCustAddressCRequest, UpsertCustAddressResponse>("UpsertCustAddress", UpsertCustAddress);
            Binary<SearchAddressRequest, SearchAddressResponse>("SearchAddress", (r, log) => SearchAddress(r, log, true));
            Binary<SearchAddressRequest, SearchAddressResponse>("SearchAddressBySearchStr", (r, log) => SearchAddress(r, log, false));
            PlainJson<SearchViewRequest>("Search", (r, log) => BaSearch(r.Keys, r.Lat, r.Lng, r.Distance, r.Size, log));
            PlainJson<Add2GeoRequest>("Add2Geo", (r, log) => BaSearch(r.Keys, 0, 0, 0, 0, log));
            _gets["/maps/api/place/autocomplete/json"] = q =>
            {
                var at = (q["location"] ?? "").Split(',');
                double Part(int i) => at.Length == 2 && double.TryParse(at[i], NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;
                var found = Find(q["input"], Part(0), Part(1), 0, 0);
                return new
                {
                    status = found.Count == 0 ? "ZERO_RESULTS" : "OK",
                    predictions = found.Select(i => new { description = Line(i), place_id = "place-" + i, structured_formatting = new { main_text = Title(i) } })
                };
            };
            _gets["/maps/api/place/details/json"] = q =>
            {
                var id = q["placeid"] ?? "";
                if (!id.StartsWith("place-") || !int.TryParse(id.Substring(6), out var i) || i < 0 || i >= _sync.Addresses.Count)
                    return new { status = "NOT_FOUND" };
                var a = _sync.Addresses[i];
                return new { status = "OK", result = new { name = Title(i), formatted_address = Line(i), geometry = new { location = new { lat = a.Lat, lng = a.Lng } } } };
            };
        }

        /// <summary>A JSON call whose reply is the object itself (no HttpResponse envelope).</summary>
        private void PlainJson<TReq>(string method, Func<TReq, CallLog, object> handler) where TReq : class
        {
            _routes[method] = new Route("application/json", (body, log) =>
            {
                TReq request;
                try { request = JsonConvert.DeserializeObject<TReq>(Encoding.UTF8.GetString(body)); }
                catch (JsonException e) { throw new BadRequest(e.Message); }
                if (request == null) throw new BadRequest("no request");
                object reply;
                lock (_gate) reply = handler(request, log);
                return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
            });
        }

        private UpsertCustAddressResponse UpsertCustAddress(UpsertCustAddressCRequest r, CallLog log)
        {
            var phone = NormalPhone(r.Mobile) ?? throw Fail("no phone number");
            log.Who = phone;
            if (!_state.CustAddresses.TryGetValue(phone, out var places)) _state.CustAddresses[phone] = places = new List<CustAddressItem>();
            var place = places.FirstOrDefault(p => p.Id == r.Id);
            if ((r.ActionCommandType == ActionCommandType.Update || r.ActionCommandType == ActionCommandType.Delete) && place == null)
                throw Fail($"no saved place {r.Id}");
            switch (r.ActionCommandType)
            {
                case ActionCommandType.Insert:
                    places.Add(place = new CustAddressItem { Id = ++_state.LastCustAddressId });
                    break;
                case ActionCommandType.Delete:
                    places.Remove(place);
                    break;
            }
            if (r.ActionCommandType == ActionCommandType.Insert || r.ActionCommandType == ActionCommandType.Update)
                (place.AddressType, place.Sort, place.Address, place.Lat, place.Lng, place.AddressName) = (r.AddressType, r.Sort, r.Address, r.Lat, r.Lng, r.AddressName);
            if (r.ActionCommandType != ActionCommandType.Read) _state.Save();
            log.Note = $"{r.ActionCommandType} {(place == null ? "" : place.Id + " ")}-> {places.Count} places";
            return new UpsertCustAddressResponse { CustAddresses = places };
        }

        private SearchAddressResponse SearchAddress(SearchAddressRequest r, CallLog log, bool near)
        {
            var found = Find(r.Keys, near ? r.Lat : 0, near ? r.Lng : 0, 0, r.Size);
            log.Note = $"\"{r.Keys}\" -> {found.Count}";
            return new SearchAddressResponse
            {
                State = found.Count > 0,
                Data = found.Select(i => new SearchAddressItem { Name = Title(i), Address = Line(i), Searchstr = Line(i), Lat = (float)_sync.Addresses[i].Lat, Lng = (float)_sync.Addresses[i].Lng }).ToList()
            };
        }

        private SearchViewResponse BaSearch(string keys, double lat, double lng, int distance, int size, CallLog log)
        {
            var found = Find(keys, lat, lng, distance, size);
            log.Note = $"\"{keys}\" -> {found.Count}";
            return new SearchViewResponse
            {
                Status = found.Count > 0,
                Data = found.Select(i => new SearchAddressModel
                {
                    Name = Title(i), Address = Line(i), Searchstr = Line(i),
                    Coords = new List<LatLng> { new LatLng { Lat = _sync.Addresses[i].Lat, Lng = _sync.Addresses[i].Lng } }
                }).ToList()
            };
        }

        /// <summary>The lines of the places matching the text, nearest (lat, lng) first, within metres (0: any), at most size (0: 5).</summary>
        private List<int> Find(string text, double lat, double lng, double metres, int size)
        {
            var words = Plain(text).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return new List<int>();
            var point = lat != 0 || lng != 0;
            return Enumerable.Range(0, _sync.Addresses.Count)
                .Where(i => words.All(Plain(Title(i) + " " + Line(i)).Contains))
                .Select(i => (i, m: point ? Geo.Metres(lat, lng, _sync.Addresses[i].Lat, _sync.Addresses[i].Lng) : 0))
                .Where(x => metres <= 0 || x.m <= metres)
                .OrderBy(x => x.m).Take(size > 0 ? size : 5).Select(x => x.i).ToList();
        }

        /// <summary>The place's name, else its address line.</summary>
        private string Title(int i) => string.IsNullOrWhiteSpace(_sync.Addresses[i].Name) ? Line(i) : _sync.Addresses[i].Name;

        private string Line(int i)
        {
            var a = _sync.Addresses[i];
            return string.Join(", ", new[] { $"{a.HouseNumber} {a.Street}".Trim(), a.Ward, a.District, a.City }.Where(s => !string.IsNullOrWhiteSpace(s)));
        }

        /// <summary>Lower case without accents (đ as d).</summary>
        private static string Plain(string text)
        {
            var letters = (text ?? "").ToLowerInvariant().Replace('đ', 'd').Normalize(NormalizationForm.FormD)
                .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark);
            return new string(letters.ToArray()).Normalize(NormalizationForm.FormC);
        }
    }
}
