// Stand-in for UXDivers.Grial's Repeater: a scrollable row or column of views built from ItemsSource and ItemTemplate.
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    public enum RepeaterOrientation
    {
        Vertical,
        TopToBottom,
        Horizontal,
        LeftToRight
    }

    public class Repeater : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(Repeater), null,
                propertyChanged: (b, o, n) => ((Repeater)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(Repeater), null,
                propertyChanged: (b, o, n) => ((Repeater)b).Build());

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(Repeater), null, BindingMode.TwoWay);

        public static readonly BindableProperty ItemSelectedCommandProperty =
            BindableProperty.Create(nameof(ItemSelectedCommand), typeof(ICommand), typeof(Repeater), null);

        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(RepeaterOrientation), typeof(Repeater), RepeaterOrientation.Vertical,
                propertyChanged: (b, o, n) => ((Repeater)b).UpdateOrientation());

        public static readonly BindableProperty SpacingProperty =
            BindableProperty.Create(nameof(Spacing), typeof(double), typeof(Repeater), 0.0,
                propertyChanged: (b, o, n) => ((Repeater)b).stack.Spacing = (double)n);

        public static readonly BindableProperty ScrollPaddingProperty =
            BindableProperty.Create(nameof(ScrollPadding), typeof(Thickness), typeof(Repeater), default(Thickness),
                propertyChanged: (b, o, n) => ((Repeater)b).stack.Padding = (Thickness)n);

        public static readonly BindableProperty ScrollBarVisibilityProperty =
            BindableProperty.Create(nameof(ScrollBarVisibility), typeof(ScrollBarVisibility), typeof(Repeater), ScrollBarVisibility.Default,
                propertyChanged: (b, o, n) =>
                {
                    var r = (Repeater)b;
                    r.scroll.HorizontalScrollBarVisibility = (ScrollBarVisibility)n;
                    r.scroll.VerticalScrollBarVisibility = (ScrollBarVisibility)n;
                });

        public static readonly BindableProperty ItemSizeProperty =
            BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(Repeater), -1.0,
                propertyChanged: (b, o, n) => ((Repeater)b).Build());

        readonly ScrollView scroll;
        readonly StackLayout stack;

        public Repeater()
        {
            stack = new StackLayout();
            scroll = new ScrollView { Content = stack };
            Content = scroll;
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public ICommand ItemSelectedCommand
        {
            get { return (ICommand)GetValue(ItemSelectedCommandProperty); }
            set { SetValue(ItemSelectedCommandProperty, value); }
        }

        public RepeaterOrientation Orientation
        {
            get { return (RepeaterOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public double Spacing
        {
            get { return (double)GetValue(SpacingProperty); }
            set { SetValue(SpacingProperty, value); }
        }

        public Thickness ScrollPadding
        {
            get { return (Thickness)GetValue(ScrollPaddingProperty); }
            set { SetValue(ScrollPaddingProperty, value); }
        }

        public ScrollBarVisibility ScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(ScrollBarVisibilityProperty); }
            set { SetValue(ScrollBarVisibilityProperty, value); }
        }

        public double ItemSize
        {
            get { return (double)GetValue(ItemSizeProperty); }
            set { SetValue(ItemSizeProperty, value); }
        }

        bool IsHorizontal
        {
            get { return Orientation == RepeaterOrientation.Horizontal || Orientation == RepeaterOrientation.LeftToRight; }
        }

        void UpdateOrientation()
        {
            stack.Orientation = IsHorizontal ? StackOrientation.Horizontal : StackOrientation.Vertical;
            scroll.Orientation = IsHorizontal ? ScrollOrientation.Horizontal : ScrollOrientation.Vertical;
            Build();
        }

        void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += OnCollectionChanged;
            Build();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Build();
        }

        void Build()
        {
            stack.Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            foreach (var item in ItemsSource)
            {
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var content = template.CreateContent();
                var view = content is ViewCell cell ? cell.View : content as View;
                if (view == null)
                    continue;
                view.BindingContext = item;
                if (ItemSize > 0)
                {
                    if (IsHorizontal)
                        view.WidthRequest = ItemSize;
                    else
                        view.HeightRequest = ItemSize;
                }
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => OnItemTapped(item);
                view.GestureRecognizers.Add(tap);
                stack.Children.Add(view);
            }
        }

        void OnItemTapped(object item)
        {
            SelectedItem = item;
            var command = ItemSelectedCommand;
            if (command != null && command.CanExecute(item))
                command.Execute(item);
        }
    }
}
