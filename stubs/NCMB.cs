// Stand-in for the NCMB SDK (the game's backend; its server is not rebuilt, but its store is real):
// one JSON file per class under persistentDataPath/ncmb/, an array of rows, each with its
// "objectId" and its fields. Queries filter, sort, limit and count what the file holds.
// Callbacks come within the call. Setting: NCMB_OFFLINE=1 makes every call fail with an NCMBException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;

namespace NCMB
{
    public class NCMBException : Exception
    {
        public string ErrorCode { get; private set; }
        public NCMBException(string code, string message) : base(message) { ErrorCode = code; }
    }

    public delegate void NCMBCallback(NCMBException error);
    public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException error);
    public delegate void NCMBCountCallback(int count, NCMBException error);

    internal static class Store
    {
        internal static bool Offline { get { return Environment.GetEnvironmentVariable("NCMB_OFFLINE") == "1"; } }
        internal static NCMBException Unreachable() { return new NCMBException("E503", "The backend cannot be reached."); }

        private static string FilePath(string className)
        {
            string dir = Path.Combine(Application.persistentDataPath, "ncmb");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, className + ".json");
        }

        internal static List<Dictionary<string, object>> Rows(string className)
        {
            var rows = new List<Dictionary<string, object>>();
            string file = FilePath(className);
            if (!File.Exists(file)) return rows;
            JsonData data = JsonMapper.ToObject(File.ReadAllText(file));
            for (int i = 0; i < data.Count; i++)
            {
                var row = new Dictionary<string, object>();
                foreach (string key in data[i].Keys) row[key] = Value(data[i][key]);
                rows.Add(row);
            }
            return rows;
        }

        private static object Value(JsonData d)
        {
            if (d == null) return null;
            if (d.IsInt) return (int)d;
            if (d.IsLong) return (long)d;
            if (d.IsDouble) return (double)d;
            if (d.IsBoolean) return (bool)d;
            return (string)d;
        }

        internal static void Write(string className, List<Dictionary<string, object>> rows)
        {
            File.WriteAllText(FilePath(className), JsonMapper.ToJson(rows));
        }

        internal static int Compare(object a, object b)
        {
            if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
            return string.CompareOrdinal(a == null ? null : a.ToString(), b == null ? null : b.ToString());
        }
        private static bool IsNumber(object o) { return o is int || o is long || o is double || o is float; }
    }

    public class NCMBObject
    {
        private readonly string className;
        private Dictionary<string, object> fields = new Dictionary<string, object>();
        private static readonly System.Random random = new System.Random();

        public NCMBObject(string className) { this.className = className; }
        internal NCMBObject(string className, Dictionary<string, object> row) : this(className) { Load(row); }

        public string ObjectId { get; set; }

        public object this[string key]
        {
            get { return fields[key]; }
            set { fields[key] = value; }
        }

        private void Load(Dictionary<string, object> row)
        {
            ObjectId = (string)row["objectId"];
            fields = row.Where(p => p.Key != "objectId").ToDictionary(p => p.Key, p => p.Value);
        }

        public void SaveAsync() { SaveAsync(null); }
        public void SaveAsync(NCMBCallback callback)
        {
            NCMBException error = null;
            if (Store.Offline) error = Store.Unreachable();
            else
            {
                List<Dictionary<string, object>> rows = Store.Rows(className);
                Dictionary<string, object> row = ObjectId == null ? null : rows.FirstOrDefault(r => (string)r["objectId"] == ObjectId);
                if (row == null)
                {
                    if (ObjectId == null)
                    {
                        const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
                        // The stub makes a new object's id itself, 16 random letters and digits,
                        // where the SDK gets it from the backend in the save reply.
                        ObjectId = new string(Enumerable.Range(0, 16).Select(i => chars[random.Next(chars.Length)]).ToArray());
                    }
                    row = new Dictionary<string, object> { { "objectId", ObjectId } };
                    rows.Add(row);
                }
                // Only the object's own fields are stored; the backend also sets createDate and
                // updateDate, which this stub never writes.
                foreach (var field in fields) row[field.Key] = field.Value;
                Store.Write(className, rows);
            }
            if (callback != null) callback(error);
        }

        public void FetchAsync() { FetchAsync(null); }
        public void FetchAsync(NCMBCallback callback)
        {
            NCMBException error = null;
            if (Store.Offline) error = Store.Unreachable();
            else
            {
                Dictionary<string, object> row = Store.Rows(className).FirstOrDefault(r => (string)r["objectId"] == ObjectId);
                if (row == null) error = new NCMBException("E404001", "No data available: " + ObjectId);
                else Load(row);
            }
            if (callback != null) callback(error);
        }
    }

    public class NCMBQuery<T> where T : NCMBObject
    {
        private readonly string className;
        private readonly List<Func<Dictionary<string, object>, bool>> conditions = new List<Func<Dictionary<string, object>, bool>>();
        private string descendingKey;

        public NCMBQuery(string className) { this.className = className; Limit = 100; }

        public int Limit { get; set; }

        private static object Field(Dictionary<string, object> row, string key) { object v; return row.TryGetValue(key, out v) ? v : null; }

        public NCMBQuery<T> WhereEqualTo(string key, object value)
        {
            conditions.Add(r => Field(r, key) != null && Store.Compare(Field(r, key), value) == 0);
            return this;
        }
        public NCMBQuery<T> WhereContainedIn(string key, IEnumerable values)
        {
            List<object> list = values.Cast<object>().ToList();
            conditions.Add(r => Field(r, key) != null && list.Any(v => Store.Compare(Field(r, key), v) == 0));
            return this;
        }
        public NCMBQuery<T> WhereGreaterThan(string key, object value)
        {
            conditions.Add(r => Field(r, key) != null && Store.Compare(Field(r, key), value) > 0);
            return this;
        }
        public NCMBQuery<T> OrderByDescending(string key)
        {
            descendingKey = key;
            return this;
        }

        private IEnumerable<Dictionary<string, object>> Matches()
        {
            IEnumerable<Dictionary<string, object>> rows = Store.Rows(className).Where(r => conditions.All(c => c(r)));
            if (descendingKey != null)
                rows = rows.OrderByDescending(r => Field(r, descendingKey), Comparer<object>.Create((a, b) => a == null ? (b == null ? 0 : -1) : b == null ? 1 : Store.Compare(a, b)));
            return rows;
        }

        public void FindAsync(NCMBQueryCallback<T> callback)
        {
            if (Store.Offline) { callback(null, Store.Unreachable()); return; }
            callback(Matches().Take(Limit).Select(r => (T)new NCMBObject(className, r)).ToList(), null);
        }

        public void CountAsync(NCMBCountCallback callback)
        {
            if (Store.Offline) { callback(0, Store.Unreachable()); return; }
            callback(Matches().Count(), null);
        }
    }
}
