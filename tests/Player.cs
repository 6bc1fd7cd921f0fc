using System;
using System.IO;
using System.Text;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the host's command runner, as a player types commands, and keeps what it
/// printed.
/// </summary>
public class Player
{
    Session session;
    readonly StringBuilder output = new StringBuilder();

    public Player(bool fresh = true)
    {
        if (fresh)
            PlayerPrefs.DeleteAll();
        Capture(() => session = Session.Start());
    }

    /// <summary>
    /// A first start, past the consent screen.
    /// </summary>
    public static Player AtHome()
    {
        Player player = new Player();
        player.Do("wait 3; click Agree");
        return player;
    }

    public string Output => output.ToString();

    public bool Quit => session.Quit;

    /// <summary>
    /// The story under the Games panel, or null at home.
    /// </summary>
    public string Story
    {
        get
        {
            Transform games = GameManager.Instance.gamesPanel;
            return games.childCount == 0 ? null : games.GetChild(0).name;
        }
    }

    /// <summary>
    /// Commands separated by ';'; returns what they printed.
    /// </summary>
    public string Do(string commands)
    {
        return Capture(() =>
        {
            foreach (string command in commands.Split(';'))
                session.Command(command);
        });
    }

    /// <summary>
    /// Starts a story as the story list does.
    /// </summary>
    public void Play(StoryType story)
    {
        Capture(() => GameManager.Instance.SelectEvent(story));
        Do("wait 0.04");
    }

    public string Capture(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        output.Append(writer);
        Xunit.Assert.DoesNotContain("exception:", writer.ToString());
        return writer.ToString();
    }
}
