// Stand-in for the Kii client's KiiQuery and KiiClause: which objects of a bucket, in which order, how many.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Nodes = System.Text.Json.Nodes;
using JsonOrg;

namespace KiiCorp.Cloud.Storage
{
    public class KiiClause
    {
        internal readonly Func<Nodes.JsonObject, bool> Matches;

        private KiiClause(Func<Nodes.JsonObject, bool> matches)
        {
            Matches = matches;
        }

        public static KiiClause Equals(string key, object value)
        {
            return new KiiClause(fields => Compare(fields[key], JsonObject.ToNode(value)) == 0);
        }

        // Also true where the field is missing.
        public static KiiClause NotEquals(string key, object value)
        {
            return new KiiClause(fields => Compare(fields[key], JsonObject.ToNode(value)) != 0);
        }

        public static KiiClause GreaterThan(string key, object value)
        {
            return new KiiClause(fields => Compare(fields[key], JsonObject.ToNode(value)) > 0);
        }

        public static KiiClause And(params KiiClause[] clauses)
        {
            return new KiiClause(fields => Array.TrueForAll(clauses, c => c.Matches(fields)));
        }

        // Numbers by value, strings ordinal, Booleans equal or not; null when missing or of another kind.
        internal static int? Compare(Nodes.JsonNode stored, Nodes.JsonNode value)
        {
            if (stored == null || value == null || stored.GetValueKind() != value.GetValueKind()
                && !(IsBool(stored) && IsBool(value)))
            {
                return null;
            }
            double a, b;
            if (JsonObject.TryNumber(stored, out a) && stored.GetValueKind() == JsonValueKind.Number && JsonObject.TryNumber(value, out b))
            {
                return a.CompareTo(b);
            }
            if (stored.GetValueKind() == JsonValueKind.String)
            {
                return Math.Sign(string.CompareOrdinal((string)stored, (string)value));
            }
            return stored.GetValueKind() == value.GetValueKind() ? 0 : 1;
        }

        private static bool IsBool(Nodes.JsonNode node)
        {
            return node.GetValueKind() == JsonValueKind.True || node.GetValueKind() == JsonValueKind.False;
        }
    }

    public class KiiQuery
    {
        private readonly KiiClause clause;
        private string sortKey;

        public KiiQuery()
        {
        }

        public KiiQuery(KiiClause clause)
        {
            this.clause = clause;
        }

        // At most this many objects come back (0: all).
        public int Limit { get; set; }

        public void SortByDesc(string key)
        {
            sortKey = key;
        }

        // Matching objects, oldest first, or by the sort key from highest (missing values last).
        internal List<KiiObject> Run(string bucketPath)
        {
            List<KeyValuePair<string, Nodes.JsonObject>> found = KiiStore.Objects(bucketPath);
            found.RemoveAll(o => clause != null && !clause.Matches((Nodes.JsonObject)o.Value["fields"]));
            Comparison<KeyValuePair<string, Nodes.JsonObject>> order = (x, y) => ((long)x.Value["created"]).CompareTo((long)y.Value["created"]);
            if (sortKey != null)
            {
                order = (x, y) =>
                {
                    Nodes.JsonNode a = x.Value["fields"][sortKey];
                    Nodes.JsonNode b = y.Value["fields"][sortKey];
                    int? c = KiiClause.Compare(b, a);
                    return c ?? (a == null ? 1 : 0) - (b == null ? 1 : 0);
                };
            }
            // OrderBy keeps equal objects in store order.
            IEnumerable<KeyValuePair<string, Nodes.JsonObject>> sorted = found.OrderBy(o => o, Comparer<KeyValuePair<string, Nodes.JsonObject>>.Create(order));
            List<KiiObject> result = new List<KiiObject>();
            foreach (KeyValuePair<string, Nodes.JsonObject> entry in sorted)
            {
                if (Limit > 0 && result.Count >= Limit)
                {
                    break;
                }
                KiiObject obj = new KiiObject(bucketPath, entry.Key);
                obj.Load(entry.Value);
                result.Add(obj);
            }
            return result;
        }
    }

    /// <summary>
    /// This stub hands back every matching object in one result with no further pages, whereas the
    /// real service returns large query results a page at a time.
    /// </summary>
    public class KiiQueryResult<T> : List<T>
    {
        internal KiiQueryResult(IEnumerable<T> items) : base(items)
        {
        }
    }
}
