/*
 * Runs a timed escape scene: the escape button becomes live after 2 seconds, and the player must
 * press it before a 5.5 second countdown ends. Pressing it queues a run, walk and victory sequence
 * followed by a win. If the countdown reaches zero first, a fall pose and then a loss are queued
 * instead. Each outcome records its choice index in saved progress, and every delay goes through
 * GameManager's event queue.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class Game_3_3 : MonoBehaviour
{
    private Button pauseButton;
    public SkeletonGraphic skeletonGraphicPlayer;
    public Animator arrow;
    public Button button;

    /// <summary>
    /// Seconds left. With the button enabled at 2 s, the player has about 3.5 s to escape;
    /// Time.deltaTime stops the countdown while paused.
    /// </summary>
    private float time = 5.5f;

    private bool isEscaped = false;
    /// <summary>
    /// Set once the loss fires; it stops the countdown and blocks a late escape click.
    /// </summary>
    private bool isEnd = false;
    void InitButtons()
    {
        pauseButton = transform.Find("PauseBtn").GetComponent<Button>();
        pauseButton.onClick.AddListener(() =>
        {
            GameManager.Instance.Pause(true);
        });
    }

    private void Start()
    {
        GameManager.Instance.LastGame(StoryType.STORY_3_3);
        InitButtons();
        GameManager.Instance.OnEventEnqueue(PlayerIDLE, 2);
        GameManager.Instance.OnEventEnqueue(OnTrashHit, 5);
        GameManager.Instance.CreatStoryProgress(StoryType.STORY_3_3);
    }

    private void PlayerIDLE()
    {
        button.enabled = true;
        skeletonGraphicPlayer.AnimationState.SetAnimation(0, "IDLE2_80%", true);
        arrow.gameObject.SetActive(true);
        arrow.Play("Arrow_3_3");
    }
    private void Update()
    {
        if (isEnd)
        {
            return;
        }
        time -= Time.deltaTime;
        // isEscaped keeps a successful escape from also triggering the loss when the timer later
        // passes zero.
        if (time <= 0 && !isEscaped)
        {
            isEnd = true;
            arrow.gameObject.SetActive(false);
            GameManager.Instance.OnEventEnqueue(PlayerLose, 0);
            GameManager.Instance.OnEventEnqueue(Lost,0.5f);
            GameManager.Instance.AddStoryProgress(StoryType.STORY_3_3, 2);
        }
    }
    public void OnClickEscape()
    {
        if (isEnd)
        {
            return;
        }
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.BUTTON_CLICKED);

        isEscaped = true;
        // Turning off interactable blocks repeat clicks, because isEnd stays false after an
        // escape.
        button.interactable=false;
        arrow.gameObject.SetActive(false);
        skeletonGraphicPlayer.GetComponent<Animator>().Play("Player_Run_3_3");
        // Each delay counts from dequeue: the walk starts at 0.2 s, the victory pose at 3 s and
        // the result panel at 3.5 s.
        GameManager.Instance.OnEventEnqueue(PlayerWalk, 0.2f);
        GameManager.Instance.OnEventEnqueue(PlayerVic, 3);
        GameManager.Instance.OnEventEnqueue(Win, 3.5f);
        GameManager.Instance.AddStoryProgress(StoryType.STORY_3_3, 1);
    }

    public void PlayerWalk()
    {
        skeletonGraphicPlayer.AnimationState.SetAnimation(0, "WALK_80%", true);
    }

    public void PlayerVic()
    {
        skeletonGraphicPlayer.AnimationState.SetAnimation(0, "WIN_80%",true);
    }

    public void PlayerLose()
    {
        skeletonGraphicPlayer.AnimationState.SetAnimation(0, "LOSE", true);
        Vector3 scal = skeletonGraphicPlayer.transform.localScale;
        // Shrinks x and y by 0.8, then a 90 degree z rotation lays the player on its side.
        skeletonGraphicPlayer.transform.localScale = new Vector3(scal.x*0.8f, scal.y*0.8f, 1f);
        skeletonGraphicPlayer.transform.Rotate(new Vector3(0, 0, 90), Space.Self);
    }

    public void OnTrashHit()
    {
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.DownHit);
    }

    public void Lost()
    {
        GameManager.Instance.EndGame(false);
    }
    public void Win()
    {
        GameManager.Instance.EndGame(true);
    }
}
