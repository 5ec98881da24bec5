// Stand-in for Parse.ParseQuery<T> (Parse SDK): the Where/OrderBy/Limit calls the game makes, run on ParseStore's rows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseQuery<T> where T : ParseObject
    {
        readonly string className;
        readonly List<Func<Dictionary<string, object>, bool>> filters = new List<Func<Dictionary<string, object>, bool>>();
        string descendingKey;
        int limit = 100;

        internal ParseQuery(string className)
        {
            this.className = className;
        }

        /// <summary>
        /// Each Where, OrderByDescending and Limit call here changes this query and returns it,
        /// while the Parse SDK's queries are immutable and each such call returns a new query; a
        /// query held and built on twice here keeps the filters of both.
        /// </summary>
        public ParseQuery<T> WhereEqualTo(string key, object value)
        {
            var wanted = ParseStore.Decode(ParseStore.Encode(value));
            filters.Add(row => ParseStore.Same(ParseStore.Value(row, key), wanted));
            return this;
        }

        public ParseQuery<T> WhereContainedIn<TIn>(string key, IEnumerable<TIn> values)
        {
            var wanted = values.Select(v => ParseStore.Decode(ParseStore.Encode(v))).ToList();
            filters.Add(row => wanted.Any(v => ParseStore.Same(ParseStore.Value(row, key), v)));
            return this;
        }

        public ParseQuery<T> WhereMatches(string key, string regex)
        {
            filters.Add(row =>
            {
                var value = ParseStore.Value(row, key) as string;
                return value != null && Regex.IsMatch(value, regex);
            });
            return this;
        }

        public ParseQuery<T> OrderByDescending(string key)
        {
            descendingKey = key;
            return this;
        }

        public ParseQuery<T> Limit(int count)
        {
            limit = count;
            return this;
        }

        public Task<IEnumerable<T>> FindAsync()
        {
            return FindAsync(CancellationToken.None);
        }

        public Task<IEnumerable<T>> FindAsync(CancellationToken cancellationToken)
        {
            return ParseStore.Run(cancellationToken, () => Find(limit));
        }

        public Task<T> FirstAsync(CancellationToken cancellationToken)
        {
            return ParseStore.Run(cancellationToken, () =>
            {
                var first = Find(1).FirstOrDefault();
                if (first == null)
                    throw new ParseException(ParseException.ObjectNotFound, "No results matched the query.");
                return first;
            });
        }

        public Task<T> FirstOrDefaultAsync(CancellationToken cancellationToken)
        {
            return ParseStore.Run(cancellationToken, () => Find(1).FirstOrDefault());
        }

        IEnumerable<T> Find(int count)
        {
            var rows = ParseStore.Rows(className).Where(row => filters.All(f => f(row)));
            if (descendingKey != null)
                rows = rows.OrderByDescending(row => ParseStore.Value(row, descendingKey), Comparer<object>.Create(ParseStore.Compare));
            return rows.Take(count).Select(row => (T)ParseObject.FromRow(className, row)).ToList();
        }
    }
}
