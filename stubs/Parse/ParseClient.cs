// Stand-in for the Parse .NET client's ParseClient: the app's keys and the REST calls to parse-server (PARSE_SERVER_URL).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Parse {
    public static class ParseClient {
        static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        static string _applicationId, _dotNetKey;

        public static void Initialize(string applicationId, string dotNetKey) {
            _applicationId = applicationId;
            _dotNetKey = dotNetKey;
        }

        static string ServerUrl {
            get { return Environment.GetEnvironmentVariable("PARSE_SERVER_URL") ?? "http://localhost:1337/parse/"; }
        }

        internal static Task<JsonElement> RequestJsonAsync(HttpMethod method, string path, object body, bool withSession = true) {
            return RequestAsync(method, path, body == null ? null : new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json"), withSession);
        }

        internal static async Task<JsonElement> RequestAsync(HttpMethod method, string path, HttpContent content, bool withSession = true) {
            var request = new HttpRequestMessage(method, ServerUrl.TrimEnd('/') + "/" + path) { Content = content };
            request.Headers.Add("X-Parse-Application-Id", _applicationId);
            request.Headers.Add("X-Parse-Windows-Key", _dotNetKey);   // the header parse-server reads as its dotNetKey
            var user = ParseUser.CurrentUser;
            if (withSession && user != null && user.SessionToken != null)
                request.Headers.Add("X-Parse-Session-Token", user.SessionToken);
            string text;
            HttpResponseMessage response;
            try {
                response = await Http.SendAsync(request).ConfigureAwait(false);
                text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            } catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException) {
                throw new ParseException(ParseException.ErrorCode.ConnectionFailed, e.Message, e);
            }
            JsonElement json = default(JsonElement);
            try {
                json = JsonDocument.Parse(text).RootElement;
            } catch (JsonException) {
            }
            if (response.IsSuccessStatusCode && json.ValueKind == JsonValueKind.Object)
                return json;
            var code = (int)response.StatusCode >= 500 ? ParseException.ErrorCode.InternalServerError : ParseException.ErrorCode.OtherCause;
            var message = text;
            if (json.ValueKind == JsonValueKind.Object) {
                if (json.TryGetProperty("code", out var c) && c.ValueKind == JsonValueKind.Number)
                    code = (ParseException.ErrorCode)c.GetInt32();
                if (json.TryGetProperty("error", out var m))
                    message = m.ToString();
            }
            throw new ParseException(code, message);
        }

        // .NET value -> the JSON that parse-server stores as a Parse type.
        internal static object Encode(object value) {
            if (value is DateTime d)
                return new Dictionary<string, object> { { "__type", "Date" }, { "iso", (d.Kind == DateTimeKind.Local ? d.ToUniversalTime() : d).ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture) } };
            if (value is ParseFile f)
                return new Dictionary<string, object> { { "__type", "File" }, { "name", f.Name }, { "url", f.Url?.ToString() } };
            if (value is ParseACL acl)
                return acl.Permissions;
            // Any other value is handed to JsonSerializer unchanged, including lists and
            // dictionaries holding dates or files; the Parse SDK encodes nested values one by one
            // and a ParseObject as a pointer.
            return value;
        }

        // parse-server's JSON -> .NET value: Date -> DateTime (UTC), File -> ParseFile, whole numbers -> long.
        internal static object Decode(JsonElement json) {
            switch (json.ValueKind) {
                case JsonValueKind.Object:
                    if (json.TryGetProperty("__type", out var type)) {
                        if (type.GetString() == "Date")
                            return DateTime.Parse(json.GetProperty("iso").GetString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                        if (type.GetString() == "File")
                            return new ParseFile(json.GetProperty("name").GetString(), new Uri(json.GetProperty("url").GetString()));
                    }
                    // Any other __type, such as Pointer, GeoPoint, Bytes or Relation, stays a
                    // plain dictionary here; the Parse SDK turns these into their own types.
                    return json.EnumerateObject().ToDictionary(p => p.Name, p => Decode(p.Value));
                case JsonValueKind.Array:
                    return json.EnumerateArray().Select(Decode).ToList();
                case JsonValueKind.Number:
                    return json.TryGetInt64(out var l) ? (object)l : json.GetDouble();
                case JsonValueKind.String:
                    return json.GetString();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
