/*
 * Adds two bindable properties to the cached image so XAML can bind and style them: BorderSize, 0
 * by default, and BorderColor, transparent by default. The class itself only stores these values.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// A cached image shown as a circle with a border of BorderSize in BorderColor.
    /// </summary>
    public class CircleCachedImage : CachedImage
    {
        /// <summary>
        /// The default of 0 means no border width until one is set.
        /// </summary>
        public static readonly BindableProperty BorderSizeProperty =
            BindableProperty.Create(nameof(BorderSize), typeof(double), typeof(CircleCachedImage), 0d);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CircleCachedImage), Color.Transparent);

        public double BorderSize
        {
            get => (double)GetValue(BorderSizeProperty);
            set => SetValue(BorderSizeProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }
    }
}
