// Stand-in for MiniJSON, on System.Text.Json: objects, lists, strings, long or double, bool, null.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            try { using var d = JsonDocument.Parse(json); return Conv(d.RootElement); }
            catch { return null; }
        }

        static object Conv(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var o = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject()) o[p.Name] = Conv(p.Value);
                    return o;
                case JsonValueKind.Array:
                    var l = new List<object>();
                    foreach (var x in e.EnumerateArray()) l.Add(Conv(x));
                    return l;
                case JsonValueKind.String: return e.GetString();
                // A number with an exponent, such as 1e5, or an integer too big for a long comes
                // back here as a double. MiniJSON only reads a number as a double when it has a
                // decimal point, so it gives 0 for those.
                case JsonValueKind.Number: return e.TryGetInt64(out var n) ? n : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
