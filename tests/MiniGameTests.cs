/*
 * Drives the slot machine, the hacking game, the spinner clicker and the tax sorter through their
 * public calls, with GameTest's seed 7 fixing the random outcomes the comments name. Balances are
 * set in MyValutesBal by coin index beforehand, and each game is checked by the coin and
 * experience it pays and the texts it shows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MiniGameTests : GameTest
{
    [Fact]
    public void SlotMachine()
    {
        Balans.MyValutesBal[3].val = 100;
        // Three changeValute calls move the slot machine to coin 3 and the bet calls leave the bet
        // at 5, which roll takes at once.
        Do("call MachineGame.changeValute", "call MachineGame.changeValute", "call MachineGame.changeValute",
            "call MachineGame.changeBetUp", "call MachineGame.changeBetUp", "call MachineGame.changeBetDown", "call MachineGame.roll");
        Assert.Equal(95, Balans.MyValutesBal[3].val);
        Assert.Equal("Ожидайте", Text("result"));

        Do("wait 2.6");
        // A win pays 10, twice the bet, and 5 × 5 experience on top of the starting 1; a loss pays
        // nothing.
        bool won = Balans.MyValutesBal[3].val == 105;
        Assert.Equal(won ? "Выгрыш: 10DOGE" : "Проигрыш", Text("result"));
        Assert.Equal(won ? 105 : 95, Balans.MyValutesBal[3].val);
        Assert.Equal(won ? 1 + 5 * 5 : 1, MathGame.Instance.exp);
        Assert.True(Clickable("startButton"));

        // A bet or coin changed during a spin is for the next one; with seed 7 this spin wins.
        Do("call MachineGame.roll", "call MachineGame.changeBetUp", "call MachineGame.changeValute", "wait 2.6");
        Assert.Equal("Выгрыш: 10DOGE", Text("result"));
        // The second spin still stakes 5 of coin 3 and pays 10 of it, and coin 4 stays at zero.
        Assert.Equal((won ? 110 : 100, 0), (Balans.MyValutesBal[3].val, Balans.MyValutesBal[4].val));
    }

    [Fact]
    public void ABetAboveTheBalanceIsRefused()
    {
        Balans.MyValutesBal[0].val = 3;
        Get<MachineGame>().bet = 5;

        // A bet of 5 against a balance of 3 is refused: nothing is taken and no spin starts.
        Do("call MachineGame.roll");

        Assert.Equal(3, Balans.MyValutesBal[0].val);
        Assert.False(Get<MachineGame>().action);
    }

    static void StartHack()
    {
        // Every coin at 8 covers both the entry price and a doubled loss.
        Balans.MyValutesBal.ForEach(b => b.val = 8);
        Do("call HackManager.setGame", "call HackManager.startHack");
    }

    /// <summary>
    /// Returns the name of the first bit whose text does or does not match rightText, used as a
    /// child path under hackPan.
    /// </summary>
    static string Bit(bool right) => Get<HackManager>().bitText.First(t => (t.text == Text("rightText")) == right).name;

    [Fact]
    public void HackAttack()
    {
        Balans.MyValutesBal.ForEach(b => b.val = 8);
        Do("call HackManager.setGame");
        HackManager hack = Get<HackManager>();
        Assert.True(Shown("preHackPan"));
        Assert.Equal(2, hack.countVal);
        // Paying takes countVal, 2, from the chosen coin and closes the main panel.
        Do("call HackManager.pay");
        Assert.Equal(6, Balans.MyValutesBal[hack.typeVal].val);
        Assert.False(Shown("mainPan"));

        StartHack();
        for (int i = 0; i < hack.needCount; i++)
        {
            Do("click hackPan/" + Bit(true));
        }
        Assert.Equal("Вы победили", Text("resultText"));
        Do("click resultButton");
        Assert.False(Shown("mainPan"));
        // A won attack started without pay leaves every balance at 8.
        Assert.All(Balans.MyValutesBal, b => Assert.Equal(8, b.val));

        // The next attack's timer counts alone.
        StartHack();
        // Five seconds into a fresh attack the timer shows 10.
        Do("wait 5");
        Assert.Equal("10", Text("timerText"));
    }

    [Fact]
    public void AWrongPickOrTheTimerLosesDouble()
    {
        StartHack();
        Do("click hackPan/" + Bit(false));
        HackManager hack = Get<HackManager>();
        Assert.Equal("Вы проиграли\r\nЗаплатите: 4.000000" + Balans.MyValutes[hack.typeVal].Name, Text("resultText"));
        Do("click resultButton");
        // A loss costs twice countVal: 8 less 4 leaves 4.
        Assert.Equal(4, Balans.MyValutesBal[hack.typeVal].val);

        StartHack();
        // A right pick does not stop the clock: after 15 more seconds the attack is lost.
        Do("click hackPan/" + Bit(true), "wait 15");
        Assert.StartsWith("Вы проиграли", Text("resultText"));
    }

    [Fact]
    public void Clicker()
    {
        Rigidbody spin = Commands.Find("spin").GetComponent<Rigidbody>();
        for (int round = 0; round < 4; round++)
        {
            string task = Text("dirText");
            (double coins, int exp) = (Balans.MyValutesBal[4].val, MathGame.Instance.exp);
            if (task.StartsWith("Сделать: "))
            {
                // A counted task names its click count as the second space-separated word, so that
                // many presses are sent before the release.
                int clicks = int.Parse(task.Split(' ')[1]);
                Do(Enumerable.Repeat("call SpinAction.OnMouseDown", clicks).Append("call SpinAction.OnMouseUp").Append("wait 0.1").ToArray());
            }
            else if (task == "Удерживать")
            {
                Do("call SpinAction.OnMouseDown", "wait 7.1", "call SpinAction.OnMouseUp");
            }
            else
            {
                // The spinner is stopped first so that the drag of 300 or -300 alone sets its
                // direction.
                spin.angularVelocity = Vector3.zero;
                Do("drag SpinAction " + (task == "Крутить направо" ? 300 : -300), "wait 0.5");
            }
            Assert.True(Balans.MyValutesBal[4].val > coins, task);
            // Every completed task raises coin 4 and adds at least 25 experience.
            Assert.True(MathGame.Instance.exp >= exp + 25, task);
        }
    }

    [Fact]
    public void TaxSorting()
    {
        Do("call TaxManager.spawnTax");
        // Right answers of either type each count one; with seed 7 both types come up.
        for (int right = 1; right <= 2; right++)
        {
            bool type = Commands.Find("spawn/0").GetComponent<OnTax>().type;
            // The spawned tax goes into the block its type field calls for; each right answer
            // raises count by one, and a new tax takes its place.
            Do("call " + (type ? "yesBlock" : "noBlock") + ".OnTriggerEnter2D @spawn/0");
            Assert.Equal(right, Get<TaxManager>().count);
            Assert.Equal(1, Children("spawn"));
        }
    }

    [Fact]
    public void AWrongTaxAnswerChangesNothing()
    {
        Do("call TaxManager.spawnTax");
        bool type = Commands.Find("spawn/0").GetComponent<OnTax>().type;

        Do("call " + (type ? "noBlock" : "yesBlock") + ".OnTriggerEnter2D @spawn/0");

        Assert.Equal(0, Get<TaxManager>().count);
        // A wrong block takes the tax away without counting or replacing it.
        Assert.Equal(0, Children("spawn"));
    }
}
