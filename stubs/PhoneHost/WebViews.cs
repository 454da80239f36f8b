// Stand-in for the phone's web view renderer: loads pages over HTTP, records each web view's addresses and scripts, and runs the pages' simple scripts (set a field, submit a form, go to an address).
using System.Net;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace PhoneHost
{
    public sealed class WebViewRecord
    {
        internal readonly List<string> Back = new List<string>();
        internal readonly List<string> Forward = new List<string>();
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        internal WebViewRecord(WebView view)
        {
            View = view;
        }

        public WebView View { get; }

        /// <summary>Every address the web view showed, in order (after redirects).</summary>
        public List<string> Addresses { get; } = new List<string>();

        /// <summary>Every script run in the web view.</summary>
        public List<string> Scripts { get; } = new List<string>();

        public string Address => Back.LastOrDefault();

        /// <summary>Set while the page shown is reported back as the source (no new load).</summary>
        internal bool Loaded;

        /// <summary>The page's HTML as loaded (null while loading, or when it did not load).</summary>
        public string Html { get; internal set; }
    }

    public sealed partial class Phone
    {
        private readonly Dictionary<WebView, WebViewRecord> webViews = new Dictionary<WebView, WebViewRecord>();
        private readonly HttpClient web = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true });
        private int webLoads;

        public IReadOnlyList<WebViewRecord> WebViews
        {
            get { lock (webViews) { return webViews.Values.ToList(); } }
        }

        private bool HookWebViews(Page page)
        {
            var added = false;
            foreach (var view in Descendants(page).OfType<WebView>())
            {
                lock (webViews)
                {
                    if (webViews.ContainsKey(view))
                    {
                        continue;
                    }
                    webViews[view] = new WebViewRecord(view);
                }
                Hook(view);
                added = true;
            }
            return added;
        }

        private static IEnumerable<Element> Descendants(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                yield return child;
                foreach (var below in Descendants(child))
                {
                    yield return below;
                }
            }
        }

        private void Hook(WebView view)
        {
            var record = webViews[view];
            view.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == WebView.SourceProperty.PropertyName && !record.Loaded)
                {
                    Load(record);
                }
            };
            view.EvalRequested += (s, e) => Run(record, e.Script);
            view.EvaluateJavaScriptRequested += script => Task.FromResult(Run(record, script));
            view.GoBackRequested += (s, e) =>
            {
                if (record.Back.Count > 1)
                {
                    record.Forward.Add(record.Back[record.Back.Count - 1]);
                    record.Back.RemoveAt(record.Back.Count - 1);
                    var address = record.Back[record.Back.Count - 1];
                    record.Back.RemoveAt(record.Back.Count - 1);
                    Navigate(record, address, WebNavigationEvent.Back, null);
                }
            };
            view.GoForwardRequested += (s, e) =>
            {
                if (record.Forward.Count > 0)
                {
                    var address = record.Forward[record.Forward.Count - 1];
                    record.Forward.RemoveAt(record.Forward.Count - 1);
                    Navigate(record, address, WebNavigationEvent.Forward, null);
                }
            };
            view.ReloadRequested += (s, e) =>
            {
                if (record.Address != null)
                {
                    Reload(record, WebNavigationEvent.Refresh);
                }
            };
            Load(record);
        }

        /// <summary>Loads the page shown again in place of its history entry.</summary>
        private void Reload(WebViewRecord record, WebNavigationEvent kind)
        {
            var address = record.Address;
            record.Back.RemoveAt(record.Back.Count - 1);
            Navigate(record, address, kind, null);
        }

        private void Load(WebViewRecord record)
        {
            switch (record.View.Source)
            {
                case UrlWebViewSource url when record.Address != null && url.Url == record.Address:
                    // As a phone's web view: the address it shows, set again, reloads the page without a new history entry.
                    Reload(record, WebNavigationEvent.NewPage);
                    break;
                case UrlWebViewSource url when !string.IsNullOrEmpty(url.Url):
                    record.Forward.Clear();
                    Navigate(record, url.Url, WebNavigationEvent.NewPage, null);
                    break;
                case HtmlWebViewSource html:
                    record.Forward.Clear();
                    Shown(record, html.BaseUrl ?? "about:blank", html.Html, WebNavigationEvent.NewPage, WebNavigationResult.Success);
                    break;
            }
        }

        /// <summary>Navigating first (the app may cancel), then the page is loaded (GET, or POST of a form) and Navigated reports the address it ended on.</summary>
        private void Navigate(WebViewRecord record, string address, WebNavigationEvent kind, FormUrlEncodedContent form)
        {
            var view = record.View;
            var navigating = new WebNavigatingEventArgs(kind, view.Source, address);
            view.SendNavigating(navigating);
            if (navigating.Cancel)
            {
                return;
            }
            // Only http and https addresses are fetched. Any other address is shown at once with
            // no HTML and reported as a success, whereas a phone's web view loads about:, file:
            // and other schemes itself and reports a failure when it can't.
            if (!address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !address.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                Shown(record, address, null, kind, WebNavigationResult.Success);
                return;
            }
            Interlocked.Increment(ref webLoads);
            Task.Run(async () =>
            {
                string html = null;
                var final = address;
                var result = WebNavigationResult.Success;
                try
                {
                    // The page is fetched as raw HTML through one shared HttpClient. Its scripts,
                    // styles, images and frames are never loaded or run, unlike a phone's web
                    // view, which renders the page and runs its JavaScript on load.
                    using (var response = form == null ? await web.GetAsync(address) : await web.PostAsync(address, form))
                    {
                        final = response.RequestMessage?.RequestUri?.ToString() ?? address;
                        html = await response.Content.ReadAsStringAsync();
                        if (!response.IsSuccessStatusCode)
                        {
                            result = WebNavigationResult.Failure;
                        }
                    }
                }
                catch (HttpRequestException)
                {
                    result = WebNavigationResult.Failure;
                }
                catch (TaskCanceledException)
                {
                    result = WebNavigationResult.Timeout;
                }
                Ui.BeginInvoke(() =>
                {
                    Interlocked.Decrement(ref webLoads);
                    Shown(record, final, html, kind, result);
                });
            });
        }

        private void Shown(WebViewRecord record, string address, string html, WebNavigationEvent kind, WebNavigationResult result)
        {
            var view = record.View;
            record.Back.Add(address);
            record.Html = html;
            record.Values.Clear();
            Record(record.Addresses, address);
            var controller = (IWebViewController)view;
            controller.CanGoBack = record.Back.Count > 1;
            controller.CanGoForward = record.Forward.Count > 0;
            if (address.StartsWith("http", StringComparison.OrdinalIgnoreCase) && (view.Source as UrlWebViewSource)?.Url != address)
            {
                // As the phone's renderer: the page shown becomes the web view's source, without loading it again.
                record.Loaded = true;
                view.SetValueFromRenderer(WebView.SourceProperty, new UrlWebViewSource { Url = address });
                record.Loaded = false;
            }
            view.SendNavigated(new WebNavigatedEventArgs(kind, view.Source, address, result));
        }

        private static readonly Regex ById = new Regex(@"^\s*document\.getElementById\(\s*['""]([^'""]+)['""]\s*\)\s*\.\s*(?:(value)|getAttribute\(\s*['""]([^'""]+)['""]\s*\))\s*;?\s*$");
        private static readonly Regex Call = new Regex(@"^\s*([A-Za-z_$][\w$]*)\s*\((.*)\)\s*;?\s*$", RegexOptions.Singleline);
        private static readonly Regex StringLiteral = new Regex(@"'((?:[^'\\]|\\.)*)'|""((?:[^""\\]|\\.)*)""");
        private static readonly Regex SetValue = new Regex(@"^document\.getElementById\(\s*['""]([^'""]+)['""]\s*\)\.value\s*=\s*(.+)$");
        private static readonly Regex Submit = new Regex(@"^document\.getElementById\(\s*['""]([^'""]+)['""]\s*\)\.submit\(\s*\)$");
        private static readonly Regex FormTag = new Regex(@"<form\b[^>]*>", RegexOptions.IgnoreCase);
        private static readonly Regex GoTo = new Regex(@"^(?:window\.)?location(?:\.href)?\s*=\s*(.+)$");

        /// <summary>Runs a script in the page: a query (getElementById(..).value / .getAttribute(..)) or a call of one of the page's functions; returns the query's value, else null.</summary>
        private string Run(WebViewRecord record, string script)
        {
            Record(record.Scripts, script);
            var query = ById.Match(script ?? "");
            if (query.Success)
            {
                if (query.Groups[2].Success && record.Values.TryGetValue(query.Groups[1].Value, out var set))
                {
                    return set;
                }
                return Query(record.Html, query);
            }
            var call = Call.Match(script ?? "");
            if (!call.Success || record.Html == null)
            {
                return null;
            }
            // The function body is taken up to its first closing brace, so a body with nested
            // blocks is cut short. Only three kinds of statement in it are acted on, each ending
            // the line where it stands: setting a field's value, a form's submit() and an
            // assignment to location. All other statements are skipped without error.
            var function = Regex.Match(record.Html, @"function\s+" + Regex.Escape(call.Groups[1].Value) + @"\s*\(([^)]*)\)\s*\{(.*?)\}", RegexOptions.Singleline);
            if (!function.Success)
            {
                return null;
            }
            var names = function.Groups[1].Value.Split(',').Select(n => n.Trim()).Where(n => n.Length > 0).ToList();
            var values = StringLiteral.Matches(call.Groups[2].Value).Select(Literal).ToList();
            var scope = new Dictionary<string, string>();
            for (int i = 0; i < names.Count; i++)
            {
                scope[names[i]] = i < values.Count ? values[i] : null;
            }
            foreach (var statement in function.Groups[2].Value.Split(';').Select(s => s.Trim()).Where(s => s.Length > 0))
            {
                var assign = SetValue.Match(statement);
                if (assign.Success)
                {
                    record.Values[assign.Groups[1].Value] = Value(assign.Groups[2].Value, scope);
                    continue;
                }
                var submit = Submit.Match(statement);
                if (submit.Success)
                {
                    SubmitForm(record, submit.Groups[1].Value);
                    return null;
                }
                var go = GoTo.Match(statement);
                if (go.Success)
                {
                    var target = Value(go.Groups[1].Value, scope);
                    if (target != null)
                    {
                        record.Forward.Clear();
                        Navigate(record, new Uri(new Uri(record.Address), target).ToString(), WebNavigationEvent.NewPage, null);
                    }
                    return null;
                }
            }
            return null;
        }

        private static string Literal(Match match)
        {
            var raw = match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value;
            return Regex.Unescape(raw);
        }

        private static string Value(string expression, Dictionary<string, string> scope)
        {
            expression = expression.Trim();
            if (scope.TryGetValue(expression, out var value))
            {
                return value;
            }
            var literal = StringLiteral.Match(expression);
            return literal.Success && literal.Index == 0 ? Literal(literal) : null;
        }

        /// <summary>Posts (or gets) the form's named inputs, with the values the page's script or the user set, to the form's action.</summary>
        private void SubmitForm(WebViewRecord record, string formId)
        {
            var start = Regex.Match(record.Html, @"<form\b[^>]*\bid\s*=\s*['""]" + Regex.Escape(formId) + @"['""][^>]*>", RegexOptions.IgnoreCase);
            if (start.Success)
            {
                SubmitForm(record, start.Index);
            }
        }

        private void SubmitForm(WebViewRecord record, int at)
        {
            var html = record.Html;
            var start = FormTag.Match(html, at);
            var end = html.IndexOf("</form", start.Index, StringComparison.OrdinalIgnoreCase);
            var body = html.Substring(start.Index, (end < 0 ? html.Length : end) - start.Index);
            var fields = new List<KeyValuePair<string, string>>();
            // Only input elements are sent, unlike a browser, which also sends a form's select and
            // textarea values. Every named input goes out with its value, including unchecked
            // checkboxes and radios, disabled fields and every named submit button. A browser
            // leaves those out, apart from the one button that was pressed.
            foreach (Match input in Regex.Matches(body, @"<input\b[^>]*>", RegexOptions.IgnoreCase))
            {
                var name = Attribute(input.Value, "name");
                if (name == null)
                {
                    continue;
                }
                var value = record.Values.TryGetValue(FieldKey(input.Value), out var set) ? set : Attribute(input.Value, "value");
                fields.Add(new KeyValuePair<string, string>(name, value ?? ""));
            }
            var action = new Uri(new Uri(record.Address), Attribute(start.Value, "action") ?? record.Address).ToString();
            record.Forward.Clear();
            if (string.Equals(Attribute(start.Value, "method"), "post", StringComparison.OrdinalIgnoreCase))
            {
                Navigate(record, action, WebNavigationEvent.NewPage, new FormUrlEncodedContent(fields));
            }
            else
            {
                var query = string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)));
                Navigate(record, action.Split('?')[0] + "?" + query, WebNavigationEvent.NewPage, null);
            }
        }

        private static string Query(string html, Match match)
        {
            if (html == null)
            {
                return null;
            }
            var tag = Regex.Match(html, @"<(\w+)\b[^>]*\bid\s*=\s*['""]" + Regex.Escape(match.Groups[1].Value) + @"['""][^>]*>", RegexOptions.IgnoreCase);
            if (!tag.Success)
            {
                return null;
            }
            if (match.Groups[2].Success && tag.Groups[1].Value.Equals("select", StringComparison.OrdinalIgnoreCase))
            {
                var end = html.IndexOf("</select", tag.Index, StringComparison.OrdinalIgnoreCase);
                var options = html.Substring(tag.Index, (end < 0 ? html.Length : end) - tag.Index);
                var option = Regex.Match(options, @"<option\b[^>]*\bselected\b[^>]*>", RegexOptions.IgnoreCase);
                if (!option.Success)
                {
                    option = Regex.Match(options, @"<option\b[^>]*>", RegexOptions.IgnoreCase);
                }
                return option.Success ? Attribute(option.Value, "value") : null;
            }
            return Attribute(tag.Value, match.Groups[2].Success ? "value" : match.Groups[3].Value);
        }

        private static string Attribute(string tag, string name)
        {
            var value = Regex.Match(tag, @"\s" + Regex.Escape(name) + @"\s*=\s*(?:""([^""]*)""|'([^']*)')", RegexOptions.IgnoreCase);
            if (!value.Success)
            {
                return null;
            }
            return WebUtility.HtmlDecode(value.Groups[1].Success ? value.Groups[1].Value : value.Groups[2].Value);
        }

        private static readonly Regex Token = new Regex(@"<!--.*?-->|<![^>]*>|<(script|style|head)\b.*?</\1\s*>|<(/?)(\w+)([^>]*)>|([^<]+)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly HashSet<string> Blocks = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "p", "div", "br", "tr", "table", "h1", "h2", "h3", "h4", "li", "ul", "ol", "pre", "form", "hr", "select", "textarea" };

        /// <summary>The page as the user sees it: its lines of text (a table row on one line), links, fields and buttons.</summary>
        private static void ReadWeb(WebViewRecord record, List<Node> nodes, int depth)
        {
            var line = new System.Text.StringBuilder();
            var form = -1;
            Node control = null;
            Action flush = () =>
            {
                var text = Squash(line.ToString());
                line.Clear();
                if (text.Length > 0)
                {
                    nodes.Add(new Node { Text = text, Line = text, Depth = depth, Web = record });
                }
            };
            foreach (Match token in Token.Matches(record.Html))
            {
                if (token.Groups[5].Success)
                {
                    if (control != null)
                    {
                        control.Text += WebUtility.HtmlDecode(token.Value);
                    }
                    else
                    {
                        line.Append(WebUtility.HtmlDecode(token.Value));
                    }
                    continue;
                }
                if (!token.Groups[3].Success)
                {
                    continue;
                }
                var closing = token.Groups[2].Value == "/";
                var tag = token.Groups[3].Value.ToLowerInvariant();
                if ((tag == "a" && Attribute(token.Value, "href") != null || tag == "button") && !closing)
                {
                    flush();
                    control = new Node { Text = "", Depth = depth, Web = record, Href = tag == "a" ? Attribute(token.Value, "href") : null, FormAt = tag == "a" ? -1 : form };
                    continue;
                }
                if ((tag == "a" || tag == "button") && closing && control != null)
                {
                    control.Text = Squash(control.Text);
                    control.Line = (control.Href != null ? "[link] " : "[button] ") + control.Text;
                    nodes.Add(control);
                    control = null;
                    continue;
                }
                if (tag == "form")
                {
                    form = closing ? -1 : token.Index;
                }
                else if (tag == "input")
                {
                    var type = (Attribute(token.Value, "type") ?? "text").ToLowerInvariant();
                    if (type == "hidden")
                    {
                        continue;
                    }
                    flush();
                    var key = FieldKey(token.Value);
                    var value = record.Values.TryGetValue(key, out var set) ? set : Attribute(token.Value, "value") ?? "";
                    var label = Attribute(token.Value, "placeholder") ?? Attribute(token.Value, "name") ?? "";
                    nodes.Add(new Node { Text = label, Line = "[entry " + label + "] " + (type == "password" ? new string('*', value.Length) : value), Depth = depth, Web = record, InputKey = key });
                    continue;
                }
                else if ((tag == "td" || tag == "th") && !closing && line.ToString().Trim().Length > 0)
                {
                    line.Append(" · ");
                }
                if (Blocks.Contains(tag))
                {
                    flush();
                }
            }
            flush();
        }

        /// <summary>The key of a field's typed or scripted value: its id, else "@" and its name.</summary>
        private static string FieldKey(string inputTag)
        {
            return Attribute(inputTag, "id") ?? "@" + Attribute(inputTag, "name");
        }

        private static string Squash(string text)
        {
            return Regex.Replace(text, @"\s+", " ").Trim();
        }

        /// <summary>A tap in the page: a link opens its address, a button submits its form.</summary>
        private bool TapWeb(Node node)
        {
            var record = node.Web;
            if (node.Href != null)
            {
                if (!Uri.TryCreate(Uri.TryCreate(record.Address, UriKind.Absolute, out var page) ? page : null, node.Href, out var target) && !Uri.TryCreate(node.Href, UriKind.Absolute, out target))
                {
                    return false;
                }
                record.Forward.Clear();
                Navigate(record, target.ToString(), WebNavigationEvent.NewPage, null);
                return true;
            }
            if (node.FormAt >= 0)
            {
                SubmitForm(record, node.FormAt);
                return true;
            }
            return false;
        }

        private static void Record(List<string> list, string item)
        {
            lock (list)
            {
                list.Add(item);
            }
        }
    }
}
