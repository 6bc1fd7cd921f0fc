/*
 * Runs the three-prop choice of STORY_2_1. Awake registers progress, and Start wires pause, loops
 * IDLE on the player and starts the three arrows. A prop click with value 1, 2 or 3 disables every
 * prop button, hides the arrows and runs the player with the clip named by the value. It then asks
 * GameManager for an IDLE reset, a prop event slightly later and the next scene, and records the
 * value as the choice. Props 1 and 2 lead to endings. Prop 3 continues to STORY_3_1 after a drink,
 * a skeleton swap and a glass-breaking walk.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Game_2_1 : MonoBehaviour
{
    private Button pauseButton;
    public Animator arrow_left;
    public Animator arrow_middle;
    public Animator arrow_right;

    public Button props_left;
    public Button props_middle;
    public Button props_right;

    public Animator Player;
    private SkeletonGraphic skeletonGraphic;
    void InitButtons()
    {
        pauseButton = this.transform.Find("PauseBtn").GetComponent<Button>();
        pauseButton.onClick.AddListener(() =>
        {
            GameManager.Instance.Pause();
        });
    }
    void InitPlayer()
    {
        skeletonGraphic = Player.GetComponent<SkeletonGraphic>();
        skeletonGraphic.AnimationState.SetAnimation(0, "IDLE", true);
    }
    void InitAnimation()
    {
        arrow_left.Play("Arrow_2_1");
        arrow_middle.Play("Arrow_2_1");
        arrow_right.Play("Arrow_2_1");
    }
    void Awake()
    {
        GameManager.Instance.CreatStoryProgress(StoryType.STORY_2_1);
    }
    public void OnClickProps(int value)
    {

        SoundManager.Instance.OverridePlayOneShot(AudioClipType.BUTTON_CLICKED);

        // Disabling all three buttons means that, after one click, no prop can be picked again.
        DisableButtons();
        arrow_left.gameObject.SetActive(false);
        arrow_middle.gameObject.SetActive(false);
        arrow_right.gameObject.SetActive(false);
        skeletonGraphic.AnimationState.SetAnimation(0, "RUN", true);
        // The value picks the clip; for example, 2 gives "Player_Run_2_1_2". Any other value still
        // runs the player but schedules no event and no scene change.
        Player.Play("Player_Run_2_1_" + value.ToString());
        if (value == 1)
        {
            // Each branch asks for IDLE shortly before its prop event, here 1.2 then 1.25, and
            // moves on at 2.5 to END_2_1_1.
            GameManager.Instance.OnEventEnqueue(RestPlayerSpine, 1.2f);
            GameManager.Instance.OnEventEnqueue(PlayerEvent_1, 1.25f);
            GameManager.Instance.NextGame(StoryType.END_2_1_1,2.5f);
            GameManager.Instance.AddStoryProgress(StoryType.STORY_2_1, 1);
        }
        else if (value == 2)
        {
            GameManager.Instance.OnEventEnqueue(RestPlayerSpine, 1.9f);
            GameManager.Instance.OnEventEnqueue(PlayerEvent_2, 2.1f);
            GameManager.Instance.NextGame(StoryType.END_2_1_2, 4.5f);
            GameManager.Instance.AddStoryProgress(StoryType.STORY_2_1, 2);

        }
        else if (value == 3)
        {
            GameManager.Instance.OnEventEnqueue(RestPlayerSpine, 2.1f);
            GameManager.Instance.OnEventEnqueue(PlayerEvent_3, 2.3f);
            // Prop 3 has the longest wait, 8, which leaves room for PlayerEvent_3 and the two
            // steps it queues.
            GameManager.Instance.NextGame(StoryType.STORY_3_1, 8f);
            GameManager.Instance.AddStoryProgress(StoryType.STORY_2_1, 3);

        }
    }

    private void RestPlayerSpine()
    {
        skeletonGraphic.AnimationState.SetAnimation(0, "IDLE", true);
    }

    private void DisableButtons()
    {
        props_left.interactable = false;
        props_middle.interactable = false;
        props_right.interactable = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        InitButtons();
        InitPlayer();
        this.InitAnimation();
        GameManager.Instance.LastGame(StoryType.STORY_2_1);
    }

    private void PlayerEvent_1()
    {
        props_left.gameObject.SetActive(false);
    }
    private void PlayerEvent_2()
    {
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.Rocket);
        props_middle.gameObject.SetActive(false);
        // Changing the skin name has no effect until Initialize(true) rebuilds the skeleton. The
        // rebuild replaces the animation state, so FLY_01 has to be set afterwards.
        skeletonGraphic.initialSkinName = "RW_HCR_PQFJ";
        skeletonGraphic.Initialize(true);
        skeletonGraphic.AnimationState.SetAnimation(0,"FLY_01",true);
    }
    private void PlayerEvent_3()
    {
        props_right.gameObject.SetActive(false);
        skeletonGraphic.AnimationState.SetAnimation(0,"DRINK",false);
        
        // The swap step is asked for at 0.5 and the breaking step at 0.5 + 3.667 = 4.167, which is
        // 3.667 after the swap.
        GameManager.Instance.OnEventEnqueue(PlayerEvent_3_1,0.5f);
        GameManager.Instance.OnEventEnqueue(PlayerEvent_3_2, 0.5f+3.667f);

    }
    /// <summary>
    /// 玩家换装
    /// </summary>
    private void PlayerEvent_3_1()
    {
        // Loads another skeleton asset by name from a Resources folder; the as-cast gives null if
        // the loaded object is not a SkeletonDataAsset. The skin, starting animation and loop flag
        // are set before Initialize(true), so the rebuilt skeleton opens on a single non-looping
        // DRINK.
        skeletonGraphic.skeletonDataAsset = Resources.Load("RW_HCR_JR_SkeletonData", typeof(SkeletonDataAsset)) as SkeletonDataAsset;
        skeletonGraphic.initialSkinName = "default";
        skeletonGraphic.startingAnimation = "DRINK";
        skeletonGraphic.startingLoop = false;
        skeletonGraphic.Initialize(true);

    }
    /// <summary>
    /// 玩家播放酒杯破碎动画
    /// </summary>
    private void PlayerEvent_3_2()
    {
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.GlassBroked);

        // WALK_R replaces whatever track 0 holds, which ends the non-looping DRINK.
        skeletonGraphic.AnimationState.SetAnimation(0, "WALK_R", true);
    }
}
