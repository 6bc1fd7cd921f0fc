/// <summary>
/// The ad shown through the Android SDK.
/// </summary>
public enum ADType
{
    NORMAL_1,
    NORMAL_2,
    NATIVE_1,
    NATIVE_2,
    NATIVE_MUL,
    BANNER,
    BANNER_NATIVE,
    BANNER_TEMPLET,
    REWARD,
    FULLSCREENVIDEO,
}
