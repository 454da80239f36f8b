using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xunit;

namespace BridaLix.Tests
{
    /// <summary>
    /// Sharing the "Phone" collection keeps xUnit from running this in parallel with the other
    /// phone tests.
    /// </summary>
    [Collection("Phone")]
    public class PageResourcesTests
    {
        [Fact]
        public void EveryXamlPageAndTemplateLoadsItsResources()
        {
            string data = Path.Combine(Path.GetTempPath(), "bridalix-res-" + Guid.NewGuid().ToString("N"));
            // Set before Setup so the pages built below point at a fixed local address.
            Environment.SetEnvironmentVariable("BRIDALIX_API_URL", "http://127.0.0.1:9/");
            var phone = BridaLix.Start.Program.Setup(data);

            var failures = new List<string>();
            var types = typeof(App).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && !t.ContainsGenericParameters && t != typeof(App)
                    && (t.GetCustomAttribute<XamlFilePathAttribute>() != null || typeof(Page).IsAssignableFrom(t) || typeof(View).IsAssignableFrom(t) || typeof(Cell).IsAssignableFrom(t)))
                .OrderBy(t => t.FullName)
                .ToList();
            Assert.NotEmpty(types);
            foreach (var type in types)
            {
                // The constructor with the fewest parameters is used, with "" for strings,
                // defaults for value types and null otherwise. Types without a public constructor
                // are skipped.
                var ctor = type.GetConstructors().OrderBy(c => c.GetParameters().Length).FirstOrDefault();
                if (ctor == null)
                {
                    continue;
                }
                object[] args = ctor.GetParameters()
                    .Select(p => p.ParameterType == typeof(string) ? "" : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null)
                    .ToArray();
                // Exceptions are caught on the UI thread and returned, so one failing type does
                // not stop the loop.
                Exception error = phone.Ui.Invoke(() =>
                {
                    try
                    {
                        object view = ctor.Invoke(args);
                        // Some section views build their XAML on first display.
                        var appearing = type.GetMethod("OnAppearingView");
                        appearing?.Invoke(view, appearing.GetParameters().Select(p => (object)null).ToArray());
                        return null;
                    }
                    catch (Exception e)
                    {
                        return e;
                    }
                });
                // Reflection wraps errors, so the chain is walked. Only XAML or missing-resource
                // errors count, and other failures from dummy arguments are ignored.
                for (var e = error; e != null; e = e.InnerException)
                {
                    if (e is XamlParseException || e.Message.Contains("StaticResource") || e is KeyNotFoundException)
                    {
                        failures.Add(type.FullName + ": " + e.Message);
                        break;
                    }
                }
            }

            // All failing types are listed in one message.
            Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures));
        }
    }
}
