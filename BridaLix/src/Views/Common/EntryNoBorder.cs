/*
 * Declares a Xamarin.Forms Entry subclass that adds no behavior of its own.
 */
namespace BridaLix.Views.Common
{
    public class EntryNoBorder: Xamarin.Forms.Entry
    {
        public EntryNoBorder()
        {
        }
    }
}
