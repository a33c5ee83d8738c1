// Replaces SimpleJSON's JSONNode/JSONObject (JSON and JSONTextMode are in src/Splash/SplashController.cs); parsing by Newtonsoft.Json.
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        public virtual JSONNode this[string aKey] { get { return null; } }
        public virtual string Value { get { return ""; } }
        internal virtual bool IsNull { get { return false; } }

        public virtual bool AsBool
        {
            get { bool v; return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value); }
        }

        public JSONObject AsObject { get { return this as JSONObject; } }

        // Null for text that is not JSON (e.g. no reply).
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON)) return null;
            try
            {
                using (var reader = new JsonTextReader(new StringReader(aJSON)) { DateParseHandling = DateParseHandling.None })
                    return From(JToken.Load(reader));
            }
            catch (JsonException) { return null; }
        }

        internal static JSONNode From(JToken token)
        {
            return token is JObject o ? new JSONObject(o) : (JSONNode)new JSONValue(token);
        }

        public static implicit operator JSONNode(string s) { return new JSONValue(s == null ? JValue.CreateNull() : new JValue(s)); }
        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
        public static implicit operator bool(JSONNode d) { return d == null ? false : d.AsBool; }

        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            bool aNull = ReferenceEquals(a, null) || a.IsNull;
            bool bNull = b == null || (b is JSONNode n && n.IsNull);
            if (aNull || bNull) return aNull && bNull;
            return a.Equals(b);
        }

        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class JSONObject : JSONNode
    {
        readonly JObject data;
        internal JSONObject(JObject data) { this.data = data; }

        // A missing key gives a node that == null and whose Value is "", as SimpleJSON's lazy creator.
        public override JSONNode this[string aKey]
        {
            // The indexer here is read-only, and a missing key gives a node with no tie to this
            // object. In SimpleJSON, assigning to a key sets it on the object, and assigning
            // through the lazy node adds the key.
            get { JToken t; return data.TryGetValue(aKey, out t) ? From(t) : new JSONMissing(); }
        }

        public override string ToString() { return data.ToString(Formatting.None); }
    }

    // Strings, numbers, booleans, null and arrays.
    internal class JSONValue : JSONNode
    {
        internal readonly JToken token;
        internal JSONValue(JToken token) { this.token = token; }
        internal override bool IsNull { get { return token.Type == JTokenType.Null; } }

        public override string Value
        {
            get
            {
                var v = token as JValue;
                if (v == null || v.Value == null) return token is JArray ? "" : "null";
                return v.Type == JTokenType.Boolean ? ((bool)v.Value ? "true" : "false") : Convert.ToString(v.Value, CultureInfo.InvariantCulture);
            }
        }

        public override bool AsBool
        {
            get { return token.Type == JTokenType.Boolean ? (bool)token : !IsNull && base.AsBool; }
        }

        public override bool Equals(object obj)
        {
            if (obj is JSONValue n) return JToken.DeepEquals(token, n.token);
            if (token.Type == JTokenType.String) return obj is string s && s == Value;
            if (token.Type == JTokenType.Boolean) return obj is bool b && b == (bool)token;
            if (token.Type != JTokenType.Integer && token.Type != JTokenType.Float) return false;
            switch (Type.GetTypeCode(obj.GetType()))
            {
                case TypeCode.Int32: case TypeCode.Int64: case TypeCode.Double: case TypeCode.Single:
                case TypeCode.Decimal: case TypeCode.Int16: case TypeCode.Byte: case TypeCode.UInt32: case TypeCode.UInt64:
                    return Convert.ToDouble(obj, CultureInfo.InvariantCulture) == (double)token;
            }
            return false;
        }

        public override int GetHashCode() { return token.GetHashCode(); }
        public override string ToString() { return token.ToString(Formatting.None); }
    }

    internal class JSONMissing : JSONNode
    {
        internal override bool IsNull { get { return true; } }
        public override string ToString() { return ""; }
    }
}
