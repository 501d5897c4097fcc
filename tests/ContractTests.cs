/*
 * Plays a contract through the UI: taking the first offer with the first ferm, starting it,
 * speeding it up, finishing it and collecting the reward, and the refusals when no ferm is added
 * or a ferm held by a contract is touched.
 */
using Xunit;

public class ContractTests : GameTest
{
    /// <summary>
    /// Opens the first contract, adds the first ferm through the add-ferm panel, closes the panel
    /// and returns the contract the manager then holds.
    /// </summary>
    static Contracts TakeFirstContract()
    {
        Do("click contractTransform/0", "call ContractManager.OpenPanAddFermToContract", "click addFermTransform/0",
            "call ContractManager.ClosePanAddFermToContract");
        return Get<ContractManager>().myContract[0];
    }

    [Fact]
    public void Contracts()
    {
        RunFerm();
        Contracts contract = TakeFirstContract();
        Assert.Equal((1, 62UL), (contract.ferms, contract.mhsPower));
        Assert.Equal("Начать", Text("buttonControl/text"));

        Do("click buttonControl", "wait 5");
        // Five seconds at 62 per second give 310 of work done.
        Assert.Equal(5 * 62UL, contract.jobMhsGo);
        Assert.Equal("Ускорить", Text("buttonControl/text"));
        Do("click buttonControl");
        // Speeding up adds between 20 and 30 percent of the whole job on top of the 310.
        Assert.InRange(contract.jobMhsGo - 5 * 62, contract.jobMhs / 100 * 20, contract.jobMhs / 100 * 30);

        // The last second's work overshoots and is clamped at jobMhs.
        contract.jobMhsGo = contract.jobMhs - 1;
        Do("wait 1");
        Assert.Equal(contract.jobMhs, contract.jobMhsGo);
        Assert.Equal("Получить", Text("buttonControl/text"));
        (int gift, int coin, double value, int exp) = (contract.gift, contract.giftType, contract.giftValue, contract.exp);
        double balance = Balans.MyValutesBal[coin].val;
        int parts = Control.InvComponent.Count;

        Do("click buttonControl");
        // When gift is 0 the reward is giftValue in that coin; otherwise the inventory grows by
        // gift parts and the balance stays.
        Assert.Equal(balance + (gift == 0 ? value : 0), Balans.MyValutesBal[coin].val);
        Assert.Equal(parts + gift, Control.InvComponent.Count);
        Assert.Equal(1 + exp, MathGame.Instance.exp);
        Assert.Equal(-1, Control.fermList[0].onJob);
        Assert.False(contract.onRun);
        Assert.False(Shown("infoContractPan"));
    }

    [Fact]
    public void AContractNeedsAFermAndHoldsIt()
    {
        RunFerm();
        Do("click contractTransform/0", "click buttonControl");
        Assert.Equal("Добавьте ферму", Text("uniInfoText"));
        Assert.False(Get<ContractManager>().myContract[0].onRun);

        TakeFirstContract();
        Do("click buttonControl", "click fermsComponentTransform/0", "click fermCompopentTransform/4");
        Assert.Equal("Ферма в контракте", Text("uniInfoText"));
        Assert.Equal(0, Control.InvComponent[4].onFarm);
    }
}
