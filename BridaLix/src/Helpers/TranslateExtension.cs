/*
 * XAML markup extension that returns a one-way binding to LocalizationResourceManager.Instance,
 * keyed by Text. The displayed string comes from that manager's indexer and refreshes whenever the
 * source raises a change notification.
 */
using System;
using System.Resources;
using BridaLix.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Helpers
{
    /// <summary>
    /// ContentProperty lets Text be given positionally in XAML, without naming the property.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension<BindingBase>
    {
        public string Text { get; set; }
        public string StringFormat { get; set; }
        /// <summary>
        /// The non-generic interface member forwards to the typed ProvideValue.
        /// </summary>
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }

        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            var binding = new Binding();
            binding.Mode = BindingMode.OneWay;
            // With Text "Welcome" the path is "[Welcome]", which calls the source's indexer with
            // that key.
            binding.Path = $"[{Text}]";
            binding.Source = LocalizationResourceManager.Instance;
            // A null StringFormat shows the looked-up value unchanged.
            binding.StringFormat = StringFormat;
            return binding;
        }
    }
}
