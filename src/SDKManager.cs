using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SDKManager : MonoBehaviour
{
    private static SDKManager instance;
    private SDKManager()
    {

    }
    public static SDKManager Instance
    {
        get
        {
            if (!instance)
            {
                instance = new GameObject("SDKManager").AddComponent<SDKManager>();
            }
            return instance;
        }
    }



    private AndroidJavaClass ac;
    private AndroidJavaObject ao;

    [SerializeField] public SDKType m_SDKType;
    #region 游戏退出是否开启检测

    [SerializeField] bool UpdateToQuit;

    #endregion

    #region 定时广告的设置

    [SerializeField] float UpdateShowBannerTime;
    //时间计算            
    [HideInInspector] float m_time;
    #endregion

    #region  是否开启插屏广告

    [SerializeField] bool IsUpdateShowBanner;

    #endregion

    [HideInInspector] bool Hide;


    [HideInInspector] public string Chanel;
    bool cps;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            gameObject.name = "SDKManager";
        }
        else
        {
            Destroy(gameObject);
        }
        if (Application.platform != RuntimePlatform.Android || m_SDKType != SDKType.AD)
        {
            Hide = true;
        }

#if UNITY_ANDROID
        #region  整合原生接口

        //实现Android底层调用
        ac = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ao = ac.GetStatic<AndroidJavaObject>("currentActivity");

        if (null == ao)
        {
            Debug.LogError("Current AndroidJavaObject is null");
        }
        #endregion

#endif
    }
    void Update()
    {
        if (IsUpdateShowBanner)
        {
            UpdateShowBanner();
        }

#if  UNITY_ANDROID
        if (UpdateToQuit && Input.GetKeyDown(KeyCode.Escape))
        {
            Quit_UnityByType();
        }
#endif


    }


    private void Start()
    {
      
        if (Hide)
            return;

        Chanel = GetChanel();
        if (!Chanel.Contains("oppo"))
        {
            if (Chanel.Contains("爱奇艺"))
            { 
                
                UInitBanner("mix_banner", "6636", 1, 2);//底部
                UInitFullScreenVideo("mix_full1", "6635", 2, 2);//全屏视频通用1插屏
                UInitFullScreenVideo("mix_full2", "6742", 3, 2);//全屏视频通用2插屏
              
                UInitReward("mix_reward", "6634", 101, 2);
                StartCoroutine(ShowBanner(1.5f));
            }
           else 
            {
                cps = true;
                if(Chanel.Contains("2345"))
                {

                    UInitBanner("mix_banner", "6591", 1, 2);//底部
                    UInitFullScreenVideo("mix_full1", "6590", 2, 2);//全屏视频通用1插屏
                    UInitFullScreenVideo("mix_full2", "6741", 3, 2);//全屏视频通用2插屏
                    UInitReward("mix_reward", "6589", 101, 2);
                    StartCoroutine(ShowBanner(1.5f));

                }
                else if (Chanel == "7723")
                {
                    UInitReward("mix_reward", "6586", 101, 2);
                }
                else if(Chanel.Contains("7723-分"))
                {
                    UInitBanner("mix_banner", "7389", 1, 2);//底部
                    UInitFullScreenVideo("mix_full1", "7391", 2, 2);//全屏视频通用1插屏
                    UInitFullScreenVideo("mix_full2", "7392", 3, 2);//全屏视频通用2插屏
                    UInitReward("mix_reward", "7390", 101, 2);
                    StartCoroutine(ShowBanner(1.5f));
                }
                else if (Chanel.Contains("233"))
                {
                    UInitBanner("mix_banner", "6739", 1, 2);//底部
                    UInitFullScreenVideo("mix_full1", "6737", 2, 2);//全屏视频通用1插屏
                    UInitFullScreenVideo("mix_full2", "6738", 3, 2);//全屏视频通用2插屏
                    UInitReward("mix_reward", "6736", 101, 2);
                    StartCoroutine(ShowBanner(1.5f));
                }
                else if (Chanel.Contains("玩赚星球"))//玩赚星球
                {
                    UInitFullScreenVideo("mix_start", "6769", 1001, 2);//开启视频
                        UInitBanner("mix_banner", "6588", 1, 2);//底部
                    UInitFullScreenVideo("mix_full1", "6587", 2, 2);//全屏视频通用1插屏
                    UInitFullScreenVideo("mix_full2", "6540", 3, 2);//全屏视频通用2插屏
                    UInitReward("mix_reward", "6586", 101, 2);
                    StartCoroutine(ShowBanner(1.5f));
                }
                else if (Chanel.Contains("360"))
                {
                    UInitReward("REWARD_AD_ID_ENTER", "7577", 101, 2);//进入游戏
                    UInitReward("REWARD_AD_ID_SETTLE", "7578", 201, 2);//关卡结算
                }
                else if (Chanel.Contains("酷安"))
                {
                    UInitBanner("mix_banner", "7675", 1, 2);//底部
                    UInitFullScreenVideo("mix_full1", "7677", 2, 2);//全屏视频通用1插屏
                    UInitFullScreenVideo("mix_full2", "7687", 3, 2);//全屏视频通用2插屏
                    UInitReward("mix_reward", "7676", 101, 2);
                    StartCoroutine(ShowBanner(1.5f));
                }
                else
                {
                    UInitBanner("mix_banner", "6588", 1, 2);//底部
                    UInitFullScreenVideo("mix_full1", "6587", 2, 2);//全屏视频通用1插屏
                    UInitFullScreenVideo("mix_full2", "6540", 3, 2);//全屏视频通用2插屏
                    UInitReward("mix_reward", "6586", 101, 2);
                    StartCoroutine(ShowBanner(1.5f));
                }
            }

           

        }

    }
    #region 普通的插屏广告的判断
    /// <summary>
    /// 广告判断
    /// </summary>
    /// <param name="param">对应场景的ID</param>
    public bool InterstitialAdHide(int param)
    {
        if (Hide)
            return false;
        return ao.Call<bool>("isInterstitialAdHide", param);
    }
    /// <summary>
    /// 广告判断
    /// </summary>
    /// <param name="param">对应场景的ID</param>
    public bool InterstitialAdHide2(string adId, int param)
    {
        if (Hide)
            return false;
        return ao.Call<bool>("isInterstitialAdHide2", adId, param);
    }
    #endregion
    #region  WAP 的本地插屏广告判断
    /// <summary>
    /// WAP的本地插屏广告
    /// </summary>
    /// <param name="param">对应场景的ID</param>
    public bool isNativeInterstitialAdHide(int param)
    {
        if (Hide)
            return false;
        return ao.Call<bool>("isNativeInterstitialAdHide", param);
    }
    /// <summary>
    /// 广告判断
    /// </summary>
    /// <param name="param">对应场景的ID</param>
    public bool isNativeInterstitialAdHide2(string adId, int param)
    {
        if (Hide)
            return false;
        return ao.Call<bool>("isNativeInterstitialAdHide2", adId, param);
    }
    #endregion
    #region 视频判断
    /// <summary>
    /// 视频广告判断
    /// </summary>
    /// <param name="param">对应场景的ID</param>
    public bool isRewardHide(int param)
    {
        if (Hide)
            return false;
        return ao.Call<bool>("isRewardHide", param);
    }
    #endregion


    public string GetChanel()
    {
        if (Hide)
            return "Null";
        return ao.Call<string>("UChannel");
    }
    #region 初始化配置
    #region 插屏判断
    /// <summary>
    /// 初始化广告
    /// </summary>
    /// <param name="adId">广告ID</param>
    /// <param name="openId">对应场景的ID</param>
    /// <param name="param">场景值</param>
    /// <param name="limit">每日显示上限</param>
    void UInitInterstitialAd(string adId, string openId, int param, int limit)
    {
        if (Hide)
            return;
        ao.Call("UInitInterstitialAd", ao, adId, openId, param, limit);
    }
    /// <summary>
    /// 初始化广告
    /// </summary>
    /// <param name="adId">广告ID</param>
    /// <param name="openId">对应场景的ID</param>
    /// <param name="param">场景值</param>
    /// <param name="limit">每日显示上限</param>
    void UInitInterstitialAd2(string adId, string openId, int param, int limit)
    {
        if (Hide)
            return;
        ao.Call("UInitInterstitialAd2", ao, adId, openId, param, limit);
    }
    #endregion

    #region WAP的广告配置
    void UInitNativeInterstitialAd(string adId, string openId, int param, int limit)
    {
        if (Hide)
            return;
        ao.Call("UInitNativeInterstitialAd", ao, adId, openId, param, limit);
    }
    void UInitNativeInterstitialAd2(string adId, string openId, int param, int limit)
    {
        if (Hide)
            return;
        ao.Call("UInitNativeInterstitialAd2", ao, adId, openId, param, limit);
    }

    void UInitMultipleNativeInterstitialAd(string[] adId, string openId, int param, int limit)
    {
        if (Hide)
            return;
        ao.Call("UInitMultipleNativeInterstitialAd", ao, adId, openId, param, limit);
    }

    #endregion



    #region 展示2个插屏主动发起结束的Code
    /// <summary>
    /// 初始化展示广告，当另一个叠加广告结束的时候，需要主动告诉广告结束
    /// </summary>
    /// <param name="adId"></param>
    void initInterstitialAd2_Over(string adId)
    {
        if (Hide)
            return;
        ao.Call("initInterstitialAd2_Over", adId);
    }
    #endregion


    #region 视频接口配置
    /// <summary>
    /// 广告配置
    /// </summary>
    /// <param name="adId">广告ID</param>
    /// <param name="openId">对应场景的ID</param>
    /// <param name="param">场景值</param>
    /// <param name="limit">每日显示上限</param>

    void UInitFullScreenVideo(string adId, string openId, int param, int limit)
    {
        if (Hide)
            return;
        ao.Call("UInitFullScreenVideo", ao, adId, openId, param, limit);
    }
    void UInitReward(string adId, string openId, int param, int limit)
    {
        if (Hide)
            return;
        ao.Call("UInitReward", ao, adId, openId, param, limit);
    }
    #endregion

    #region 广告配置

    void UInitBanner(string adId, string openId, int gravity, int limit)
    {
        if (Hide)
            return;
        ao.Call("UInitBanner", ao, adId, openId, gravity, limit);
    }

    /// <summary>
    /// 关闭普通的Banner
    /// </summary>
    void UCloseBanner()
    {
        if (Hide)
            return;
        ao.Call("UCloseBanner");
    }
    void UInitNativeTempletBanner(string adId, string openId, int gravity, int limit)
    {
        if (Hide)
            return;
        ao.Call("UInitNativeTempletBanner", ao, adId, openId, gravity, limit);
    }
    void UInitNativeBanner(string adId, string openId, int gravity, int limit)
    {
        if (Hide)
            return;
        ao.Call("UInitNativeBanner", ao, adId, openId, gravity, limit);
    }
    void UJump2Market()
    {
        if (Hide)
            return;
        ao.Call("UJump2Market");
    }
    /// <summary>
    /// 广告配置
    /// </summary>
    public void UShowSplashAd()
    {
        if (Hide)
            return;
        ao.Call("UShowSplashAd");
    }

    public void UPopularize()
    {
        if (Hide)
            return;
        ao.Call("UPopularize");
    }

    public void UNativeLink()
    {
        if (Hide)
            return;
        ao.Call("UNativeLink", ao);
    }

    #endregion
    #region 测试使用
    void ShowToast(string msg)
    {
        if (Hide)
            return;
        ao.Call("showToast", msg);
    }
    #endregion
    #region  ULogin SDK调用认证 UVerifiedInfo 用户行为数据 ULeisure 监测是否防沉迷

    public void ULogin(bool hasParm = false)
    {
        if (Hide)
            return;
        if (!hasParm)
            ao.Call("ULogin");
        else
            ao.Call("ULogin", ao);
    }

    public void UVerifiedInfo(bool hasParm = false)
    {
        if (Hide)
            return;
        if (!hasParm)
            ao.Call("UVerifiedInfo");
        else
            ao.Call("UVerifiedInfo", ao);

    }
    public void ULeisure(bool hasParm = false)
    {
        if (Hide)
            return;
        if (!hasParm)
            ao.Call("ULeisure");
        else
            ao.Call("ULeisure", ao);
    }
    #endregion
    #endregion 


    #region 广告展示请求
    void ShowAd(ADType AD_TYPE, int Parm = 0, string ADID = "")
    {
        if (Hide)
            return;
        switch (AD_TYPE)
        {
            case ADType.NORMAL_1:
                ao.Call("UShowInterstitialAd", Parm);
                break;
            case ADType.NORMAL_2:
                ao.Call("UShowInterstitialAd2", ADID, Parm);
                break;
            case ADType.NATIVE_1:
                ao.Call("UShowNativeInterstitialAd", Parm);
                break;
            case ADType.NATIVE_2:
                ao.Call("UShowNativeInterstitialAd2", ADID, Parm);
                break;
            case ADType.NATIVE_MUL:
                ao.Call("UShowMultipleNativeInterstitialAd", Parm);
                break;
            case ADType.BANNER:
                ao.Call("UShowBanner");
                break;
            case ADType.BANNER_NATIVE:
                ao.Call("UShowNativeBanner");
                break;
            case ADType.BANNER_TEMPLET:
                ao.Call("UShowNativeTempletBanner");
                break;
            case ADType.REWARD:
                ao.Call("UShowReward", Parm);
                break;
            case ADType.FULLSCREENVIDEO:
                ao.Call("UShowFullScreenVideo", Parm);
                break;
        }
    }

    /// <summary>
    /// 广告展示请求
    /// </summary>
    public void AdShowRequest_Unity(ADSort Sort, int ID = 0, string AD_ID = "")
    {
        print("AdShowRequest_Unity");

        if (Hide)
            return;

        if (cps|| Chanel.Contains("爱奇艺"))
        {
            if (ID == 2|| ID == 3)//插屏不显示的情况下都显示视频 
            {
                Sort = ADSort.FULLSCREENVIDEO;
            }
        }

        if(Chanel=="7723")
        {
            if (Sort != ADSort.REWARD)
                return;
        }

        if (Chanel.Contains("360"))
        {
            if (ID == 2 || ID == 3)//插屏不显示的情况下都显示视频 
            {
                ShowAd(ADType.REWARD, 201);
                return;
            }
        }

        switch (Sort)
        {
            case ADSort.BANNER:
                ShowAd(ADType.BANNER, 0, "");
                break;
            case ADSort.IMAGE:
                ShowAd(ADType.NORMAL_1, ID, "");
                break;
            case ADSort.REWARD:
                ShowAd(ADType.REWARD, ID, "");
                break;
            case ADSort.FULLSCREENVIDEO:
                ShowAd(ADType.FULLSCREENVIDEO, ID, "");
                break;
            default:
                Debug.LogError("This Sort is Undefine :" + Sort);
                break;
        }
    }
    #endregion

    #region 奖励视频展播请求
    public void OnADClick(System.Action value)
    {
        curAction = value;
        if (m_SDKType == SDKType.AD)
        {
            AdShowRequest_Unity(ADSort.REWARD, 101);
        }
        else
        {
            FindObjectOfType<TIP>().ShowMessage("暂无资源");
        }
        

    }
    #endregion

    #region 定时广告展示
    /// <summary>
    /// 延时展示Banner广告
    /// </summary>
    /// <param name="time"></param>
    IEnumerator ShowBanner(float time = 1.5f)
    {
        yield return new WaitForSeconds(time);
        AdShowRequest_Unity(ADSort.BANNER);
    }
    void UpdateShowBanner()
    {
        m_time += Time.deltaTime;
        if (m_time >= UpdateShowBannerTime)
        {
            AdShowRequest_Unity(ADSort.BANNER);
            m_time = 0;
        }
    }
    public void ActiveBanner(bool open)
    {
        if (open)
        {
            m_time = 0;
            AdShowRequest_Unity(ADSort.BANNER);
        }
        else
        {
            m_time = 0;
            UCloseBanner();
        }
    }
    #endregion


    #region 退出逻辑
    /// <summary>
    /// 退出函的调用
    /// </summary>
    public void Quit_Unity()
    {
        print("SDKQuit");


        using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");

            if (ajo != null)
            {
                //调用辅助安卓jar包中的方法
                ajo.Call("UQuitGame", ajo);
            }
        }



    }

    /// <summary>
    /// 判断退出
    /// </summary>
    public void Quit_UnityByType()
    {

        if (cps&&!Chanel.Contains("爱奇艺"))
        {
            Application.Quit();

            return;
        }
        if (m_SDKType == SDKType.AD)
        {
            Application.Quit();
            
        }
        else
        {
            Quit_Unity();
        }
    }
    #endregion

    #region 接收回调
    void onAdReady(System.Object obj)
    {
    }
    void onAdClose(System.Object obj)
    {
        string msg = "";
        if (null == obj)
        {
            return;
        }
        else
        {
            msg = obj as string;
            switch (msg)
            {
                case "":
                    m_time = 0;
                    break;
            }
        }
    }
    void onAdShow(System.Object obj)
    {
    }
    void onAdFailed(System.Object obj)
    {
    }
    void onAdClick(System.Object obj)
    {
        string msg = "";
        if (null == obj)
        {
            return;
        }
        else
        {
            msg = obj as string;

            switch (msg)
            {
                case "101":
                    UnityCallBack();
                    break;
            }
        }
    }

    /// <summary>
    /// 消息回调
    /// </summary>
    /// <param name="obj"> S1_1 S1_脚本使用  1_加载回调使用1  0_加载回调使用0</param>
    void onShowMsg(System.Object obj)
    {
        string msg = "";
        if (null == obj)
        {
            return;
        }
        else
        {
            msg = obj as string;
            string[] tmp = msg.Split('_');
            if (tmp.Length != 2)
                return;
            if (tmp[1] != "1")
                return;
            switch (tmp[0])
            {
                case "101":
                    break;
            }
        }
        return;
    }
    #endregion
    #region 登录系统

    System.Action curAction;
    void UnityCallBack()
    {
        if (curAction != null)
        {
            curAction();
        }
        curAction = null;

    }
    #endregion
}
