using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a short message to the player on its own Text, then hides it again.
/// </summary>
public class TIP : MonoBehaviour
{
    public Text text;
    public float showTime = 2f;

    public void ShowMessage(string message)
    {
        text.text = message;
        text.gameObject.SetActive(true);
        Invoke("HideMessage", showTime);
    }

    void HideMessage()
    {
        text.gameObject.SetActive(false);
    }
}
