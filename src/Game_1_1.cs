/*
 * Runs the first choice scene: on wake it caches the player's Spine graphic, starts both arrow
 * hints and registers STORY_1_1 with GameManager as the last game and as a progress entry. Each
 * side button works only once. It switches the Spine track to a looping RUN and plays a run clip
 * on the player Animator. It then asks GameManager for an IDLE reset and the next scene, and
 * records the choice as 1 or 2. The IDLE time is always below the scene-change time, so the runner
 * stops before the switch.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Game_1_1 : MonoBehaviour
{
    private Button pauseButton;
    private SkeletonGraphic skeletonGraphic;

    public Animator animator;
    public Animator animator_Left;
    public Animator animator_Right;
    /// <summary>
    /// Set by the first choice, so a second tap can't record and queue the other route too.
    /// </summary>
    private bool isSelected = false;
    private void InitButtons()
    {
        pauseButton = this.transform.Find("PauseBtn").GetComponent<Button>();
        pauseButton.onClick.AddListener(() =>
        {
            GameManager.Instance.Pause();
        });
    }
    private void InitPlayer()
    {
        // The Spine graphic is taken from the same object as the player Animator, so both drive
        // one character; this must run before any click or PlayerIdle uses it.
        skeletonGraphic = animator.GetComponent<SkeletonGraphic>();
    }
    private void PlayerIdle()
    {
        skeletonGraphic.AnimationState.SetAnimation(0, "IDLE", true);
    }
    void Awake()
    {
        InitButtons();
        InitPlayer();
        this.InitArrowAnimate();
        GameManager.Instance.LastGame(StoryType.STORY_1_1);
        GameManager.Instance.CreatStoryProgress(StoryType.STORY_1_1);
    }

    public void OnClickLeft()
    {
        if (isSelected)
        {
            return;
        }
        isSelected = true;
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.BUTTON_CLICKED);
        // The left button leads on to STORY_2_1 and records 1. IDLE is asked for at 2 and the
        // scene change at 2.5, which leaves the player standing for half a unit.
        skeletonGraphic.AnimationState.SetAnimation(0, "RUN", true);
        animator.Play("Player_Run_1_1_2");
        GameManager.Instance.OnEventEnqueue(PlayerIdle, 2f);
        GameManager.Instance.NextGame(StoryType.STORY_2_1,2.5f);
        GameManager.Instance.AddStoryProgress(StoryType.STORY_1_1, 1);
    }
    public void OnClickRight()
    {
        if (isSelected)
        {
            return;
        }
        isSelected = true;
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.BUTTON_CLICKED);
        skeletonGraphic.AnimationState.SetAnimation(0, "RUN", true);
        animator.Play("Player_Run_1_1_1");
        // The right button ends at END_1_1 and records 2, with the shorter times 1 and 1.2.
        GameManager.Instance.OnEventEnqueue(PlayerIdle, 1f);
        GameManager.Instance.NextGame(StoryType.END_1_1, 1.2f);
        GameManager.Instance.AddStoryProgress(StoryType.STORY_1_1, 2);

    }
    private void InitArrowAnimate()
    {
        animator_Left.Play("Arrow_1_1");
        animator_Right.Play("Arrow_1_1");
    }
}
