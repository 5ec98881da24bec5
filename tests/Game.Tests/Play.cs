using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

// The player's part in the tests, as the start (example/Program.cs) does it: start from Init, tap objects by name,
// type into fields, drag sliders and wait; and what the game saved, read back from its data folder.
static class Play
{
    public static void Start()
    {
        Player.Start("Init", typeof(GamePlayer).Assembly);
    }

    public static void Wait(float seconds)
    {
        Player.Run(seconds);
    }

    public static void Tap(string nameOrPath)
    {
        Assert.True(UICamera.Tap(nameOrPath), "no active object: " + nameOrPath);
    }

    public static void Type(string nameOrPath, string text)
    {
        Assert.True(UICamera.Type(nameOrPath, text), "no active field: " + nameOrPath);
    }

    public static void Slide(string nameOrPath, float value)
    {
        Assert.True(UICamera.Slide(nameOrPath, value), "no active slider: " + nameOrPath);
    }

    /// <summary>First start: the comic on the first Loading, then "Later" on the Facebook prompt (an anonymous log-in).</summary>
    public static void ToLobby()
    {
        Start();
        Wait(20);
        Tap("EnterGameBtn");
        Wait(5);
        Tap("mConnectWithFacebook/CloseBtn");
        Wait(10);
    }

    /// <summary>From a new device to episode 1's reels, past the lock-reel demo of the first spin.</summary>
    public static void ToEpisode1()
    {
        ToLobby();
        Tap("Episode1");
        Wait(20);
    }

    public static LocalUserAccount Account => LocalUserAccount.GetInstance();

    /// <summary>The account as the game saved it in its data folder.</summary>
    public static UserAccount SavedAccount()
    {
        string file = Path.Combine(Application.persistentDataPath, Global.SystemInfo.DeviceUniqueIdentifier + "_LocalUserAccount.dat");
        return JsonMapper.ToObject<UserAccount>(File.ReadAllText(file));
    }
}
