// Replaces the SmartFox 2X client API: the stand-in wire format shared by client and GameServer.
using System;
using System.IO;
using System.Text;
using System.Text.Json;
using Sfs2X.Entities.Data;

namespace Sfs2X.Core
{
    /// <summary>
    /// One message per line: an SFSObject as JSON where each value is typed,
    /// {"KEY":{"s":"text"}} / {"i":5} / {"o":{...}} / {"a":[{"s":".."},...]}.
    /// Messages carry "t" (login, logout, ext, ping, pong) and their fields.
    /// </summary>
    public static class Wire
    {
        public static string ToJson(ISFSObject obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms)) WriteObject(w, (SFSObject)obj);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static SFSObject FromJson(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json)) return ReadObject(doc.RootElement);
        }

        public static string TypeName(object v)
        {
            // This stub labels a null value utf_string, while the real SmartFox data types include
            // a separate null type.
            if (v is string || v == null) return "utf_string";
            if (v is int) return "int";
            return v is ISFSObject ? "sfs_object" : "sfs_array";
        }

        private static void WriteObject(Utf8JsonWriter w, SFSObject o)
        {
            w.WriteStartObject();
            foreach (string k in o.GetKeys()) { w.WritePropertyName(k); WriteValue(w, o.Get(k)); }
            w.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter w, object v)
        {
            w.WriteStartObject();
            if (v is int i) w.WriteNumber("i", i);
            else if (v is SFSObject o) { w.WritePropertyName("o"); WriteObject(w, o); }
            else if (v is SFSArray a)
            {
                w.WriteStartArray("a");
                for (int n = 0; n < a.Count; n++) WriteValue(w, a.Get(n));
                w.WriteEndArray();
            }
            else w.WriteString("s", (string)v);
            w.WriteEndObject();
        }

        private static SFSObject ReadObject(JsonElement e)
        {
            SFSObject o = new SFSObject();
            foreach (JsonProperty p in e.EnumerateObject()) o.Set(p.Name, ReadValue(p.Value));
            return o;
        }

        private static object ReadValue(JsonElement e)
        {
            foreach (JsonProperty p in e.EnumerateObject())
            {
                switch (p.Name)
                {
                    case "s": return p.Value.ValueKind == JsonValueKind.Null ? null : p.Value.GetString();
                    case "i": return p.Value.GetInt32();
                    case "o": return ReadObject(p.Value);
                    case "a":
                        SFSArray a = new SFSArray();
                        foreach (JsonElement x in p.Value.EnumerateArray()) a.Add(ReadValue(x));
                        return a;
                }
            }
            throw new FormatException("untyped value " + e);
        }
    }
}
