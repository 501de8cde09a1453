/// <summary>
/// Style of an action replay; Normal plays each dart back at the speed it flew.
/// </summary>
public enum eActionReplayType
{
    Normal
}
