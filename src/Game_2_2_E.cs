/*
 * Plays the STORY_2_2 losing ending. Start wires pause and starts the LOSE_2_2 clip with a scream
 * sound. EndGame reports the loss to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game_2_2_E : MonoBehaviour
{
    private Button pauseButton;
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
        this.GetComponent<Animator>().Play("LOSE_2_2");
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.Scream);

    }
    public void EndGame()
    {
        GameManager.Instance.EndGame(false);
    }
}
