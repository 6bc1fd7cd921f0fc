/*
 * Offers the same two-way choice as STORY_1_1, for STORY_1_2, and reuses its run and arrow clips.
 * The outcomes differ: left ends at END_1_1 and records 1, while right continues to STORY_2_2 and
 * records 2. Awake caches the Spine graphic from the player Animator's object, starts both arrows
 * and registers the story with GameManager. isSelected keeps a second tap from recording the other
 * side.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Game_1_2 : MonoBehaviour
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
        // This must run before PlayerIDLE or either click, since they use this cached graphic
        // directly.
        skeletonGraphic = animator.GetComponent<SkeletonGraphic>();
    }

    void Awake()
    {
        InitButtons();
        InitPlayer();
        this.InitArrowAnimate();
        GameManager.Instance.LastGame(StoryType.STORY_1_2);
        GameManager.Instance.CreatStoryProgress(StoryType.STORY_1_2);
    }

    void PlayerIDLE()
    {
        skeletonGraphic.AnimationState.SetAnimation(0, "IDLE", true);
    }
    public void OnClickLeft()
    {
        if (isSelected)
        {
            return;
        }
        isSelected = true;
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.BUTTON_CLICKED);
        skeletonGraphic.AnimationState.SetAnimation(0, "RUN", true);
        animator.Play("Player_Run_1_1_2");
        // Left is the long run: IDLE comes at 3 and the change to END_1_1 at 3.5, half a unit
        // later.
        GameManager.Instance.OnEventEnqueue(PlayerIDLE, 3f);
        GameManager.Instance.NextGame(StoryType.END_1_1,3.5f);
        GameManager.Instance.AddStoryProgress(StoryType.STORY_1_2, 1);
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
        // Right is quicker: IDLE comes at 1, then STORY_2_2 at 1.5.
        GameManager.Instance.OnEventEnqueue(PlayerIDLE, 1f);
        GameManager.Instance.NextGame(StoryType.STORY_2_2, 1.5f);
        GameManager.Instance.AddStoryProgress(StoryType.STORY_1_2, 2);

    }
    private void InitArrowAnimate()
    {
        animator_Left.Play("Arrow_1_1");
        animator_Right.Play("Arrow_1_1");
    }
}
