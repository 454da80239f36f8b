using System.Text.Json.Nodes;
using PhoneHost;
using Xunit;

// Forms keeps its state in statics: the app's tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BridaLix.Tests
{
    /// <summary>
    /// One run of the app as a user meets it: the backend stand-in loaded with the test's seed, and
    /// the app started on a fresh phone through the start's own setup.
    /// </summary>
    public sealed class AppRun : IDisposable
    {
        public ApiServer.Host Api { get; }
        public Phone Phone { get; }

        private AppRun(string seedJson)
        {
            Api = ApiServer.Host.Start((JsonObject)JsonNode.Parse(seedJson.Replace('\'', '"')), 0);
            Environment.SetEnvironmentVariable("BRIDALIX_API_URL", Api.BaseUrl);
            Phone = BridaLix.Start.Program.Setup(Path.Combine(Path.GetTempPath(), "bridalix-test-" + Guid.NewGuid().ToString("N")));
        }

        /// <summary>Seed JSON may use single quotes.</summary>
        public static AppRun Start(string seedJson) => new AppRun(seedJson);

        /// <summary>Signs in through the login page and, on a first login, accepts the terms; returns the screen.</summary>
        public string SignIn(string user, string password)
        {
            Phone.Type("Usuario", user);
            Phone.Type("Contraseña", password);
            Phone.Tap("Iniciar sesión");
            if (Phone.Screen().Contains("Aceptar"))
            {
                Phone.Toggle("checkBox");
                Phone.Tap("Aceptar");
            }
            return Phone.Screen();
        }

        /// <summary>Reads the server's state under its lock.</summary>
        public T Server<T>(Func<ApiServer.State, T> read)
        {
            lock (Api.State.Lock)
            {
                return read(Api.State);
            }
        }

        /// <summary>The text of the bar code or QR code in a picture (null when none is read).</summary>
        public static string ReadCode(SkiaSharp.SKBitmap picture)
        {
            using var pixels = picture.Copy(SkiaSharp.SKColorType.Bgra8888);
            return new ZXing.BarcodeReaderGeneric().Decode(new ZXing.RGBLuminanceSource(pixels.Bytes, pixels.Width, pixels.Height, ZXing.RGBLuminanceSource.BitmapFormat.BGRA32))?.Text;
        }

        public void Dispose()
        {
            Api.Dispose();
        }
    }
}
