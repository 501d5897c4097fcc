/*
 * Bills electricity for the running ferms: scorePay adds their power to the newData meter every 10
 * seconds and prices the difference from lastData at the player's level, plus a fine of 10 percent
 * per fineX step. datePay stores the last payment time; 24 hours later checkBlock opens the panel
 * and disables cancelling while rub is positive. payOne either pays in full or, when rub falls
 * short, spends the whole balance on a partial payment that may raise the fine; both restart the
 * deadline. pressKey and pressReset edit a typed amount.
 */
using UnityEngine;
using UnityEngine.UI;


using System.Collections;

public class CheckPay : MonoBehaviour
{

    private MathGame mathGame;
    private ControlComponent controlComponent;

    public GameObject thisPanel;

    private Balans balans;

    /// <summary>
    /// Overwritten on every scorePay tick with the player's level, so the price per unit rises with
    /// level.
    /// </summary>
    public float costKWH;
    /// <summary>
    /// lastData is the meter value paid up to and newData the running meter; their difference is
    /// the unpaid amount.
    /// </summary>
    public float lastData;
    public float newData;
    public float allPower;

    public GameObject panOne;
    public GameObject panTwo;

    public Text electroBox;
    public Text electroOldText;
    public Text electroNewText;
    public Text electroBalansText;
    public Text paySecText;
    public Text costKText;
    public Text fineText;

    public int bal;
    public int countPay;
    public string countPayStr;

    public Text countPayText;


    /// <summary>
    /// fineX counts 10 percent steps from 0 to 10; fineXCost is that share of costPay in rub,
    /// truncated to an int.
    /// </summary>
    public int fineX;
    public int fineXCost;

    /// <summary>
    /// Last payment time as year, month, day, hour, minute, second; a zero year means none yet, and
    /// scorePay stamps the current time on its first tick.
    /// </summary>
    public int[] datePay = new int[6];

    public int costPay;

    public Button cancellButton;

    // Use this for initialization
    void Start()
    {
        mathGame = FindObjectOfType<MathGame>();
        controlComponent = FindObjectOfType<ControlComponent>();
        balans = FindObjectOfType<Balans>();

        StartCoroutine(scorePay());
    }

    // Update is called once per frame
    void Update()
    {
        if (thisPanel.activeSelf)
        {
            checkBlock();
        }

        // Rebuilds an array with fewer than six entries and stamps the current time, so the
        // DateTime constructions below can read all six.
        if (datePay.Length < 6)
        {
            datePay = new int[6];
            datePay[0] = System.DateTime.Now.Year;
            datePay[1] = System.DateTime.Now.Month;
            datePay[2] = System.DateTime.Now.Day;
            datePay[3] = System.DateTime.Now.Hour;
            datePay[4] = System.DateTime.Now.Minute;
            datePay[5] = System.DateTime.Now.Second;
        }
    }

    public void checkBlock()
    {
        // With no stored payment, now counts as the last one, so the deadline is 24 hours away.
        System.DateTime i = System.DateTime.Now;

        if (datePay[0] != 0)
        {
            i = new System.DateTime(datePay[0], datePay[1], datePay[2], datePay[3], datePay[4], datePay[5]);
        }

        // Time left to the deadline: paid yesterday at 10:00, checked today at 09:30, it shows
        // 0:30:0, since the parts are not zero-padded.
        System.TimeSpan t = i.AddHours(24) - System.DateTime.Now;

        if (t.TotalSeconds > 0)
        {
            countPayText.text = "Осталось времени: " + t.Hours + ":" + t.Minutes + ":" + t.Seconds;
        }
        else
        {
            // Only a positive balance triggers the block, so with nothing to pay with the panel is
            // not forced open.
            if (balans.rub > 0)
            {

                // Cancel stays disabled until payOne runs with a positive balance.
                cancellButton.interactable = false;
                thisPanel.SetActive(true);
                countPayText.text = "Время платить по счетам!!!";
            }
        }
    }

    public void checkFine()
    {
        System.DateTime i = System.DateTime.Now;

        if (datePay[0] != 0)
        {
            i = new System.DateTime(datePay[0], datePay[1], datePay[2], datePay[3], datePay[4], datePay[5]);
        }

        // TimeSpan.Days counts whole days, so 3 days 5 hours gives fineX 3 and 14 days give 10
        // after the cap.
        System.TimeSpan t = System.DateTime.Now - i;

        // One, or 10 percent, per full day since the last payment, capped at 10 as in payOne.
        fineX = t.Days;

        if (fineX > 10)
        {
            fineX = 10;
        }
    }

    public void payOne()
    {
        if (balans.rub > 0)
        {
            // Strictly greater: with costPay 100 and fineXCost 20, a balance of exactly 120 takes
            // the partial path below.
            if (balans.rub > costPay + fineXCost)
            {
                balans.rub -= costPay + fineXCost;

                // Moving lastData up to newData makes the recomputed costPay and fineXCost zero
                // until scorePay meters more.
                lastData = newData;

                costPay = (int)((newData - lastData) * costKWH);

                fineXCost = costPay * fineX * 10 / 100;

                electroBalansText.text = "Оплатить: " + (costPay + fineXCost) + " руб.";
                electroOldText.text = "Прошлые показания: " + lastData + " кВт";
                electroNewText.text = "Текущие показания: " + newData + " кВт";
                paySecText.text = "Расход: " + allPower + " кВт/сек";
                costKText.text = "Тариф: " + costKWH + "$/кВт";
                fineText.text = "Штраф: " + (fineX * 10) + "% (" + fineXCost + " rub)";
                electroBox.text = (newData - lastData).ToString("f0") + " кВт";

                datePay[0] = System.DateTime.Now.Year;
                datePay[1] = System.DateTime.Now.Month;
                datePay[2] = System.DateTime.Now.Day;
                datePay[3] = System.DateTime.Now.Hour;
                datePay[4] = System.DateTime.Now.Minute;
                datePay[5] = System.DateTime.Now.Second;

                // Cleared only after a full payment; the partial path keeps or raises it.
                fineX = 0;
            }
            else
            {

                System.DateTime i = System.DateTime.Now;

                if (datePay[0] != 0)
                {
                    i = new System.DateTime(datePay[0], datePay[1], datePay[2], datePay[3], datePay[4], datePay[5]);
                }

                // Past the 24-hour deadline a partial payment adds one fine step, capped at 10;
                // before it the fine stays as it is.
                System.TimeSpan t = i.AddHours(24) - System.DateTime.Now;


                if (t.TotalSeconds > 0)
                {
                }
                else
                {
                    fineX++;
                    if (fineX > 10)
                    {
                        fineX = 10;
                    }
                }

                // Credits the balance as units less fineX percent: rub 500 at costKWH 5 with fineX
                // 2 moves lastData by 100 - 2 = 98.
                lastData += (float)((float)balans.rub / (float)costKWH) - (float)((float)balans.rub / (float)costKWH * (float)fineX / 100);

                costPay = (int)((newData - lastData) * costKWH);

                fineXCost = costPay * fineX * 10 / 100;

                // The whole balance is spent, and the timestamp below restarts the 24-hour
                // deadline just as a full payment does.
                balans.rub = 0;

                electroBalansText.text = "Оплатить: " + (costPay + fineXCost) + " руб.";
                electroOldText.text = "Прошлые показания: " + lastData + " кВт";
                electroNewText.text = "Текущие показания: " + newData + " кВт";
                paySecText.text = "Расход: " + allPower + " кВт/сек";
                costKText.text = "Тариф: " + costKWH + "$/кВт";
                fineText.text = "Штраф: " + (fineX * 10) + "% (" + fineXCost + " rub)";
                electroBox.text = (newData - lastData).ToString("f0") + " кВт";

                datePay[0] = System.DateTime.Now.Year;
                datePay[1] = System.DateTime.Now.Month;
                datePay[2] = System.DateTime.Now.Day;
                datePay[3] = System.DateTime.Now.Hour;
                datePay[4] = System.DateTime.Now.Minute;
                datePay[5] = System.DateTime.Now.Second;

            }

            // Reached after either path; when rub is not positive nothing changes at all, the
            // button included.
            cancellButton.interactable = true;
        }
    }

    public void pressKey(int i)
    {
        // Digits are appended as text; one that would take the value beyond int range is left out.
        if (int.TryParse(countPayStr + i, out int value))
        {
            countPayStr += i;
            countPay = value;
        }

        countPayText.text = "Внести: " + countPayStr;
    }

    public void pressReset()
    {
        countPay = 0;
        countPayStr = string.Empty;
        countPayText.text = "Внести: ";
    }

    /// <summary>
    /// Runs every 10 seconds for the component's lifetime: meters, prices, redraws the bill and
    /// checks the deadline.
    /// </summary>
    private IEnumerator scorePay()
    {
        while (true)
        {
            // Reset on every tick, so that with no ferms left nothing more is metered.
            allPower = 0;
            if (controlComponent.fermList.Count > 0)
            {
                for (int i = 0; i < controlComponent.fermList.Count; i++)
                {
                    // Only ferms both onMine and onRun draw power, divided by 1000: two with power
                    // 1500 and 500 add 2 per tick.
                    if (controlComponent.fermList[i].onMine && controlComponent.fermList[i].onRun)
                    {
                        allPower += (float)(controlComponent.fermList[i].power) / 1000;
                    }
                }
            }

            // 20 unpaid units at level 3 cost 60, and fineX 2 adds 60 × 2 × 10 / 100 = 12; integer
            // division truncates, so 55 with fineX 1 adds only 5.
            costKWH = mathGame.playerLevel;

            newData += allPower;

            costPay = (int)((newData - lastData) * costKWH);

            fineXCost = costPay * fineX * 10 / 100;

            System.DateTime dt = System.DateTime.Now;

            // Guards the indexing below against a short array.
            if(datePay.Length < 6){
                datePay = new int[6];
            }

            if (datePay[0] != 0)
            {

                dt = new System.DateTime(datePay[0], datePay[1], datePay[2], datePay[3], datePay[4], datePay[5]);
            }
            else{
                // First tick with no payment on record: the current time becomes the start of the
                // first 24-hour period.
                datePay[0] = System.DateTime.Now.Year;
                datePay[1] = System.DateTime.Now.Month;
                datePay[2] = System.DateTime.Now.Day;
                datePay[3] = System.DateTime.Now.Hour;
                datePay[4] = System.DateTime.Now.Minute;
                datePay[5] = System.DateTime.Now.Second;
            }

            electroBalansText.text = "Оплатить: " + (costPay + fineXCost) + " руб.";
            electroOldText.text = "Прошлые показания: " + lastData + " кВт";
            electroNewText.text = "Текущие показания: " + newData + " кВт";
            paySecText.text = "Расход: " + allPower + " кВт/сек";
            costKText.text = "Тариф: " + costKWH + "$/кВт";
            fineText.text = "Штраф: " + (fineX * 10) + "% (" + fineXCost + " rub)";
            electroBox.text = (newData - lastData).ToString("f0") + " кВт";

            // Called on every tick whether or not the panel is shown, which is what opens it once
            // the deadline passes; Update calls it only while the panel is shown, to keep the
            // countdown live.
            checkBlock();
            yield return new WaitForSeconds(10);
        }
    }
}
