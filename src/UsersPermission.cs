/*
 * Shows a consent screen until the player agrees, then never again. Awake finds the mask and the
 * two orientation backgrounds among the direct children. Start picks a background from the screen
 * orientation. Agreeing hides the panel and saves the choice.
 */
using UnityEngine;

public class UsersPermission : MonoBehaviour
{

    GameObject bgMask;
    GameObject bgPortrait;
    GameObject bgLandscape;

    private const string UsersPermissionConst = "UsersPermission";
    void Awake()
    {
        // Child objects must use these exact names, or Awake throws.
        bgMask = transform.Find("bgMask").gameObject;
        bgPortrait = transform.Find("BgPortrait").gameObject;
        bgLandscape = transform.Find("BgLandscape").gameObject;
    }

    // Start is called before the first frame update
    void Start()
    {
        print(Screen.orientation);
        // 0, or a missing key, means the player has not agreed yet.
        if (PlayerPrefs.GetInt(UsersPermissionConst, 0) == 0)
        {
            bgMask.SetActive(true);
            if (Screen.orientation == ScreenOrientation.LandscapeLeft)
            {
                bgLandscape.SetActive(true);
            }
            else if (Screen.orientation == ScreenOrientation.Portrait)
            {
                bgPortrait.SetActive(true);
            }
            else
            {
                bgLandscape.SetActive(true);
            }
        }
    }
    public void OnClickAgree()
    {
        gameObject.SetActive(false);
        // Saving 1 keeps Start from showing the screen on later launches.
        PlayerPrefs.SetInt(UsersPermissionConst, 1);
    }
    public void OnClickDisAgree()
    {
        print("ApplicationQuit");
    }
    public void OnClickPrivacyPolicy()
    {
        Application.OpenURL("http://203.0.113.10:8001/privacy/privacy_app.html");
    }
    public void OnClickUserAgreement()
    {
        Application.OpenURL("http://203.0.113.10:8001/privacy/user_agreement_app.html");
    }
}
