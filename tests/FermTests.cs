/*
 * Plays the rack and ferm side of the game through GameTest's commands and checks balances, ferm
 * and part fields, and UI text read by scene path. Racks are bought at prices rising tenfold up to
 * five, and ferms at prices that double on a rack and start higher on later racks. BuildFerm's
 * five parts are fitted, removed, started, sold, worn by mining time and restored by a paid ferm
 * action. Expected figures follow from the 100000-ruble start, BuildFerm's 36000 of parts plus a
 * 1000 ferm, and the 62 mhs the finished ferm reports.
 */
using System.Linq;
using Xunit;

public class FermTests : GameTest
{
    [Fact]
    public void Racks()
    {
        // The game starts with one rack, so this buys the second at exactly 1000000, leaving zero,
        // and the offer for the third reads ten times that.
        Balans.rub = 1000000;

        Do("call FermManager.AddRack");
        Assert.Equal(0, Balans.rub);
        Assert.Equal(3, Children("racksTransform"));
        Assert.Equal("Купить стойку за 10000000", Text("costMsg"));

        // The second rack's first ferm is offered at 2000, against 1000 on the first rack in the
        // tests below.
        Do("click racksTransform/1");
        Assert.True(Shown("fermPanel"));
        Assert.Equal("Купить ферму\n2000руб", Text("addFermGM/text"));
    }

    [Fact]
    public void RacksCostTenfoldEachUpToTheLimit()
    {
        // 1000000 + 10000000 + 100000000 + 1000000000 = 1111000000 pays for the four racks after
        // the starting one; the fifth call finds five racks and buys nothing, so the balance ends
        // at exactly zero.
        Balans.rub = 1111000000;

        for (int i = 0; i < 5; i++)
        {
            Do("call FermManager.AddRack");
        }

        Assert.Equal(0, Balans.rub);
        Assert.Equal(5, Get<FermManager>().myRack.Count);
        Assert.False(Shown("addRackButton"));
        // Even a balance far above any price cannot buy a sixth rack.
        Balans.rub = 1e12;
        Do("call FermManager.AddRack");
        Assert.Equal(5, Get<FermManager>().myRack.Count);
    }

    [Fact]
    public void FermsCostDoubleEachAndMoreOnLaterRacks()
    {
        Balans.rub = 1100000;
        // After the rack 100000 remains; rack 0's first ferm costs 1000 and the miner, its second
        // entry, 2000, so the third is offered at 4000.
        Do("call FermManager.AddRack", "click racksTransform/0", "call ControlComponent.addFerm", "call ControlComponent.addMiner");
        Assert.Equal(100000 - 1000 - 2000, Balans.rub);
        Assert.Equal("Купить ферму\n4000руб", Text("addFermGM/text"));
        Assert.True(Control.fermList[1].miner);

        // The second rack's first ferm costs 2000, taking 97000 to 95000, and its entry records
        // rack 1.
        Do("click racksTransform/1", "call ControlComponent.addFerm");
        Assert.Equal(97000 - 2000, Balans.rub);
        Assert.Equal(1, Control.fermList[2].rack);
    }

    [Fact]
    public void FermsBuyOpenBuild()
    {
        BuildFerm();

        Ferms ferm = Assert.Single(Control.fermList);
        // 36000 for the five parts and 1000 for the ferm.
        Assert.Equal(100000 - 36000 - 1000, Balans.rub);
        Assert.Equal((62, 240, 600), (ferm.mhs, ferm.power, ferm.maxPower));
        Assert.Equal((1, 2, 2), (ferm.limitCpu, ferm.limitRam, ferm.limitGpu));
        Assert.Equal("Мощность: 62mhs", Text("fermInfoPan/mhs"));
        Assert.Equal("Потребление: 240 / 600W", Text("fermInfoPan/power"));
        Assert.Equal(5, Children("fermCompopentTransform"));
        // The rack's mhs is the sum of its ferms'.
        Assert.Equal(62, Get<FermManager>().myRack[0].mhs);

        // The video card comes back off.
        Do("click fermCompopentTransform/4");
        // Taking the card off removes 50 mhs and 150 W, 62 to 12 and 240 to 90, sets the card's
        // onFarm to -1 and lowers the rack total to match.
        Assert.Equal((12, 90), (ferm.mhs, ferm.power));
        Assert.Equal(-1, Control.InvComponent[4].onFarm);
        Assert.Equal(12, Get<FermManager>().myRack[0].mhs);
        Assert.Equal("Мощность:12", Text("racksTransform/0/mhs"));
    }

    [Fact]
    public void PartsGoOnlyWhereTheirSlotHasRoom()
    {
        // Shop indices 1 and 2 are the motherboard and the processor in BuildFerm's order, so the
        // inventory holds motherboard, processor, processor, motherboard.
        Do("call shopPan.SetActive true");
        foreach (int part in new[] { 1, 2, 2, 1 })
        {
            Do("click shopComponentTransform/" + part, "click infoPanelShop/buyButton");
        }
        Do("click racksTransform/0", "call ControlComponent.addFerm", "click fermsComponentTransform/0");

        // No processor before a motherboard, one processor and one motherboard on this board.
        Do("click invShopComponentTransform/1", "click invShopComponentTransform/0", "click invShopComponentTransform/0",
            "click invShopComponentTransform/0", "click invShopComponentTransform/1");
        // Only the first motherboard and the first processor end on ferm 0; -1 marks a part on no
        // ferm.
        Assert.Equal(new[] { 0, 0, -1, -1 }, Control.InvComponent.Select(p => p.onFarm));

        // Taking the motherboard off takes the processor with it.
        Do("click fermCompopentTransform/0");
        Assert.All(Control.InvComponent, p => Assert.Equal(-1, p.onFarm));
        Ferms ferm = Control.fermList[0];
        // With its board gone the ferm has no processor, no processor limit, and produces and
        // draws nothing.
        Assert.Equal((0, 0, 0, 0), (ferm.useCpu, ferm.limitCpu, ferm.mhs, ferm.power));
    }

    [Fact]
    public void FermsRunAndManage()
    {
        BuildFerm();
        Ferms ferm = Control.fermList[0];

        // StartFerm sets the ferm's state to 500 and clears firstRun, after which the start button
        // is disabled; startStopFerm then switches the ferm on.
        Do("call ControlComponent.StartFerm");
        Assert.Equal((500, false), (ferm.state, ferm.firstRun));
        Assert.False(Clickable("startFermButton"));
        Do("call ControlComponent.startStopFerm");
        Assert.True(ferm.onRun);
        Assert.Equal("Выключить", Text("startFermButton/text"));
        Do("call ControlComponent.fermChangeValute");
        Assert.Equal(1, ferm.valute);
        Assert.Equal("ETH", Text("textFermInfoPanValute"));

        // fermToInv returns every part, leaving the ferm at 0 mhs.
        Do("call ControlComponent.fermToInv");
        Assert.All(Control.InvComponent, p => Assert.Equal(-1, p.onFarm));
        Assert.Equal(0, ferm.mhs);

        // Two parts are put back before the sale; afterwards the inventory drops from five parts
        // to three, and the balance gains half of 3000 and 5000 on top of 63000.
        Do("click invShopComponentTransform/1", "click invShopComponentTransform/0", "call ControlComponent.sellFerm");
        Assert.Empty(Control.fermList);
        Assert.Equal(3, Control.InvComponent.Count);
        Assert.Equal(63000 + (3000 + 5000) / 2, Balans.rub);
        Assert.Equal("Ферм: 0", Text("racksTransform/0/ferms"));
    }

    [Fact]
    public void OnlyACompleteFermStartsAndOnlyOnce()
    {
        BuildFerm();
        // Without its video card the ferm is refused with a message in uniInfoText, and firstRun
        // stays true.
        Do("click fermCompopentTransform/4", "call ControlComponent.StartFerm");
        Assert.Equal("Ферма не готова", Text("uniInfoText"));
        Assert.True(Control.fermList[0].firstRun);

        // Once the card is back the first StartFerm succeeds and the second is refused as already
        // running.
        Do("click invShopComponentTransform/0", "call ControlComponent.StartFerm", "call ControlComponent.StartFerm");
        Assert.Equal("Ферма уже запущена", Text("uniInfoText"));
    }

    [Fact]
    public void Mining()
    {
        RunFerm();
        double btc = Balans.MyValutesBal[0].val;

        Do("wait 10");
        // Each second at 62 mhs pays 62 × 0.00000001 BTC, so ten seconds add 0.0000062, compared
        // to 12 decimals.
        Assert.Equal(btc + 10 * 62 * 0.00000001, Balans.MyValutesBal[0].val, 12);

        Do("wait 120");
        // About two more minutes of running bring the parts' wear to one point in total and the
        // ferm's own counter to one.
        Assert.Equal(1, Control.InvComponent.Sum(p => p.state));
        Assert.Equal(1, Control.fermList[0].thisState);
    }

    [Fact]
    public void FermActions()
    {
        BuildFerm();
        // Level 2 doubles the action's charge; the card's wear of 50 is the most the action can
        // restore.
        MathGame.Instance.playerLevel = 2;
        Control.InvComponent[4].state = 50;
        Do("click fermsComponentTransform/0");

        // The charge is cost times level: 700 rubles don't cover 500 at level 2.
        Balans.rub = 700;
        Do("click actionFermTransform/0");
        // A refused action changes neither the ferm's state nor the balance.
        Assert.Equal((0, 700), (Control.fermList[0].state, Balans.rub));
        Balans.rub = 63000;

        Do("click actionFermTransform/0");
        // 10 to 30 percent of the 500 resource, capped at the ferm's wear of 50.
        Assert.Equal(50, Control.fermList[0].state);
        // 500 times level 2 is 1000, charged once.
        Assert.Equal(63000 - 500 * 2, Balans.rub);
        // The used action stays disabled until a cooldown of at most 31 seconds has run out.
        Assert.False(Clickable("actionFermTransform/0"));

        Do("wait 31");
        Assert.True(Clickable("actionFermTransform/0"));
    }
}
