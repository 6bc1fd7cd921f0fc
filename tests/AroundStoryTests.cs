/*
 * Drives the game through a scripted Player and checks the pause, win, lose and story-list
 * screens, muting, state kept across starts, and how each channel sets up and routes ads. Each
 * test builds a Player and feeds it commands such as click, wait, send, key and show through Do.
 * It then asserts on the returned text, where native ad calls appear as lines starting with
 * "android:", and on live GameManager objects. Channel tests set the CHANNEL environment variable
 * only around a new Player, through OnChannel.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AroundStoryTests
{
    [Fact]
    public void PauseStopsTheStoryClipUntilContinue()
    {
        Player player = Player.AtHome();
        player.Play(StoryType.STORY_3_2);
        // Pausing shows full-screen ad 2, and 3 seconds later the SelectPanel still has not
        // appeared, so the story clip stands still while paused.
        Assert.Contains("android: UShowFullScreenVideo 2", player.Do("click PauseBtn; wait 3"));
        Assert.Null(GameObject.Find("SelectPanel"));

        // After Continue, 2 more seconds are enough for the clip to reach its SelectPanel.
        player.Do("click Continue; wait 2");
        Assert.NotNull(GameObject.Find("SelectPanel"));
    }

    [Fact]
    public void FromThePauseMenuStoryOpensTheListAndHomeGoesHomeWithTimeRunning()
    {
        Player player = Player.AtHome();
        // Reaches the pause menu through Start, Box and Key with their waits instead of Play, then
        // opens the story list from it.
        player.Do("click Start; click Box; wait 0.5; click Key; wait 1; click PauseBtn; click PausePanel/Story");
        Assert.True(GameManager.Instance.storyPanel.activeSelf);

        Assert.Contains("android: UShowFullScreenVideo 2", player.Do("click PausePanel/Home; wait 5"));
        Assert.Null(player.Story);
        // Going home must put timeScale back to 1, undoing the pause.
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GameManager.Instance.pausePanel.activeSelf);
        Assert.False(GameManager.Instance.storyPanel.activeSelf);
    }

    [Fact]
    public void TheLoseScreenOffersNoAfterThreeSecondsAndYesReplaysOnlyAfterTheReward()
    {
        Player player = Player.AtHome();
        player.Play(StoryType.STORY_3_2);
        player.Do("wait 2; click Lose; wait 3");
        // The lose screen is kept as the first child of gamesPanel so it can be checked later; a
        // destroyed Unity object converts to false, which Assert.False(lost) relies on.
        GameObject lost = GameManager.Instance.gamesPanel.GetChild(0).gameObject;
        // The No button is not there yet; only after another 3 seconds can it be clicked, which
        // shows ad 2 and the NoPanel.
        Assert.Contains("no button to click: No", player.Do("click No"));
        Assert.Contains("android: UShowFullScreenVideo 2", player.Do("wait 3; click No"));
        Assert.NotNull(GameObject.Find("NoPanel"));

        // Yes requests rewarded ad 101 but leaves the lose screen up; only the ad callback, sent
        // to SDKManager as onAdClick 101, removes it and replays the same story.
        Assert.Contains("android: UShowReward 101", player.Do("click Yes"));
        Assert.True(GameManager.Instance.gameLose.activeSelf);
        player.Do("send SDKManager onAdClick 101");
        Assert.False(GameManager.Instance.gameLose.activeSelf);
        Assert.False(lost);
        Assert.Equal("STORY_3_2(Clone)", player.Story);
    }

    [Fact]
    public void TheWinScreenReplaysTheLastStoryOpensTheListAndGoesHome()
    {
        Player player = Player.AtHome();
        player.Play(StoryType.STORY_3_2);
        player.Do("wait 2; click Win; wait 3");
        GameObject won = GameManager.Instance.gamesPanel.GetChild(0).gameObject;
        // Replay shows ad 3, destroys the win screen and restarts the last story.
        Assert.Contains("android: UShowFullScreenVideo 3", player.Do("click Replay"));
        Assert.False(won);
        Assert.Equal("STORY_3_2(Clone)", player.Story);
        Assert.False(GameManager.Instance.gameWin.activeSelf);

        player.Do("wait 2; click Win; wait 3");
        Assert.Contains("android: UShowFullScreenVideo 2", player.Do("click GameWin/Story"));
        Assert.True(GameManager.Instance.storyPanel.activeSelf);
        player.Do("click GameWin/Home");
        Assert.Null(player.Story);
        Assert.False(GameManager.Instance.gameWin.activeSelf);
    }

    [Fact]
    public void TheStoryListShowsEachStoryReachedWithItsProgress()
    {
        Player player = Player.AtHome();
        player.Play(StoryType.STORY_1_1);
        player.Do("click Right");
        player.Play(StoryType.STORY_3_1);
        player.Do("click PauseBtn; click PausePanel/Story");

        // STORY_1_1, reached with one of its two choices made, shows "1 / 2". STORY_1_2 was never
        // reached, so it has no entry. STORY_3_1 and the Test entry hide their progress text.
        Assert.Equal("1 / 2", GameObject.Find("STORY_1_1").transform.Find("Text").GetComponent<Text>().text);
        Assert.Null(GameObject.Find("STORY_1_2"));
        Assert.False(GameObject.Find("STORY_3_1").transform.Find("Text").gameObject.activeSelf);
        Assert.False(GameObject.Find("Test").transform.Find("Text").gameObject.activeSelf);
        Assert.Contains("android: UShowFullScreenVideo 2", player.Do("click Close"));
        Assert.False(GameManager.Instance.storyPanel.activeSelf);
    }

    [Fact]
    public void AListedStoryStartsOnlyAfterTheRewardedAdAndTheTestButtonAtOnce()
    {
        Player player = Player.AtHome();
        // CreatStoryProgress marks the story as reached, so the list shows it without playing it
        // first.
        GameManager.Instance.CreatStoryProgress(StoryType.STORY_2_2);
        Assert.Contains("android: UShowReward 101", player.Do("click Story; click STORY_2_2"));
        Assert.Null(player.Story);
        player.Do("send SDKManager onAdClick 101");
        Assert.Equal("STORY_2_2(Clone)", player.Story);
        Assert.False(GameManager.Instance.storyPanel.activeSelf);

        // The Test entry starts STORY_Main at once after ad 3, with no reward, and time runs again
        // although the game was paused.
        Assert.Contains("android: UShowFullScreenVideo 3", player.Do("click PauseBtn; click PausePanel/Story; click Test"));
        Assert.Equal("STORY_Main(Clone)", player.Story);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void WithoutAdsTheListShowsATipInsteadOfTheStory()
    {
        Player player = Player.AtHome();
        // With the SDK type set to NOAD, picking a listed story shows a tip text instead of a
        // rewarded ad, and the tip is gone within 2.5 seconds.
        SDKManager.Instance.m_SDKType = SDKType.NOAD;
        GameManager.Instance.CreatStoryProgress(StoryType.STORY_2_2);
        string output = player.Do("click Story; click STORY_2_2; show");
        Assert.Contains("Text \"暂无资源\"", output);
        Assert.DoesNotContain("UShowReward", output);
        Assert.Null(player.Story);

        Assert.DoesNotContain("暂无资源", player.Do("wait 2.5; show"));
    }

    [Fact]
    public void ASecondStartSeesTheProgressMuteAndConsentOfTheFirst()
    {
        Player first = Player.AtHome();
        first.Do("click Sound");
        first.Play(StoryType.STORY_1_1);
        first.Do("click Right");

        // Passing fresh: false starts a second Player on the first run's saved state. After 3
        // seconds it shows no bgMask, stays muted and lists the 1 / 2 progress.
        string second = new Player(fresh: false).Do("wait 3; click Story; show");
        Assert.DoesNotContain("bgMask", second);
        Assert.Contains("SoundManager (muted)", second);
        Assert.Contains("Text \"1 / 2\"", second);
    }

    [Fact]
    public void TheSoundButtonMutesTheMusicAndEveryClipUntilTappedAgain()
    {
        Player player = Player.AtHome();
        // While muted, the SoundManager is marked muted, clips log "Audio is Mute" and no sound
        // line appears.
        string muted = player.Do("click Sound; click Start; show");
        Assert.Contains("SoundManager (muted)", muted);
        Assert.Contains("Audio is Mute", muted);
        Assert.DoesNotContain("sound:", muted);

        string unmuted = player.Do("click Sound; click Box; show");
        Assert.Contains("sound: BUTTON_CLICKED", unmuted);
        Assert.DoesNotContain("(muted)", unmuted);
    }

    [Fact]
    public void DisagreeOnlyLogsAndThePoliciesPrintTheirAddressesAndOpenNothing()
    {
        Player player = new Player();
        string output = player.Do("wait 3; click DisAgree; click PrivacyPolicy; click UserAgreement; show");
        // DisAgree only logs ApplicationQuit and the Player keeps running; each policy button just
        // logs its url, and the portrait background stays.
        Assert.Contains("ApplicationQuit", output);
        Assert.False(player.Quit);
        Assert.Contains("open url: http://203.0.113.10:8001/privacy/privacy_app.html", output);
        Assert.Contains("open url: http://203.0.113.10:8001/privacy/user_agreement_app.html", output);
        Assert.Contains("BgPortrait", output);
    }

    [Theory]
    [InlineData("", "6588 6587 6540 6586", true)]
    [InlineData("233", "6739 6737 6738 6736", true)]
    [InlineData("360", "7577 7578", false)]
    [InlineData("7723", "6586", false)]
    [InlineData("7723-分", "7389 7391 7392 7390", true)]
    [InlineData("2345", "6591 6590 6741 6589", true)]
    [InlineData("爱奇艺", "6636 6635 6742 6634", true)]
    [InlineData("玩赚星球", "6769 6588 6587 6540 6586", true)]
    [InlineData("酷安", "7675 7677 7687 7676", true)]
    [InlineData("oppo", "", false)]
    public void EachChannelSetsUpItsOwnAds(string channel, string ads, bool banner)
    {
        // After 1.6 seconds, the fifth space-separated word of each UInit line is taken as an ad
        // id; the ids are joined in call order and compared. An empty channel is the default one,
        // and "oppo" makes no UInit call at all.
        string output = OnChannel(channel, player => player.Do("wait 1.6"));
        string[] lines = output.Split('\n').Where(line => line.StartsWith("android: UInit")).ToArray();
        Assert.Equal(ads, string.Join(" ", lines.Select(line => line.Split(' ')[4])));
        Assert.Equal(banner, output.Contains("android: UShowBanner"));
    }

    [Theory]
    [InlineData("", ADSort.IMAGE, 2, "android: UShowFullScreenVideo 2")]
    [InlineData("爱奇艺", ADSort.IMAGE, 3, "android: UShowFullScreenVideo 3")]
    [InlineData("7723", ADSort.IMAGE, 2, "")]
    [InlineData("7723", ADSort.REWARD, 101, "android: UShowReward 101")]
    [InlineData("360", ADSort.IMAGE, 3, "android: UShowReward 201")]
    [InlineData("oppo", ADSort.IMAGE, 2, "android: UShowInterstitialAd 2")]
    public void EachChannelRoutesAnAdRequest(string channel, ADSort sort, int id, string shown)
    {
        // Startup is given 3 seconds, then the request is made directly. Cutting the output at the
        // last AdShowRequest_Unity keeps only the android lines that follow that request; some
        // channels make no native call, and one turns an image request into a rewarded ad with
        // another id.
        string output = OnChannel(channel, player =>
            player.Do("wait 3") + player.Capture(() => SDKManager.Instance.AdShowRequest_Unity(sort, id)));
        string request = output.Substring(output.LastIndexOf("AdShowRequest_Unity"));
        Assert.Equal(shown, string.Join("", request.Split('\n').Where(line => line.StartsWith("android:"))));
    }

    [Fact]
    public void TheBannerComesEveryThirtySecondsOfGameTimeAndTheBackKeyQuits()
    {
        Player player = Player.AtHome();
        // The first banner shows between 26.5 and 27.5 seconds after reaching home.
        Assert.DoesNotContain("android: UShowBanner", player.Do("wait 26.5"));
        Assert.Contains("android: UShowBanner", player.Do("wait 1"));

        // Unlike DisAgree, the Escape key really quits the Player.
        Assert.Contains("quit", player.Do("key Escape"));
        Assert.True(player.Quit);
    }

    static string OnChannel(string channel, Func<Player, string> play)
    {
        // The finally block clears CHANNEL even when play throws, so the channel cannot leak into
        // later tests.
        Environment.SetEnvironmentVariable("CHANNEL", channel);
        try
        {
            return play(new Player());
        }
        finally
        {
            Environment.SetEnvironmentVariable("CHANNEL", null);
        }
    }
}
