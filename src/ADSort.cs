/// <summary>
/// The kind of ad a request asks for; SDKManager maps it to an ADType.
/// </summary>
public enum ADSort
{
    BANNER,
    IMAGE,
    REWARD,
    FULLSCREENVIDEO,
}
