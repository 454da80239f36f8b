using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// A label drawn on a rounded background (validation messages); the colours come from its style.
    /// </summary>
    public class RoundedLabel : Label
    {
    }
}
