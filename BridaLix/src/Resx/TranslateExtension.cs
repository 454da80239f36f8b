using Xamarin.Forms;

namespace BridaLix.Resx
{
    /// <summary>
    /// XAML form {resource:Translate Key=X}: the same lookup as Helpers.TranslateExtension, with
    /// the key given as Key.
    /// </summary>
    [ContentProperty(nameof(Key))]
    public class TranslateExtension : Helpers.TranslateExtension
    {
        public string Key
        {
            get => Text;
            set => Text = value;
        }
    }
}
