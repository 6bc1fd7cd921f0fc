/*
 * Offers two picks in STORY_2_2, a hat button and a win button, each marked by its own arrow.
 * Start wires pause, starts both arrows, caches the Spine graphic from the player Animator's
 * object and registers the story. Either pick first disables both buttons and hides the arrows, so
 * only one choice is recorded. The hat pick runs the player, stops it, mirrors it and rebuilds it
 * with another skin before STORY_3_2. The win pick records 2 and moves on without any animation.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Game_2_2 : MonoBehaviour
{
    private Button pauseButton;
    public Button hatButton;
    public Button winButton;
    public Animator arrowHat;
    public Animator arrow_Win;
    public Animator PlayerAnimation;

    private SkeletonGraphic skeletonGraphic;
    void InitButtons()
    {
        pauseButton = this.transform.Find("PauseBtn").GetComponent<Button>();
        pauseButton.onClick.AddListener(() =>
        {
            GameManager.Instance.Pause();
        });
    }

    // Start is called before the first frame update
    void Start()
    {
        InitButtons();
        InitAnimation();
        // InitPlayer runs after InitAnimation here, but both come before any click that uses
        // skeletonGraphic.
        InitPlayer();
        GameManager.Instance.LastGame(StoryType.STORY_2_2);
        GameManager.Instance.CreatStoryProgress(StoryType.STORY_2_2);
    }
    void InitPlayer()
    {
        skeletonGraphic = PlayerAnimation.GetComponent<SkeletonGraphic>();
    }
    void InitAnimation()
    {
        arrowHat.gameObject.SetActive(true);
        arrow_Win.gameObject.SetActive(true);
        arrowHat.Play("Arrow_2_2_Hat");
        arrow_Win.Play("Arrow_2_2_Win");

    }

    void disableButtons()
    {
        hatButton.interactable = false;
        winButton.interactable = false;
        arrowHat.gameObject.SetActive(false);
        arrow_Win.gameObject.SetActive(false);

    }
    void Idle()
    {
        skeletonGraphic.AnimationState.SetAnimation(0, "IDLE", true);
    }
    public void OnClickHat()
    {
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.BUTTON_CLICKED);

        disableButtons();
        PlayerAnimation.Play("Player_Run_2_2");
        skeletonGraphic.AnimationState.SetAnimation(0, "RUN", true);
        // The three times are ordered IDLE at 2.5, HatEvent at 3 and STORY_3_2 at 5, so the hat
        // change is on screen for 2 before the switch.
        GameManager.Instance.OnEventEnqueue(this.Idle, 2.5f);
        GameManager.Instance.OnEventEnqueue(this.HatEvent, 3f);
        GameManager.Instance.NextGame(StoryType.STORY_3_2, 5f);
        GameManager.Instance.AddStoryProgress(StoryType.STORY_2_2, 1);
    }
    /// <summary>
    /// Win route: straight to END_2_2 after 0.5s.
    /// </summary>
    public void OnClickWin()
    {
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.BUTTON_CLICKED);

        disableButtons();
        GameManager.Instance.NextGame(StoryType.END_2_2,0.5f);
        GameManager.Instance.AddStoryProgress(StoryType.STORY_2_2, 2);

    }
    void HatEvent()
    {
        // Negating x mirrors the player; for example, 1 becomes -1.
        Vector2 scale = PlayerAnimation.transform.localScale;
        PlayerAnimation.transform.localScale = new Vector2(scale.x * -1, scale.y);
        // The skin and starting animation only take effect through Initialize(true), which
        // rebuilds the skeleton and starts RUN on it. The hat button is hidden after that.
        skeletonGraphic.initialSkinName = "RW_HCR_JC";
        skeletonGraphic.startingAnimation = "RUN";
        skeletonGraphic.Initialize(true);
        hatButton.gameObject.SetActive(false);
    }
}
