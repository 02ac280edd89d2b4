using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scenes that example/ builds, through its command reader.
/// </summary>
public abstract class Game
{
    private readonly Session session = new Session();

    // Starts the level from the title menu and waits out the intro.
    protected void Level()
    {
        session.Start();
        Run("click Start", "wait 2.6");
    }

    // Runs the commands and gives back every line they printed.
    protected List<string> Run(params string[] commands)
    {
        List<string> lines = new List<string>();
        foreach (string command in commands)
        {
            lines.AddRange(session.Run(command));
        }
        return lines;
    }

    protected static T Get<T>(string name)
    {
        return Session.Find(name).GetComponent<T>();
    }
}
