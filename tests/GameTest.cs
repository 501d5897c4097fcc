using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts the game from an empty scene, a zero clock and cleared PlayerPrefs, as
/// example/ starts it, and fails if the loop printed an exception from a script.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        Start();
    }

    /// <summary>
    /// A new start of the game on what PlayerPrefs holds.
    /// </summary>
    protected static void Start()
    {
        PlayerLoop.Reset();
        UnityEngine.Random.InitState(7);
        Scene.Build();
        PlayerLoop.Load();
        PlayerLoop.Run(PlayerLoop.Step);
    }

    public void Dispose() => Assert.Equal(0, PlayerLoop.Exceptions);

    protected static void Do(params string[] commands) => Array.ForEach(commands, Commands.Run);

    protected static T Get<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static string Text(string path) => Commands.Find(path).GetComponent<Text>().text;

    protected static int Children(string path) => Commands.Find(path).transform.childCount;
}
