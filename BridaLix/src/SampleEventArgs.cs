using System;
using BridaLix.Models;

namespace BridaLix
{
    /// <summary>
    /// This class is used to implement a custom EventArgs for transport
    /// information
    /// </summary>
    public class SampleEventArgs: EventArgs
    {
        /// <summary>
        /// Carries a MenuModel to event handlers; Sample cannot change after construction.
        /// </summary>
        public SampleEventArgs (MenuModel newSample)
        {
            Sample = newSample;
        }

        public MenuModel Sample { get; }
    }
}
