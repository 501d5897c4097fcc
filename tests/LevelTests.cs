/*
 * Checks that setting experience raises the player's level on the next update, and that the level
 * changes what the shop lists and how full the experience bar is.
 */
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void LevelAndExperience()
    {
        // One part is bought first so the inventory list has a card to count.
        Do("call shopPan.SetActive true", "click shopComponentTransform/0", "click infoPanelShop/buyButton");
        MathGame.Instance.exp = 1250;

        Do("wait 0.1");

        Assert.Equal(2, MathGame.Instance.playerLevel);
        // The miner opens at level 2; each part has one card, and the install list stays.
        Assert.Equal(6, Children("shopComponentTransform"));
        Assert.Equal(1, Children("invShopComponentTransform"));
        Assert.Equal(0.5f, Get<ExpControl>().GetComponent<Image>().fillAmount, 3);
    }

    [Fact]
    public void TheLevelRisesOnlyPastItsThreshold()
    {
        // Exactly 500 keeps level 1; 501 is past the threshold.
        MathGame.Instance.exp = 500;
        Do("wait 0.1");
        Assert.Equal(1, MathGame.Instance.playerLevel);

        MathGame.Instance.exp = 501;
        Do("wait 0.1");
        Assert.Equal(2, MathGame.Instance.playerLevel);
    }
}
