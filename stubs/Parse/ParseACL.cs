// Stand-in for the Parse .NET client's ParseACL: who may read and write an object.
using System.Collections.Generic;

namespace Parse {
    public class ParseACL {
        public ParseACL(ParseUser owner) {
            Permissions = new Dictionary<string, object> { { owner.ObjectId, new Dictionary<string, object> { { "read", true }, { "write", true } } } };
        }

        internal ParseACL(Dictionary<string, object> permissions) {
            Permissions = permissions;
        }

        internal Dictionary<string, object> Permissions { get; private set; }
    }
}
