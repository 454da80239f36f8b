// Stand-in for UXDivers.Grial's DataGrid: a header row of column titles and one row of cells per item.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    public class DataGrid : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(DataGrid), null,
                propertyChanged: (b, o, n) => ((DataGrid)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));

        public static readonly BindableProperty RowHeightProperty =
            BindableProperty.Create(nameof(RowHeight), typeof(int), typeof(DataGrid), 40,
                propertyChanged: (b, o, n) => ((DataGrid)b).Build());

        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(DataGrid), SelectionMode.None);

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(DataGrid), null, BindingMode.TwoWay);

        public static readonly BindableProperty SelectedBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectedBackgroundColor), typeof(Color), typeof(DataGrid), Color.Default);

        public static readonly BindableProperty HeaderRowBackgroundColorProperty =
            BindableProperty.Create(nameof(HeaderRowBackgroundColor), typeof(Color), typeof(DataGrid), Color.Default,
                propertyChanged: (b, o, n) => ((DataGrid)b).Build());

        public static readonly BindableProperty GridSeparatorVisibilityProperty =
            BindableProperty.Create(nameof(GridSeparatorVisibility), typeof(SeparatorVisibility), typeof(DataGrid), SeparatorVisibility.Default);

        public static readonly BindableProperty HeaderSeparatorVisibilityProperty =
            BindableProperty.Create(nameof(HeaderSeparatorVisibility), typeof(SeparatorVisibility), typeof(DataGrid), SeparatorVisibility.Default);

        readonly Grid grid;

        public DataGrid()
        {
            ColumnDefinitions = new ObservableCollection<DataGridColumn>();
            ColumnDefinitions.CollectionChanged += (s, e) => Build();
            grid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            Content = new ScrollView { Content = grid };
        }

        public ObservableCollection<DataGridColumn> ColumnDefinitions { get; }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public int RowHeight
        {
            get { return (int)GetValue(RowHeightProperty); }
            set { SetValue(RowHeightProperty, value); }
        }

        public SelectionMode SelectionMode
        {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public Color SelectedBackgroundColor
        {
            get { return (Color)GetValue(SelectedBackgroundColorProperty); }
            set { SetValue(SelectedBackgroundColorProperty, value); }
        }

        public Color HeaderRowBackgroundColor
        {
            get { return (Color)GetValue(HeaderRowBackgroundColorProperty); }
            set { SetValue(HeaderRowBackgroundColorProperty, value); }
        }

        public SeparatorVisibility GridSeparatorVisibility
        {
            get { return (SeparatorVisibility)GetValue(GridSeparatorVisibilityProperty); }
            set { SetValue(GridSeparatorVisibilityProperty, value); }
        }

        public SeparatorVisibility HeaderSeparatorVisibility
        {
            get { return (SeparatorVisibility)GetValue(HeaderSeparatorVisibilityProperty); }
            set { SetValue(HeaderSeparatorVisibilityProperty, value); }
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
            grid.Children.Clear();
            grid.RowDefinitions.Clear();
            grid.ColumnDefinitions.Clear();
            if (ColumnDefinitions.Count == 0)
                return;
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            for (int c = 0; c < ColumnDefinitions.Count; c++)
            {
                var column = ColumnDefinitions[c];
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = column.ColumnWidth });
                var header = new Label
                {
                    BackgroundColor = HeaderRowBackgroundColor,
                    VerticalTextAlignment = TextAlignment.Center
                };
                header.SetBinding(Label.TextProperty, new Binding(nameof(DataGridColumn.HeaderText), source: column));
                header.SetBinding(Label.TextColorProperty, new Binding(nameof(DataGridColumn.HeaderTextColor), source: column));
                header.SetBinding(Label.HorizontalTextAlignmentProperty, new Binding(nameof(DataGridColumn.HeaderTextAlignment), source: column));
                header.SetBinding(Label.FontSizeProperty, new Binding(nameof(DataGridColumn.HeaderFontSize), source: column));
                header.SetBinding(Label.FontFamilyProperty, new Binding(nameof(DataGridColumn.HeaderFontFamily), source: column));
                header.SetBinding(Label.PaddingProperty, new Binding(nameof(DataGridColumn.HeaderPadding), source: column));
                grid.Children.Add(header, c, 0);
            }
            if (ItemsSource == null)
                return;
            int row = 1;
            foreach (var item in ItemsSource)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = RowHeight > 0 ? new GridLength(RowHeight) : GridLength.Auto });
                for (int c = 0; c < ColumnDefinitions.Count; c++)
                {
                    var cell = CreateCell(ColumnDefinitions[c], item);
                    var tap = new TapGestureRecognizer();
                    tap.Tapped += (s, e) =>
                    {
                        if (SelectionMode != SelectionMode.None)
                            SelectedItem = item;
                    };
                    cell.GestureRecognizers.Add(tap);
                    grid.Children.Add(cell, c, row);
                }
                row++;
            }
        }

        static View CreateCell(DataGridColumn column, object item)
        {
            View view = null;
            if (column.CellTemplate != null)
            {
                var content = column.CellTemplate.CreateContent();
                view = content is ViewCell cell ? cell.View : content as View;
            }
            if (view == null)
            {
                var label = new Label
                {
                    TextColor = column.CellTextColor,
                    FontSize = column.CellFontSize,
                    HorizontalTextAlignment = column.CellTextAlignment,
                    VerticalTextAlignment = column.CellVerticalAlignment,
                    Padding = column.CellPadding
                };
                if (!string.IsNullOrEmpty(column.BindingPath))
                    label.SetBinding(Label.TextProperty, column.BindingPath);
                view = label;
            }
            view.BindingContext = item;
            return view;
        }
    }
}
