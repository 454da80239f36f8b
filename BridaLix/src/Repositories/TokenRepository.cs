/*
 * Holds the stored Token, which a background task started in the constructor fills, so Token may
 * not be set right after construction.
 */
using System.Threading.Tasks;
using BridaLix.Models;

namespace BridaLix.Repositories
{
    public class TokenRepository
    {
        public Token Token { get; set; }

        public TokenRepository()
        {
            Task.Run(() => Token = App.Database.GetToken());//Get Token from DataBase
        }

        public Token GetToken() => Token = App.Database.Token;
    }
}
