// Stands in for the app's backend: the community's data, held in memory as JSON nodes per collection.
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ApiServer
{
    public class State
    {
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public JsonObject Root { get; }
        public Dictionary<string, (byte[] Data, string Type)> Files { get; } = new Dictionary<string, (byte[], string)>();
        public readonly object Lock = new object();

        public State(JsonObject seed)
        {
            Root = (JsonObject)(seed?.DeepClone() ?? new JsonObject());
            Dates(Root);
        }

        // Seed dates may be written relative to the start day: "hoy", "hoy+3", "hoy-40T18:30".
        private static void Dates(JsonNode n)
        {
            var items = n is JsonObject o ? o.Select(p => (p.Key, p.Value)).ToList() : n is JsonArray a ? a.Select((v, i) => (i.ToString(), v)).ToList() : null;
            foreach (var (k, v) in items ?? new List<(string, JsonNode)>())
            {
                if (v is JsonValue val && val.GetValueKind() == JsonValueKind.String
                    && System.Text.RegularExpressions.Regex.Match(val.GetValue<string>(), @"^hoy([+-]\d+)?(T\d\d:\d\d)?$") is { Success: true } m)
                {
                    var d = DateTime.Today.AddDays(m.Groups[1].Success ? int.Parse(m.Groups[1].Value) : 0);
                    d = m.Groups[2].Success ? d.Add(TimeSpan.Parse(m.Groups[2].Value.Substring(1))) : d.AddHours(DateTime.Now.Hour).AddMinutes(DateTime.Now.Minute);
                    JsonNode nv = d.ToString("s");
                    if (n is JsonObject po)
                    {
                        po[k] = nv;
                    }
                    else
                    {
                        ((JsonArray)n)[int.Parse(k)] = nv;
                    }
                }
                else if (v != null)
                {
                    Dates(v);
                }
            }
        }

        public JsonArray Col(string name)
        {
            lock (Lock)
            {
                if (Root[name] is not JsonArray a)
                {
                    a = new JsonArray();
                    Root[name] = a;
                }
                return a;
            }
        }

        public JsonObject Obj(string name)
        {
            lock (Lock)
            {
                if (Root[name] is not JsonObject o)
                {
                    o = new JsonObject();
                    Root[name] = o;
                }
                return o;
            }
        }

        public IEnumerable<JsonObject> All(string name) => Col(name).OfType<JsonObject>().ToList();

        public IEnumerable<JsonObject> Where(string name, Func<JsonObject, bool> f) => All(name).Where(f).ToList();

        public JsonObject Find(string name, long id) => All(name).FirstOrDefault(o => o.L("Id") == id);

        public JsonObject Add(string name, JsonObject o)
        {
            lock (Lock)
            {
                var a = Col(name);
                if (o.L("Id") == 0)
                {
                    o["Id"] = a.OfType<JsonObject>().Select(x => x.L("Id")).DefaultIfEmpty(0).Max() + 1;
                }
                a.Add(o);
                return o;
            }
        }

        public bool Remove(string name, JsonObject o)
        {
            lock (Lock)
            {
                return Col(name).Remove(o);
            }
        }

        // Gate and panel commands, alerts and other one-way actions, so a test can see what was sent.
        public JsonObject Record(string tipo, JsonObject datos, JsonObject usuario)
        {
            datos["Tipo"] = tipo;
            datos["Usuario"] = usuario?.S("Usuario");
            datos["Fecha"] = Now();
            return Add("Comandos", datos);
        }

        // Every mail the server sends: kept so a test can read it, and written on the console for whoever runs the server.
        public JsonObject Mail(string para, string asunto, string cuerpo)
        {
            Console.WriteLine($"Correo a {para}: {asunto}\n{cuerpo}");
            return Add("Correos", new JsonObject { ["Para"] = para, ["Asunto"] = asunto, ["Cuerpo"] = cuerpo, ["Fecha"] = Now() });
        }

        public IEnumerable<JsonObject> Commands(string tipo) => Where("Comandos", c => c.S("Tipo") == tipo);

        public static string Now() => DateTime.Now.ToString("s");

        public static string Sha256(string text) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text)));

        public static string Md5(string text) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
    }

    public static class NodeExt
    {
        public static string S(this JsonNode n, string p)
        {
            var v = n?[p];
            if (v == null)
            {
                return null;
            }
            return v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
        }

        public static long L(this JsonNode n, string p)
        {
            var v = n?[p];
            if (v == null || v.GetValueKind() == JsonValueKind.Null)
            {
                return 0;
            }
            if (v.GetValueKind() == JsonValueKind.String)
            {
                long.TryParse(v.GetValue<string>(), out var r);
                return r;
            }
            return (long)double.Parse(v.ToJsonString(), System.Globalization.CultureInfo.InvariantCulture);
        }

        public static double D(this JsonNode n, string p)
        {
            var v = n?[p];
            if (v == null || v.GetValueKind() == JsonValueKind.Null)
            {
                return 0;
            }
            if (v.GetValueKind() == JsonValueKind.String)
            {
                double.TryParse(v.GetValue<string>(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var r);
                return r;
            }
            return double.Parse(v.ToJsonString(), System.Globalization.CultureInfo.InvariantCulture);
        }

        public static bool B(this JsonNode n, string p)
        {
            var v = n?[p];
            return v != null && v.GetValueKind() == JsonValueKind.True;
        }

        public static DateTime T(this JsonNode n, string p)
        {
            DateTime.TryParse(n.S(p), out var d);
            return d;
        }

        public static JsonObject Copy(this JsonObject o) => (JsonObject)o.DeepClone();

        // Copies the given properties of the request body onto a stored record.
        public static JsonObject Set(this JsonObject o, JsonNode from, params string[] props)
        {
            foreach (var p in props)
            {
                if (from?[p] != null)
                {
                    o[p] = from[p].DeepClone();
                }
            }
            return o;
        }

        public static JsonObject Without(this JsonObject o, params string[] props)
        {
            var c = o.Copy();
            foreach (var p in props)
            {
                c.Remove(p);
            }
            return c;
        }

        public static JsonArray ToJsonArray(this IEnumerable<JsonNode> items) => new JsonArray(items.Select(i => i?.DeepClone()).ToArray());
    }
}
