/*
 * Common base for models: a numeric Id, added and modified timestamps, an Enabled flag and an
 * optional ErrorModel for a failure.
 */
using System;

namespace BridaLix.Models
{
    public class BaseModel
    {
        public long Id { get; set; }
        public DateTime AddedDate { get; set; }
        public DateTime ModifiedDate { get; set; }
        public bool Enabled { get; set; }
        public ErrorModel Error { get; set; }
    }
}
