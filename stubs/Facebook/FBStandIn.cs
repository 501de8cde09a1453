// Stand-in for the Facebook service: the one local user who signs in, taken from settings, and the access tokens
// issued to that user (PlayFab's Facebook login asks here whose a token is). Stand-in only: not part of the SDK.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>STAND-IN ONLY. The settings are the environment variables FB_STANDIN_USER_ID (default "10000000001"),
    /// FB_STANDIN_FIRST_NAME ("Alex"), FB_STANDIN_LAST_NAME ("Player") and FB_STANDIN_CANCEL ("1": logins are cancelled),
    /// read at each login.</summary>
    public static class FBStandIn
    {
        /// <summary>For tests: true makes logins cancel, false makes them succeed; null uses FB_STANDIN_CANCEL.</summary>
        public static bool? CancelLogins;

        private static readonly Dictionary<string, string> issuedTokens = new Dictionary<string, string>();
        private static string firstName;
        private static string lastName;
        private static readonly Random random = new Random();

        /// <summary>For tests: forgets FB.Init, the signed-in user, the issued tokens and CancelLogins.</summary>
        public static void Reset()
        {
            CancelLogins = null;
            issuedTokens.Clear();
            AccessToken.CurrentAccessToken = null;
            FB.ResetInitialized();
        }

        internal static bool LoginsCancelled
        {
            get { return CancelLogins ?? Environment.GetEnvironmentVariable("FB_STANDIN_CANCEL") == "1"; }
        }

        internal static AccessToken SignIn(IEnumerable<string> permissions)
        {
            string userId = Setting("FB_STANDIN_USER_ID", "10000000001");
            firstName = Setting("FB_STANDIN_FIRST_NAME", "Alex");
            lastName = Setting("FB_STANDIN_LAST_NAME", "Player");
            string tokenString = "EAAFBSTANDIN" + Digits(40);
            issuedTokens[tokenString] = userId;
            List<string> granted = permissions == null ? new List<string> { "public_profile" } : new List<string>(permissions);
            return new AccessToken(tokenString, userId, DateTime.UtcNow.AddDays(60), granted);
        }

        /// <summary>The Facebook user id an access token was issued to, or null for a token this stand-in never issued.</summary>
        internal static string UserIdForToken(string tokenString)
        {
            string userId;
            return tokenString != null && issuedTokens.TryGetValue(tokenString, out userId) ? userId : null;
        }

        /// <summary>A Graph field of the signed-in user, or null for a field the user node has not got.</summary>
        internal static object UserField(string field)
        {
            AccessToken token = AccessToken.CurrentAccessToken;
            switch (field)
            {
                case "id":
                    return token.UserId;
                case "first_name":
                    return firstName;
                case "last_name":
                    return lastName;
                case "name":
                    return firstName + " " + lastName;
                case "picture":
                    Dictionary<string, object> data = new Dictionary<string, object> { { "is_silhouette", true }, { "url", string.Empty } };
                    return new Dictionary<string, object> { { "data", data } };
                default:
                    return null;
            }
        }

        internal static string NewPostId()
        {
            return Setting("FB_STANDIN_USER_ID", "10000000001") + "_" + Digits(15);
        }

        private static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        private static string Digits(int count)
        {
            char[] digits = new char[count];
            for (int i = 0; i < count; i++)
            {
                digits[i] = (char)('0' + random.Next(10));
            }
            return new string(digits);
        }
    }
}
