// Stand-in for the ECS document store: the SQL-like predicates that search and the other
// query operations take.

namespace ECSStandIn {
    using System.Globalization;
    using System.Text.RegularExpressions;
    using ECSWebService;

    /// <summary>
    /// Turns a predicate over document properties into a test of a Document, e.g.
    /// <c>DocumentTitle = 'Minutes' AND (cmis:name LIKE '%.pdf' OR Year &gt;= 2024)</c>.
    /// Supported: AND, OR, NOT, parentheses; =, &lt;&gt;, !=, &lt;, &lt;=, &gt;, &gt;= (numbers and
    /// dates compare as such, text ignoring case); [NOT] LIKE with % and _; IS [NOT] NULL.
    /// Values are 'quoted text' ('' for a quote), TIMESTAMP 'date', or bare numbers and words.
    /// An empty predicate matches every document.
    /// </summary>
    public class PropertyQuery {

        private static readonly Regex Token = new Regex(
            @"\s*(?:(?<text>'(?:[^']|'')*')|(?<op><>|!=|<=|>=|=|<|>|\(|\))|(?<word>[^\s'=<>!()]+))\s*");

        // Each token is (kind, text): kind "text" for a quoted value (unquoted here), "op" or "word".
        private readonly List<(string kind, string text)> _tokens = new List<(string kind, string text)>();
        private int _next;

        public static Func<Document, bool> Parse(string query) {
            if (string.IsNullOrWhiteSpace(query)) {
                return doc => true;
            }
            var parser = new PropertyQuery(query);
            Func<Document, bool> test = parser.Or();
            if (parser._next < parser._tokens.Count) {
                throw new FormatException($"unexpected '{parser._tokens[parser._next].text}'");
            }
            return test;
        }

        private PropertyQuery(string query) {
            int at = 0;
            foreach (Match match in Token.Matches(query)) {
                if (match.Index != at) {
                    break;
                }
                at += match.Length;
                string kind = match.Groups["text"].Success ? "text" : match.Groups["op"].Success ? "op" : "word";
                string text = kind == "text" ? match.Groups["text"].Value[1..^1].Replace("''", "'") : match.Groups[kind].Value;
                _tokens.Add((kind, text));
            }
            if (at != query.Length) {
                throw new FormatException($"cannot read '{query[at..]}'");
            }
        }

        private Func<Document, bool> Or() {
            Func<Document, bool> left = And();
            while (Take("OR")) {
                Func<Document, bool> first = left, second = And();
                left = doc => first(doc) || second(doc);
            }
            return left;
        }

        private Func<Document, bool> And() {
            Func<Document, bool> left = Not();
            while (Take("AND")) {
                Func<Document, bool> first = left, second = Not();
                left = doc => first(doc) && second(doc);
            }
            return left;
        }

        private Func<Document, bool> Not() {
            if (Take("NOT")) {
                Func<Document, bool> inner = Not();
                return doc => !inner(doc);
            }
            if (Take("(")) {
                Func<Document, bool> inner = Or();
                Expect(")");
                return inner;
            }
            return Comparison();
        }

        private Func<Document, bool> Comparison() {
            string name = Next("word", "a property name");
            if (Take("IS")) {
                bool negated = Take("NOT");
                Expect("NULL");
                return doc => (FolderDocumentStore.Value(doc, name) == null) != negated;
            }
            if (Take("NOT")) {
                Expect("LIKE");
                Regex notLike = Like(Value());
                return doc => FolderDocumentStore.Value(doc, name) is string v && !notLike.IsMatch(v);
            }
            if (Take("LIKE")) {
                Regex like = Like(Value());
                return doc => FolderDocumentStore.Value(doc, name) is string v && like.IsMatch(v);
            }
            string op = Next("op", "a comparison");
            string value = Value();
            Func<int, bool> holds = op switch {
                "=" => c => c == 0,
                "<>" or "!=" => c => c != 0,
                "<" => c => c < 0,
                "<=" => c => c <= 0,
                ">" => c => c > 0,
                ">=" => c => c >= 0,
                _ => throw new FormatException($"'{op}' is no comparison")
            };
            return doc => FolderDocumentStore.Value(doc, name) is string v && holds(Compare(v, value));
        }

        private string Value() {
            if (Take("TIMESTAMP")) {
                return Next("text", "a quoted date");
            }
            if (_next < _tokens.Count && _tokens[_next].kind != "op") {
                return _tokens[_next++].text;
            }
            throw new FormatException("a value is missing");
        }

        private static int Compare(string a, string b) {
            if (decimal.TryParse(a, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal x)
                && decimal.TryParse(b, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal y)) {
                return x.CompareTo(y);
            }
            if (DateTime.TryParse(a, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTime d)
                && DateTime.TryParse(b, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTime e)) {
                return d.CompareTo(e);
            }
            return string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
        }

        private static Regex Like(string pattern) {
            string regex = Regex.Escape(pattern).Replace("%", ".*").Replace("_", ".");
            return new Regex("^" + regex + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        // A keyword or an operator, taken only if it comes next (words ignoring case).
        private bool Take(string word) {
            if (_next < _tokens.Count && _tokens[_next].kind != "text"
                && string.Equals(_tokens[_next].text, word, StringComparison.OrdinalIgnoreCase)) {
                _next++;
                return true;
            }
            return false;
        }

        private void Expect(string word) {
            if (!Take(word)) {
                throw new FormatException($"'{word}' is missing");
            }
        }

        private string Next(string kind, string what) {
            if (_next < _tokens.Count && _tokens[_next].kind == kind) {
                return _tokens[_next++].text;
            }
            throw new FormatException($"{what} is missing");
        }
    }
}
