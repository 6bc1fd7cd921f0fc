/*
 * Drives STORY_2_3, where the outcome is played out by this object's Animator instead of being
 * scheduled through GameManager. Start wires pause, the trash button and the left button in code,
 * shows both arrows and registers the story. Either click hides the arrows, disables both buttons,
 * starts a WALK track, records a choice and plays a win or lose state. The remaining public
 * methods are not called within this file. They only switch player or enemy Spine tracks, show or
 * hide objects, play sounds, or end the scene with a loss or a move to STORY_3_3.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Game_2_3 : MonoBehaviour
{
    private Button pauseButton;
    public Animator arrowLeft;
    public Animator arrowRight;
    public SkeletonGraphic skeletonGraphic;
    public SkeletonGraphic skeletonGraphicEnermy;
    public Button trashButton;
    public Button leftButton;
    public GameObject TrashHide;

    void InitButtons()
    {
        pauseButton = this.transform.Find("PauseBtn").GetComponent<Button>();
        pauseButton.onClick.AddListener(() =>
        {
            GameManager.Instance.Pause();
        });
        trashButton.onClick.AddListener(() =>
        {
            OnClickTrash();
        });
        leftButton.onClick.AddListener(() =>
        {
            OnClickLeft();
        });
    }
    void InitAnimations()
    {
        arrowLeft.gameObject.SetActive(true);
        arrowLeft.Play("Arrow_2_3_left");
        arrowRight.gameObject.SetActive(true);
        arrowRight.Play("Arrow_2_3_trash");

    }

    // Start is called before the first frame update
    void Start()
    {
        InitButtons();
        this.InitAnimations();
        GameManager.Instance.LastGame(StoryType.STORY_2_3);
        GameManager.Instance.CreatStoryProgress(StoryType.STORY_2_3);
    }
    void HideArrow()
    {
        arrowLeft.gameObject.SetActive(false);
        arrowRight.gameObject.SetActive(false);
    }
    void disableButtons()
    {
        trashButton.interactable = false;
        leftButton.interactable = false;
    }

    public void OnClickTrash()
    {
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.BUTTON_CLICKED);

        // On the trash route the hiding object is shown, the player is mirrored, STORY_2_3_Win
        // plays and 2 is recorded.
        TrashHide.SetActive(true);
        HideArrow();
        disableButtons();
        Vector3 scale = skeletonGraphic.transform.localScale;
        skeletonGraphic.transform.localScale = new Vector3(scale.x*-1,scale.y,scale.z);
        this.GetComponent<Animator>().Play("STORY_2_3_Win");
        this.PlayerWALK();
        GameManager.Instance.AddStoryProgress(StoryType.STORY_2_3, 2);
    }
    public void OnClickLeft()
    {
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.BUTTON_CLICKED);

        HideArrow();
        disableButtons();
        // The left route plays STORY_2_3_Lose and records 1, without mirroring the player.
        this.GetComponent<Animator>().Play("STORY_2_3_Lose");
        this.PlayerWALK();
        GameManager.Instance.AddStoryProgress(StoryType.STORY_2_3, 1);

    }

    public void PlayerIDLE()
    {
        skeletonGraphic.AnimationState.SetAnimation(0, "IDLE", true);
    }

    public void PlayerWALK()
    {
        skeletonGraphic.AnimationState.SetAnimation(0, "WALK", true);
    }
    public void PlayerLose()
    {
        skeletonGraphic.AnimationState.SetAnimation(0, "LOSE", true);
    }

    public void EnermyAttack()
    {
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.Hit);

        // HIT is not looped, so it plays once and holds until EnermyIDLE replaces it.
        skeletonGraphicEnermy.AnimationState.SetAnimation(0, "HIT", false);
    }

    public void EnermyIDLE()
    {
        skeletonGraphicEnermy.AnimationState.SetAnimation(0, "IDLE", false);

    }
    public void GameLose()
    {
        GameManager.Instance.EndGame(false);
    }

    public void PlayerJump()
    {
        skeletonGraphic.AnimationState.SetAnimation(0, "JUMP", false);
        // Jumping mirrors the player again. After the flip on the trash route this turns it back,
        // for example from -1 to 1.
        Vector3 scale = skeletonGraphic.transform.localScale;
        skeletonGraphic.transform.localScale = new Vector3(scale.x*-1, scale.y, scale.z);
    }

    public void HidePlayer()
    {
        skeletonGraphic.gameObject.SetActive(false);
    }

    public void PlayCarSound()
    {
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.DriveCar);
    }

    public void HideTrash()
    {
        // Hides both the hiding object and the trash button, and plays the same car sound as
        // PlayCarSound.
        TrashHide.SetActive(false);
        trashButton.gameObject.SetActive(false);
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.DriveCar);
    }

    public void GameWin()
    {
        // A time of 0 asks for STORY_3_3 with no wait.
        GameManager.Instance.NextGame(StoryType.STORY_3_3, 0f);
    }


}
