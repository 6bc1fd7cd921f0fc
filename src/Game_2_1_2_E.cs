/*
 * Plays the second STORY_2_1 losing ending. Start wires pause and the LOSE_2_1_2 clip. FireOff and
 * Fall switch the player's looping Spine track first to FLY_02, then to FLY_LOSE, and EndGame
 * reports the loss to GameManager.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Game_2_1_2_E : MonoBehaviour
{
    private Button pauseButton;
    public SkeletonGraphic skeletonGraphic;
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
        this.GetComponent<Animator>().Play("LOSE_2_1_2");
    }

    public void FireOff()
    {
        skeletonGraphic.AnimationState.SetAnimation(0, "FLY_02", true);
    }

    public void Fall()
    {
        skeletonGraphic.AnimationState.SetAnimation(0, "FLY_LOSE", true);
    }

    public void EndGame()
    {
        GameManager.Instance.EndGame(false);
    }
}
