/*
 * Runs the opening room: the player opens a box to reveal three props, and each prop plays a short
 * scripted escape before moving on to another story. Fire leads to STORY_1_2 and the key to
 * STORY_1_1. The poster reveals a hole whose click leads to STORY_1_3. Each timed step is queued
 * on GameManager, with its delay measured from dequeue, and NextGame ends each path with a fade
 * and a prefab swap.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class Game_Main : MonoBehaviour
{
    private Button pauseButton;

    public Sprite[] boxSprites; //0表示closed，1表示 opened
    public Sprite[] doorSprites; //0表示closed，1表示 opened

    public GameObject box;
    public GameObject boxArrow;

    public GameObject poster;
    public GameObject posterArrow;

    public GameObject fire;
    public GameObject fireMove;

    public GameObject door;
    public Transform propsPanel;

    public Button firebtn;
    public Button keybtn;
    public Button posterbtn;

    SkeletonGraphic skeletonGraphic;
    SkeletonGraphic skeletonGraphicEnermy;

    public Animator animator;
    public Animator animatorEmermy;

    private void Start()
    {
        InitAnimation();
        InitButtons();
        InitAnimationPlayer();
    }

    void InitButtons()
    {
        // Found by the child name "PauseBtn".
        pauseButton = transform.Find("PauseBtn").GetComponent<Button>();
        pauseButton.onClick.AddListener(() =>
        {
            GameManager.Instance.Pause(true);
        });
    }

    public void InitAnimation()
    {
        boxArrow.GetComponent<Animator>().Play("main_ArrowBox");
        posterArrow.GetComponent<Animator>().Play("main_ArrowHole");
    }


    //Box

    public void OpenBox()
    {
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.BUTTON_CLICKED);

        // Made non-interactable first so the box cannot be opened twice before the queued event
        // runs.
        box.GetComponent<Button>().interactable = false;
        GameManager.Instance.OnEventEnqueue(OpenBoxEvent,0.2f);
    }

    private void OpenBoxEvent()
    {
        boxArrow.SetActive(false);
        box.GetComponent<Image>().overrideSprite = boxSprites[1];
        propsPanel.gameObject.SetActive(true);
    }

    private void OpenDoor()
    {
        door.GetComponent<Image>().overrideSprite = doorSprites[1];
    }

    //Fire
    public void OnClickFire()
    {
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.BUTTON_CLICKED);
        // Hiding the box and the prop panel stops a second prop from being picked while this path
        // plays.
        box.SetActive(false);
        propsPanel.gameObject.SetActive(false);
        fireMove.SetActive(true);
        // Timeline: the flame appears at 1 s, the door opens and the enemy enters at 2 s, the
        // player runs at 3.5 s and idles at 6 s. The switch to STORY_1_2 starts at 6.5 s, and the
        // new game loads at about 7.4 s.
        GameManager.Instance.OnEventEnqueue(OnClickFireEvent_1, 1);
        GameManager.Instance.OnEventEnqueue(OnClickFireEvent_2, 2);
        GameManager.Instance.OnEventEnqueue(OnPlayerEscapedEvent,3.5f);
        GameManager.Instance.OnEventEnqueue(PlayerIdleEvent, 6);
        GameManager.Instance.NextGame(StoryType.STORY_1_2, 6.5f);
    }

    public void OnClickFireEvent_1()
    {
        fireMove.SetActive(false);
        fire.SetActive(true);
    }

    public void OnClickFireEvent_2()
    {
        OpenDoor();
        EnermyWalkEvent();
    }

    //Key
    public void OnClickKey()
    {
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.BUTTON_CLICKED);
        box.SetActive(false);
        propsPanel.gameObject.SetActive(false);
        // The player runs at 0.1 s, the door opens and the player idles at 2.5 s, and the switch
        // to STORY_1_1 starts at 3 s.
        GameManager.Instance.OnEventEnqueue(OnPlayerEscapedEvent, 0.1f);
        GameManager.Instance.OnEventEnqueue(OpenDoor, 2.5f);
        GameManager.Instance.OnEventEnqueue(PlayerIdleEvent, 2.5f);
        GameManager.Instance.NextGame(StoryType.STORY_1_1, 3f);
    }

    //Poster

    public void OnClickPoster()
    {
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.BUTTON_CLICKED);
        box.SetActive(false);
        propsPanel.gameObject.SetActive(false);
        poster.GetComponent<Animator>().Play("poster");
        // The 1.1 s delay lets the poster animation play before the hole arrow appears.
        GameManager.Instance.OnEventEnqueue(OnClickPosterEvent, 1.1f);
    }

    public void OnClickPosterEvent()
    {
        posterArrow.SetActive(true);
        posterArrow.GetComponent<Animator>().Play("main_ArrowHole");
    }

    public void OnClickPosterHole()
    {
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.BUTTON_CLICKED);

        // Clicking the hole moves to STORY_1_3 after 0.2 s.
        GameManager.Instance.NextGame(StoryType.STORY_1_3,0.2f);
    }


    
    private void InitAnimationPlayer()
    {
        // GetComponent finds the enemy's Spine component even while that object is still inactive.
        skeletonGraphic = animator.gameObject.GetComponent<SkeletonGraphic>();
        skeletonGraphic.AnimationState.SetAnimation(0, "IDLE", true);
        skeletonGraphicEnermy = animatorEmermy.GetComponent<SkeletonGraphic>();
    }

    public void OnPlayerEscapedEvent()
    {
        animator.Play("RUN_main");
        skeletonGraphic.AnimationState.SetAnimation(0, "RUN", true);
    }

    private void PlayerIdleEvent()
    {
        skeletonGraphic.AnimationState.SetAnimation(0, "IDLE", true);
    }

    private void EnermyWalkEvent()
    {
        animatorEmermy.gameObject.SetActive(true);
        animatorEmermy.Play("RUN_main");
        // Because this is queued from inside an event, the enemy idles about 2.5 s after it starts
        // running.
        GameManager.Instance.OnEventEnqueue(EnermyIdleEvnet, 2.5f);
    }

    private void EnermyIdleEvnet()
    {
        skeletonGraphicEnermy.AnimationState.SetAnimation(0, "IDLE", true);
    }
}
