/*
 * Starts a story mode from a menu button and shows that story's saved progress. The main story
 * starts at once. Other stories go through SDKManager.OnADClick, which stores the start routine
 * and runs it only when the ad callback reports the reward click. Test buttons request a
 * full-screen video and start immediately. Progress is stored per story in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryButton : MonoBehaviour
{
    public bool IsTest;
    public StoryType select;
    private Button button;
    void Start()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(delegate ()
        {
            SoundManager.Instance.OverridePlayOneShot(AudioClipType.BUTTON_CLICKED);
            if(IsTest)
            {
             
                // The callback runs right after the request, without waiting for the video to
                // finish.
                SDKManager.Instance.AdShowRequest_Unity(ADSort.FULLSCREENVIDEO,3);

                OnClickEventCallBack();
            }
            else
            {
                if(select==StoryType.STORY_Main)
                    OnClickEventCallBack();
                else
                {
                    SDKManager.Instance.OnADClick(OnClickEventCallBack);
                }
            }



          
        });

    }
    void OnClickEventCallBack()
    {
        // Closes the story menu, clears queued and running game work, resets results and unpauses,
        // and only then selects the new story.
        GameManager.Instance.OpenStory(false);
        GameManager.Instance.OnQueenClear();
        GameManager.Instance.StopAllCoroutines();
        GameManager.Instance.InitGameResult();
        GameManager.Instance.Pause(false);
        GameManager.Instance.SelectEvent(select);
    }
   public string fullProgress;
    /// <summary>
    /// 是关卡的游戏游戏
    /// </summary>
    public int curProgress
    {
        set
        {
            // The key is the prefix plus the enum name, so each StoryType has its own progress
            // value.
            PlayerPrefs.SetInt("StoryProgress" + select, value);
        }
        get
        {
            return PlayerPrefs.GetInt("StoryProgress" + select, 0);
        }
    }
    public bool show
    {
        get
        {
            // True once any progress has been saved for this story, even a value of 0.
            return PlayerPrefs.HasKey("StoryProgress" + select);
        }
    }
    Text text;
    private void OnEnable()
    {
        text = GetComponentInChildren<Text>();
        if (text)
            text.text = curProgress.ToString() + " / " + fullProgress; ;
        if (select == StoryType.STORY_3_1)
        {
            if (text)
                text.gameObject.SetActive(false);
        }
        if(IsTest)
        {
            if (text)
                text.gameObject.SetActive(false);
        }
    }
}
