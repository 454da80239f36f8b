// Stand-in for the phone's touch screen and keys: types, taps, toggles, holds and goes back through the page's own controls, as the platform's renderers would.
using System.Globalization;
using System.Reflection;
using Xamarin.Forms;

namespace PhoneHost
{
    public sealed partial class Phone
    {
        private static readonly BindablePropertyKey IsFocusedKey = (BindablePropertyKey)typeof(VisualElement)
            .GetField("IsFocusedPropertyKey", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);

        /// <summary>Types into the entry, editor or search bar with this placeholder or x:Name, or the first one after this text (a picker chooses the item with that text; date and time pickers take the value).</summary>
        public void Type(string field, string text)
        {
            Settle();
            Ui.Invoke(() =>
            {
                var nodes = Read();
                var label = Find(nodes, field, IsField) == null ? Find(nodes, field, n => true) : null;
                var node = (label == null ? Find(nodes, field, IsField) : nodes.Skip(nodes.IndexOf(label)).FirstOrDefault(IsField))
                    ?? throw new InvalidOperationException("No field '" + field + "' on screen.\n" + Lines(nodes));
                if (node.InputKey != null)
                {
                    node.Web.Values[node.InputKey] = text;
                    return;
                }
                switch (node.Element)
                {
                    case Picker picker:
                        var index = picker.Items.ToList().FindIndex(i => Same(i, text));
                        if (index < 0)
                        {
                            index = picker.Items.ToList().FindIndex(i => i != null && i.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
                        }
                        if (index < 0)
                        {
                            throw new InvalidOperationException("The picker has no item '" + text + "': " + string.Join(", ", picker.Items));
                        }
                        Focus(picker, true);
                        picker.SelectedIndex = index;
                        Focus(picker, false);
                        break;
                    case DatePicker date:
                        Focus(date, true);
                        date.Date = DateTime.Parse(text, CultureInfo.InvariantCulture);
                        Focus(date, false);
                        break;
                    case TimePicker time:
                        Focus(time, true);
                        time.Time = TimeSpan.Parse(text, CultureInfo.InvariantCulture);
                        Focus(time, false);
                        break;
                    case EntryCell cell:
                        cell.Text = text;
                        break;
                    case InputView input:
                        if (!input.IsEnabled || input.IsReadOnly)
                        {
                            throw new InvalidOperationException("The field '" + field + "' takes no text.");
                        }
                        Focus(input, true);
                        // The whole text goes in with one assignment, so TextChanged is raised
                        // once, where typing on a device raises it once per key.
                        input.Text = input.MaxLength >= 0 && text.Length > input.MaxLength ? text.Substring(0, input.MaxLength) : text;
                        Focus(input, false);
                        break;
                }
            });
            Settle();
        }

        /// <summary>Presses the Enter key in the entry (raises Completed and its ReturnCommand).</summary>
        public void Enter(string field)
        {
            Settle();
            Ui.Invoke(() =>
            {
                var nodes = Read();
                var node = Find(nodes, field, n => n.Element is Entry || n.Element is SearchBar)
                    ?? throw new InvalidOperationException("No entry '" + field + "' on screen.");
                if (node.Element is Entry entry)
                {
                    entry.SendCompleted();
                }
                else
                {
                    ((ISearchBarController)node.Element).OnSearchButtonPressed();
                }
            });
            Settle();
        }

        /// <summary>Taps what shows this text or has this x:Name: a dialog button, a button, a toolbar item, a tab, a list item, or a view with a tap gesture.</summary>
        public void Tap(string target)
        {
            Settle();
            var answered = Ui.Invoke(() =>
            {
                if (contextMenu != null)
                {
                    var item = contextMenu.FirstOrDefault(m => Same(m.Text, target))
                        ?? throw new InvalidOperationException("A menu is open; its items: " + string.Join(", ", contextMenu.Select(m => m.Text)));
                    contextMenu = null;
                    ((IMenuItemController)item).Activate();
                    return true;
                }
                lock (dialogs)
                {
                    var dialog = dialogs.LastOrDefault();
                    if (dialog == null)
                    {
                        return false;
                    }
                    if (!dialog.Buttons.Any(b => Same(b, target)))
                    {
                        throw new InvalidOperationException("A dialog is open; its buttons: " + string.Join(", ", dialog.Buttons));
                    }
                    dialog.TryAnswer(target);
                    dialogs.Remove(dialog);
                    return true;
                }
            });
            if (!answered)
            {
                Ui.Invoke(() =>
                {
                    var nodes = Read();
                    var node = Find(nodes, target, CanTap) ?? Find(nodes, target, n => true)
                        ?? throw new InvalidOperationException("Nothing shows '" + target + "' on screen.\n" + Lines(nodes));
                    if (!TapNode(node, target))
                    {
                        throw new InvalidOperationException("'" + target + "' does not respond to a tap.");
                    }
                });
            }
            Settle();
        }

        /// <summary>Flips the switch or check box with this x:Name (or the one beside this text).</summary>
        public void Toggle(string name)
        {
            Settle();
            Ui.Invoke(() =>
            {
                var nodes = Read();
                var node = Find(nodes, name, n => n.Element is Switch || n.Element is CheckBox || n.Element is SwitchCell);
                if (node == null)
                {
                    var label = Find(nodes, name, n => true);
                    var at = label == null ? -1 : nodes.IndexOf(label);
                    node = at < 0 ? null : nodes.Skip(at).FirstOrDefault(n => n.Element is Switch || n.Element is CheckBox || n.Element is SwitchCell);
                }
                if (node == null)
                {
                    throw new InvalidOperationException("No switch '" + name + "' on screen.\n" + Lines(nodes));
                }
                Flip(node.Element);
            });
            Settle();
        }

        private List<MenuItem> contextMenu;

        /// <summary>Holds a button down for a while (Pressed, then Released after the time); on a list item with context actions, opens its menu.</summary>
        public void Hold(string target, TimeSpan time)
        {
            Settle();
            var button = Ui.Invoke(() =>
            {
                var nodes = Read();
                var node = Find(nodes, target, n => n.Element is IButtonController || n.Cell?.ContextActions.Count > 0)
                    ?? throw new InvalidOperationException("Nothing to hold at '" + target + "' on screen.\n" + Lines(nodes));
                if (node.Element is IButtonController pressed)
                {
                    return pressed;
                }
                contextMenu = node.Cell.ContextActions.ToList();
                return null;
            });
            if (button != null)
            {
                Ui.Invoke(() => button.SendPressed());
                Thread.Sleep(time);
                Ui.Invoke(() => button.SendReleased());
            }
            Settle();
        }

        /// <summary>The back key: closes the dialog, the popup or the modal page on top, else the main page handles it (a navigation page pops).</summary>
        public void Back()
        {
            Settle();
            Ui.Invoke(() =>
            {
                if (contextMenu != null)
                {
                    contextMenu = null;
                    return;
                }
                if (CancelDialog())
                {
                    return;
                }
                var popups = Popups();
                if (popups.Count > 0)
                {
                    if (!popups[popups.Count - 1].SendBackButtonPressed())
                    {
                        PopPopup();
                    }
                    return;
                }
                var modals = App.NavigationProxy.ModalStack;
                if (modals.Count > 0)
                {
                    var modal = modals[modals.Count - 1];
                    if (!ContainerBack(modal))
                    {
                        App.NavigationProxy.PopModalAsync();
                    }
                    return;
                }
                if (!App.MainPage.SendBackButtonPressed())
                {
                    App.SendSleep();
                    Quit = true;
                }
            });
            Settle();
        }

        /// <summary>Back on a modal page: a container (navigation, tabs) handles it first; any other page only when it overrides the key.</summary>
        private static bool ContainerBack(Page page)
        {
            if (page is NavigationPage navigation)
            {
                if (navigation.StackDepth > 1)
                {
                    return navigation.SendBackButtonPressed();
                }
                page = navigation.CurrentPage;
            }
            var method = page.GetType().GetMethod("OnBackButtonPressed", BindingFlags.Instance | BindingFlags.NonPublic);
            if (method != null && method.DeclaringType != typeof(Page) && method.DeclaringType.Assembly != typeof(Page).Assembly)
            {
                return (bool)method.Invoke(page, null);
            }
            return false;
        }

        /// <summary>Pulls the list down to refresh (the RefreshView or pull-to-refresh list with this x:Name, else the first on screen).</summary>
        public void Refresh(string name = null)
        {
            Settle();
            Ui.Invoke(() =>
            {
                var nodes = Read();
                var target = Containers(nodes).FirstOrDefault(e => (string.IsNullOrEmpty(name) || e.StyleId == name) && (e is RefreshView || e is ListView list && list.IsPullToRefreshEnabled))
                    ?? throw new InvalidOperationException("Nothing to refresh on screen.");
                if (target is RefreshView refresh)
                {
                    refresh.IsRefreshing = true;
                }
                else
                {
                    ((IListViewController)target).SendRefreshing();
                }
            });
            Settle();
        }

        /// <summary>Scrolls the list (x:Name, else the first on screen) to its end: every row appears in turn, then the end is reached.</summary>
        public void Scroll(string name = null)
        {
            Settle();
            Ui.Invoke(() =>
            {
                var nodes = Read();
                var target = Containers(nodes).FirstOrDefault(e => (string.IsNullOrEmpty(name) || e.StyleId == name) && (e is ListView || e is ItemsView))
                    ?? throw new InvalidOperationException("No list on screen.");
                if (target is ListView list)
                {
                    foreach (var cell in nodes.Where(n => n.List == list && n.Cell != null).Select(n => n.Cell).Distinct().ToList())
                    {
                        list.SendCellAppearing(cell);
                    }
                }
                else
                {
                    var items = (ItemsView)target;
                    var count = nodes.Where(n => n.Items == items && n.Item != null).Select(n => n.Item).Distinct().Count();
                    // Every item counts as visible at once, so the first visible index stays 0; a
                    // device scrolled to the end reports only the rows in view there.
                    items.SendScrolled(new ItemsViewScrolledEventArgs { FirstVisibleItemIndex = 0, CenterItemIndex = count / 2, LastVisibleItemIndex = Math.Max(0, count - 1) });
                    if (items.RemainingItemsThreshold >= 0)
                    {
                        items.SendRemainingItemsThresholdReached();
                    }
                }
            });
            Settle();
        }

        /// <summary>The lists and refresh views on screen, in tree order (found through the shown nodes' parents).</summary>
        private static List<Element> Containers(List<Node> nodes)
        {
            var found = new List<Element>();
            foreach (var node in nodes)
            {
                for (var element = node.Element; element != null && !(element is Page); element = element.Parent)
                {
                    if ((element is ListView || element is ItemsView || element is RefreshView) && !found.Contains(element))
                    {
                        found.Add(element);
                    }
                }
                if (node.List != null && !found.Contains(node.List))
                {
                    found.Add(node.List);
                }
                if (node.Items != null && !found.Contains(node.Items))
                {
                    found.Add(node.Items);
                }
            }
            return found;
        }

        /// <summary>Runs a typed command line and returns the screen after it.</summary>
        public string Command(string line)
        {
            line = line.Trim();
            var space = line.IndexOf(' ');
            var verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            var rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (verb)
            {
                case "screen":
                case "":
                    break;
                case "type":
                    var (field, text) = SplitField(rest);
                    Type(field, text);
                    break;
                case "enter":
                    Enter(Unquote(rest));
                    break;
                case "tap":
                    Tap(Unquote(rest));
                    break;
                case "toggle":
                    Toggle(Unquote(rest));
                    break;
                case "hold":
                    var last = rest.LastIndexOf(' ');
                    if (last > 0 && double.TryParse(rest.Substring(last + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
                    {
                        Hold(Unquote(rest.Substring(0, last).Trim()), TimeSpan.FromSeconds(seconds));
                    }
                    else
                    {
                        Hold(Unquote(rest), TimeSpan.FromSeconds(1));
                    }
                    break;
                case "back":
                    Back();
                    break;
                case "photo":
                    Photo(Unquote(rest));
                    break;
                case "scan":
                    Scan(Unquote(rest));
                    break;
                case "answer":
                    Answer(Unquote(rest));
                    break;
                case "push":
                    Push(rest);
                    break;
                case "open":
                    var tray = OneSignalSDK.Xamarin.OneSignal.Default.Tray;
                    if (tray.Count == 0)
                    {
                        throw new InvalidOperationException("No notification in the tray.");
                    }
                    Ui.Invoke(() => OneSignalSDK.Xamarin.OneSignal.Default.Open(tray[tray.Count - 1]));
                    Settle();
                    break;
                case "position":
                    var parts = rest.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                    SetPosition(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
                    break;
                case "wait":
                    return WaitFor(Unquote(rest));
                case "refresh":
                    Refresh(Unquote(rest));
                    break;
                case "scroll":
                    Scroll(Unquote(rest));
                    break;
                case "sleep":
                    Sleep();
                    break;
                case "resume":
                    Resume();
                    break;
                default:
                    throw new InvalidOperationException("Unknown command '" + verb + "'. Commands: screen, type <field> <text>, enter <field>, tap <text or name>, toggle <name>, hold <name> [seconds], back, photo <path>, scan <path>, answer <button>, push <json>, open, position <lat> <lon>, wait <text>, refresh [name], scroll [name], sleep, resume, quit");
            }
            return Screen();
        }

        /// <summary>"field text..." or "\"field with spaces\" text...".</summary>
        private static (string, string) SplitField(string rest)
        {
            if (rest.StartsWith("\""))
            {
                var end = rest.IndexOf('"', 1);
                if (end > 0)
                {
                    return (rest.Substring(1, end - 1), Unquote(rest.Substring(end + 1).Trim()));
                }
            }
            var space = rest.IndexOf(' ');
            return space < 0 ? (rest, "") : (rest.Substring(0, space), Unquote(rest.Substring(space + 1).Trim()));
        }

        private static string Unquote(string text)
        {
            return text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\"") ? text.Substring(1, text.Length - 2) : text;
        }

        private static string Lines(List<Node> nodes)
        {
            return string.Join("\n", nodes.Where(n => n.Line != null).Select(n => n.Line));
        }

        private static bool Same(string a, string b)
        {
            return a != null && b != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsField(Node n)
        {
            return n.Element is InputView || n.Element is Picker || n.Element is DatePicker || n.Element is TimePicker || n.Element is EntryCell || n.InputKey != null;
        }

        /// <summary>"#n" is the n-th numbered control on screen; else x:Name first, then the exact text, then text that contains it; among those, the first that passes the filter.</summary>
        private static Node Find(List<Node> nodes, string target, Func<Node, bool> filter)
        {
            if (System.Text.RegularExpressions.Regex.IsMatch(target, @"^#\d+$"))
            {
                var numbered = Numbered(nodes);
                var n = int.Parse(target.Substring(1));
                return n >= 1 && n <= numbered.Count && filter(numbered[n - 1]) ? numbered[n - 1] : null;
            }
            return nodes.FirstOrDefault(n => n.Name == target && filter(n))
                ?? nodes.FirstOrDefault(n => Same(n.Name, target) && filter(n))
                ?? nodes.FirstOrDefault(n => Same(n.Text, target) && filter(n))
                ?? nodes.FirstOrDefault(n => n.Text != null && n.Text.Length > 0 && n.Text.IndexOf(target.Trim(), StringComparison.OrdinalIgnoreCase) >= 0 && filter(n));
        }

        private static bool CanTap(Node node)
        {
            if (node.Toolbar != null || node.Tabs != null || node.List != null || node.Cell != null || node.Href != null || node.FormAt >= 0 || node.Items is CarouselView)
            {
                return true;
            }
            if (node.Items is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
            {
                return true;
            }
            if (node.Element is Label label && label.FormattedText != null && label.FormattedText.Spans.Any(sp => sp.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
            {
                return true;
            }
            for (var element = node.Element; element != null && !(element is Page); element = element.Parent)
            {
                if (element is IButtonController || element is Switch || element is CheckBox || Tappable(element) || element is ImageButton)
                {
                    return true;
                }
                if (node.ItemRoot != null && element == node.ItemRoot)
                {
                    break;
                }
            }
            return false;
        }

        private bool TapNode(Node node, string target = null)
        {
            if (target != null && node.Element is Label label && label.FormattedText != null)
            {
                var span = label.FormattedText.Spans.FirstOrDefault(sp => sp.GestureRecognizers.OfType<TapGestureRecognizer>().Any() && !string.IsNullOrWhiteSpace(sp.Text)
                    && (sp.Text.IndexOf(target.Trim(), StringComparison.OrdinalIgnoreCase) >= 0 || target.IndexOf(sp.Text.Trim(), StringComparison.OrdinalIgnoreCase) >= 0));
                if (span != null)
                {
                    span.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(label);
                    return true;
                }
            }
            if (node.Web != null)
            {
                return TapWeb(node);
            }
            if (node.Toolbar != null)
            {
                ((IMenuItemController)node.Toolbar).Activate();
                return true;
            }
            if (node.Tabs != null)
            {
                node.Tabs.CurrentPage = node.TabPage;
                return true;
            }
            for (var element = node.Element; element != null && !(element is Page); element = element.Parent)
            {
                if (element is VisualElement visual && !visual.IsEnabled)
                {
                    return false;
                }
                switch (element)
                {
                    case IButtonController button:
                        button.SendPressed();
                        button.SendReleased();
                        button.SendClicked();
                        return true;
                    case Switch _:
                    case CheckBox _:
                        Flip(element);
                        return true;
                }
                if (element is View view)
                {
                    var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault(g => g.NumberOfTapsRequired <= 1)
                        ?? view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    if (tap != null)
                    {
                        for (int i = 0; i < Math.Max(1, tap.NumberOfTapsRequired); i++)
                        {
                            tap.SendTapped(view);
                        }
                        // A phone raises every recognizer that the same taps complete.
                        foreach (var also in view.GestureRecognizers.OfType<TapGestureRecognizer>().Where(g => g != tap && g.NumberOfTapsRequired == tap.NumberOfTapsRequired).ToList())
                        {
                            also.SendTapped(view);
                        }
                        return true;
                    }
                }
                if (node.Cell != null && (element == node.Cell || element.Parent == node.Cell))
                {
                    break;
                }
                if (node.ItemRoot != null && element == node.ItemRoot)
                {
                    break;
                }
            }
            if (node.List != null && node.Cell != null)
            {
                if (node.Group >= 0)
                {
                    node.List.NotifyRowTapped(node.Group, node.Index, node.Cell);
                }
                else
                {
                    node.List.NotifyRowTapped(node.Index, node.Cell);
                }
                return true;
            }
            if (node.Cell != null)
            {
                if (node.Cell is SwitchCell switchCell)
                {
                    switchCell.On = !switchCell.On;
                }
                typeof(Cell).GetMethod("OnTapped", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(node.Cell, null);
                return true;
            }
            if (node.Items is CarouselView carousel)
            {
                // A swipe brings the item to the middle: the carousel's position and current item follow.
                var index = carousel.ItemsSource.Cast<object>().ToList().IndexOf(node.Item);
                carousel.SetValueFromRenderer(CarouselView.CurrentItemProperty, node.Item);
                carousel.SetValueFromRenderer(CarouselView.PositionProperty, index);
                return true;
            }
            if (node.Items is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
            {
                if (selectable.SelectionMode == SelectionMode.Multiple)
                {
                    var selected = selectable.SelectedItems.ToList();
                    if (!selected.Remove(node.Item))
                    {
                        selected.Add(node.Item);
                    }
                    selectable.UpdateSelectedItems(selected);
                }
                else
                {
                    selectable.SelectedItem = node.Item;
                }
                return true;
            }
            return false;
        }

        private static void Flip(Element element)
        {
            switch (element)
            {
                case Switch toggle:
                    if (toggle.IsEnabled)
                    {
                        toggle.IsToggled = !toggle.IsToggled;
                    }
                    break;
                case CheckBox check:
                    if (check.IsEnabled)
                    {
                        check.IsChecked = !check.IsChecked;
                    }
                    break;
                case SwitchCell cell:
                    cell.On = !cell.On;
                    break;
            }
        }

        private static void Focus(VisualElement element, bool focused)
        {
            ((IVisualElementController)element).SetValueFromRenderer(IsFocusedKey, focused);
        }
    }
}
