/*
 * SQLite table row holding the MessegeNoViewCount and MessegeViewCount counters and two dates,
 * with an Id the database assigns on insert.
 */
using SQLite;
using System;

namespace BridaLix.Models
{
    public class NotifyBadgeModel 
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int MessegeNoViewCount { get; set; }
        public int MessegeViewCount { get; set; }
        public DateTime Joindate { get; set; }
        public DateTime LastMessageDate { get; set; }
    }
}
