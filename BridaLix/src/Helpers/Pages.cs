/*
 * Five sections with implicit values 0 to 4, Home first; reordering changes their numbers.
 */
namespace BridaLix.Helpers
{
    public enum Pages
    {
        Home,
        Visit,
        User,
        Message,
        Pays,
       
    }
}
