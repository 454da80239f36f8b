// Stand-in for UXDivers.Grial's DataGridColumn: the title, width and cell look of one DataGrid column.
using Xamarin.Forms;

namespace UXDivers.Grial
{
    public class DataGridColumn : View
    {
        public static readonly BindableProperty IsSortableProperty = BindableProperty.Create(nameof(IsSortable), typeof(bool), typeof(DataGridColumn), false);
        public static readonly BindableProperty SortIconsFontFamilyProperty = BindableProperty.Create(nameof(SortIconsFontFamily), typeof(string), typeof(DataGridColumn), null);
        public static readonly BindableProperty AscendingSortIconTextProperty = BindableProperty.Create(nameof(AscendingSortIconText), typeof(string), typeof(DataGridColumn), null);
        public static readonly BindableProperty DescendingSortIconTextProperty = BindableProperty.Create(nameof(DescendingSortIconText), typeof(string), typeof(DataGridColumn), null);
        public static readonly BindableProperty ColumnWidthProperty = BindableProperty.Create(nameof(ColumnWidth), typeof(GridLength), typeof(DataGridColumn), GridLength.Star);
        public static readonly BindableProperty HeaderTextProperty = BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(DataGridColumn), null);
        public static readonly BindableProperty HeaderTextColorProperty = BindableProperty.Create(nameof(HeaderTextColor), typeof(Color), typeof(DataGridColumn), Color.Default);
        public static readonly BindableProperty HeaderTextAlignmentProperty = BindableProperty.Create(nameof(HeaderTextAlignment), typeof(TextAlignment), typeof(DataGridColumn), TextAlignment.Start);
        public static readonly BindableProperty HeaderFontSizeProperty = BindableProperty.Create(nameof(HeaderFontSize), typeof(double), typeof(DataGridColumn), 14.0);
        public static readonly BindableProperty HeaderFontFamilyProperty = BindableProperty.Create(nameof(HeaderFontFamily), typeof(string), typeof(DataGridColumn), null);
        public static readonly BindableProperty HeaderPaddingProperty = BindableProperty.Create(nameof(HeaderPadding), typeof(Thickness), typeof(DataGridColumn), default(Thickness));
        public static readonly BindableProperty CellTextColorProperty = BindableProperty.Create(nameof(CellTextColor), typeof(Color), typeof(DataGridColumn), Color.Default);
        public static readonly BindableProperty CellPaddingProperty = BindableProperty.Create(nameof(CellPadding), typeof(Thickness), typeof(DataGridColumn), default(Thickness));
        public static readonly BindableProperty CellFontSizeProperty = BindableProperty.Create(nameof(CellFontSize), typeof(double), typeof(DataGridColumn), 14.0);
        public static readonly BindableProperty CellTextAlignmentProperty = BindableProperty.Create(nameof(CellTextAlignment), typeof(TextAlignment), typeof(DataGridColumn), TextAlignment.Start);
        public static readonly BindableProperty CellVerticalAlignmentProperty = BindableProperty.Create(nameof(CellVerticalAlignment), typeof(TextAlignment), typeof(DataGridColumn), TextAlignment.Center);
        public static readonly BindableProperty BindingPathProperty = BindableProperty.Create(nameof(BindingPath), typeof(string), typeof(DataGridColumn), null);
        public static readonly BindableProperty CellTemplateProperty = BindableProperty.Create(nameof(CellTemplate), typeof(DataTemplate), typeof(DataGridColumn), null);

        public bool IsSortable { get { return (bool)GetValue(IsSortableProperty); } set { SetValue(IsSortableProperty, value); } }
        public string SortIconsFontFamily { get { return (string)GetValue(SortIconsFontFamilyProperty); } set { SetValue(SortIconsFontFamilyProperty, value); } }
        public string AscendingSortIconText { get { return (string)GetValue(AscendingSortIconTextProperty); } set { SetValue(AscendingSortIconTextProperty, value); } }
        public string DescendingSortIconText { get { return (string)GetValue(DescendingSortIconTextProperty); } set { SetValue(DescendingSortIconTextProperty, value); } }
        public GridLength ColumnWidth { get { return (GridLength)GetValue(ColumnWidthProperty); } set { SetValue(ColumnWidthProperty, value); } }
        public string HeaderText { get { return (string)GetValue(HeaderTextProperty); } set { SetValue(HeaderTextProperty, value); } }
        public Color HeaderTextColor { get { return (Color)GetValue(HeaderTextColorProperty); } set { SetValue(HeaderTextColorProperty, value); } }
        public TextAlignment HeaderTextAlignment { get { return (TextAlignment)GetValue(HeaderTextAlignmentProperty); } set { SetValue(HeaderTextAlignmentProperty, value); } }
        public double HeaderFontSize { get { return (double)GetValue(HeaderFontSizeProperty); } set { SetValue(HeaderFontSizeProperty, value); } }
        public string HeaderFontFamily { get { return (string)GetValue(HeaderFontFamilyProperty); } set { SetValue(HeaderFontFamilyProperty, value); } }
        public Thickness HeaderPadding { get { return (Thickness)GetValue(HeaderPaddingProperty); } set { SetValue(HeaderPaddingProperty, value); } }
        public Color CellTextColor { get { return (Color)GetValue(CellTextColorProperty); } set { SetValue(CellTextColorProperty, value); } }
        public Thickness CellPadding { get { return (Thickness)GetValue(CellPaddingProperty); } set { SetValue(CellPaddingProperty, value); } }
        public double CellFontSize { get { return (double)GetValue(CellFontSizeProperty); } set { SetValue(CellFontSizeProperty, value); } }
        public TextAlignment CellTextAlignment { get { return (TextAlignment)GetValue(CellTextAlignmentProperty); } set { SetValue(CellTextAlignmentProperty, value); } }
        public TextAlignment CellVerticalAlignment { get { return (TextAlignment)GetValue(CellVerticalAlignmentProperty); } set { SetValue(CellVerticalAlignmentProperty, value); } }
        public string BindingPath { get { return (string)GetValue(BindingPathProperty); } set { SetValue(BindingPathProperty, value); } }
        public DataTemplate CellTemplate { get { return (DataTemplate)GetValue(CellTemplateProperty); } set { SetValue(CellTemplateProperty, value); } }
    }
}
