/*
 * Plays the STORY_3_1 winning scene. Start wires pause and starts the Win_3_1 clip with a
 * glass-breaking sound. PlayerIdle loops IDLE_L on the player, and EndGame reports a win to
 * GameManager.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Game_3_1_Win : MonoBehaviour
{
    private Button pauseButton;
    public SkeletonGraphic skeletonGraphicPlayer;
    private void InitButtons()
    {
        pauseButton = this.transform.Find("PauseBtn").GetComponent<Button>();
        pauseButton.onClick.AddListener(() =>
        {
            GameManager.Instance.Pause();
        });
    }


    private void Start()
    {
        InitButtons();
        this.GetComponent<Animator>().Play("Win_3_1");
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.GlassBroked);

    }

    public void PlayerIdle()
    {
        skeletonGraphicPlayer.AnimationState.SetAnimation(0, "IDLE_L", true);
    }

    public void EndGame()
    {
        GameManager.Instance.EndGame(true);
    }
}
