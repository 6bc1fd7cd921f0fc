/*
 * Runs a single-scene mini-game shell around a queue of delayed actions, the current game prefab
 * under gamesPanel, the pause, home and story panels, the win/lose panels and saved story
 * progress. Games and buttons push actions through OnEventEnqueue. Update pulls one action per
 * frame and starts a coroutine that waits the action's delay in scaled time before running it, so
 * Pause freezes pending actions and Home wipes both the queue and the waiting coroutines. NextGame
 * and OnNextGame chain a fade and a prefab swap through that same queue, and Replay reloads the
 * game last recorded by LastGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs an action with a delay in seconds. The delay counts from when GameManager dequeues the
/// event, not from the previous event, so events queued together run side by side.
/// </summary>
public class GameEvent
{
    public float invokeTime;
    public System.Action action;

    public GameEvent(System.Action action, float invokeTime = 0)
    {
        this.action = action;
        this.invokeTime = invokeTime;
    }
}

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first GameManager to run Awake; later copies leave it unchanged.
    /// </summary>
    private static GameManager instance;


    /// <summary>
    /// Game loaded by the parameterless SelectEvent; NextGame writes it before scheduling the
    /// switch.
    /// </summary>
    public StoryType storyType;
    /// <summary>
    /// Game reloaded by Replay and ReplayNoAd; each game records itself here through LastGame.
    /// </summary>
    public StoryType storyLastType;

    /// <summary>
    /// Created in Start, so nothing can be enqueued before Start has run.
    /// </summary>
    public Queue<GameEvent> gameEvents;

    public GameObject storyPanel;
    public GameObject pausePanel;
    public Transform gamesPanel;

    public Button startButton;
    public Button storyButtonMain;

    [Header("PausePanel")]
    [Space]

    public Button homeButton;
    public Button storyButton;
    public Button continueButton;

    [Header("GameEnd")]
    [Space]
    public Canvas canvas;
    public GameObject gameLose;
    public GameObject gameWin;

    [Header("GameFade")]
    public GameObject Fade;     //临时增加fade

    #region Story

    [Header("StoryPanel")]
    public StoryButton[] storyButtons;
    #endregion


    private GameManager() { }
    public static GameManager Instance
    {
        get
        {
            if (!instance)
            {
                instance = new GameManager();
            }
            return instance;
        }
        
    }

    /// <summary>
    /// Only the first instance registers and renames itself; a later GameManager does not replace
    /// it.
    /// </summary>
    private void Awake()
    {
        if (!instance)
        {
            instance = this;
            gameObject.name = "GameManager";
        }
    }

    public void OnEventEnqueue(System.Action action, float invokeTime = 0)
    {
        GameEvent gameEvent = new GameEvent(action, invokeTime);
        gameEvents.Enqueue(gameEvent);
    }

    /// <summary>
    /// Removes the oldest event and schedules it. Update calls this only when the queue is
    /// non-empty, since Dequeue on an empty Queue throws.
    /// </summary>
    public void OnEventDequeue()
    {
        GameEvent curEvent = gameEvents.Dequeue();
        if (curEvent.action != null)
        {
            StartCoroutine(InvokeToRun(curEvent.action, curEvent.invokeTime));
        }
    }

    public void OnQueenClear()
    {
        gameEvents.Clear();
    }

    //Dequeue to execute the action in GameEvent
    public IEnumerator InvokeToRun(System.Action action, float invokeTime)
    {
        // WaitForSeconds uses scaled time, so the wait does not advance while Pause holds
        // timeScale at 0.
        yield return new WaitForSeconds(invokeTime);

        if (action != null)
        {
            action();
        }
        else
        {
            print("CurAction is null !");
        }
    }

    /// <summary>
    /// Loads the prefab from Resources by the enum value's name; for example StoryType.STORY_3_2
    /// loads the resource "STORY_3_2". Only child 0 is removed first, so gamesPanel holds at most
    /// one game.
    /// </summary>
    public void SelectEvent(StoryType storyType)
    {
        if (gamesPanel.childCount != 0)
        {
            // DestroyImmediate takes the old game out of the hierarchy before the new one is
            // added.
            DestroyImmediate(gamesPanel.GetChild(0).gameObject);
        }
        Instantiate(Resources.Load(storyType.ToString(), typeof(GameObject)) as GameObject, gamesPanel);
    }
    /// <summary>
    /// Takes no parameters so it fits System.Action and can be queued by OnNextGame; it loads the
    /// game named by the storyType field.
    /// </summary>
    public void SelectEvent()
    {
        if (gamesPanel.childCount != 0)
        {
            DestroyImmediate(gamesPanel.GetChild(0).gameObject);
        }
        Instantiate(Resources.Load(storyType.ToString(), typeof(GameObject)) as GameObject, gamesPanel);
    }

    /// <summary>
    /// Clears the result panels, drops queued and already-waiting events, removes the current game,
    /// hides the panels and restores time scale.
    /// </summary>
    public void Home()
    {
        InitGameResult();
        // Events still queued by the story left behind would bring it back.
        OnQueenClear();
        // Cancels events that were already dequeued and are still waiting inside InvokeToRun.
        StopAllCoroutines();
        if (gamesPanel.childCount != 0)
        {
            DestroyImmediate(gamesPanel.GetChild(0).gameObject);
        }

        storyPanel.SetActive(false);
        pausePanel.SetActive(false);

        Pause(false);
    }
    public void HomeAD()
    {
        SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, 2,"");
        Home();
    }



    /// <summary>
    /// timeScale 0 halts every scaled timer, including queued delays and countdowns driven by
    /// Time.deltaTime, until Pause(false) is called.
    /// </summary>
    public void Pause(bool pause = true)
    {
        if (pause)
        {
            Time.timeScale = 0f;
            pausePanel.SetActive(true);
            SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, 2,"");
        }
        else
        {
            Time.timeScale = 1f;
            pausePanel.SetActive(false);
        }
    }

    public void OpenStory(bool open)
    {
        if (open)
        {
            InitStoryButtons();
            storyPanel.SetActive(true);
        }
        else
        {
            storyPanel.SetActive(false);
        }
        
    }
    public void OpenStoryAD(bool open)
    {
        if (open)
        {
            SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, 2,"");
            InitStoryButtons();
            storyPanel.SetActive(true);
        }
        else
        {
            SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, 2,"");
            storyPanel.SetActive(false);
        }

    }

    /// <summary>
    /// A button is shown when its show flag is set; IsTest forces it on even when show is false.
    /// </summary>
    public void InitStoryButtons()
    {
        for (int i = 0; i < storyButtons.Length; i++)
        {
            if (storyButtons[i].show)
            {
                storyButtons[i].gameObject.SetActive(true);
            }
            else
            {
                storyButtons[i].gameObject.SetActive(false);
            }
            if (storyButtons[i].IsTest)
            {
                storyButtons[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Counts each distinct choice once per story. For STORY_3_2 with clickIndex 1 the flag key is
    /// "StoryProgressSTORY_3_21"; on the first call the flag is set and the counter
    /// "StoryProgressSTORY_3_2" goes from 0 to 1. A repeat call returns at HasKey and leaves the
    /// count unchanged.
    /// </summary>
    public void AddStoryProgress(StoryType storyType,int clickIndex)
    {
        if (PlayerPrefs.HasKey("StoryProgress"+storyType.ToString()+clickIndex.ToString()))
        {
            return;
        }
        PlayerPrefs.SetInt("StoryProgress" + storyType.ToString()+ clickIndex.ToString(), 1);

        // The default of 0 covers a counter that CreatStoryProgress never created.
        int x = PlayerPrefs.GetInt("StoryProgress" + storyType.ToString(),0);  
        PlayerPrefs.SetInt("StoryProgress" + storyType.ToString(), ++x);
        print("AddStoryProgress======" + PlayerPrefs.GetInt("StoryProgress" + storyType.ToString()));
    }

    /// <summary>
    /// Sets the counter to 0 only if it is missing, so existing progress survives each game start.
    /// </summary>
    public void CreatStoryProgress(StoryType storyType)
    {
        if (!PlayerPrefs.HasKey("StoryProgress" + storyType.ToString()))
        {
            PlayerPrefs.SetInt("StoryProgress" + storyType.ToString(), 0);
        }
        print("CreatStoryProgress======" + PlayerPrefs.GetInt("StoryProgress" + storyType.ToString()));
    }



    /// <summary>
    /// Unlike ReplayNoAd, this also requests a full-screen video ad.
    /// </summary>
    public void Replay()
    {
        SDKManager.Instance.AdShowRequest_Unity(ADSort.FULLSCREENVIDEO, 3,"");
        InitGameResult();
        SelectEvent(storyLastType);
    }

    public void ReplayNoAd()
    {
        InitGameResult();
        SelectEvent(storyLastType);
    }

    /// <summary>
    /// Hands ReplayNoAd to SDKManager.OnADClick instead of replaying directly.
    /// </summary>
    public void ReplayByAds()
    {
        SDKManager.Instance.OnADClick(ReplayNoAd);
    }

    /// <summary>
    /// On a loss, the No button is hidden at once and shown again by a queued event after 3 seconds
    /// of scaled time.
    /// </summary>
    public void EndGame(bool completed)
    {
        if (completed)
        {
            SoundManager.Instance.OverridePlayOneShot(AudioClipType.Success);
            gameWin.SetActive(true);
        }
        else
        {
            SoundManager.Instance.OverridePlayOneShot(AudioClipType.Fail);
            gameLose.transform.Find("No").gameObject.SetActive(false);
            gameLose.SetActive(true);
            // Because this goes through the queue, clearing the queue before it fires leaves the
            // No button hidden.
            OnEventEnqueue(() => { gameLose.transform.Find("No").gameObject.SetActive(true); }, 3f);
        }
    }

    /// <summary>
    /// CloseFade hides the overlay 2 seconds after the Fade animation starts.
    /// </summary>
    public void OnGameFade()
    {
        Fade.GetComponent<Image>().enabled = true;
        Fade.SetActive(true);
        Fade.GetComponent<Animator>().Play("Fade");
        StartCoroutine(CloseFade());
    }

    public IEnumerator CloseFade()
    {
        yield return new WaitForSeconds(2f);
        Fade.SetActive(false);
    }

    /// <summary>
    /// Starts the fade at once and swaps in the game named by storyType 0.9 seconds later, while
    /// the fade object is still active.
    /// </summary>
    private void OnNextGame()
    {
        instance.OnEventEnqueue(OnGameFade, 0f);
        instance.OnEventEnqueue(SelectEvent, 0.9f);
    }

    public void LastGame(StoryType storyType)
    {
        Instance.storyLastType = storyType;
    }
    /// <summary>
    /// For example, NextGame(STORY_1_1, 3f) fades at about 3 s and loads STORY_1_1 at about 3.9 s.
    /// Each step lands a frame or so later, because the queue drains one event per frame.
    /// </summary>
    public void NextGame(StoryType storyType, float delay)
    {

        Instance.storyType = storyType;
        Instance.OnEventEnqueue(Instance.OnNextGame, delay);
    }

    /// <summary>
    /// Resets only the panels that are active. The NoPanel and No children are hidden too, so the
    /// next loss starts with them off.
    /// </summary>
    public void InitGameResult()
    {
        if (gameLose.activeInHierarchy)
        {
            gameLose.SetActive(false);
            gameLose.transform.Find("NoPanel").gameObject.SetActive(false);
            gameLose.transform.Find("No").gameObject.SetActive(false);
        }
        if (gameWin.activeInHierarchy)
        {
            gameWin.SetActive(false);
        }
    }

    private void InitGameManager()
    {
        gameEvents = new Queue<GameEvent>();
    }
    /// <summary>
    /// The start button always loads STORY_Main, and both story buttons open the story panel.
    /// </summary>
    private void InitButtons()
    {
        startButton.onClick.AddListener(() => {
            SelectEvent(StoryType.STORY_Main);
        });
        homeButton.onClick.AddListener(()=> {
            HomeAD();
        });
        storyButton.onClick.AddListener(()=> {
            OpenStory(true);
        });
        continueButton.onClick.AddListener(()=> {
            Pause(false);
        });
        storyButtonMain.onClick.AddListener(() => {
            OpenStory(true);
        });
    }

    /// <summary>
    /// The No child of the lose panel, found by name, requests an image ad when clicked.
    /// </summary>
    private void InitGameOverPanel()
    {
        GameObject noButton = gameLose.transform.Find("No").gameObject;
        if (noButton)
        {
            noButton.GetComponent<Button>().onClick.AddListener(()=>
            {
                SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, 2,"");
            });
        }
    }

    private void Start()
    {
        // InitGameManager runs first so the queue exists before any button can enqueue.
        InitGameManager();
        InitButtons();
        InitGameOverPanel();
    }

    private void Update()
    {
        // Because at most one event is dequeued per frame, events queued together start on
        // successive frames.
        if(gameEvents.Count != 0)
        {
            OnEventDequeue();
        }
    }
}
