// Stand-in for the phone's web view renderer: records each web view's addresses and scripts and reports navigation as loaded.
using System.Net;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace PhoneHost
{
    public sealed class WebViewRecord
    {
        internal readonly List<string> Back = new List<string>();
        internal readonly List<string> Forward = new List<string>();

        internal WebViewRecord(WebView view)
        {
            View = view;
        }

        public WebView View { get; }

        /// <summary>Every address the web view loaded, in order.</summary>
        public List<string> Addresses { get; } = new List<string>();

        /// <summary>Every script run in the web view.</summary>
        public List<string> Scripts { get; } = new List<string>();

        public string Address => Back.LastOrDefault();

        /// <summary>The page's HTML as loaded from its address (null until loaded, or when it did not load).</summary>
        public string Html { get; internal set; }
    }

    public sealed partial class Phone
    {
        private readonly Dictionary<WebView, WebViewRecord> webViews = new Dictionary<WebView, WebViewRecord>();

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
                if (e.PropertyName == WebView.SourceProperty.PropertyName)
                {
                    Load(record, WebNavigationEvent.NewPage);
                }
            };
            view.EvalRequested += (s, e) => Record(record.Scripts, e.Script);
            view.EvaluateJavaScriptRequested += script =>
            {
                Record(record.Scripts, script);
                return Task.FromResult(Query(record.Html, script));
            };
            view.GoBackRequested += (s, e) =>
            {
                if (record.Back.Count > 1)
                {
                    record.Forward.Add(record.Back[record.Back.Count - 1]);
                    record.Back.RemoveAt(record.Back.Count - 1);
                    Navigate(record, record.Back[record.Back.Count - 1], WebNavigationEvent.Back, false);
                }
            };
            view.GoForwardRequested += (s, e) =>
            {
                if (record.Forward.Count > 0)
                {
                    var address = record.Forward[record.Forward.Count - 1];
                    record.Forward.RemoveAt(record.Forward.Count - 1);
                    Navigate(record, address, WebNavigationEvent.Forward, true);
                }
            };
            view.ReloadRequested += (s, e) =>
            {
                if (record.Address != null)
                {
                    Navigate(record, record.Address, WebNavigationEvent.Refresh, false);
                }
            };
            Load(record, WebNavigationEvent.NewPage);
        }

        private void Load(WebViewRecord record, WebNavigationEvent kind)
        {
            string address = null;
            switch (record.View.Source)
            {
                case UrlWebViewSource url:
                    address = url.Url;
                    break;
                case HtmlWebViewSource html:
                    address = html.BaseUrl ?? "about:blank";
                    break;
            }
            if (address != null)
            {
                record.Forward.Clear();
                Navigate(record, address, kind, true);
            }
        }

        private void Navigate(WebViewRecord record, string address, WebNavigationEvent kind, bool push)
        {
            var view = record.View;
            var navigating = new WebNavigatingEventArgs(kind, view.Source, address);
            view.SendNavigating(navigating);
            if (navigating.Cancel)
            {
                return;
            }
            if (push)
            {
                record.Back.Add(address);
            }
            Record(record.Addresses, address);
            record.Html = null;
            if (address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || address.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                _ = LoadHtml(record, address);
            }
            else if (view.Source is HtmlWebViewSource html)
            {
                record.Html = html.Html;
            }
            var controller = (IWebViewController)view;
            controller.CanGoBack = record.Back.Count > 1;
            controller.CanGoForward = record.Forward.Count > 0;
            view.SendNavigated(new WebNavigatedEventArgs(kind, view.Source, address, WebNavigationResult.Success));
        }

        private static readonly HttpClient web = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });

        private static async Task LoadHtml(WebViewRecord record, string address)
        {
            try
            {
                var html = await web.GetStringAsync(address).ConfigureAwait(false);
                if (record.Address == address)
                {
                    record.Html = html;
                }
            }
            catch (HttpRequestException)
            {
            }
        }

        private static readonly Regex ById = new Regex(@"^\s*document\.getElementById\(\s*['""]([^'""]+)['""]\s*\)\s*\.\s*(?:(value)|getAttribute\(\s*['""]([^'""]+)['""]\s*\))\s*;?\s*$");

        /// <summary>Answers the page queries the app runs (document.getElementById(id).value / .getAttribute(name)) from the loaded HTML; anything else gives null.</summary>
        private static string Query(string html, string script)
        {
            var match = ById.Match(script ?? "");
            if (html == null || !match.Success)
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
            var value = Regex.Match(tag, @"\b" + Regex.Escape(name) + @"\s*=\s*(?:""([^""]*)""|'([^']*)')", RegexOptions.IgnoreCase);
            if (!value.Success)
            {
                return null;
            }
            return WebUtility.HtmlDecode(value.Groups[1].Success ? value.Groups[1].Value : value.Groups[2].Value);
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
