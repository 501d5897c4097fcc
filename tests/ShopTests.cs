/*
 * Checks the component shop, the inventory list and the separate ShopScrollList screens: type
 * filters, the info panels' names and prices, buying into and selling from the inventory, and
 * refusals when money runs short.
 */
using System.Linq;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void ShopBrowseFilterInfoBuy()
    {
        // Type 5 leaves one card in the shop, the RX 570.
        Do("call ControlComponent.addItemShopType 5");
        Assert.Equal(1, Children("shopComponentTransform"));

        Do("call shopPan.SetActive true", "click shopComponentTransform/0");
        Assert.Equal("Видеокарта RX 570", Text("infoPanelShop/name"));
        Assert.Equal("Стоимость 20000руб", Text("infoPanelShop/price"));

        Do("click infoPanelShop/buyButton");
        Assert.Equal(80000, Balans.rub);
        Items part = Assert.Single(Control.InvComponent);
        // A new part is type 5, on no ferm and unworn.
        Assert.Equal((5, -1, 0), (part.type, part.onFarm, part.state));
        Assert.Equal(1, Children("invComponentTransform"));
    }

    [Fact]
    public void InventoryListFilterInfoSell()
    {
        Do("call shopPan.SetActive true", "click shopComponentTransform/0", "click infoPanelShop/buyButton",
            "click shopComponentTransform/4", "click infoPanelShop/buyButton", "call shopPan.SetActive false");
        Assert.Equal(2, Children("invComponentTransform"));
        // Of a power supply and the video card, only the card passes the type filter.
        Do("call ControlComponent.addItemInvType 5");
        Assert.Equal(1, Children("invComponentTransform"));

        Do("call invPan.SetActive true", "click invComponentTransform/0");
        Assert.Equal("Видеокарта RX 570", Text("infoPanelInv/name"));
        // The sell price is half of the 20000 paid.
        Assert.Equal("Стоимость 10000руб", Text("infoPanelInv/price"));

        Do("click infoPanelInv/upButton", "click infoPanelInv/sellButton", "wait 0.1");
        // 3000 and 20000 paid, 10000 back.
        Assert.Equal(100000 - 3000 - 20000 + 10000, Balans.rub);
        Assert.Equal("Блок питания 600W", Assert.Single(Control.InvComponent).itemName);
        Assert.False(Shown("upPan"));
        // Selling closed the part's upgrade panel and hid the info panel; the next card shows
        // the info panel again.
        Do("click invComponentTransform/0");
        Assert.Equal("Блок питания 600W", Text("infoPanelInv/name"));
    }

    [Fact]
    public void TwoListItemShop()
    {
        ShopScrollList shop = Commands.Find("ShopScrollList").GetComponent<ShopScrollList>();
        ShopScrollList inventory = Commands.Find("otherShop").GetComponent<ShopScrollList>();
        ShopScrollList ferm = Commands.Find("fermComp").GetComponent<ShopScrollList>();

        // Buying from ShopScrollList charges 15 rubles, adds the GTX 1060 to the end of
        // otherShop's list and closes the info panel.
        Do("click ShopScrollList/contentPanel/0");
        Assert.Equal(("GTX 1060", "Купить"), (Text("nameOfComponet"), Text("buyComponent/text")));
        Do("click buyComponent");
        Assert.Equal(100000 - 15, Balans.rub);
        Assert.Equal(35, shop.gold);
        Assert.Equal(new[] { "DDR4 8GB", "GTX 1060" }, inventory.itemList.Select(i => i.itemName));
        Assert.Equal(2, Children("otherShop/contentPanel"));
        Assert.False(Shown("infoItemPan"));

        Do("click otherShop/contentPanel/0");
        Assert.Equal("Продать", Text("buyComponent/text"));
        // Selling DDR4 8GB pays 8 rubles, lowers the shop's gold by the same 8 and appends the
        // item to the shop list.
        Do("click buyComponent");
        Assert.Equal(100000 - 15 + 8, Balans.rub);
        Assert.Equal(27, shop.gold);
        Assert.Equal(new[] { "Блок питания 500W", "DDR4 8GB" }, shop.itemList.Select(i => i.itemName));

        // A ferm list moves its item at once, with no info panel.
        Do("click fermComp/contentPanel/0");
        Assert.Empty(ferm.itemList);
        Assert.Equal("Core i5", inventory.itemList.Last().itemName);
    }

    [Fact]
    public void NothingIsBoughtWithoutMoney()
    {
        // 100 rubles covers none of the part, rack, ferm, order or rental.
        Balans.rub = 100;

        Do("call shopPan.SetActive true", "click shopComponentTransform/0", "click infoPanelShop/buyButton",
            "call FermManager.AddRack", "click racksTransform/0", "call ControlComponent.addFerm",
            "click boxTransform/0/buttonAction", "click dmTransform/0/buttonAction");

        Assert.Equal(100, Balans.rub);
        Assert.Empty(Control.InvComponent);
        Assert.Empty(Control.fermList);
        // The starting rack is still the only one.
        Assert.Single(Get<FermManager>().myRack);
        Assert.False(Get<OnlineShop>().onlineItems[0].buy);
        Assert.False(Get<DataMining>().dmItems[0].buy);
    }
}
