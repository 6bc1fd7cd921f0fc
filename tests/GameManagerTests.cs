/*
 * Checks GameManager's event queue: one event starts per frame, each delay counts from the moment
 * it is dequeued, and pausing holds a delay. Also checks the saved story progress counter that the
 * story list shows.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameManagerTests
{
    [Fact]
    public void TheQueueStartsOneEventPerFrameAndEachDelayCountsFromItsDequeue()
    {
        Player player = Player.AtHome();
        List<string> ran = new List<string>();
        for (int i = 0; i < 10; i++)
            GameManager.Instance.OnEventEnqueue(() => ran.Add("now"));
        GameManager.Instance.OnEventEnqueue(() => ran.Add("later"), 0.2f);

        // Since one event starts per frame, 0.1 seconds gets through only 2 of the 10 immediate
        // events.
        player.Do("wait 0.1");
        Assert.Equal(2, ran.Count);
        player.Do("wait 0.3");
        Assert.Equal(10, ran.Count);
        // The 0.2 second delay counts from its dequeue after the ten others, so it runs last, at
        // index 10.
        player.Do("wait 0.2");
        Assert.Equal("later", ran[10]);
    }

    [Fact]
    public void WhilePausedAQueuedDelayDoesNotRunOut()
    {
        Player player = Player.AtHome();
        bool ran = false;
        GameManager.Instance.OnEventEnqueue(() => ran = true, 0.5f);
        player.Do("wait 0.1");
        // Pausing 0.1 seconds into a 0.5 second delay holds the rest. 2 paused seconds do not fire
        // it, but 0.5 seconds after Continue do.
        GameManager.Instance.Pause();
        player.Do("wait 2");
        Assert.False(ran);

        player.Do("click Continue; wait 0.5");
        Assert.True(ran);
    }

    [Fact]
    public void AChoiceCountsOncePerStoryAndCreatingTheStoryKeepsItsProgress()
    {
        Player.AtHome();
        // Repeating choice 1 counts once, so choices 1, 1 and 2 save 2 under "StoryProgress" plus
        // the story name, and creating the story afterwards keeps that count.
        GameManager.Instance.AddStoryProgress(StoryType.STORY_3_3, 1);
        GameManager.Instance.AddStoryProgress(StoryType.STORY_3_3, 1);
        GameManager.Instance.AddStoryProgress(StoryType.STORY_3_3, 2);
        GameManager.Instance.CreatStoryProgress(StoryType.STORY_3_3);

        Assert.Equal(2, PlayerPrefs.GetInt("StoryProgressSTORY_3_3"));
    }
}
