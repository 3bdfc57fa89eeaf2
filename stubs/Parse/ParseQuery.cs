// Stand-in for the Parse .NET client's ParseQuery: a LINQ-built query of one Parse class, run with parse-server's `where`.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace Parse {
    public class ParseQuery<T> where T : ParseObject {
        readonly string _className;
        readonly Dictionary<string, object> _where;

        public ParseQuery(string className) : this(className, new Dictionary<string, object>()) {
        }

        ParseQuery(string className, Dictionary<string, object> where) {
            _className = className;
            _where = where;
        }

        // Takes `obj["key"] == value`: the value is evaluated here and sent as the server's equality constraint.
        public ParseQuery<T> Where(Expression<Func<T, bool>> predicate) {
            var body = predicate.Body as BinaryExpression;
            var indexer = Unwrap(body?.Left) as MethodCallExpression;
            // Any predicate other than this single equality throws NotSupportedException here,
            // whereas the Parse client's LINQ support also translates comparisons such as != and <
            // into server constraints.
            if (body == null || body.NodeType != ExpressionType.Equal || indexer == null || indexer.Method.Name != "get_Item")
                throw new NotSupportedException("Only obj[\"key\"] == value is supported: " + predicate);
            var key = (string)Evaluate(indexer.Arguments[0]);
            return new ParseQuery<T>(_className, new Dictionary<string, object>(_where) { { key, ParseClient.Encode(Evaluate(body.Right)) } });
        }

        public ParseQuery<T> Select(Expression<Func<T, T>> selector) {
            return this;
        }

        public async Task<IEnumerable<T>> FindAsync() {
            var json = await ParseClient.RequestAsync(HttpMethod.Get, "classes/" + _className + "?where=" + Uri.EscapeDataString(JsonSerializer.Serialize(_where)), null);
            return json.GetProperty("results").EnumerateArray().Select(result => {
                var obj = new ParseObject(_className);
                obj.Read(result);
                return (T)obj;
            }).ToList();
        }

        static Expression Unwrap(Expression expression) {
            return expression is UnaryExpression u && u.NodeType == ExpressionType.Convert ? u.Operand : expression;
        }

        static object Evaluate(Expression expression) {
            return Expression.Lambda<Func<object>>(Expression.Convert(expression, typeof(object))).Compile(true)();
        }
    }
}
