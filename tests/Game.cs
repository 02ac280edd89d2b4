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

    protected static Player Robot { get { return Get<Player>("Robot"); } }

    protected List<string> Title()
    {
        return session.Start();
    }

    // Starts the level from the title menu, waits out the intro and sets the robot's metal.
    protected void Level(int metal = 0)
    {
        Title();
        Run("click Start", "wait 2.6");
        Robot.MetalInventory = metal;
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

    protected static bool Shown(string name)
    {
        return Session.Find(name).activeInHierarchy;
    }
}
