/*
 * Checks the online part shop and the data-mining rentals: buying starts a countdown stored as a
 * date array, ads shorten it, and collecting pays out and frees the slot. A save through
 * OnApplicationPause and a fresh Start keeps the slots, topping them up to six.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class OrderTests : GameTest
{
    /// <summary>
    /// Minutes from now to a date stored as year, month, day, hour, minute, second; the result is
    /// negative once the date has passed.
    /// </summary>
    static double MinutesTo(int[] date) => (new DateTime(date[0], date[1], date[2], date[3], date[4], date[5]) - DateTime.Now).TotalMinutes;

    [Fact]
    public void OnlineOrders()
    {
        OnlineShop shop = Get<OnlineShop>();
        OnlineItemsClass order = shop.onlineItems[0];
        (int cost, int type) = (order.cost, order.type);
        int[] others = shop.onlineItems.Skip(1).Select(o => o.type).ToArray();

        Do("click boxTransform/0/buttonAction");
        Assert.Equal(100000 - cost, Balans.rub);
        Assert.Equal("Ускорить", Text("boxTransform/0/buttonAction/buttonActionText"));
        // An order arrives 180 minutes after purchase, give or take the elapsed second.
        Assert.InRange(MinutesTo(order.dateBox), 179, 180);

        // Unbought boxes reroll every 10 minutes; the bought one keeps its part.
        Do("wait 600");
        // Each unbought box's new part type is compared with the type it held before the wait.
        Assert.All(shop.onlineItems.Skip(1).Zip(others), o => Assert.NotEqual(o.Second, o.First.type));
        Assert.Equal(type, order.type);

        for (int ad = 0; ad < 5; ad++)
        {
            Do("click boxTransform/0/buttonAction");
        }
        // Five ads bring the remaining wait to 30 minutes or just under.
        Assert.InRange(MinutesTo(order.dateBox), 29, 30);
        // Another box ordered and sped up right after the last ad leaves this box's button on it.
        Do("click boxTransform/1/buttonAction", "click boxTransform/0/buttonAction", "click boxTransform/1/buttonAction");
        Assert.Equal("Получить", Text("boxTransform/0/buttonAction/buttonActionText"));

        Do("click boxTransform/0/buttonAction");
        Assert.Equal(type, Assert.Single(Control.InvComponent).type);
        // Collecting adds 50 experience to the starting 1 and hands over one part of the ordered
        // type.
        Assert.Equal(1 + 50, MathGame.Instance.exp);
        Assert.False(order.buy);
        Assert.Equal("Заказать", Text("boxTransform/0/buttonAction/buttonActionText"));

        // A save with fewer slots is topped up to six, with one card a slot.
        PlayerLoop.Broadcast("OnApplicationPause", true);
        SaveGame save = JsonUtility.FromJson<SaveGame>(PlayerPrefs.GetString("SV"));
        // Three of the six saved boxes are dropped before the restart reads the save.
        save.onlineItems.RemoveRange(3, 3);
        PlayerPrefs.SetString("SV", JsonUtility.ToJson(save));
        Start();
        Assert.Equal(6, Children("boxTransform"));
    }

    [Fact]
    public void DataMiningRental()
    {
        DataMining dataMining = Get<DataMining>();
        DataMiningClass box = dataMining.dmItems[0];
        (int cost, int coin, double payout) = (box.cost, box.typeValute, box.valValute);

        Do("click dmTransform/0/buttonAction", "wait 0.1");
        Assert.Equal(100000 - cost, Balans.rub);
        Assert.Equal("Ускорить", Text("dmTransform/0/buttonAction/buttonActionText"));
        // The rental ends box.time seconds after purchase, with two seconds allowed for the wait.
        Assert.InRange(MinutesTo(box.dateBox) * 60, box.time - 2, box.time);
        Assert.Matches(@"^\d+:\d+:\d+$", Text("dmTransform/0/timeCost"));

        // The rented box comes back with a new start, still counting down.
        PlayerLoop.Broadcast("OnApplicationPause", true);
        Start();
        dataMining = Get<DataMining>();
        box = dataMining.dmItems[0];
        Assert.Equal(100000 - cost, Balans.rub);
        // Buy flag, price, coin and payout are read back from the save.
        Assert.Equal((true, cost, coin, payout), (box.buy, box.cost, box.typeValute, box.valValute));
        Assert.Equal("Ускорить", Text("dmTransform/0/buttonAction/buttonActionText"));
        Assert.Matches(@"^\d+:\d+:\d+$", Text("dmTransform/0/timeCost"));

        // Each ad takes 30 minutes off; a box takes at most 9999 seconds.
        for (int ad = 0; ad < 6 && Text("dmTransform/0/buttonAction/buttonActionText") == "Ускорить"; ad++)
        {
            // At 30 minutes an ad and at most 9999 seconds a box, six ads are enough; the loop
            // stops as soon as the button reads collect.
            Do("click dmTransform/0/buttonAction", "wait 0.1");
        }
        Assert.Equal("Получить", Text("dmTransform/0/buttonAction/buttonActionText"));

        Do("click dmTransform/0/buttonAction");
        // The coin balance starts at zero, so it now equals the payout.
        Assert.Equal(payout, Balans.MyValutesBal[coin].val);
        Assert.Equal(1 + 50, MathGame.Instance.exp);
        Assert.False(box.buy);
        Assert.Equal("Арендовать", Text("dmTransform/0/buttonAction/buttonActionText"));
    }
}
