using Newtonsoft.Json.Linq;

namespace GALBERIX.Core.Text
{
    // Skin params: a free-form param bag — values may arrive as strings, numbers or bools.
    // Num gives a JS Number conversion (NaN when not numeric).

    public sealed class Params
    {
        private readonly JObject _p;
        public Params(JObject p) { _p = p ?? new JObject(); }

        public bool Has(string k) => _p.TryGetValue(k, out _);
        private JToken Get(string k) => _p.TryGetValue(k, out var v) ? v : null;

        /// <summary>+params.x — Number(value); NotANumber when unparsable, fallback when absent.</summary>
        public double Num(string k, double fallback = 0)
        {
            var t = Get(k);
            if (t == null) return fallback;
            switch (t.Type)
            {
                case JTokenType.String:
                {
                    var s = (string)t;
                    return s == "" ? fallback : Js.ParseNumber(s); // NaN when unparsable
                }
                case JTokenType.Integer:
                case JTokenType.Float:   return (double)t;
                case JTokenType.Boolean: return (bool)t ? 1 : 0;
                case JTokenType.Null:    return 0;
                default:                 return double.NaN;       // arrays/objects: Number(...) is NaN
            }
        }

        /// <summary>JS truthiness: non-zero number, non-empty string, true bool — never NotANumber.</summary>
        public bool Truthy(string k)
        {
            var t = Get(k);
            switch (t?.Type)
            {
                case null:
                case JTokenType.Null:    return false;
                case JTokenType.Boolean: return (bool)t;
                case JTokenType.Integer:
                case JTokenType.Float:
                    { var d = (double)t; return d != 0 && !double.IsNaN(d); }
                case JTokenType.String:  return ((string)t).Length != 0;
                default:                 return true; // objects, arrays
            }
        }

        /// <summary>Strict JSON true — params.x === true.</summary>
        public bool IsTrue(string k)  { var t = Get(k); return t != null && t.Type == JTokenType.Boolean && (bool)t; }
        /// <summary>Strict JSON false — params.x === false.</summary>
        public bool IsFalse(string k) { var t = Get(k); return t != null && t.Type == JTokenType.Boolean && !(bool)t; }
        /// <summary>params.x === "value"</summary>
        public bool Is(string k, string value) { var t = Get(k); return t != null && t.Type == JTokenType.String && (string)t == value; }
    }
}
