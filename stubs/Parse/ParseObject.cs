// Stand-in for the Parse .NET client's ParseObject: a row of a Parse class, saved and fetched through parse-server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace Parse {
    public class ParseObject : IEnumerable<KeyValuePair<string, object>> {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        readonly HashSet<string> _changed = new HashSet<string>();

        public ParseObject(string className) {
            ClassName = className;
        }

        public string ClassName { get; private set; }

        public string ObjectId { get; internal set; }

        public object this[string key] {
            get { return Values[key]; }
            set { Values[key] = value; _changed.Add(key); }
        }

        public ParseACL ACL {
            get { return Values.TryGetValue("ACL", out var acl) ? acl as ParseACL : null; }
            set { this["ACL"] = value; }
        }

        public void Add(string key, object value) {
            // Overwrites a key that is already set; the Parse SDK's Add throws ArgumentException
            // in that case.
            this[key] = value;
        }

        public T Get<T>(string key) {
            var value = Values[key];
            return value is T t ? t : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        public static ParseQuery<ParseObject> GetQuery(string className) {
            return new ParseQuery<ParseObject>(className);
        }

        public Task SaveAsync() {
            return SaveAsync(true);
        }

        internal virtual string Endpoint {
            get { return "classes/" + ClassName; }
        }

        internal async Task SaveAsync(bool withSession) {
            var body = _changed.ToDictionary(key => key, key => ParseClient.Encode(Values[key]));
            var json = ObjectId == null
                ? await ParseClient.RequestJsonAsync(HttpMethod.Post, Endpoint, body, withSession)
                : await ParseClient.RequestJsonAsync(HttpMethod.Put, Endpoint + "/" + ObjectId, body, withSession);
            _changed.Clear();
            Read(json);
        }

        // Takes in what the server answered: the object's id, its fields and (for a user) the session token.
        internal virtual void Read(JsonElement json) {
            foreach (var property in json.EnumerateObject()) {
                if (property.Name == "objectId")
                    ObjectId = property.Value.GetString();
                else if (property.Name == "ACL")
                    Values["ACL"] = new ParseACL((Dictionary<string, object>)ParseClient.Decode(property.Value));
                else if (property.Name != "createdAt" && property.Name != "updatedAt")
                    Values[property.Name] = ParseClient.Decode(property.Value);
            }
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() {
            return Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
    }
}
