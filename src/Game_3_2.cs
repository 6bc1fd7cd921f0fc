/*
 * Drives a two-choice story scene. The player picks from SelectPanel, and OnClick plays a win or
 * lose Animator clip and Spine loop, then records the choice in saved progress. The other public
 * methods switch Spine animations, play sounds or report the result to GameManager.EndGame.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using Spine;
using Spine.Unity;

public class Game_3_2 : MonoBehaviour
{
    private Button pauseButton;

    public SkeletonGraphic skeletonGraphicPlayer;
    public SkeletonGraphic skeletonGraphicEnermy;

    public GameObject SelectPanel;



    void InitButtons()
    {
        // The pause button is found by the child name "PauseBtn".
        pauseButton = transform.Find("PauseBtn").GetComponent<Button>();
        pauseButton.onClick.AddListener(() =>
        {
            GameManager.Instance.Pause(true);
        });
    }

    private void Start()
    {
        InitButtons();
        // Records this story for Replay and makes sure its progress counter exists.
        GameManager.Instance.LastGame(StoryType.STORY_3_2);
        GameManager.Instance.CreatStoryProgress(StoryType.STORY_3_2);
    }

    public void OnClick(bool vic)
    {
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.BUTTON_CLICKED);

        SelectPanel.SetActive(false);
        if (vic)
        {
            this.GetComponent<Animator>().Play("STORY_3_2_Win");
            skeletonGraphicPlayer.AnimationState.SetAnimation(0, "WALK_WIN", true);
            // The win path records choice index 1 and the lose path index 2; AddStoryProgress
            // counts each index once per story.
            GameManager.Instance.AddStoryProgress(StoryType.STORY_3_2, 1);
        }
        else
        {
            skeletonGraphicPlayer.AnimationState.SetAnimation(0, "RUN", true);
            this.GetComponent<Animator>().Play("STORY_3_2_Lose");
            GameManager.Instance.AddStoryProgress(StoryType.STORY_3_2, 2);
        }
    }
    public void ShowPanel()
    {
        skeletonGraphicPlayer.AnimationState.SetAnimation(0, "IDLE", true);
        SelectPanel.SetActive(true);
    }

    public void Lost()
    {
        GameManager.Instance.EndGame(false);
    }
    public void Win()
    {
        GameManager.Instance.EndGame(true);
    }

    public void OnEnermyAttack()
    {
        skeletonGraphicEnermy.AnimationState.SetAnimation(0, "HIT", false);
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.Hit);
    }

    public void OnPlayerFall()
    {
        skeletonGraphicPlayer.AnimationState.SetAnimation(0, "LOSE", true);
        // Tilts the player to -90 degrees around z over 1.5 seconds with DOTween.
        skeletonGraphicPlayer.transform.DORotate(new Vector3(0f,0f,-90f),1.5f);
    }
}
