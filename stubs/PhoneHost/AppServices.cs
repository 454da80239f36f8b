// Stand-in for Xamarin.Forms' Android system resources and properties store (ISystemResourcesProvider, IDeserializer), kept in the phone's data folder.
using System.Runtime.Serialization;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    public sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            resources[Device.Styles.TitleStyleKey] = LabelStyle(24);
            resources[Device.Styles.SubtitleStyleKey] = LabelStyle(16);
            resources[Device.Styles.BodyStyleKey] = LabelStyle(16);
            resources[Device.Styles.CaptionStyleKey] = LabelStyle(12);
            resources[Device.Styles.ListItemTextStyleKey] = LabelStyle(16);
            resources[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(14);
            return resources;
        }

        private static Style LabelStyle(double size)
        {
            var style = new Style(typeof(Label));
            // Each style sets only a fixed font size, while Forms on Android builds these styles
            // from the platform theme's text appearances.
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = size });
            return style;
        }
    }

    /// <summary>Application.Properties, saved as a file in the phone's data folder.</summary>
    public sealed class PropertiesDeserializer : IDeserializer
    {
        internal static string FilePath { get; set; }

        private static readonly SemaphoreSlim gate = new SemaphoreSlim(1, 1);

        public async Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            await gate.WaitAsync().ConfigureAwait(false);
            try
            {
                if (FilePath == null || !File.Exists(FilePath))
                {
                    return null;
                }
                // Reads the same format as Forms' own Android store, but from FilePath, which the
                // phone sets, instead of from the app's isolated storage.
                using (var stream = File.OpenRead(FilePath))
                using (var reader = XmlDictionaryReader.CreateBinaryReader(stream, XmlDictionaryReaderQuotas.Max))
                {
                    var serializer = new DataContractSerializer(typeof(Dictionary<string, object>));
                    return (IDictionary<string, object>)serializer.ReadObject(reader);
                }
            }
            finally
            {
                gate.Release();
            }
        }

        public async Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            await gate.WaitAsync().ConfigureAwait(false);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                var temp = FilePath + ".tmp";
                using (var stream = File.Create(temp))
                using (var writer = XmlDictionaryWriter.CreateBinaryWriter(stream))
                {
                    var serializer = new DataContractSerializer(typeof(Dictionary<string, object>));
                    serializer.WriteObject(writer, new Dictionary<string, object>(properties));
                }
                File.Move(temp, FilePath, true);
            }
            finally
            {
                gate.Release();
            }
        }
    }
}
