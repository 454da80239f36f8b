// Stands in for the app's backend: starts the minimal API on 127.0.0.1 with a state loaded from a seed.
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace ApiServer
{
    public class Host : IDisposable
    {
        public string BaseUrl { get; }
        public State State { get; }
        public int Port { get; }
        private readonly WebApplication _app;

        private Host(WebApplication app, State state, int port)
        {
            _app = app;
            State = state;
            Port = port;
            BaseUrl = $"http://127.0.0.1:{port}/";
        }

        // Starts the stand-in on 127.0.0.1:port (0 picks a free port) and returns once it listens.
        public static Host Start(JsonObject seed, int port = 0)
        {
            if (port == 0)
            {
                port = FreePort();
            }
            var state = new State(seed);
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            var app = builder.Build();
            var api = new Api(app, state);
            Account.Map(api);
            Resident.Map(api);
            Money.Map(api);
            Guard.Map(api);
            Web.Map(app, api);
            app.StartAsync().GetAwaiter().GetResult();
            return new Host(app, state, port);
        }

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Dispose()
        {
            _app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)_app).Dispose();
        }

        public static void Main(string[] args)
        {
            if (args.Length == 0 || !File.Exists(args[0]))
            {
                Console.Error.WriteLine("uso: dotnet run --project stubs/ApiServer -- <seed.json> [--urls http://127.0.0.1:PORT]");
                Environment.Exit(2);
            }
            var seed = JsonNode.Parse(File.ReadAllText(args[0])).AsObject();
            int port = 5080;
            int i = Array.IndexOf(args, "--urls");
            if (i > 0 && i + 1 < args.Length)
            {
                port = new Uri(args[i + 1]).Port;
            }
            using var host = Start(seed, port);
            Console.WriteLine("ApiServer escuchando en " + host.BaseUrl);
            host._app.WaitForShutdown();
        }
    }

    // One call as a handler sees it: the caller, the body, the route values and the answers.
    public class Req
    {
        public State St;
        public HttpContext Http;
        public JsonObject User;
        public JsonNode Body;

        public JsonObject Familia => St.Find("Familias", User.L("FamiliaId"));
        public long FamiliaId => User.L("FamiliaId");
        public string this[string key] => Http.Request.RouteValues[key]?.ToString();
        public long Id(string key) => long.TryParse(this[key], out var v) ? v : 0;

        public static IResult Ok(JsonNode n, int code = 200) => Results.Text(n == null ? "null" : n.ToJsonString(State.Json), "application/json; charset=utf-8", null, code);
        public static IResult Text(string s, int code = 200) => Results.Text(s, "text/plain; charset=utf-8", null, code);
        public static IResult Code(int code) => Results.StatusCode(code);
        public static IResult NoContent() => Results.StatusCode(204);
        public static IResult NotFound() => Results.StatusCode(404);

        // An empty list answers 204, which is how the app's lists show their empty state.
        public static IResult List(IEnumerable<JsonNode> items, bool emptyIs204 = true)
        {
            var a = items.ToJsonArray();
            return a.Count == 0 && emptyIs204 ? NoContent() : Ok(a);
        }

        public static IResult Error(string message, int code = 400) => Ok(new JsonObject { ["Message"] = message, ["ErrorCode"] = code });
    }

    public class Api
    {
        public readonly State St;
        private readonly WebApplication _app;

        public Api(WebApplication app, State st)
        {
            _app = app;
            St = st;
        }

        public void Get(string route, Func<Req, IResult> h, bool anon = false) => Map("GET", route, h, anon);
        public void Post(string route, Func<Req, IResult> h, bool anon = false) => Map("POST", route, h, anon);
        public void Delete(string route, Func<Req, IResult> h, bool anon = false) => Map("DELETE", route, h, anon);

        private void Map(string verb, string route, Func<Req, IResult> h, bool anon)
        {
            _app.MapMethods("/api/" + route, new[] { verb }, async (HttpContext c) =>
            {
                var r = new Req { St = St, Http = c, User = Auth.UserOf(St, c) };
                if (!anon && r.User == null)
                {
                    return Results.StatusCode(401);
                }
                if (c.Request.HasJsonContentType() || (c.Request.ContentLength ?? 0) > 0 && !c.Request.HasFormContentType)
                {
                    var text = await new StreamReader(c.Request.Body).ReadToEndAsync();
                    try
                    {
                        r.Body = string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text);
                    }
                    catch (System.Text.Json.JsonException)
                    {
                        return Results.StatusCode(400);
                    }
                }
                if (c.Request.HasFormContentType)
                {
                    await c.Request.ReadFormAsync();
                }
                lock (St.Lock)
                {
                    return h(r);
                }
            });
        }
    }
}
