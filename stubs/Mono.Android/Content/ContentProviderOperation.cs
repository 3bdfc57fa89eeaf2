// Stand-in for Mono.Android's ContentProviderOperation and ContentProviderResult: one insert of a batch given to ContentResolver.ApplyBatch, and what it made.
using System.Collections.Generic;
using Android.Net;

namespace Android.Content {
    public class ContentProviderOperation : Java.Lang.Object {
        ContentProviderOperation(Uri uri, Dictionary<string, object> values, Dictionary<string, int> valueBackReferences) {
            Uri = uri;
            Values = values;
            ValueBackReferences = valueBackReferences;
        }

        public Uri Uri { get; }

        internal Dictionary<string, object> Values { get; }

        // Column -> index in the batch of the operation whose new row id the column takes.
        internal Dictionary<string, int> ValueBackReferences { get; }

        public static Builder NewInsert(Uri uri) {
            return new Builder(uri);
        }

        public class Builder {
            readonly Uri _uri;
            readonly Dictionary<string, object> _values = new Dictionary<string, object>();
            readonly Dictionary<string, int> _valueBackReferences = new Dictionary<string, int>();

            internal Builder(Uri uri) {
                _uri = uri;
            }

            public Builder WithValue(string key, object value) {
                _values[key] = value;
                return this;
            }

            public Builder WithValueBackReference(string key, int previousResult) {
                _valueBackReferences[key] = previousResult;
                return this;
            }

            // The whole batch runs in one transaction here, so there is nobody to yield to.
            public Builder WithYieldAllowed(bool yieldAllowed) {
                return this;
            }

            public ContentProviderOperation Build() {
                return new ContentProviderOperation(_uri, new Dictionary<string, object>(_values), new Dictionary<string, int>(_valueBackReferences));
            }
        }
    }

    public class ContentProviderResult : Java.Lang.Object {
        public ContentProviderResult(Uri uri) {
            Uri = uri;
        }

        public Uri Uri { get; }
    }
}
