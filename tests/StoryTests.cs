/*
 * Runs the game through Player, which feeds semicolon-separated commands to the host's command
 * runner and returns what they printed, then checks the scene that results. Each test builds a new
 * Player, which clears PlayerPrefs, and most pass the consent screen with AtHome. They start a
 * story with Play, let time pass with wait commands, and then check the story object under the
 * Games panel, the win and lose screens and the saved progress keys. The assembly attribute in
 * Player.cs runs these tests one at a time, because they all read the shared GameManager.Instance.
 */
using UnityEngine;
using Xunit;

public class StoryTests
{
    [Fact]
    public void TheSplashLoadsTheGameAndAfterConsentTheHomeScreenTakesStart()
    {
        Player player = new Player();
        // At 1.9 seconds the splash has not loaded the Game scene yet. The next wait of 0.2
        // seconds crosses the load, so the two waits place it between 1.9 and 2.1 seconds.
        Assert.DoesNotContain("scene: Game", player.Do("wait 1.9"));

        string game = player.Do("wait 0.2; show");
        Assert.Contains("android: UShowFullScreenVideo 1001", game);
        Assert.Contains("scene: Game", game);
        Assert.Contains("BgPortrait", game);
        // No orientation is set here, so the portrait background is expected. The next test sets
        // landscape.
        Assert.DoesNotContain("BgLandscape", game);

        player.Do("click Agree; click Start");
        // Story names the first child of the Games panel, and Unity adds "(Clone)" to the names of
        // instantiated objects.
        Assert.Equal("STORY_Main(Clone)", player.Story);
    }

    [Fact]
    public void InLandscapeTheConsentScreenShowsItsLandscapeLayout()
    {
        Player player = new Player();
        // The orientation is set before any wait, so it is already in place when the Game scene
        // loads within the 2.5 seconds.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        string game = player.Do("wait 2.5; show");
        Assert.Contains("BgLandscape", game);
        Assert.DoesNotContain("BgPortrait", game);
    }

    /// <summary>
    /// Each row gives the starting story, the commands, the story left on the panel, the screen
    /// shown (null for none) and the recorded choice. A choice of 0 means no key is saved. Rows
    /// with two clicks check that only the first click counts: on STORY_1_1, "click Left; click
    /// Right" still reaches STORY_2_1 with choice 1.
    /// </summary>
    [Theory]
    [InlineData(StoryType.STORY_Main, "click Box; wait 0.5; click Fire; wait 8.5", "STORY_1_2", null, 0)]
    [InlineData(StoryType.STORY_Main, "click Box; wait 0.5; click Key; wait 4.5", "STORY_1_1", null, 0)]
    [InlineData(StoryType.STORY_Main, "click Box; wait 0.5; click Poster; wait 1.5; click Hole; wait 1.5", "STORY_1_3", null, 0)]
    [InlineData(StoryType.STORY_1_1, "click Left; wait 4", "STORY_2_1", null, 1)]
    [InlineData(StoryType.STORY_1_1, "click Right; wait 2.5", "END_1_1", null, 2)]
    [InlineData(StoryType.STORY_1_1, "click Left; click Right; wait 4", "STORY_2_1", null, 1)]
    [InlineData(StoryType.STORY_1_2, "click Left; wait 5", "END_1_1", null, 1)]
    [InlineData(StoryType.STORY_1_2, "click Right; wait 3", "STORY_2_2", null, 2)]
    [InlineData(StoryType.STORY_1_2, "click Left; click Right; wait 5", "END_1_1", null, 1)]
    [InlineData(StoryType.STORY_1_3, "click Right; wait 3.5", "STORY_2_3", null, 2)]
    [InlineData(StoryType.STORY_1_3, "click Left; wait 4", "END_1_3", null, 1)]
    [InlineData(StoryType.STORY_1_3, "click Right; click Left; wait 3.5", "STORY_2_3", null, 2)]
    [InlineData(StoryType.STORY_2_1, "click Prop1; wait 4", "END_2_1_1", null, 1)]
    [InlineData(StoryType.STORY_2_1, "click Prop2; wait 6", "END_2_1_2", null, 2)]
    [InlineData(StoryType.STORY_2_1, "click Prop3; wait 9.5", "STORY_3_1", null, 3)]
    [InlineData(StoryType.STORY_2_2, "click Hat; wait 6.5", "STORY_3_2", null, 1)]
    [InlineData(StoryType.STORY_2_2, "click Win; wait 2", "END_2_2", null, 2)]
    [InlineData(StoryType.STORY_2_2, "click Win; click Hat; wait 2", "END_2_2", null, 2)]
    [InlineData(StoryType.STORY_2_3, "click Trash; wait 5.5", "STORY_3_3", null, 2)]
    [InlineData(StoryType.STORY_2_3, "click Left; wait 4", "STORY_2_3", "GameLose", 1)]
    [InlineData(StoryType.STORY_3_2, "wait 2; click Win; wait 3", "STORY_3_2", "GameWin", 1)]
    [InlineData(StoryType.STORY_3_2, "wait 2; click Lose; wait 3", "STORY_3_2", "GameLose", 2)]
    [InlineData(StoryType.STORY_3_3, "wait 2.5; click Escape; wait 4", "STORY_3_3", "GameWin", 1)]
    [InlineData(StoryType.STORY_3_3, "wait 7", "STORY_3_3", "GameLose", 2)]
    public void EachChoiceLeadsToItsStoryOrScreenAndIsRecorded(StoryType story, string commands, string next, string screen, int choice)
    {
        Player player = Player.AtHome();
        player.Play(story);
        player.Do(commands);

        Assert.Equal(next + "(Clone)", player.Story);
        Assert.Equal(screen == "GameWin", GameManager.Instance.gameWin.activeSelf);
        Assert.Equal(screen == "GameLose", GameManager.Instance.gameLose.activeSelf);
        // The key joins the enum name and the choice. For example, STORY_1_1 with choice 2 gives
        // "StoryProgressSTORY_1_12".
        Assert.Equal(choice != 0, PlayerPrefs.HasKey("StoryProgress" + story + choice));
    }

    [Fact]
    public void AHitInEachWindowOfStory31WinsThroughWin31()
    {
        Player player = Player.AtHome();
        player.Play(StoryType.STORY_3_1);
        // One hit at 2.5 seconds and one at 5 seconds land in the two windows, and by 8.5 seconds
        // WIN_3_1 has replaced the story.
        player.Do("wait 2.5; click Hit; wait 2.5; click Hit; wait 3.5");
        Assert.Equal("WIN_3_1(Clone)", player.Story);

        player.Do("wait 2.5");
        Assert.True(GameManager.Instance.gameWin.activeSelf);
    }

    [Fact]
    public void AMissedWindowOfStory31LosesAndStopsItsClip()
    {
        Player player = Player.AtHome();
        player.Play(StoryType.STORY_3_1);
        player.Do("wait 2.5; click Hit; wait 4");

        Assert.True(GameManager.Instance.gameLose.activeSelf);
        // An Animator speed of 0 freezes the clip in place.
        Assert.Equal(0f, GameManager.Instance.gamesPanel.GetChild(0).GetComponent<Animator>().speed);
        Assert.Contains("animation: LOSE", player.Do("wait 2; show"));
        Assert.False(GameManager.Instance.gameWin.activeSelf);
    }

    [Theory]
    [InlineData(StoryType.END_1_1, "LOSE_1_1", "Gun1", "Fail")]
    [InlineData(StoryType.END_1_3, "LOSE_1_3", "Water", "Fail")]
    [InlineData(StoryType.END_2_1_1, "LOSE_2_1_1", "CarCrash", "Fail")]
    [InlineData(StoryType.END_2_1_2, "LOSE_2_1_2", "Fail", "Fail")]
    [InlineData(StoryType.END_2_2, "LOSE_2_2", "Scream", "Fail")]
    [InlineData(StoryType.WIN_3_1, "Win_3_1", "GlassBroked", "Success")]
    public void EachEndingPlaysItsClipAndSoundAndEndsOnItsScreen(StoryType ending, string clip, string sound, string end)
    {
        Player player = Player.AtHome();
        player.Play(ending);
        // The clip and the final sound are read from this step's output. The story sound is read
        // from all output because it may have printed during Play.
        string output = player.Do("wait 3; show");

        Assert.Contains(ending + "(Clone) clip: " + clip, output);
        Assert.Contains("sound: " + sound, player.Output);
        Assert.Contains("sound: " + end, output);
        Assert.Equal(end == "Success", GameManager.Instance.gameWin.activeSelf);
        Assert.Equal(end == "Fail", GameManager.Instance.gameLose.activeSelf);
    }
}
