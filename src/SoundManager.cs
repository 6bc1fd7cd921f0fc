/*
 * Keeps one persistent sound player across scenes and a mute setting saved in PlayerPrefs. Start
 * applies the saved mute state to the AudioSource on the same object and then starts it playing.
 * Button handlers flip or set the flag and re-apply it. One-shot effects are skipped entirely
 * while muted.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    #region 单例模式
    private static SoundManager instance;
    private SoundManager()
    {

    }
    public static SoundManager Instance
    {
        get
        {
            if (!instance)
            {
                instance = new SoundManager();
            }
            return instance;
        }
    }
    private void Awake()
    {
        // The first instance survives scene loads; any later copy, such as one in a reloaded
        // scene, is destroyed at once.
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }

    }
    #endregion

    public bool mute
    {
        // Stored as 1 for muted and 0 for audible; a missing key reads as 0, so sound is on by
        // default.
        get { if (PlayerPrefs.GetInt(musicKey, 0) == 1) return true; else return false; }
        set
        {
            if (value)
                PlayerPrefs.SetInt(musicKey, 1);
            else
                PlayerPrefs.SetInt(musicKey, 0);
        }
    }
    private const string musicKey = "musicKey";
    private AudioSource audioSource;
    public AudioClip[] audioClips;
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        // Mute is applied before Play so that a saved mute setting takes effect from the first
        // frame.
        UpdateStatus();
        audioSource.Play();

    }
    /// <summary>
    /// button点击触发
    /// </summary>
    public void ChangeStatus()
    {
        mute = !mute;
        UpdateStatus();
    }
    /// <summary>
    /// 按钮点击触发同时界面初始化
    /// </summary>
    /// <param name="value"></param>
    public void ChangeStatus(bool value)
    {
        mute = value;
        UpdateStatus();
    }

    private void UpdateStatus()
    {
        if (mute)
            audioSource.mute = true;
        else
            audioSource.mute = false;
    }
    /// <summary>
    /// 通过不同的音效播放不同的内容
    /// </summary>
    /// <param name="audioType"></param>
    public void OverridePlayOneShot(AudioClipType audioType=AudioClipType.BUTTON_CLICKED)
    {
        if (mute)
        {
            print("Audio is Mute");
            return;
        }
        // The enum's integer value is the array index, so audioClips must be filled in the same
        // order as AudioClipType.
        audioSource.PlayOneShot(audioClips[(int)audioType]);
    }
}
