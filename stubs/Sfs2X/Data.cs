// Replaces the SmartFox 2X client API: typed SFSObject / SFSArray containers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Sfs2X.Core;

namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// The stub's ISFSObject only handles strings, ints, nested objects and arrays, while the real
    /// SmartFox interface also has typed getters and setters for booleans, longs, doubles, byte
    /// arrays and more.
    /// </summary>
    public interface ISFSObject
    {
        string GetUtfString(string key);
        int GetInt(string key);
        ISFSObject GetSFSObject(string key);
        ISFSArray GetSFSArray(string key);
        void PutUtfString(string key, string val);
        void PutInt(string key, int val);
        void PutSFSObject(string key, ISFSObject val);
        void PutSFSArray(string key, ISFSArray val);
        bool ContainsKey(string key);
        string[] GetKeys();
        int Size();
        string GetDump();
    }

    /// <summary>
    /// The stub's ISFSArray likewise has fewer typed getters and adders than the real one, and has
    /// none for ints, for example.
    /// </summary>
    public interface ISFSArray : ICollection
    {
        string GetUtfString(int index);
        ISFSObject GetSFSObject(int index);
        ISFSArray GetSFSArray(int index);
        void AddUtfString(string val);
        void AddSFSObject(ISFSObject val);
        int Size();
        string GetDump();
    }

    /// <summary>Values are kept with their .NET type: string (utf_string), int, ISFSObject, ISFSArray.</summary>
    public class SFSObject : ISFSObject
    {
        private readonly Dictionary<string, object> data = new Dictionary<string, object>();


        internal object Get(string key) { object v; return data.TryGetValue(key, out v) ? v : null; }
        internal void Set(string key, object val) { data[key] = val; }

        public string GetUtfString(string key) { return (string)Get(key); }
        public int GetInt(string key) { object v = Get(key); return v == null ? 0 : (int)v; }
        public ISFSObject GetSFSObject(string key) { return (ISFSObject)Get(key); }
        public ISFSArray GetSFSArray(string key) { return (ISFSArray)Get(key); }
        public void PutUtfString(string key, string val) { data[key] = val; }
        public void PutInt(string key, int val) { data[key] = val; }
        public void PutSFSObject(string key, ISFSObject val) { data[key] = val; }
        public void PutSFSArray(string key, ISFSArray val) { data[key] = val; }
        public bool ContainsKey(string key) { return data.ContainsKey(key); }
        public string[] GetKeys() { return new List<string>(data.Keys).ToArray(); }
        public int Size() { return data.Count; }

        public string GetDump()
        {
            StringBuilder sb = new StringBuilder();
            Dump(sb, this, 0);
            return sb.ToString();
        }

        internal static void Dump(StringBuilder sb, object v, int depth)
        {
            string pad = new string('\t', depth);
            if (v is SFSObject o)
                foreach (KeyValuePair<string, object> e in o.data) DumpItem(sb, pad + e.Key, e.Value, depth);
            else if (v is SFSArray a)
                for (int i = 0; i < a.Count; i++) DumpItem(sb, pad + "[" + i + "]", a.Get(i), depth);
        }

        private static void DumpItem(StringBuilder sb, string name, object v, int depth)
        {
            sb.Append('(').Append(Wire.TypeName(v)).Append(") ").Append(name).Append(": ");
            if (v is ISFSObject || v is ISFSArray) { sb.Append('\n'); Dump(sb, v, depth + 1); }
            else sb.Append(v == null ? "null" : v.ToString()).Append('\n');
        }
    }

    public class SFSArray : ISFSArray
    {
        private readonly List<object> data = new List<object>();


        internal object Get(int index) { return data[index]; }
        internal void Add(object val) { data.Add(val); }

        public string GetUtfString(int index) { return (string)data[index]; }
        public ISFSObject GetSFSObject(int index) { return (ISFSObject)data[index]; }
        public ISFSArray GetSFSArray(int index) { return (ISFSArray)data[index]; }
        public void AddUtfString(string val) { data.Add(val); }
        public void AddSFSObject(ISFSObject val) { data.Add(val); }
        public void AddSFSArray(ISFSArray val) { data.Add(val); }
        public int Size() { return data.Count; }
        public int Count { get { return data.Count; } }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return this; } }
        public void CopyTo(Array array, int index) { ((ICollection)data).CopyTo(array, index); }
        public IEnumerator GetEnumerator() { return data.GetEnumerator(); }

        public string GetDump()
        {
            StringBuilder sb = new StringBuilder();
            SFSObject.Dump(sb, this, 0);
            return sb.ToString();
        }
    }
}
