/*
 * Checks repairing single parts, whole ferms and racks, and upgrading a part on the wheel with
 * optional turbo. Parts come from the shop's 20000 video card or from BuildFerm. Their wear is set
 * directly on Items.state before each paid action, and the charge and result are checked against
 * the balance and the part fields.
 */
using System.Linq;
using Xunit;

public class RepairTests : GameTest
{
    /// <summary>
    /// Buys the shop's fifth item, a 20000 video card, opens the inventory on it and returns its
    /// Items entry.
    /// </summary>
    static Items BuyVideoCard()
    {
        Do("call shopPan.SetActive true", "click shopComponentTransform/4", "click infoPanelShop/buyButton",
            "call shopPan.SetActive false", "call invPan.SetActive true", "click invComponentTransform/0");
        return Control.InvComponent[0];
    }

    [Fact]
    public void RepairAPart()
    {
        Items part = BuyVideoCard();
        part.state = 60;
        Do("call RepairPan.SetActive true", "call ControlComponent.ClearRepair");
        Assert.Equal("Стоимость: 4000", Text("repairComponentTransform/0/cost"));

        // Wear of 60 less 20 to 50 leaves 10 to 40.
        Do("click repairComponentTransform/0");
        // 20 to 50 percent of the 100 resource comes off the wear.
        Assert.InRange(part.state, 10, 40);
        Assert.Equal(80000 - 4000, Balans.rub);
        // The info panel shows the remaining resource, 100 less the wear.
        Assert.Equal("Ресурс: " + (100 - part.state) + " / 100% (0%) 0%", Text("infoPanelInv/state"));
        Assert.False(Clickable("repairComponentTransform/0"));

        // The repair button stays disabled for at most 21 seconds.
        Do("wait 21");
        Assert.True(Clickable("repairComponentTransform/0"));
    }

    [Fact]
    public void RepairFermsAndRacks()
    {
        BuildFerm();
        Control.InvComponent.ForEach(p => p.state = 10);

        // A ferm repair clears each part's wear and charges each part's repair price, 7200 here.
        Do("click repairFermTransform/0");
        Assert.All(Control.InvComponent, p => Assert.Equal(0, p.state));
        Assert.Equal(63000 - (600 + 1000 + 1200 + 400 + 4000), Balans.rub);

        // A full repair costs half the price of each part's worn share: 10 percent here.
        Control.InvComponent.ForEach(p => p.state = 10);
        Do("click fermsComponentTransform/0");
        // BuildFerm's parts cost 36000; 10 percent of that is 3600, and half of that is 1800.
        Assert.Equal("Полный ремонт \r\n1800", Text("costAllRapairFermText"));
        Do("call ControlComponent.fullRepairFerm");
        Assert.All(Control.InvComponent, p => Assert.Equal(0, p.state));
        Assert.Equal(55800 - 1800, Balans.rub);

        // A worn ferm on another rack keeps its wear.
        Balans.rub += 1000000 + 2000;
        // The extra money is exactly the second rack at 1000000 and its first ferm at 2000.
        Do("call FermManager.AddRack", "click racksTransform/1", "call ControlComponent.addFerm", "click racksTransform/0");
        Control.fermList[1].thisState = 5;
        Control.InvComponent.ForEach(p => p.state = 10);
        Do("call ControlComponent.checkFullRepairRack");
        // Only the first rack's ferm is priced, at the same 1800.
        Assert.Equal("Ремонт стойки \r\n1800", Text("panYesNoText"));
        Do("call ControlComponent.fullRepairRack");
        Assert.All(Control.InvComponent, p => Assert.Equal(0, p.state));
        Assert.Equal((0, 5), (Control.fermList[0].thisState, Control.fermList[1].thisState));
        Assert.Equal(54000 - 1800, Balans.rub);
        Assert.False(Shown("panYesNo"));
    }

    [Fact]
    public void PartUpgradeWheel()
    {
        Items part = BuyVideoCard();
        Do("click infoPanelInv/upButton");
        Assert.Equal("Начать\r\nза 5000", Text("typeUp"));

        // The second StartUp call charges nothing: 80000 less one 5000 leaves 75000.
        Do("call ComponetUpManager.StartUp", "wait 1", "call ComponetUpManager.StartUp");
        Assert.Equal(75000, Balans.rub);
        Assert.Equal(1, part.level);
        int[] sectors = Enumerable.Range(0, 4).Select(i => int.Parse(Text("sector" + i).TrimEnd('%'))).ToArray();
        int[] gains = { part.mhsUp, part.powerUp, part.stateUp };
        // Exactly one of the three gains is set, and its value is one of the four sector
        // percentages.
        Assert.Single(gains, g => g > 0);
        Assert.Contains(gains.Sum(), sectors);

        Do("set turboScr 0.8", "wait 0.1");
        // A turbo slider at 0.8 gives the part 30 turbo.
        Assert.Equal(30, part.turbo);

        // Opening another part while the wheel spins lands the spin on the part it was spun for.
        int landed = gains.Sum();
        Do("call invPan.SetActive false");
        BuyVideoCard();
        Items other = Control.InvComponent[1];
        Do("call ComponetUpManager.StartUp", "wait 1", "click invComponentTransform/1", "click infoPanelInv/upButton", "wait 0.1",
            "call ComponetUpManager.ClosePanel", "wait 0.1");
        // The first part gained again and reached level 2, while the second part got nothing.
        Assert.True(part.mhsUp + part.powerUp + part.stateUp > landed);
        Assert.Equal((2, 0, 0), (part.level, other.level, other.mhsUp + other.powerUp + other.stateUp));
    }

    [Fact]
    public void TurboIsTakenOnlyWhileThePartKeepsResource()
    {
        Items part = BuyVideoCard();
        part.state = 90;
        Do("click infoPanelInv/upButton", "set turboScr 1", "wait 0.1");
        // With wear at 90 the slider is held at 0.5 and no turbo is given; at wear 0 a full slider
        // gives 50.
        Assert.Equal(0, part.turbo);
        Assert.Equal(0.5f, Get<ComponetUpManager>().turboScr.value);

        part.state = 0;
        Do("set turboScr 1", "wait 0.1");
        Assert.Equal(50, part.turbo);
    }
}
