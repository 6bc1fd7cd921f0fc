/*
 * Plays the STORY_1_1 losing ending. Awake wires the pause button and Start begins the LOSE_1_1
 * clip. The public methods switch the enemy and player Spine tracks, and EndGame finally reports a
 * loss to GameManager.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Game_1_1_E : MonoBehaviour
{
    private Button pauseButton;
    public SkeletonGraphic skeletonGraphic;
    public SkeletonGraphic skeletonGraphicEnermy;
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
    }

    private void Start()
    {
        this.GetComponent<Animator>().Play("LOSE_1_1");
    }

    public void EnermyShoot()
    {
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.Gun1);
        // SHOOT is not looped, so it plays once and holds its last pose until EnermyIdle sets
        // IDLE.
        skeletonGraphicEnermy.AnimationState.SetAnimation(0, "SHOOT", false);
    }

    public void EnermyIdle()
    {
        skeletonGraphicEnermy.AnimationState.SetAnimation(0, "IDLE", false);
    }

    public void PlayerFall()
    {
        skeletonGraphic.AnimationState.SetAnimation(0, "LOSE", true);
    }

    public void EndGame()
    {
        GameManager.Instance.EndGame(false);
    }
}
