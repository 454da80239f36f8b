/*
 * Holds one chat entry's user, message text and group name; each setter goes through SetProperty
 * so bound views see changes, and the parameterless constructor passes false to the base.
 */
namespace BridaLix.SignalR.TestSignalR
{
    public class ChatMessage : ObservableObject
    {
        private string user;

        public string User
        {
            get { return user; }
            set { SetProperty( ref user, value); }
        }

        private string message;

        public string Message
        {
            get { return message; }
            set { SetProperty(ref message, value); }
        }
        private string _grupo;

        public string Grupo
        {
            get { return _grupo; }
            set { SetProperty(ref _grupo, value); }
        }

        public ChatMessage() : base(false)
        {
        }
    }
}
