/*
 * Converts between a currency held in Balans and rubles, moving a percentage of the balance set by
 * a slider. OpenTrade picks the currency and shows the panel, and ChangeDirection flips between
 * selling and buying. While the panel is open, Update recomputes the quote through CheckPan every
 * frame. GoTrade then writes that latest quote into the balances.
 */
using UnityEngine;
using UnityEngine.UI;

public class TradeManager : MonoBehaviour
{
    Balans balans;
    public GameObject tradePan;
    public bool sale=true;
    public Slider sliderTrade;
    public Text inValuteText;
    public Text outValuteText;
    public Text textTradeValute;

    public int countTrade;
    public int valute;
    public double inValute;
    public double outValute;
    // Start is called before the first frame update
    void Start()
    {
        balans =FindObjectOfType<Balans>();
    }
    public void ChangeDirection()
    {
        sale = !sale;
        if (sale)
        {
            textTradeValute.text = balans.MyValutes[valute].Name + " >> Rub";
        }
        else
        {
            textTradeValute.text = "Rub >> " + balans.MyValutes[valute].Name;
        }
    }
    public void OpenTrade(int val)
    {
        tradePan.SetActive(true);
        valute = val;
        countTrade = (int)sliderTrade.value;
        if (sale)
        {
            textTradeValute.text = balans.MyValutes[valute].Name + " >> Rub";
        }
        else
        {
            textTradeValute.text = "Rub >> " + balans.MyValutes[valute].Name;
        }
    }

    public void GoTrade()
    {
        if (sale)
        {
            // inValute already holds what remains after the trade, so the source balance is
            // assigned it rather than reduced.
            balans.MyValutesBal[valute].val = inValute;
            balans.rub += outValute;
        }
        else
        {
            balans.rub = inValute;
            balans.MyValutesBal[valute].val += outValute;
        }
    }

    public void CheckPan()
    {
        if (tradePan.activeSelf) {
            countTrade = (int)sliderTrade.value;
            if (sale)
            {
                // Sale example: balance 2, slider 25, course 100, delta 10. 1.5 stays, and the 0.5
                // sold at 110 gives 55 Rub.
                inValute = balans.MyValutesBal[valute].val - (balans.MyValutesBal[valute].val * countTrade / 100);
                outValute = ((balans.MyValutes[valute].course + (balans.MyValutes[valute].course * balans.MyValutesDelta[valute].val / 100))) * (balans.MyValutesBal[valute].val - (balans.MyValutesBal[valute].val * (100 - countTrade) / 100));
                inValuteText.text = inValute.ToString("F6") + " " + balans.MyValutes[valute].Name;
                // Rubles are shown truncated to a whole number through the ulong cast.
                outValuteText.text = ((ulong)outValute).ToString() + " Rub";
            }
            else
            {
                inValute = balans.rub - (balans.rub * countTrade / 100);
                // Buy example: 1000 Rub at 25% leaves 750. 250 / 110 ≈ 2.2727, and a DeltaBuy of
                // 10 cuts that to about 2.0455.
                outValute = (balans.rub - inValute) / ((balans.MyValutes[valute].course + (balans.MyValutes[valute].course * balans.MyValutesDelta[valute].val / 100)));
                outValute = outValute - outValute * balans.MyValutesDeltaBuy[valute].val / 100;
                inValuteText.text = ((ulong)inValute).ToString() + " Rub";
                outValuteText.text = outValute.ToString("F6") + " " + balans.MyValutes[valute].Name;
            }
        }
    }    
    void Update()
    {
        // Keeps the quote current, because GoTrade uses whatever CheckPan last computed.
        CheckPan();
    }
}
