// Stand-in for the Parse server: an in-process store of objects by class name, kept in ParseStore.json in the data
// folder (Application.persistentDataPath) and filled from Parse/seed.json when empty; the session is kept in Parse.settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facebook.MiniJSON;
using UnityEngine;

namespace Parse
{
    public static class ParseStore
    {
        const string DateFormat = "yyyy-MM-dd'T'HH:mm:ss.fff'Z'";
        static readonly System.Random random = new System.Random();
        static string loadedFolder;
        static Dictionary<string, List<Dictionary<string, object>>> classes;
        static ParseUser currentUser;
        static bool currentUserLoaded;
        static DateTime lastTime;

        public static string FilePath => Path.Combine(Application.persistentDataPath, "ParseStore.json");
        public static string SessionPath => Path.Combine(Application.persistentDataPath, "Parse.settings");
        public static string SeedPath => Path.Combine(AppContext.BaseDirectory, "Parse", "seed.json");

        // Forget what is in memory; the next call reads the files again (as a new start of the app would).
        public static void Reload()
        {
            loadedFolder = null;
        }

        internal static List<Dictionary<string, object>> Rows(string className)
        {
            Load();
            List<Dictionary<string, object>> rows;
            return classes.TryGetValue(className, out rows) ? rows : new List<Dictionary<string, object>>();
        }

        internal static Dictionary<string, object> Find(string className, string objectId)
        {
            return Rows(className).FirstOrDefault(r => (string)r["objectId"] == objectId);
        }

        internal static Dictionary<string, object> Insert(string className, Dictionary<string, object> fields)
        {
            Load();
            var row = new Dictionary<string, object>(fields);
            var now = Iso(Now());
            row["objectId"] = NewId(10);
            row["createdAt"] = now;
            row["updatedAt"] = now;
            if (!classes.ContainsKey(className))
                classes[className] = new List<Dictionary<string, object>>();
            classes[className].Add(row);
            Write();
            return row;
        }

        internal static Dictionary<string, object> Update(string className, string objectId, Dictionary<string, object> fields)
        {
            var row = Find(className, objectId);
            if (row == null)
                throw new ParseException(ParseException.ObjectNotFound, "Object not found.");
            foreach (var pair in fields)
                row[pair.Key] = pair.Value;
            row["updatedAt"] = Iso(Now());
            Write();
            return row;
        }

        internal static void Delete(string className, string objectId)
        {
            var row = Find(className, objectId);
            if (row == null)
                throw new ParseException(ParseException.ObjectNotFound, "Object not found.");
            classes[className].Remove(row);
            Write();
        }

        internal static void Write()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, Json.Serialize(classes));
        }

        internal static ParseUser CurrentUser
        {
            get
            {
                Load();
                if (!currentUserLoaded)
                {
                    currentUserLoaded = true;
                    currentUser = ReadSession();
                }
                return currentUser;
            }
            set
            {
                Load();
                currentUserLoaded = true;
                currentUser = value;
                if (value == null)
                    File.Delete(SessionPath);
                else
                    File.WriteAllText(SessionPath, Json.Serialize(new Dictionary<string, object> {
                        { "objectId", value.ObjectId }, { "sessionToken", value.SessionToken } }));
            }
        }

        static ParseUser ReadSession()
        {
            var session = File.Exists(SessionPath) ? Json.Deserialize(File.ReadAllText(SessionPath)) as Dictionary<string, object> : null;
            var row = session == null ? null : Find("_User", session["objectId"] as string);
            object token = null;
            if (row == null || !row.TryGetValue("_session_token", out token) || !Equals(token, session["sessionToken"]))
                return null;
            var user = (ParseUser)ParseObject.FromRow("_User", row);
            user.SessionToken = (string)token;
            return user;
        }

        static void Load()
        {
            var folder = Application.persistentDataPath;
            if (folder == loadedFolder)
                return;
            loadedFolder = folder;
            currentUser = null;
            currentUserLoaded = false;
            classes = new Dictionary<string, List<Dictionary<string, object>>>();
            var stored = File.Exists(FilePath) ? Json.Deserialize(File.ReadAllText(FilePath)) as Dictionary<string, object> : null;
            if (stored != null)
                foreach (var pair in stored)
                    classes[pair.Key] = ((List<object>)pair.Value).Cast<Dictionary<string, object>>().ToList();
            if (classes.Values.All(rows => rows.Count == 0))
            {
                foreach (var pair in (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(SeedPath)))
                    foreach (Dictionary<string, object> row in (List<object>)pair.Value)
                        Insert(pair.Key, row);
            }
        }

        internal static Task Run(CancellationToken cancellationToken, Action work)
        {
            return Run<object>(cancellationToken, () => { work(); return null; });
        }

        /// <summary>
        /// The work runs at once on the calling thread, and a task that has already finished comes
        /// back. A cancelled token gives a cancelled task without running the work. Any exception
        /// is logged and then returned as a faulted task. The SDK instead does this work over the
        /// network in the background.
        /// </summary>
        internal static Task<T> Run<T>(CancellationToken cancellationToken, Func<T> work)
        {
            if (cancellationToken.IsCancellationRequested)
                return Task.FromCanceled<T>(cancellationToken);
            try
            {
                return Task.FromResult(work());
            }
            catch (Exception e)
            {
                Debug.Log("Parse: " + e.Message);
                return Task.FromException<T>(e);
            }
        }

        internal static DateTime Now()
        {
            // Each time is cut to whole milliseconds, the precision of the stored text. If the
            // clock has not moved past the last time handed out, the result is that time plus one
            // millisecond. So createdAt and updatedAt values within one run are all distinct,
            // which server clock times need not be.
            var now = DateTime.UtcNow;
            now = new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerMillisecond, DateTimeKind.Utc);
            lastTime = now > lastTime ? now : lastTime.AddMilliseconds(1);
            return lastTime;
        }

        internal static string NewId(int length)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            return new string(Enumerable.Range(0, length).Select(i => chars[random.Next(chars.Length)]).ToArray());
        }

        internal static string Iso(DateTime value)
        {
            return value.ToString(DateFormat, CultureInfo.InvariantCulture);
        }

        internal static DateTime Date(object iso)
        {
            return DateTime.ParseExact((string)iso, DateFormat, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }

        // Values as the Parse REST API writes them: dates and files as {"__type": ...} objects.
        internal static object Encode(object value)
        {
            if (value == null || value is string || value is bool)
                return value;
            if (value is DateTime)
                return new Dictionary<string, object> { { "__type", "Date" }, { "iso", Iso((DateTime)value) } };
            var file = value as ParseFile;
            if (file != null)
            {
                file.Save();
                return new Dictionary<string, object> { { "__type", "File" }, { "name", file.Name }, { "url", file.Url.AbsoluteUri } };
            }
            if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
                return Convert.ToInt64(value);
            if (value is float || value is double || value is decimal)
                return Convert.ToDouble(value);
            var dict = value as IDictionary;
            if (dict != null)
            {
                var result = new Dictionary<string, object>();
                foreach (DictionaryEntry entry in dict)
                    result[entry.Key.ToString()] = Encode(entry.Value);
                return result;
            }
            if (value is IEnumerable)
                return ((IEnumerable)value).Cast<object>().Select(Encode).ToList();
            throw new ArgumentException("Invalid type for value: " + value.GetType());
        }

        internal static object Decode(object value)
        {
            var dict = value as Dictionary<string, object>;
            if (dict != null)
            {
                object type;
                dict.TryGetValue("__type", out type);
                if ("Date".Equals(type))
                    return Date(dict["iso"]);
                if ("File".Equals(type))
                    return new ParseFile((string)dict["name"], new Uri((string)dict["url"]));
                return dict.ToDictionary(p => p.Key, p => Decode(p.Value));
            }
            var list = value as List<object>;
            return list != null ? list.Select(Decode).ToList() : value;
        }

        // A column of a stored row as the SDK hands it out; objectId, createdAt and updatedAt included.
        internal static object Value(Dictionary<string, object> row, string key)
        {
            object value;
            if (key.StartsWith("_") || !row.TryGetValue(key, out value))
                return null;
            return key == "createdAt" || key == "updatedAt" ? Date(value) : Decode(value);
        }

        internal static bool Same(object a, object b)
        {
            if (IsNumber(a) && IsNumber(b))
                return Convert.ToDouble(a) == Convert.ToDouble(b);
            return Equals(a, b);
        }

        internal static int Compare(object a, object b)
        {
            if (a == null || b == null)
                return a == null ? (b == null ? 0 : -1) : 1;
            if (IsNumber(a) && IsNumber(b))
                return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
            if (a.GetType() == b.GetType() && a is IComparable)
                return a is string ? string.CompareOrdinal((string)a, (string)b) : ((IComparable)a).CompareTo(b);
            return string.CompareOrdinal(a.GetType().Name, b.GetType().Name);
        }

        static bool IsNumber(object value)
        {
            return value is long || value is double || value is int;
        }
    }
}
