/*
 * Runs the STORY_3_1 timed fight, paced by this object's Animator. SetCurAttact chooses the
 * current enemy and enables the hit button. A click sets isAttack and plays the player's HIT. It
 * also disables the button and asks GameManager to remove that enemy and then resume walking.
 * IsAttack is the checkpoint: a pending hit is used up; otherwise the current enemy strikes, the
 * player falls, the Animator freezes and the game ends in a loss. EndGame here moves on to
 * WIN_3_1.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Game_3_1 : MonoBehaviour
{
    private Button pauseButton;
    public SkeletonGraphic skeletonGraphicPlayer;
    public SkeletonGraphic[] skeletonGraphicEnermys;
    public Animator EnermyFly;
    [HideInInspector]
    public bool isAttack = false;
    public Button hitButton;
    /// <summary>
    /// This is the index into skeletonGraphicEnermys. It stays 0 until SetCurAttact sets it, and
    /// OnEnermyKilled and OnEnermyAttack both act on the enemy at this index.
    /// </summary>
    private int curEnermy;
    public GameObject door;
    private void InitButtons()
    {
        pauseButton = this.transform.Find("PauseBtn").GetComponent<Button>();
        pauseButton.onClick.AddListener(() =>
        {
            GameManager.Instance.Pause();
        });
    }

    void Awake()
    {
        InitButtons();
        GameManager.Instance.LastGame(StoryType.STORY_3_1);
        GameManager.Instance.CreatStoryProgress(StoryType.STORY_3_1);
    }

    public void OnClickHit()
    {
        isAttack = true;
        this.Attact();
        // Disabling the button limits the player to one hit for each SetCurAttact.
        this.hitButton.interactable = false;
        GameManager.Instance.OnEventEnqueue(this.OnEnermyKilled, 0.5f);
        GameManager.Instance.OnEventEnqueue(this.ResetToWalk, 1.0f);

    }

    private void OnEnermyKilled()
    {
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.Hit);

        skeletonGraphicEnermys[curEnermy].gameObject.SetActive(false);
        // A copy of EnermyFly is created under this object and shown running Enermy_Run_3_1, while
        // the original is left as it is. The killed enemy itself has just been hidden.
        GameObject obj = Instantiate(EnermyFly.gameObject, this.transform);
        obj.SetActive(true);
        obj.GetComponent<Animator>().Play("Enermy_Run_3_1");
    }

    private void OnEnermyAttack()
    {
        skeletonGraphicEnermys[curEnermy].AnimationState.SetAnimation(0, "HIT", false);
        skeletonGraphicPlayer.AnimationState.SetAnimation(0, "LOSE", true);
        // DOTween turns the player to -90 on z over 1.5, tipping it over while LOSE loops.
        skeletonGraphicPlayer.transform.DORotate(new Vector3(0, 0, -90), 1.5f);
    }

    public void OpenDoor()
    {
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.GlassBroked);

        door.SetActive(false);
    }


    /// <summary>
    /// 播放玩家攻击动画
    /// </summary>
    public void Attact()
    {
        skeletonGraphicPlayer.startingLoop = false;
        skeletonGraphicPlayer.AnimationState.SetAnimation(0, "HIT", false);
    }
    /// <summary>
    /// 重置待机动画
    /// </summary>
    public void ResetToIDLE()
    { 
        skeletonGraphicPlayer.startingLoop = true;
        skeletonGraphicPlayer.AnimationState.SetAnimation(0, "IDLE_L", true);
    }

    public void ResetToWalk()
    {
        skeletonGraphicPlayer.startingLoop = true;
        skeletonGraphicPlayer.AnimationState.SetAnimation(0, "WALK_L", true);
    }

    public void SetCurAttact(int i)
    {
        this.curEnermy = i;
        hitButton.interactable = true;
    }

    //判断是否攻击，没攻击死
    public void IsAttack()
    {
        if (this.isAttack)
        {
            // Clearing the flag means the next enemy needs a click of its own.
            this.isAttack = false;
        }
        else
        {
            OnEnermyAttack();
            SoundManager.Instance.OverridePlayOneShot(AudioClipType.Hit);

            // A speed of 0 freezes this Animator's playback at the current frame, so its clip goes
            // no further after the loss.
            this.GetComponent<Animator>().speed = 0;
            GameManager.Instance.EndGame(false);
        }
      
    }

    public void EndGame()
    {
        GameManager.Instance.NextGame(StoryType.WIN_3_1,0f);
    }

}
