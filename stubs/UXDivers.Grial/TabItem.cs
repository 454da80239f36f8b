// Stand-in for UXDivers.Grial's TabItem: one tab (title or icon, badge) and its content.
using Xamarin.Forms;

namespace UXDivers.Grial
{
    [ContentProperty(nameof(Content))]
    public class TabItem : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(TabItem), null,
                propertyChanged: (b, o, n) => ((TabItem)b).UpdateHeader());

        public static readonly BindableProperty IconTextProperty =
            BindableProperty.Create(nameof(IconText), typeof(string), typeof(TabItem), null,
                propertyChanged: (b, o, n) => ((TabItem)b).UpdateHeader());

        public static readonly BindableProperty BadgeTextProperty =
            BindableProperty.Create(nameof(BadgeText), typeof(string), typeof(TabItem), null,
                propertyChanged: (b, o, n) => ((TabItem)b).UpdateHeader());

        readonly Button headerButton;
        readonly Label badgeLabel;

        public TabItem()
        {
            headerButton = new Button { BackgroundColor = Color.Transparent };
            headerButton.Clicked += (s, e) => Owner?.Select(this);
            badgeLabel = new Label { IsVisible = false, FontSize = 10 };
            Header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Children = { headerButton, badgeLabel }
            };
        }

        internal TabControl Owner { get; set; }

        internal View Header { get; }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string IconText
        {
            get { return (string)GetValue(IconTextProperty); }
            set { SetValue(IconTextProperty, value); }
        }

        public string BadgeText
        {
            get { return (string)GetValue(BadgeTextProperty); }
            set { SetValue(BadgeTextProperty, value); }
        }

        void UpdateHeader()
        {
            headerButton.Text = string.IsNullOrEmpty(Text) ? IconText : Text;
            badgeLabel.Text = BadgeText;
            badgeLabel.IsVisible = !string.IsNullOrEmpty(BadgeText);
        }

        internal void SetSelected(bool selected)
        {
            headerButton.FontAttributes = selected ? FontAttributes.Bold : FontAttributes.None;
        }
    }
}
