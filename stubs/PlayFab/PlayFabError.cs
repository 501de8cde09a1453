// Stand-in for the PlayFab client SDK: the error a call answers with.
using System.Collections.Generic;
using System.Text;

namespace PlayFab
{
    /// <summary>
    /// Values run 0 to 10 here; the SDK's enum has far more codes with explicit numbers, so cast
    /// values differ.
    /// </summary>
    public enum PlayFabErrorCode
    {
        Success,
        Unknown,
        InvalidParams,
        AccountNotFound,
        NotAuthenticated,
        InsufficientFunds,
        ItemNotFound,
        WrongPrice,
        WrongVirtualCurrency,
        ReceiptAlreadyUsed,
        FacebookAPIError
    }

    public class PlayFabError
    {
        public int HttpCode;
        public string HttpStatus;
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public Dictionary<string, List<string>> ErrorDetails;
        public object CustomData;

        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            text.Append("PlayFabError(").Append(Error).Append(", ").Append(ErrorMessage);
            text.Append(", ").Append(HttpCode).Append(' ').Append(HttpStatus).Append(')');
            if (ErrorDetails != null)
            {
                foreach (KeyValuePair<string, List<string>> pair in ErrorDetails)
                {
                    text.Append(" - ").Append(pair.Key).Append(": ").Append(string.Join(", ", pair.Value));
                }
            }
            return text.ToString();
        }
    }
}
