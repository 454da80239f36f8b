/*
 * Holds the callee for a voice call and fetches a call access token synchronously from a given
 * URL, keeping the returned status code and content.
 */
using System.Collections.Generic;
using System.Net;
using BridaLix.Models;
using BridaLix.Services;

namespace BridaLix
{
    public class CallVoicePageViewModel : ObservableObject
    {
        public HttpStatusCode StatusServerCode { get; set; }
        public string AccessToken { get; set; }
        public UserCall User { get; set; }

        public CallVoicePageViewModel(UserCall user)
        {
            User = user;
        }

        /// <summary>
        /// The query string is appended to the URL passed in. AccessToken changes only when the
        /// response body is non-empty; otherwise it keeps its previous value, which starts as null.
        /// </summary>
        public void GetAccessToken(string url)
        {
            var service = new HttpHelper<List<CallVoicePageViewModel>>();

            service.GetRestServiceUrl(url + "?identity=Alice");
            StatusServerCode = service.StatusServer.StatusCode;

            if (service.StatusServer.Content != null && service.StatusServer.Content != "")
            {
                AccessToken = service.StatusServer.Content;
            }

        }

    }
}
