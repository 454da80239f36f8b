/*
 * Draws the ring as a transparent, shadowless Frame. Its border takes ValueColor, and once the
 * view has a size its corner radius becomes half the shorter side. The count label is stacked over
 * a percentage label in the middle. Every bindable property except IsAnimated calls Update on
 * change, which rewrites all colours, texts and font sizes together.
 */
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// A ring with a count in its middle: RingChartValueLabel is the count, Value the share of the
    /// ring (0 to 100) shown under it as a percentage.
    /// </summary>
    public class RingChart : ContentView
    {
        /// <summary>
        /// Value is shown only as text. The ring border is drawn whole whatever Value is.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(double), typeof(RingChart), 0d, propertyChanged: OnChanged);

        /// <summary>
        /// The default, Color.Accent, follows the platform accent colour.
        /// </summary>
        public static readonly BindableProperty ValueColorProperty =
            BindableProperty.Create(nameof(ValueColor), typeof(Color), typeof(RingChart), Color.Accent, propertyChanged: OnChanged);

        public static readonly BindableProperty RingChartTextColorProperty =
            BindableProperty.Create(nameof(RingChartTextColor), typeof(Color), typeof(RingChart), Color.Default, propertyChanged: OnChanged);

        /// <summary>
        /// The default empty string leaves the count line blank until it is bound.
        /// </summary>
        public static readonly BindableProperty RingChartValueLabelProperty =
            BindableProperty.Create(nameof(RingChartValueLabel), typeof(string), typeof(RingChart), string.Empty, propertyChanged: OnChanged);

        public static readonly BindableProperty RingChartValueLabelFontSizeProperty =
            BindableProperty.Create(nameof(RingChartValueLabelFontSize), typeof(double), typeof(RingChart), 24d, propertyChanged: OnChanged);

        public static readonly BindableProperty RingChartLabelFontSizeProperty =
            BindableProperty.Create(nameof(RingChartLabelFontSize), typeof(double), typeof(RingChart), 14d, propertyChanged: OnChanged);

        /// <summary>
        /// This property has no change callback, so setting it does not redraw anything.
        /// </summary>
        public static readonly BindableProperty IsAnimatedProperty =
            BindableProperty.Create(nameof(IsAnimated), typeof(bool), typeof(RingChart), false);

        /// <summary>
        /// The border colour of this frame is set by Update and its radius by OnSizeAllocated.
        /// </summary>
        private readonly Frame _ring;
        private readonly Label _valueLabel;
        private readonly Label _percentLabel;

        public RingChart()
        {
            _valueLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
            _percentLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
            _ring = new Frame
            {
                HasShadow = false,
                BackgroundColor = Color.Transparent,
                Padding = 0,
                Content = new StackLayout
                {
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center,
                    Children = { _valueLabel, _percentLabel }
                }
            };
            Content = _ring;
            // Runs once so the defaults show before any property is set: 0%, an empty count, and
            // font sizes 24 and 14.
            Update();
        }

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public Color ValueColor
        {
            get => (Color)GetValue(ValueColorProperty);
            set => SetValue(ValueColorProperty, value);
        }

        public Color RingChartTextColor
        {
            get => (Color)GetValue(RingChartTextColorProperty);
            set => SetValue(RingChartTextColorProperty, value);
        }

        public string RingChartValueLabel
        {
            get => (string)GetValue(RingChartValueLabelProperty);
            set => SetValue(RingChartValueLabelProperty, value);
        }

        public double RingChartValueLabelFontSize
        {
            get => (double)GetValue(RingChartValueLabelFontSizeProperty);
            set => SetValue(RingChartValueLabelFontSizeProperty, value);
        }

        public double RingChartLabelFontSize
        {
            get => (double)GetValue(RingChartLabelFontSizeProperty);
            set => SetValue(RingChartLabelFontSizeProperty, value);
        }

        public bool IsAnimated
        {
            get => (bool)GetValue(IsAnimatedProperty);
            set => SetValue(IsAnimatedProperty, value);
        }

        private static void OnChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((RingChart)bindable).Update();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (width > 0 && height > 0)
            {
                // Half the shorter side rounds the frame into a circle on a square view; for
                // example, 120 by 80 gives a radius of 40. Zero sizes during layout are skipped.
                _ring.CornerRadius = (float)(System.Math.Min(width, height) / 2);
            }
        }

        private void Update()
        {
            // Both labels share RingChartTextColor; only the border uses ValueColor.
            _ring.BorderColor = ValueColor;
            _valueLabel.Text = RingChartValueLabel;
            _valueLabel.FontSize = RingChartValueLabelFontSize;
            _valueLabel.TextColor = RingChartTextColor;
            // Value is clamped to 0..100 and rounded by the "0" format, so 45.6 shows 46%, -5
            // shows 0% and 130 shows 100%.
            _percentLabel.Text = string.Format("{0:0}%", System.Math.Max(0, System.Math.Min(100, Value)));
            _percentLabel.FontSize = RingChartLabelFontSize;
            _percentLabel.TextColor = RingChartTextColor;
        }
    }
}
