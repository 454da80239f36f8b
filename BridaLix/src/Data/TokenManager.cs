/*
 * Keeps the login token and user type in Application.Current.Properties under "TokenUser" and
 * "UserType". The public Token field mirrors the result of the last GetToken call, and the
 * constructor fills it by calling GetToken. Saving writes both keys and persists them. Cleaning
 * resets App.LoginUserStatus.UserType to 0 and nulls both keys, persisting after each.
 */
using System;
using System.Threading.Tasks;
using SQLite;
using BridaLix.Models;

using Xamarin.Forms;

namespace BridaLix.Data
{
    public class TokenManager
    {



        public Token Token;


        public TokenManager()
        {
            GetToken();
        }
        public async Task SaveTokenAsync(Token model)
        {
            Application.Current.Properties["TokenUser"] = model.token;
            Application.Current.Properties["UserType"] = model.UserType;
            await Xamarin.Forms.Application.Current.SavePropertiesAsync();

        }

        public async Task CleanTokenAsync()
        {
            App.LoginUserStatus.UserType = 0;
            Application.Current.Properties["TokenUser"] = null;
            await Xamarin.Forms.Application.Current.SavePropertiesAsync();

            Application.Current.Properties["UserType"] = null;
            await Xamarin.Forms.Application.Current.SavePropertiesAsync();
        }

        public Token GetToken()
        {
            try
            {

                // If either key is missing or holds null, this ToString or the next one throws.
                // The catch then sets Token to null, so a token stored without a user type reads
                // as no token.
                string testData = Application.Current.Properties["TokenUser"].ToString();

                string roleData = Application.Current.Properties["UserType"].ToString();

                // An empty stored token also yields null.
                if (testData == null || testData == "")
                {
                    Token = null;
                }
                else
                {
                    Token = new Token();
                    Token.token = testData;
                    // Non-numeric role text makes int.Parse throw, which also ends in the catch
                    // with a null result.
                    Token.UserType = roleData != null ? int.Parse(roleData) : -1;
                }


                return Token;

            }
            catch
            {
                Token = null;
                return null;
            }

        }


    }
}
