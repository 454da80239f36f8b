/*
 * Renders the rating as text in one Label coloured by the RatingsColor resource. A change to Max
 * or Value runs Update again.
 */
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// Shows Value out of Max as stars; a fraction of one half or more shows a half star.
    /// </summary>
    public class Rating : ContentView
    {
        public static readonly BindableProperty MaxProperty =
            BindableProperty.Create(nameof(Max), typeof(int), typeof(Rating), 5, propertyChanged: OnChanged);

        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(double), typeof(Rating), 0d, propertyChanged: OnChanged);

        private readonly Label _stars;

        public Rating()
        {
            _stars = new Label();
            _stars.SetDynamicResource(Label.TextColorProperty, "RatingsColor");
            Content = _stars;
            Update();
        }

        public int Max
        {
            get => (int)GetValue(MaxProperty);
            set => SetValue(MaxProperty, value);
        }

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        private static void OnChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((Rating)bindable).Update();
        }

        private void Update()
        {
            // Value is first clamped to 0..Max, so a negative value shows all empty stars and one
            // above Max shows all full.
            double value = System.Math.Max(0, System.Math.Min(Max, Value));
            int full = (int)value;
            bool half = value - full >= 0.5;
            // Example: Max 5 and Value 3.6 give 3 full, a half and 5-3-1 = 1 empty, that is ★★★½☆.
            // Value 3.4 gives ★★★☆☆. A Max of zero or less shows nothing.
            int empty = System.Math.Max(0, Max - full - (half ? 1 : 0));
            _stars.Text = new string('★', full) + (half ? "½" : "") + new string('☆', empty);
        }
    }
}
