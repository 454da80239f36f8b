/*
 * Plain data object with strings naming a notification, its page type and page, category, content
 * type and id, and user type, plus a DateTime.
 */
using Newtonsoft.Json.Linq;
using System;

namespace BridaLix.Models
{
    public class AdditionalData
    {
        public string NotifyId { get; set; }
        public string PageType { get; set; }
        public string Page { get; set; }
        public string Category { get; set; }
        public string ContentType { get; set; }
        public string ContentId { get; set; }
        public string UserType { get; set; }
        public DateTime Date { get; set; }
    }
}
