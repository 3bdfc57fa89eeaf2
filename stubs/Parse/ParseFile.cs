// Stand-in for the Parse .NET client's ParseFile: a file stored through parse-server, fetched by its URL.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Parse {
    public class ParseFile {
        readonly Stream _data;

        public ParseFile(string name, Stream data) {
            Name = name;
            _data = data;
        }

        internal ParseFile(string name, Uri url) {
            Name = name;
            Url = url;
        }

        public string Name { get; private set; }

        public Uri Url { get; private set; }

        public async Task SaveAsync() {
            var content = new StreamContent(_data);
            // Always sent as application/octet-stream; the Parse SDK's constructor also takes a
            // MIME type and sends that.
            content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            var json = await ParseClient.RequestAsync(HttpMethod.Post, "files/" + Uri.EscapeDataString(Name), content);
            Name = json.GetProperty("name").GetString();
            Url = new Uri(json.GetProperty("url").GetString());
        }
    }
}
