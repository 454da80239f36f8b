// Stand-in for UXDivers.Grial's Checkbox: a box that toggles IsChecked when tapped.
using Xamarin.Forms;

namespace UXDivers.Grial
{
    public class Checkbox : ContentView
    {
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(Checkbox), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((Checkbox)b).UpdateMark());

        readonly Label mark;

        public Checkbox()
        {
            mark = new Label();
            Content = mark;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => IsChecked = !IsChecked;
            GestureRecognizers.Add(tap);
            UpdateMark();
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        void UpdateMark()
        {
            mark.Text = IsChecked ? "[x]" : "[ ]";
        }
    }
}
