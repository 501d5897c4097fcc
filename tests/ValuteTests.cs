/*
 * Checks coin trading against values read from Balans: rate drift, the sale and buy prices shown
 * per coin, a rubles-to-BTC trade with half sold back and the rest sold, and the rewarded ad
 * bonus. Do runs command strings such as click, call, set and wait.
 */
using System.Linq;
using Xunit;

public class ValuteTests : GameTest
{
    [Fact]
    public void CoinRatesDrift()
    {
        double[] before = Balans.MyValutesDelta.Select(d => d.val).ToArray();

        Do("wait 60.1");

        double[] after = Balans.MyValutesDelta.Select(d => d.val).ToArray();
        Assert.NotEqual(before, after);
        for (int i = 0; i < after.Length; i++)
        {
            Assert.InRange(after[i], -50, 50);
            double course = Balans.MyValutes[i].course;
            // The sale price is the course shifted by the delta percent: course 200 with delta 10
            // gives 220. The buy price adds the buy delta percent on top of that.
            double sale = course + course * after[i] / 100;
            Assert.Equal("Продажа: " + sale + " rub", Text("listValutePrefsTransform/" + i + "/sale"));
            Assert.Equal("Покупка: " + (sale + sale * Balans.MyValutesDeltaBuy[i].val / 100) + " rub", Text("listValutePrefsTransform/" + i + "/buy"));
        }
    }

    [Fact]
    public void TradeCoinsAtTheShiftedRate()
    {
        double price = Balans.MyValutes[0].course + Balans.MyValutes[0].course * Balans.MyValutesDelta[0].val / 100;
        // Slider 10 spends 10000 of the 100000 rubles. The buy delta percent comes off the coins:
        // price 50 gives 200 coins, and 2% leaves 196.
        double bought = 10000 / price;
        bought -= bought * Balans.MyValutesDeltaBuy[0].val / 100;

        Do("click listValutePrefsTransform/0", "call TradeManager.ChangeDirection", "set sliderTrade 10", "wait 0.1");
        Assert.Equal("Rub >> BTC", Text("textTradeValute"));
        Assert.Equal(bought.ToString("F6") + " BTC", Text("outValuteText"));
        Do("call TradeManager.GoTrade");
        Assert.Equal(90000, Balans.rub);
        Assert.Equal(bought, Balans.MyValutesBal[0].val, 12);

        // Reversing direction with the slider at 50 sells half the BTC at the sale price.
        Do("call TradeManager.ChangeDirection", "set sliderTrade 50", "wait 0.1", "call TradeManager.GoTrade");
        Assert.Equal(bought / 2, Balans.MyValutesBal[0].val, 12);
        Assert.Equal(90000 + price * bought / 2, Balans.rub, 6);

        Do("call Balans.saleValute 0");
        Assert.Equal(0, Balans.MyValutesBal[0].val);
        Assert.Equal(90000 + price * bought, Balans.rub, 6);
    }

    [Fact]
    public void RewardedBonusTimesLevel()
    {
        MathGame.Instance.playerLevel = 2;

        Do("call Balans.ShowRewardedAd");

        // The test expects the reward times level 2, so the bonus must be even and at most 2 ×
        // 9999 = 19998.
        double bonus = Balans.rub - 100000;
        Assert.InRange(bonus, 1000, 19998);
        Assert.Equal(0, bonus % 2);
        Assert.Equal("Вы получили " + bonus + "руб", Text("endAdText"));
        Assert.True(Shown("endAdPan"));
        Assert.True(Shown("adPan"));
    }
}
