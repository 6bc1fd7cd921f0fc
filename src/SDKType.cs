/// <summary>
/// AD is a build with ads; NOAD is one without, whose SDK quits through UQuitGame.
/// </summary>
public enum SDKType
{
    AD,
    NOAD,
}
