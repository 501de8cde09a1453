// Stand-in for the PlayFab client SDK: the title id setting and the session key the client sends with each call.
namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId;
    }
}

namespace PlayFab.Internal
{
    public static class PlayFabHttp
    {
        /// <summary>The session ticket of the logged-in client; null or empty when logged out.</summary>
        internal static string AuthKey;

        public static void SetAuthKey(string authKey)
        {
            AuthKey = authKey;
        }
    }
}
