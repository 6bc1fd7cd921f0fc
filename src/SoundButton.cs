/*
 * Plays the configured sound effect through the shared sound manager whenever the attached button
 * is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour
{
    [SerializeField] AudioClipType clipType;

    void Start()
    {
        // Buttons are optional: without one, no listener is added and the component does nothing.
        if (!GetComponent<Button>())
            return;
        GetComponent<Button>().onClick.AddListener(delegate { SoundManager.Instance.OverridePlayOneShot(clipType); });
    }

  
}
