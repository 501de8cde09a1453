/// <summary>
/// How the player logged in; stored as its number, so the values never change. Offline kinds sit
/// at or below ProPlayer_ProVersionOwner, online ones above it, and accounts that can be edited
/// (New, Facebook, Google) above 200.
/// </summary>
public enum LoginType
{
    Offline = 0,
    ProPlayer = 10,
    ProPlayer_ProVersionOwner = 20,
    Guest = 100,
    New = 210,
    Facebook = 300,
    Google = 310
}
