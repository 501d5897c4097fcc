/*
 * Checks the power bill kept by CheckPay through scripted steps and waits: the meter rising with
 * time, a bill priced at the player's level, full and partial payments, the keypad sum, and fines
 * once the payment date has passed.
 */
using System;
using Xunit;

public class BillTests : GameTest
{
    [Fact]
    public void PowerBill()
    {
        RunFerm();
        CheckPay pay = Get<CheckPay>();
        float meter = pay.newData;
        Do("wait 10");
        // Ten seconds move the meter on by 0.24, compared to four decimal places.
        Assert.Equal(meter + 0.24f, pay.newData, 4);

        // The tariff is the player's level.
        MathGame.Instance.playerLevel = 2;
        pay.newData = 1000;
        Do("wait 10");
        Assert.Equal("Оплатить: 2000 руб.", Text("electroBalansText"));
        double rub = Balans.rub;
        Do("call CheckPay.payOne");
        Assert.Equal(rub - 2000, Balans.rub);
        Assert.Equal(pay.newData, pay.lastData);

        Do("call CheckPay.pressKey 1", "call CheckPay.pressKey 5");
        Assert.Equal((15, "Внести: 15"), (pay.countPay, Text("countPayText")));
        Do("call CheckPay.pressReset");
        Assert.Equal(0, pay.countPay);

        pay.datePay = Date(DateTime.Now.AddDays(-3));
        Do("call CheckPay.checkFine");
        Assert.Equal(3, pay.fineX);
        Do("wait 10");
        Assert.True(Shown("thisPanel"));
        Assert.False(Clickable("cancellButton"));
        Assert.Equal("Время платить по счетам!!!", Text("countPayText"));

        // With its last ferm sold, the meter stands still.
        Do("call ControlComponent.sellFerm");
        float sold = pay.newData;
        Do("wait 10");
        Assert.Equal(sold, pay.newData);
    }

    [Fact]
    public void APartialPaymentTakesAllRublesAndALateOneAddsAFine()
    {
        CheckPay pay = Get<CheckPay>();
        pay.newData = 1000;
        Do("wait 10");
        Balans.rub = 500;
        // A date 25 hours back counts as one day late, so fineX is expected to become 1.
        pay.datePay = Date(DateTime.Now.AddHours(-25));

        Do("call CheckPay.payOne");

        Assert.Equal(0, Balans.rub);
        Assert.Equal(1, pay.fineX);
        // Expected 495: the 500 roubles paid, less one hundredth of them.
        Assert.Equal(500 - 500 / 100f, pay.lastData, 3);
        Assert.Equal(505, pay.costPay);
        Assert.Equal(50, pay.fineXCost);
    }
}
