/*
 * If onStartToLoad is set, waits invokeTime seconds after Start, then requests a full-screen video
 * ad and loads the scene named nextScence asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScenceLoad : MonoBehaviour
{
    public string nextScence;

    public float invokeTime;

    public bool onStartToLoad;

    // Start is called before the first frame update
    void Start()
    {
        if (onStartToLoad)
        {
            // Invoke finds LoadScence by its string name, so renaming that method stops the load.
            Invoke("LoadScence", invokeTime);
        }
    }

    void LoadScence()
    {
        SDKManager.Instance.AdShowRequest_Unity(ADSort.FULLSCREENVIDEO, 1001,"");
        SceneManager.LoadSceneAsync(nextScence);
    }
}
