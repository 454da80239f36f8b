/*
 * A BoxView fixed at 20 units high and pinned to the bottom of its parent, with only its top
 * corners rounded.
 */
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// The rounded band that closes a page header; it is painted in MaskColor.
    /// </summary>
    public class CurvedMask : BoxView
    {
        /// <summary>
        /// A change to MaskColor is copied into the BoxView's Color. Until one happens, the band
        /// keeps the default colour.
        /// </summary>
        public static readonly BindableProperty MaskColorProperty =
            BindableProperty.Create(nameof(MaskColor), typeof(Color), typeof(CurvedMask), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((CurvedMask)bindable).Color = (Color)newValue);

        public CurvedMask()
        {
            HeightRequest = 20;
            VerticalOptions = LayoutOptions.End;
            CornerRadius = new CornerRadius(20, 20, 0, 0);
        }

        public Color MaskColor
        {
            get => (Color)GetValue(MaskColorProperty);
            set => SetValue(MaskColorProperty, value);
        }
    }
}
