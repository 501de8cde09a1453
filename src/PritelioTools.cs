/// <summary>
/// Holds constant string identifiers for two external services and one placement name.
/// </summary>
public class PritelioTools
{
    public const string playfab_titleID = "YOUR_PLAYFAB_TITLE_ID";
    public const string supersonic_appID = "YOUR_SUPERSONIC_APP_ID";
    public const string supersonic_placment_getCoinsBox = "GetCoinsBox";
}
