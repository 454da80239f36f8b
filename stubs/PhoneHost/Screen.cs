// Stand-in for the phone's screen and touch input: shows the visible texts of the page on top and acts through its own controls.
using System.Collections;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms;

namespace PhoneHost
{
    internal sealed class Node
    {
        public Element Element;
        public string Text;
        public string Line;
        public int Depth;
        public ListView List;
        public Cell Cell;
        public int Group = -1;
        public int Index = -1;
        public ItemsView Items;
        public object Item;
        public View ItemRoot;
        public TabbedPage Tabs;
        public Page TabPage;
        public ToolbarItem Toolbar;
        public WebViewRecord Web;
        public string Href;
        public int FormAt = -1;
        public string InputKey;
        public Node Row;
        public List<Node> Pieces;

        public string Name => Element?.StyleId;
    }

    public sealed partial class Phone
    {
        private readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> itemViews = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();

        /// <summary>The screen as text: dialog or page on top, its title, then the visible texts of its controls, one a line.</summary>
        public string Screen()
        {
            Settle();
            return Ui.Invoke(() =>
            {
                var text = new StringBuilder();
                while (Ui.Errors.TryDequeue(out var error))
                {
                    text.AppendLine("! error: " + error.GetType().Name + ": " + error.Message);
                }
                if (contextMenu != null)
                {
                    text.AppendLine("[menu] " + string.Join(" ", contextMenu.Select(m => "[" + m.Text + "]")));
                    text.AppendLine("----");
                }
                var dialog = PendingDialog;
                if (dialog != null)
                {
                    text.AppendLine(dialog.ToString());
                    text.AppendLine("----");
                }
                var nodes = Read();
                var numbered = Numbered(nodes);
                var numbers = new Dictionary<Node, string>();
                for (int i = 0; i < numbered.Count; i++)
                {
                    if (ShowsNumber(numbered, nodes, numbered[i]))
                    {
                        numbers[numbered[i]] = " #" + (i + 1);
                    }
                }
                foreach (var node in nodes)
                {
                    if (node.Line != null)
                    {
                        var line = node.Pieces == null || !node.Pieces.Any(numbers.ContainsKey) ? node.Line
                            : node.Line.Substring(0, 1) + " " + string.Join(" · ", node.Pieces.Select(p => p.Text + (numbers.TryGetValue(p, out var n) ? n : "")));
                        text.Append(' ', node.Depth * 2).Append(OneLine(line)).AppendLine(numbers.TryGetValue(node, out var number) ? number : "");
                    }
                }
                return text.ToString().TrimEnd();
            });
        }

        /// <summary>The nodes of the page on top (top popup, else top modal page, else the main page's current page).</summary>
        private List<Node> Read()
        {
            var nodes = new List<Node>();
            var popups = Popups();
            if (popups.Count > 0)
            {
                nodes.Add(new Node { Element = popups[popups.Count - 1], Text = "", Line = "[popup]" });
                ReadPage(popups[popups.Count - 1], nodes, 0);
                return nodes;
            }
            if (App == null)
            {
                return nodes;
            }
            var modals = App.NavigationProxy.ModalStack;
            ReadPage(modals.Count > 0 ? modals[modals.Count - 1] : App.MainPage, nodes, 0);
            return nodes;
        }

        private void ReadPage(Page page, List<Node> nodes, int depth)
        {
            if (page == null)
            {
                return;
            }
            if (page is TabbedPage tabbed)
            {
                foreach (var child in tabbed.Children)
                {
                    var title = child.Title ?? child.GetType().Name;
                    nodes.Add(new Node { Element = child, Text = title, Line = "[tab] " + (child == tabbed.CurrentPage ? "*" + title + "*" : title), Depth = depth, Tabs = tabbed, TabPage = child });
                }
            }
            var inner = Inner(page);
            if (inner != null)
            {
                AddToolbar(page, nodes, depth);
                ReadPage(inner, nodes, depth);
                return;
            }
            if (!string.IsNullOrWhiteSpace(page.Title))
            {
                nodes.Add(new Node { Element = page, Text = page.Title, Line = "== " + page.Title + " ==", Depth = depth });
            }
            AddToolbar(page, nodes, depth);
            if (page is ContentPage content)
            {
                ReadElement(content.Content, nodes, depth, null);
            }
            else
            {
                foreach (var child in ((IElementController)page).LogicalChildren)
                {
                    ReadElement(child, nodes, depth, null);
                }
            }
        }

        private static Dictionary<string, string> icons;
        private static int iconAssemblies;

        private static bool IsIcon(string text)
        {
            return !string.IsNullOrEmpty(text) && text.Trim().Length > 0 && text.All(c => c >= '\uE000' && c <= '\uF8FF' || char.IsWhiteSpace(c));
        }

        /// <summary>An icon-font glyph shown by the name the app's font class gives it ("icon:Camera"), else by its code.</summary>
        private static string IconName(string glyph)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (icons == null || iconAssemblies != assemblies.Length)
            {
                var map = new Dictionary<string, string>();
                foreach (var assembly in assemblies.Where(a => !a.IsDynamic && !a.FullName.StartsWith("System") && !a.FullName.StartsWith("Microsoft") && !a.FullName.StartsWith("Xamarin")))
                {
                    Type[] types;
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (System.Reflection.ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(t => t != null).ToArray();
                    }
                    foreach (var type in types.Where(t => t.Name.EndsWith("Font")))
                    {
                        foreach (var field in type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).Where(f => f.FieldType == typeof(string)))
                        {
                            if (field.GetValue(null) is string value && IsIcon(value) && !map.ContainsKey(value))
                            {
                                map[value] = field.Name;
                            }
                        }
                    }
                }
                icons = map;
                iconAssemblies = assemblies.Length;
            }
            var key = glyph.Trim();
            return "icon:" + (icons.TryGetValue(key, out var name) ? name : string.Join("", key.Select(c => ((int)c).ToString("x4"))));
        }

        private static string OneLine(string text)
        {
            return string.Join(" ", text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(t => t.Trim())).Trim();
        }

        private static void AddToolbar(Page page, List<Node> nodes, int depth)
        {
            foreach (var item in page.ToolbarItems)
            {
                var text = !string.IsNullOrEmpty(item.Text) ? item.Text : item.StyleId ?? IconText(item.IconImageSource);
                nodes.Add(new Node { Element = item, Text = text, Line = "[toolbar] " + text, Depth = depth, Toolbar = item });
            }
        }

        private void ReadElement(Element element, List<Node> nodes, int depth, Node context)
        {
            if (element == null)
            {
                return;
            }
            // IsVisible is the only thing that hides a control here. A control scrolled off,
            // clipped or covered by another still shows, unlike on a real screen.
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            var node = new Node { Element = element, Depth = depth };
            if (context != null)
            {
                node.List = context.List;
                node.Cell = context.Cell;
                node.Group = context.Group;
                node.Index = context.Index;
                node.Items = context.Items;
                node.Item = context.Item;
                node.ItemRoot = context.ItemRoot;
            }
            switch (element)
            {
                case Label label:
                    node.Text = LabelText(label);
                    if (IsIcon(node.Text))
                    {
                        node.Text = Tappable(label) ? IconName(node.Text) : "";
                    }
                    node.Line = node.Text;
                    Add(nodes, node);
                    return;
                case Button button:
                    node.Text = IsIcon(button.Text) ? IconName(button.Text) : button.Text ?? "";
                    if (node.Text.Length == 0)
                    {
                        node.Text = button.StyleId ?? IconText(button.ImageSource) ?? "";
                    }
                    node.Line = "[button] " + node.Text + (button.IsEnabled ? "" : " (off)");
                    nodes.Add(node);
                    return;
                case ImageButton imageButton:
                    node.Text = imageButton.StyleId ?? IconText(imageButton.Source) ?? "";
                    node.Line = "[button] " + node.Text;
                    nodes.Add(node);
                    return;
                case Entry entry:
                    node.Text = entry.Placeholder ?? "";
                    node.Line = "[entry " + (entry.Placeholder ?? entry.StyleId ?? "") + "] " + (entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? new string('*', entry.Text.Length) : entry.Text);
                    nodes.Add(node);
                    return;
                case Editor editor:
                    node.Text = editor.Placeholder ?? "";
                    node.Line = "[editor " + (editor.Placeholder ?? editor.StyleId ?? "") + "] " + editor.Text;
                    nodes.Add(node);
                    return;
                case SearchBar search:
                    node.Text = search.Placeholder ?? "";
                    node.Line = "[search " + (search.Placeholder ?? search.StyleId ?? "") + "] " + search.Text;
                    nodes.Add(node);
                    return;
                case Switch toggle:
                    node.Text = toggle.StyleId ?? "";
                    node.Line = "[switch " + (toggle.StyleId ?? "") + "] " + (toggle.IsToggled ? "on" : "off");
                    nodes.Add(node);
                    return;
                case CheckBox check:
                    node.Text = check.StyleId ?? "";
                    node.Line = "[check " + (check.StyleId ?? "") + "] " + (check.IsChecked ? "on" : "off");
                    nodes.Add(node);
                    return;
                case Picker picker:
                    node.Text = picker.Title ?? "";
                    var chosen = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "";
                    node.Line = "[picker " + (picker.Title ?? picker.StyleId ?? "") + "] " + chosen;
                    nodes.Add(node);
                    return;
                case DatePicker date:
                    node.Text = date.StyleId ?? "";
                    node.Line = "[date " + (date.StyleId ?? "") + "] " + date.Date.ToString(string.IsNullOrEmpty(date.Format) ? "d" : date.Format);
                    nodes.Add(node);
                    return;
                case TimePicker time:
                    node.Text = time.StyleId ?? "";
                    node.Line = "[time " + (time.StyleId ?? "") + "] " + DateTime.Today.Add(time.Time).ToString(string.IsNullOrEmpty(time.Format) ? "t" : time.Format);
                    nodes.Add(node);
                    return;
                case WebView web:
                    WebViewRecord record;
                    lock (webViews)
                    {
                        webViews.TryGetValue(web, out record);
                    }
                    node.Text = web.StyleId ?? "";
                    var title = record?.Html == null ? null : System.Text.RegularExpressions.Regex.Match(record.Html, @"<title>([^<]*)</title>", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Groups[1].Value;
                    node.Line = "[web] " + (record?.Address ?? (web.Source as UrlWebViewSource)?.Url) + (string.IsNullOrWhiteSpace(title) ? "" : " · " + System.Net.WebUtility.HtmlDecode(title.Trim()));
                    nodes.Add(node);
                    if (record?.Html != null)
                    {
                        ReadWeb(record, nodes, depth + 1);
                    }
                    return;
                case ListView list:
                    ReadList(list, nodes, depth, node);
                    return;
                case ItemsView items:
                    ReadItems(items, nodes, depth, node);
                    return;
                case TableView table:
                    ReadTable(table, nodes, depth, node);
                    return;
            }
            var generic = GenericText(element);
            if (generic != null)
            {
                node.Text = generic;
                node.Line = generic;
                nodes.Add(node);
            }
            else if (context?.Items is CarouselView && element.GetType().GetProperty("Source")?.GetValue(element) is ImageSource source)
            {
                // A carousel of pictures shows which picture each item holds.
                node.Text = "[image " + ImageName(source) + "]";
                node.Line = node.Text;
                nodes.Add(node);
            }
            else if (Tappable(element))
            {
                node.Text = "";
                node.Line = "[tap" + (string.IsNullOrEmpty(element.StyleId) ? "" : " " + element.StyleId) + "]";
                nodes.Add(node);
            }
            var before = nodes.Count;
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                ReadElement(child, nodes, depth, context);
            }
            // A tap area without a name shows as "[tap]" only when nothing inside it shows.
            if (node.Line == "[tap]" && nodes.Count > before)
            {
                nodes.Remove(node);
            }
        }

        /// <summary>The controls on screen, numbered in screen order for "#n"; the number is shown beside those that no text or name of their own reaches (none, or one that another control shows too).</summary>
        private static List<Node> Numbered(List<Node> nodes)
        {
            return nodes.Where(n => (n.Line != null || n.Row != null && OwnTap(n)) && (IsField(n) || CanTap(n))).ToList();
        }

        private static bool ShowsNumber(List<Node> numbered, List<Node> nodes, Node node)
        {
            Func<Node, bool> kind = IsField(node) ? IsField : CanTap;
            var named = !string.IsNullOrEmpty(node.Name) && Find(nodes, node.Name, kind) == node
                || !string.IsNullOrWhiteSpace(node.Text) && Find(nodes, node.Text, kind) == node && !numbered.Any(n => n != node && Same(n.Text, node.Text) && kind(n));
            return !named;
        }

        private static void Add(List<Node> nodes, Node node)
        {
            if (string.IsNullOrWhiteSpace(node.Text))
            {
                if (!Tappable(node.Element) || string.IsNullOrEmpty(node.Element.StyleId))
                {
                    return;
                }
                node.Line = "[tap " + node.Element.StyleId + "]";
            }
            nodes.Add(node);
        }

        /// <summary>A piece of an item that takes a tap of its own (not the item's).</summary>
        private static bool OwnTap(Node node)
        {
            for (var element = node.Element; element != null && !(element is Cell) && element != node.ItemRoot; element = element.Parent)
            {
                if (element is IButtonController || Tappable(element))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool Tappable(Element element)
        {
            return element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
        }

        private static string LabelText(Label label)
        {
            if (label.FormattedText != null && label.FormattedText.Spans.Count > 0)
            {
                return string.Concat(label.FormattedText.Spans.Select(s => s.Text));
            }
            return label.Text ?? "";
        }

        private static string IconText(ImageSource source)
        {
            return source is FontImageSource font && IsIcon(font.Glyph) ? IconName(font.Glyph) : ImageName(source);
        }

        private static string ImageName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return file.File;
                case UriImageSource uri:
                    return uri.Uri?.ToString();
                case FontImageSource font:
                    return font.Glyph;
                default:
                    return "";
            }
        }

        /// <summary>Controls this host has no case for (outside packages' views): their Text, else Title.</summary>
        private static string GenericText(Element element)
        {
            var type = element.GetType();
            if (type.Assembly == typeof(View).Assembly)
            {
                return null;
            }
            foreach (var name in new[] { "Text", "Title" })
            {
                var property = type.GetProperty(name, typeof(string));
                if (property != null && property.GetIndexParameters().Length == 0)
                {
                    var value = property.GetValue(element) as string;
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        return value;
                    }
                }
            }
            return null;
        }

        private void ReadList(ListView list, List<Node> nodes, int depth, Node node)
        {
            if (list.Header is View header)
            {
                ReadElement(header, nodes, depth, null);
            }
            var templated = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                // Every row of the list is read, including rows a phone would have scrolled out of
                // view.
                for (int g = 0; g < templated.Count; g++)
                {
                    var group = templated.GetGroup(g);
                    if (group.HeaderContent != null)
                    {
                        ReadCell(group.HeaderContent, nodes, depth, new Node { List = list, Group = g, Index = -1 }, header: true);
                    }
                    for (int i = 0; i < group.Count; i++)
                    {
                        ReadCell(group[i], nodes, depth + 1, new Node { List = list, Group = g, Index = i, Cell = group[i], Item = group[i].BindingContext });
                    }
                }
            }
            else
            {
                for (int i = 0; i < templated.Count; i++)
                {
                    ReadCell(templated[i], nodes, depth, new Node { List = list, Index = i, Cell = templated[i], Item = templated[i].BindingContext });
                }
            }
            if (list.Footer is View footer)
            {
                ReadElement(footer, nodes, depth, null);
            }
        }

        private void ReadCell(Cell cell, List<Node> nodes, int depth, Node context, bool header = false)
        {
            if (!cell.IsEnabled && cell is ViewCell disabled && disabled.View != null && !disabled.View.IsVisible)
            {
                return;
            }
            var mark = header ? "# " : "- ";
            switch (cell)
            {
                case ViewCell viewCell:
                    var before = nodes.Count;
                    nodes.Add(new Node { Element = cell, Text = "", Line = mark.Trim(), Depth = depth, List = context.List, Cell = context.Cell, Group = context.Group, Index = context.Index, Item = context.Item });
                    ReadElement(viewCell.View, nodes, depth + 1, context);
                    Collapse(nodes, before, mark.Trim());
                    return;
                case SwitchCell switchCell:
                    nodes.Add(new Node { Element = cell, Text = switchCell.Text ?? "", Line = mark + "[switch " + switchCell.Text + "] " + (switchCell.On ? "on" : "off"), Depth = depth, List = context.List, Cell = context.Cell, Group = context.Group, Index = context.Index, Item = context.Item });
                    return;
                case EntryCell entryCell:
                    nodes.Add(new Node { Element = cell, Text = entryCell.Label ?? entryCell.Placeholder ?? "", Line = mark + "[entry " + (entryCell.Label ?? entryCell.Placeholder) + "] " + entryCell.Text, Depth = depth, List = context.List, Cell = context.Cell, Group = context.Group, Index = context.Index, Item = context.Item });
                    return;
                case TextCell textCell:
                    var text = textCell.Text + (string.IsNullOrEmpty(textCell.Detail) ? "" : " · " + textCell.Detail);
                    nodes.Add(new Node { Element = cell, Text = textCell.Text ?? "", Line = mark + text, Depth = depth, List = context.List, Cell = context.Cell, Group = context.Group, Index = context.Index, Item = context.Item });
                    return;
            }
        }

        /// <summary>An item's plain texts go on its own line ("- a · b"); its controls keep their lines below it.</summary>
        private static void Collapse(List<Node> nodes, int at, string mark)
        {
            if (nodes.Count == at + 1)
            {
                nodes.RemoveAt(at);
                return;
            }
            var texts = new List<string>();
            nodes[at].Pieces = new List<Node>();
            for (int i = at + 1; i < nodes.Count; i++)
            {
                if (nodes[i].Line != null && nodes[i].Line == nodes[i].Text)
                {
                    texts.Add(nodes[i].Text);
                    nodes[i].Line = null;
                    nodes[i].Row = nodes[at];
                    nodes[at].Pieces.Add(nodes[i]);
                }
            }
            nodes[at].Line = mark + " " + string.Join(" · ", texts);
            nodes[at].Text = string.Join(" ", texts);
        }

        private void ReadTable(TableView table, List<Node> nodes, int depth, Node node)
        {
            foreach (var section in table.Root)
            {
                if (!string.IsNullOrEmpty(section.Title))
                {
                    nodes.Add(new Node { Element = table, Text = section.Title, Line = "# " + section.Title, Depth = depth });
                }
                foreach (var cell in section)
                {
                    ReadCell(cell, nodes, depth, new Node { Cell = cell });
                }
            }
        }

        private void ReadItems(ItemsView items, List<Node> nodes, int depth, Node node)
        {
            if (items is StructuredItemsView structured && structured.Header is View header)
            {
                ReadElement(header, nodes, depth, null);
            }
            var views = ItemViews(items);
            if (views.Count == 0)
            {
                switch (items.EmptyView)
                {
                    case View emptyView:
                        ReadElement(emptyView, nodes, depth, null);
                        break;
                    case string emptyText:
                        nodes.Add(new Node { Element = items, Text = emptyText, Line = emptyText, Depth = depth });
                        break;
                }
            }
            for (int i = 0; i < views.Count; i++)
            {
                var pair = views[i];
                var context = new Node { Items = items, Item = pair.Key, ItemRoot = pair.Value };
                var before = nodes.Count;
                var isGroupHeader = items is GroupableItemsView groupable && groupable.IsGrouped && pair.Key is IEnumerable && !(pair.Key is string);
                var mark = isGroupHeader ? "#" : "-";
                nodes.Add(new Node { Element = pair.Value, Text = "", Line = mark, Depth = depth, Items = items, Item = pair.Key, ItemRoot = pair.Value });
                ReadElement(pair.Value, nodes, depth + 1, context);
                Collapse(nodes, before, mark);
                if (items is CarouselView carousel && carousel.Position == i && nodes.Count > before && nodes[before].Element == pair.Value)
                {
                    // The carousel's item in the middle.
                    nodes[before].Line += " (shown)";
                }
            }
            if (items is StructuredItemsView structuredFooter && structuredFooter.Footer is View footer)
            {
                ReadElement(footer, nodes, depth, null);
            }
        }

        /// <summary>The views built from an items view's ItemTemplate for its ItemsSource, as its renderer would build them (kept per item).</summary>
        private List<KeyValuePair<object, View>> ItemViews(ItemsView items)
        {
            // A view is built for every item in ItemsSource, not only for those a recycler would
            // show. Each view is kept per item by reference, and it is removed as a logical child
            // once its item leaves the source.
            var cache = itemViews.GetValue(items, _ => new Dictionary<object, View>(ReferenceEqualityComparer.Instance));
            var result = new List<KeyValuePair<object, View>>();
            var seen = new HashSet<object>(ReferenceEqualityComparer.Instance);
            if (items.ItemsSource == null)
            {
                return result;
            }
            var grouped = items is GroupableItemsView groupable && groupable.IsGrouped;
            foreach (var item in items.ItemsSource)
            {
                if (grouped && item is IEnumerable group)
                {
                    var headerTemplate = ((GroupableItemsView)items).GroupHeaderTemplate;
                    if (headerTemplate != null)
                    {
                        result.Add(new KeyValuePair<object, View>(item, Build(items, cache, item, headerTemplate)));
                        seen.Add(item);
                    }
                    foreach (var inner in group)
                    {
                        result.Add(new KeyValuePair<object, View>(inner, Build(items, cache, inner, items.ItemTemplate)));
                        seen.Add(inner);
                    }
                }
                else
                {
                    result.Add(new KeyValuePair<object, View>(item, Build(items, cache, item, items.ItemTemplate)));
                    seen.Add(item);
                }
            }
            foreach (var stale in cache.Keys.Where(k => !seen.Contains(k)).ToList())
            {
                items.RemoveLogicalChild(cache[stale]);
                cache.Remove(stale);
            }
            return result;
        }

        private static View Build(ItemsView items, Dictionary<object, View> cache, object item, DataTemplate template)
        {
            if (cache.TryGetValue(item, out var view))
            {
                return view;
            }
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, items);
            }
            var content = template?.CreateContent();
            view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
            view.BindingContext = item;
            items.AddLogicalChild(view);
            cache[item] = view;
            return view;
        }
    }
}
