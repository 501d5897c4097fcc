using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    /// <summary>
    /// Moves the saved time back, as if the player had been away that long.
    /// </summary>
    static void AwayFor(TimeSpan away)
    {
        SaveGame save = JsonUtility.FromJson<SaveGame>(PlayerPrefs.GetString("SV"));
        int[] d = save.dateSG;
        save.dateSG = Date(new DateTime(d[0], d[1], d[2], d[3], d[4], d[5]) - away);
        PlayerPrefs.SetString("SV", JsonUtility.ToJson(save));
    }

    [Fact]
    public void SaveAndOfflineProgress()
    {
        RunFerm();
        Do("click contractTransform/0", "call ContractManager.OpenPanAddFermToContract", "click addFermTransform/0", "click buttonControl");
        Get<ContractManager>().myContract[0].jobMhs = 10000000;
        PlayerLoop.Broadcast("OnApplicationPause", true);
        Assert.True(PlayerPrefs.HasKey("SV"));
        (double rub, double btc, float meter) = (Balans.rub, Balans.MyValutesBal[0].val, Get<CheckPay>().newData);
        ulong work = Get<ContractManager>().myContract[0].jobMhsGo;
        AwayFor(TimeSpan.FromHours(1));

        Start();

        Assert.Equal(rub, Balans.rub);
        Assert.Single(Control.fermList);
        // An hour, the second the save time leaves out, and the first second of the new start.
        Assert.InRange(Balans.MyValutesBal[0].val - btc, 62 * 3600 * 0.00000001, 62 * 3603 * 0.00000001);
        Assert.Equal(60 / 5, Control.InvComponent.Sum(p => p.state));
        Assert.InRange(Get<ContractManager>().myContract[0].jobMhsGo - work, 62 * 3600UL, 62 * 3603UL);
        // Half of 0.24 kW for each ten seconds away, then the meter's first tick of the new start.
        Assert.InRange(Get<CheckPay>().newData - meter, 43.2f + 0.24f - 0.01f, 43.2f + 0.24f + 0.02f);

        // Back on screen at once: nothing more is due.
        btc = Balans.MyValutesBal[0].val;
        PlayerLoop.Broadcast("OnApplicationPause", false);
        Assert.InRange(Balans.MyValutesBal[0].val - btc, 0, 62 * 2 * 0.00000001);
    }

    [Fact]
    public void AwayPastAFermsResourceWearsItOutAndPaysOnlyWhatItCovered()
    {
        RunFerm();
        PlayerLoop.Broadcast("OnApplicationPause", true);
        double btc = Balans.MyValutesBal[0].val;
        AwayFor(TimeSpan.FromDays(3));

        Start();

        // 500 points of resource last 2500 minutes.
        Assert.All(Control.InvComponent, p => Assert.Equal(100, p.state));
        Assert.Equal(btc + 62 * 2500 * 60 * 0.00000001, Balans.MyValutesBal[0].val, 9);
        Do("wait 2");
        Assert.False(Control.fermList[0].onMine);

        // Repaired, then away as long with no new start: back on screen it is worn out and stops.
        Do("click racksTransform/0", "click fermsComponentTransform/0", "call ControlComponent.fullRepairFerm", "wait 1");
        Assert.True(Control.fermList[0].onMine);
        PlayerLoop.Broadcast("OnApplicationPause", true);
        SaveGame save = (SaveGame)typeof(ControlComponent).GetField("sv", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Control);
        save.dateSG = Date(DateTime.Now.AddDays(-3));
        PlayerLoop.Broadcast("OnApplicationPause", false);
        Do("wait 2");
        Assert.All(Control.InvComponent, p => Assert.Equal(100, p.state));
        Assert.False(Control.fermList[0].onMine);
    }
}
