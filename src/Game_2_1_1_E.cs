/*
 * Plays the first STORY_2_1 losing ending. Start wires pause and starts the LOSE_2_1_1 clip
 * together with a car-crash sound. EndGame reports the loss to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game_2_1_1_E : MonoBehaviour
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
        this.GetComponent<Animator>().Play("LOSE_2_1_1");
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.CarCrash);

    }

    public void EndGame()
    {
        GameManager.Instance.EndGame(false);
    }
}
