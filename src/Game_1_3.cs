/*
 * Presents the STORY_1_3 choice with any number of arrow hints. Awake registers progress. Start
 * wires pause, caches the player's Spine graphic and shows every arrow before marking STORY_1_3 as
 * the last game. A click is accepted once: it hides the arrows, plays a side-specific run clip
 * with a looping RUN track, then asks GameManager for IDLE and the next scene. Right mirrors the
 * player, continues to STORY_2_3 and records 2; left ends at END_1_3 and records 1.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Game_1_3 : MonoBehaviour
{
    private Button pauseButton;
    public Animator[] arrowAnimators;
    public Animator Player;
    private SkeletonGraphic skeletonGraphic;
    /// <summary>
    /// Set by the first choice, so a second tap can't record and queue the other route too.
    /// </summary>
    private bool isSelected = false;

    void InitButtons()
    {
        pauseButton = this.transform.Find("PauseBtn").GetComponent<Button>();
        pauseButton.onClick.AddListener(() =>
        {
            GameManager.Instance.Pause();
        });
    }
    void InitAnimations()
    {
        for (int i = 0; i < arrowAnimators.Length; i++)
        {
            // Each arrow is switched on before its clip starts, so arrows hidden by HideArrows
            // show again if this runs later.
            arrowAnimators[i].gameObject.SetActive(true);
            arrowAnimators[i].Play("Arrow_1_3");
        }  
    }
    void InitPlayer()
    {
        skeletonGraphic = Player.GetComponent<SkeletonGraphic>();
    }

    void Idle()
    {
        skeletonGraphic.AnimationState.SetAnimation(0, "IDLE", true);
    }
    void HideArrows()
    {
        for (int i = 0; i < arrowAnimators.Length; i++)
        {
            arrowAnimators[i].gameObject.SetActive(false);
        }
    }
    public void OnClickRight()
    {
        if (isSelected)
        {
            return;
        }
        isSelected = true;

        SoundManager.Instance.OverridePlayOneShot(AudioClipType.BUTTON_CLICKED);
        HideArrows();
        Player.Play("Player_Run_1_3_2");
        // Negating localScale.x mirrors the player horizontally while keeping y. For example, an x
        // of 1 becomes -1.
        Vector2 scale = Player.transform.localScale;
        Player.transform.localScale = new Vector2(scale.x*-1,scale.y);
        skeletonGraphic.AnimationState.SetAnimation(0, "RUN", true);
        // IDLE is asked for at 1.3, before the change to STORY_2_3 at 1.8.
        GameManager.Instance.OnEventEnqueue(this.Idle, 1.3f);
        GameManager.Instance.NextGame(StoryType.STORY_2_3, 1.8f);
        GameManager.Instance.AddStoryProgress(StoryType.STORY_1_3, 2);
    }
    public void OnClickLeft()
    {
        if (isSelected)
        {
            return;
        }
        isSelected = true;
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.BUTTON_CLICKED);

        HideArrows();
        Player.Play("Player_Run_1_3_1");
        skeletonGraphic.AnimationState.SetAnimation(0, "RUN", true);
        // Left runs longer, with IDLE at 1.5 and END_1_3 at 2.5. There is no flip here, so the
        // player keeps its facing.
        GameManager.Instance.OnEventEnqueue(this.Idle, 1.5f);
        GameManager.Instance.NextGame(StoryType.END_1_3, 2.5f);
        GameManager.Instance.AddStoryProgress(StoryType.STORY_1_3, 1);
    }
    void Awake()
    {
        // Progress is created in Awake while LastGame waits for Start, so creation always comes
        // first.
        GameManager.Instance.CreatStoryProgress(StoryType.STORY_1_3);
    }

    // Start is called before the first frame update
    void Start()
    {
        InitButtons();
        InitPlayer();
        this.InitAnimations();
        GameManager.Instance.LastGame(StoryType.STORY_1_3);
    }
}
