/*
 * Builds the profile page's family-members data template, whose factory creates a fresh
 * VerticalFamilyMembersTemplate view whenever content is requested.
 */
using System.IdentityModel.Tokens;
using System.Security.Claims;

using RestSharp;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    public partial class UserProfilePage : ContentView
    {
        private DataTemplate CreateFamilyMembersTemplate()
        {
            // The lambda runs on each instantiation, so each rendered item gets its own view
            // instance.
            return new DataTemplate(() => new VerticalFamilyMembersTemplate());
        }
	}
}
