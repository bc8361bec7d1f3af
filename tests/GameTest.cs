using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine, fresh game data and no saved settings.</summary>
public abstract class GameTest
{
    static bool registered;

    protected GameTest()
    {
        if (!registered)
        {
            Scenes.Register();
            registered = true;
        }
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Persistence.GameData = new GameData();
        Persistence.Instance.lastScorePosition = -1;
    }

    /// <summary>Runs typed commands as the example does and returns what they printed.</summary>
    protected static string Run(params string[] lines)
    {
        StringWriter output = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(output);
        try
        {
            foreach (string line in lines)
            {
                Program.Run(line);
            }
        }
        finally
        {
            Console.SetOut(old);
        }
        return output.ToString();
    }

    protected static GameObject Find(string path) => GameObject.Find(path);

    protected static string TextOf(string path) => GameObject.Find(path).GetComponent<Text>().text;
}
