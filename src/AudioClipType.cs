/// <summary>
/// SoundManager.audioClips is indexed by these values, so its clips follow this order.
/// </summary>
public enum AudioClipType
{
    BUTTON_CLICKED,
    Success,
    Fail,
    Gun1,
    Water,
    Rocket,
    GlassBroked,
    CarCrash,
    Scream,
    Hit,
    DriveCar,
    DownHit,
}
