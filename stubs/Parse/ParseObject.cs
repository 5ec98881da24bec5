// Stand-in for Parse.ParseObject (Parse SDK): a row of a class in the in-process ParseStore.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseObject : IEnumerable<KeyValuePair<string, object>>
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        Dictionary<string, object> saved = new Dictionary<string, object>();
        readonly HashSet<string> dirty = new HashSet<string>();

        public ParseObject(string className)
        {
            ClassName = className;
        }

        public string ClassName { get; private set; }
        public string ObjectId { get; set; }
        public DateTime? CreatedAt { get; private set; }
        public DateTime? UpdatedAt { get; private set; }
        public bool IsDirty => ObjectId == null || dirty.Count > 0;
        /// <summary>
        /// This is always true in this stub. The SDK gives false for an object known only by its id
        /// until it has been fetched.
        /// </summary>
        public bool IsDataAvailable => true;

        public object this[string key]
        {
            get { return data[key]; }
            set
            {
                data[key] = value;
                dirty.Add(key);
            }
        }

        public bool ContainsKey(string key)
        {
            return data.ContainsKey(key);
        }

        public T Get<T>(string key)
        {
            return ConvertTo<T>(data[key]);
        }

        public bool TryGetValue<T>(string key, out T result)
        {
            object value;
            result = default(T);
            if (!data.TryGetValue(key, out value))
                return false;
            try
            {
                result = ConvertTo<T>(value);
                return true;
            }
            catch (InvalidCastException)
            {
                return false;
            }
        }

        public static ParseQuery<ParseObject> GetQuery(string className)
        {
            return new ParseQuery<ParseObject>(className);
        }

        public Task SaveAsync()
        {
            return SaveAsync(CancellationToken.None);
        }

        public Task SaveAsync(CancellationToken cancellationToken)
        {
            return ParseStore.Run(cancellationToken, Save);
        }

        public Task DeleteAsync(CancellationToken cancellationToken)
        {
            return ParseStore.Run(cancellationToken, () => ParseStore.Delete(ClassName, ObjectId));
        }

        public void Revert()
        {
            data = new Dictionary<string, object>(saved);
            dirty.Clear();
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return data.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal void Save()
        {
            var fields = new Dictionary<string, object>();
            foreach (var key in ObjectId == null ? (IEnumerable<string>)data.Keys : dirty)
                fields[key] = ParseStore.Encode(data[key]);
            Load(ObjectId == null ? ParseStore.Insert(ClassName, fields) : ParseStore.Update(ClassName, ObjectId, fields), false);
        }

        internal void Fetch()
        {
            var row = ParseStore.Find(ClassName, ObjectId);
            if (row == null)
                throw new ParseException(ParseException.ObjectNotFound, "Object not found.");
            Load(row, true);
        }

        internal static ParseObject FromRow(string className, Dictionary<string, object> row)
        {
            var obj = className == "_User" ? new ParseUser() : new ParseObject(className);
            obj.Load(row, true);
            return obj;
        }

        void Load(Dictionary<string, object> row, bool withFields)
        {
            ObjectId = (string)row["objectId"];
            CreatedAt = ParseStore.Date(row["createdAt"]);
            UpdatedAt = ParseStore.Date(row["updatedAt"]);
            if (withFields)
            {
                data = new Dictionary<string, object>();
                foreach (var pair in row)
                    if (!pair.Key.StartsWith("_") && pair.Key != "objectId" && pair.Key != "createdAt" && pair.Key != "updatedAt")
                        data[pair.Key] = ParseStore.Decode(pair.Value);
            }
            saved = new Dictionary<string, object>(data);
            dirty.Clear();
        }

        static T ConvertTo<T>(object value)
        {
            if (value is T)
                return (T)value;
            if (value == null && default(T) == null)
                return default(T);
            if (value is IConvertible && !(value is string))
            {
                try
                {
                    return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
                }
                catch (Exception e) when (e is FormatException || e is OverflowException)
                {
                }
            }
            throw new InvalidCastException("Cannot cast " + value.GetType() + " to " + typeof(T));
        }
    }
}
