/*
 * Wraps a single bold SOS button that fills the view. Its Pressed and Released events feed
 * SetPressed, which records the state and raises StatusChanged once for each real change.
 */
using System;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// A round button that is held down to raise an alert: StatusChanged fires when it is pressed
    /// and again when it is released, and IsPressed tells which.
    /// </summary>
    public class PanicButton : ContentView
    {
        private readonly Button _button;

        public PanicButton()
        {
            _button = new Button
            {
                Text = "SOS",
                FontSize = 36,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                CornerRadius = 100,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            // The background follows the ErrorColor resource dynamically, so a theme change
            // recolours it.
            _button.SetDynamicResource(VisualElement.BackgroundColorProperty, "ErrorColor");
            _button.Pressed += (sender, e) => SetPressed(true);
            _button.Released += (sender, e) => SetPressed(false);
            Content = _button;
        }

        public bool IsPressed { get; private set; }

        public event EventHandler StatusChanged;

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Enabling or disabling the wrapper is passed on to the inner button, which otherwise
            // keeps its own IsEnabled.
            if (propertyName == IsEnabledProperty.PropertyName)
            {
                _button.IsEnabled = IsEnabled;
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (width > 0 && height > 0)
            {
                // A radius of half the shorter side makes a circle when the view is square; for
                // example, 200 by 150 gives 75. Before the first layout, the fixed radius of 100
                // applies.
                _button.CornerRadius = (int)(Math.Min(width, height) / 2);
            }
        }

        private void SetPressed(bool pressed)
        {
            // A second Pressed or Released without the other in between raises no event.
            if (IsPressed == pressed)
            {
                return;
            }
            IsPressed = pressed;
            StatusChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
