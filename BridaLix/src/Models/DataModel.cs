/*
 * A generic response wrapper: an error flag, a message and an untyped Data payload.
 */
using System;

namespace BridaLix.Models
{
    public class DataModel
    {
        public bool Error { get; set; }
        public string Message { get; set; }
        public Object Data { get; set; }
    }
}
