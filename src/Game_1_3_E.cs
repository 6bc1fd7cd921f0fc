/*
 * Plays the STORY_1_3 losing ending. Awake wires pause, and Start plays a water sound and the
 * LOSE_1_3 clip. EndGame reports the loss to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game_1_3_E : MonoBehaviour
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
    void Awake()
    {
        InitButtons();
    }

    private void Start()
    {
        SoundManager.Instance.OverridePlayOneShot(AudioClipType.Water);
        this.GetComponent<Animator>().Play("LOSE_1_3");
    }

    public void EndGame()
    {
        GameManager.Instance.EndGame(false);
    }
}
