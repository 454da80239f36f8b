/*
 * Stores one feed post as a SQLite table row, with up to five background image strings, a
 * timestamp, a numeric category and local flags such as HasImage and View.
 */
using SQLite;
using System;

namespace BridaLix.Models
{
    public class Post
    {
        /// <summary>
        /// Id is the local row key, filled in by SQLite on insert because of AutoIncrement; Id2 and
        /// NotifyId are separate values kept alongside it.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public long Id { get; set; }
        public long Id2 { get; set; }
        public long NotifyId { get; set; }
        public string User { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string Body { get; set; }
        public string Author { get; set; }
        public string Avatar { get; set; }
        public string Color { get; set; }
        public string BackgroundImage{ get; set; }
        public string BackgroundImage2 { get; set; }
        public string BackgroundImage3 { get; set; }
        public string BackgroundImage4 { get; set; }
        public string BackgroundImage5 { get; set; }
        public DateTime When { get; set; }
        public int Category { get; set; }

        public int Index { get; set; }
        public bool HasImage { get; set; }
        public bool View { get; set; }
    }
}
