// Stand-in for UXDivers.Grial's TabControl: a tab strip of TabItems that shows the selected item's content.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    [ContentProperty(nameof(Tabs))]
    public class TabControl : ContentView
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(TabControl), 0, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((TabControl)b).OnSelectedIndexChanged());

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(TabControl), null);

        public static readonly BindableProperty TabStripBackgroundColorProperty =
            BindableProperty.Create(nameof(TabStripBackgroundColor), typeof(Color), typeof(TabControl), Color.Default,
                propertyChanged: (b, o, n) => ((TabControl)b).strip.BackgroundColor = (Color)n);

        readonly StackLayout strip;
        readonly Grid body;

        public event EventHandler<TabSelectedEventArgs> TabSelected;

        public TabControl()
        {
            Tabs = new ObservableCollection<TabItem>();
            Tabs.CollectionChanged += OnTabsChanged;
            strip = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            body = new Grid();
            var root = new Grid { RowSpacing = 0 };
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            root.Children.Add(strip, 0, 0);
            root.Children.Add(body, 0, 1);
            Content = root;
        }

        public ObservableCollection<TabItem> Tabs { get; }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set
            {
                var index = Tabs.IndexOf(value as TabItem);
                if (index >= 0)
                    SelectedIndex = index;
            }
        }

        public Color TabStripBackgroundColor
        {
            get { return (Color)GetValue(TabStripBackgroundColorProperty); }
            set { SetValue(TabStripBackgroundColorProperty, value); }
        }

        void OnTabsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            strip.Children.Clear();
            body.Children.Clear();
            for (int i = 0; i < Tabs.Count; i++)
            {
                var tab = Tabs[i];
                tab.Owner = this;
                strip.Children.Add(tab.Header);
                body.Children.Add(tab);
            }
            ShowSelected();
        }

        void OnSelectedIndexChanged()
        {
            ShowSelected();
            TabSelected?.Invoke(this, new TabSelectedEventArgs());
        }

        void ShowSelected()
        {
            var index = SelectedIndex;
            for (int i = 0; i < Tabs.Count; i++)
            {
                Tabs[i].IsVisible = i == index;
                Tabs[i].SetSelected(i == index);
            }
            SetValue(SelectedItemProperty, index >= 0 && index < Tabs.Count ? Tabs[index] : null);
        }

        internal void Select(TabItem tab)
        {
            var index = Tabs.IndexOf(tab);
            if (index >= 0)
                SelectedIndex = index;
        }
    }

    public class TabSelectedEventArgs : EventArgs
    {
    }
}
