/*
 * Runs the game for one frame from a fresh start and checks the first screen: starting money, zero
 * rates for five coins, an empty first rack, the rack price and the sizes of the shop and
 * inventory lists.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartTheGame()
    {
        PlayerLoop.Run(1);

        Assert.Equal("100000", Text("allMoneyText"));
        // Each coin is written as "NAME: rate | ", so the string ends with a separator.
        Assert.Equal("BTC: 0.0 | ETH: 0.0 | LTC: 0.0 | DOGE: 0.0 | SNC: 0.0 | ", Text("viewValutesCourse"));
        Assert.Equal(5, Children("listValutePrefsTransform"));
        Assert.StartsWith("Продажа: ", Text("listValutePrefsTransform/4/sale"));
        Assert.Equal("Ферм: 0", Text("racksTransform/0/ferms"));
        Assert.Equal("Купить стойку за 1000000", Text("costMsg"));
        // Level 1 opens five of the six parts: the miner opens at level 2.
        Assert.Equal(5, Children("shopComponentTransform"));
        Assert.Equal(0, Children("invComponentTransform"));
        Assert.Equal(2, Children("ShopScrollList/contentPanel"));
        Assert.Equal(1, Children("otherShop/contentPanel"));
    }
}
