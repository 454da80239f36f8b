/*
 * Picks the list item template for home ads by runtime type: AccesoHomeAd items get
 * Access2ItemTemplate and NotifyHomeAd items get NotifyItemTemplate.
 */
using BridaLix.Ads;
using System;
using Xamarin.Forms;

namespace BridaLix.Helpers
{
    public class TemplateSelectorHomeAd : DataTemplateSelector
    {
        private DataTemplate access;

        private DataTemplate notify;

        /// <summary>
        /// Both templates are built once here, and the same instances are returned for every item.
        /// </summary>
        public TemplateSelectorHomeAd()
        {
            access = new DataTemplate(typeof(Access2ItemTemplate));
            notify = new DataTemplate(typeof(NotifyItemTemplate));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is AccesoHomeAd)
            {
                return access;
            }
            if (item is NotifyHomeAd)
            {
                return notify;
            }
            else
            {
                // Any other item type, null included, throws, so the bound collection must hold
                // only these two types.
                throw new Exception("Ad Desconocido");
            }
        }
    }
}
