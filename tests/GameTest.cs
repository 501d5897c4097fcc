using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts the game from an empty scene, a zero clock and cleared PlayerPrefs, as
/// example/ starts it, plays it with the example's commands, and fails if the loop printed an
/// exception from a script.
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

    protected static ControlComponent Control => Get<ControlComponent>();

    protected static Balans Balans => Balans.Instance;

    protected static void Do(params string[] commands) => Array.ForEach(commands, Commands.Run);

    protected static T Get<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static string Text(string path) => Commands.Find(path).GetComponent<Text>().text;

    protected static int Children(string path) => Commands.Find(path).transform.childCount;

    protected static bool Shown(string path) => Commands.Find(path).activeInHierarchy;

    /// <summary>
    /// A time as the scripts store it: year, month, day, hour, minute, second.
    /// </summary>
    protected static int[] Date(DateTime time) => new[] { time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second };

    protected static bool Clickable(string path) => Commands.Find(path).GetComponent<Button>().interactable;

    /// <summary>
    /// Buys a power supply, a motherboard, a processor, memory and a video card, buys a ferm on the
    /// first rack, opens it and puts the parts on, the motherboard first: 62 mhs at 240 of 600 W.
    /// </summary>
    protected static void BuildFerm()
    {
        Do("call shopPan.SetActive true");
        for (int i = 0; i < 5; i++)
        {
            Do("click shopComponentTransform/" + i, "click infoPanelShop/buyButton");
        }
        Do("call shopPan.SetActive false", "click racksTransform/0", "call ControlComponent.addFerm",
            "click fermsComponentTransform/0", "click invShopComponentTransform/1");
        for (int i = 0; i < 4; i++)
        {
            Do("click invShopComponentTransform/0");
        }
    }

    /// <summary>
    /// The built ferm switched on and mining.
    /// </summary>
    protected static void RunFerm()
    {
        BuildFerm();
        Do("call ControlComponent.startStopFerm", "wait 1");
    }
}
