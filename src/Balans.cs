/*
 * Keeps the player's rub balance and a set of currencies whose holdings, sell delta and buy markup
 * live in three lists indexed in step with MyValutes. Start pads those lists and builds one
 * clickable prefab per currency that opens TradeManager for its index. It then starts
 * UpdateValute, which every minute moves each sell delta within -50..50 percent, draws a fresh buy
 * markup and shifts the standalone course fields by up to 20 percent. Update redraws the balance,
 * the btc line and every prefab each frame. Selling converts a holding to rub, and a rewarded ad
 * pays a bonus scaled by player level.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;


public class Balans : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is usable only from then on; with more than one Balans in the scene the
    /// last to wake wins.
    /// </summary>
    public static Balans Instance { get; private set; }

    private TradeManager tradeManager;
    private AdsManager adsManager;

    /// <summary>
    /// MyValutes defines the currencies; the three ValutesBal lists below hold, per currency
    /// position, the holding, the sell delta in percent and the buy markup in percent.
    /// </summary>
    public List<Valutes> MyValutes = new List<Valutes>();
    public List<ValutesBal> MyValutesBal = new List<ValutesBal>();
    public List<ValutesBal> MyValutesDelta = new List<ValutesBal>();
    public List<ValutesBal> MyValutesDeltaBuy = new List<ValutesBal>();

    public ShopScrollList farmData;

    public Text allMoneyText;

    public Text rubText;
    public Text usdText;
    public Text btcText;
    public Text ltcText;
    public Text ethText;
    public Text dogeText;

    public Text rubCourseText;
    public Text usdCourseText;
    public Text btcCourseText;
    public Text ltcCourseText;
    public Text ethCourseText;
    public Text dogeCourseText;

    public Text countBTCToRub;

    public GameObject[] listValutePrefs;
    public RectTransform listValutePrefsTransform;
    public GameObject valutePref;

    /// <summary>
    /// Recomputed every frame by updateMoneys and always equal to rub; no other holding is counted.
    /// </summary>
    public double allMoney;

    public double rub;
    public double usd;
    public double btc;
    public double ltc;
    public double eth;
    public double doge;

    /// <summary>
    /// Outside UpdateValute, which moves all of these each minute, only btcCourse is read, by
    /// viewTransferBTC and onSaleBTC; the MyValutes entries carry their own course.
    /// </summary>
    public double rubCourse = 1;
    public double usdCourse = 56;
    public double btcCourse = 124500;
    public double ltcCourse = 2500;
    public double ethCourse = 11500;
    public double dogeCourse = 0.10;

    public Text viewValutesCourse;

    public void viewTransferBTC()
    {
        countBTCToRub.text = string.Empty;
        // For example btc 0.5 at btcCourse 124500 shows 0.50000000 = 62250rub.
        countBTCToRub.text = btc.ToString("F8") + " = " + (btc * btcCourse).ToString("F0") + "rub";
    }

    void Awake()
    {
        Instance = this;
    }

    public void addRub(int countRub)
    {
        rub += countRub;
    }

    public void addvalutes()
    {
        // Seeds one entry only when the list is empty, so repeated calls add nothing; the padded
        // lists are extended later by Start or updateValutesPrefs.
        if (MyValutes.Count == 0)
        {
            MyValutes.Add(new Valutes { id = 1, Name = "BTC", course = 230000, diff = 0.00000001, change = 5.0, val = 0 });
        }
    }

    public void UpdateAllValuteText(){
        // Needs MyValutesBal at least as long as MyValutes, which Start ensures before its first
        // call; the text ends with a trailing separator.
        viewValutesCourse.text = string.Empty;
        for(int i = 0; i < MyValutes.Count; i++){
            viewValutesCourse.text += MyValutes[i].Name + ": " + MyValutesBal[i].val.ToString("F1") + " | ";
        }
    }

    void Start()
    {
        tradeManager = FindObjectOfType<TradeManager>();
        adsManager = FindObjectOfType<AdsManager>();

        // Padding must come before addValutesPrefs, the coroutine and UpdateAllValuteText, which
        // all index these lists by currency position.
        while(MyValutesDelta.Count < MyValutes.Count)
        {
            MyValutesDelta.Add(new ValutesBal());
        }

        while(MyValutesDeltaBuy.Count < MyValutes.Count)
        {
            MyValutesDeltaBuy.Add(new ValutesBal());
        }

        while(MyValutesBal.Count < MyValutes.Count)
        {
            MyValutesBal.Add(new ValutesBal());
        }

        viewValutesCourse.text = string.Empty;
        addValutesPrefs();
        viewTransferBTC();

        StartCoroutine(UpdateValute());

        updateMoneys();
        UpdateAllValuteText();
    }

    /// <summary>
    /// Clamps each sell delta to the same -50..50 band that UpdateValute keeps, then redraws the
    /// summary.
    /// </summary>
    public void CheckMulti(){
        for(int v = 0; v < MyValutes.Count; v++){
            if (MyValutesDelta[v].val < -50) {
                MyValutesDelta[v].val = -50;
            }
            if (MyValutesDelta[v].val > 50)
            {
                MyValutesDelta[v].val = 50;
            }
        }
        UpdateAllValuteText();
    }

    void Update()
    {
        updateMoneys();
        viewTransferBTC();

        if(rub < 0){
            rub = 0;
        }

        if(btc < 0){
            btc = 0;
        }

        // Also pads the lists, but it indexes listValutePrefs by currency, so a currency added
        // after addValutesPrefs needs its prefab built first.
        updateValutesPrefs();
    }

    private void updateMoneys()
    {
        allMoney = rub;
        allMoneyText.text = allMoney.ToString("F0");
    }

    public void allMoneyMath()
    {

    }

    public void onSaleBTC()
    {
        // Converts the whole btc field at the current btcCourse, e.g. 0.1 × 124500 = 12450 rub,
        // then empties it.
        rub += btc * btcCourse;
        btc = 0;
    }

    public void saleValute(int id)
    {
        // Sell price is course × (1 + delta / 100): course 230000 at delta -20 gives 184000 per
        // unit, so a holding of 0.01 pays 1840 rub before it is zeroed.
        rub += MyValutesBal[id].val * (MyValutes[id].course + MyValutes[id].course / 100 * MyValutesDelta[id].val);
        MyValutesBal[id].val = 0;
    }

    public void updateValutesPrefs()
    {
        while (MyValutesBal.Count < MyValutes.Count)
        {
            MyValutesBal.Add(new ValutesBal());
        }
        while (MyValutesDelta.Count < MyValutes.Count)
        {
            MyValutesDelta.Add(new ValutesBal());
        }
        while (MyValutesDeltaBuy.Count < MyValutes.Count)
        {
            MyValutesDeltaBuy.Add(new ValutesBal());
        }

        for (int i = 0; i < MyValutes.Count; i++)
        {
            // Each prefab needs at least four Text children, in order: name with delta, holding
            // with value, sell price, buy price.
            Text[] t = listValutePrefs[i].GetComponentsInChildren<Text>();
            t[0].text = string.Empty + MyValutes[i].Name + " (" + MyValutesDelta[i].val + "%)";

            if (MyValutesDelta[i].val >= 0)
            {
                t[1].text = string.Empty + MyValutesBal[i].val.ToString("F6") + "\r\n" + (MyValutesBal[i].val * (MyValutes[i].course + MyValutes[i].course / 100 * MyValutesDelta[i].val)).ToString("F0") + "rub";
            }

            if (MyValutesDelta[i].val < 0)
            {
                t[1].text = string.Empty + MyValutesBal[i].val.ToString("F6") + "\r\n" + (MyValutesBal[i].val * (MyValutes[i].course + MyValutes[i].course / 100 * MyValutesDelta[i].val)).ToString("F0") + "rub";
            }

            double cR = MyValutes[i].course;

            // Course 230000 at delta 10 gives a sell price of 253000; with a buy markup of 5 the
            // buy price is 265650.
            cR = cR + (cR * MyValutesDelta[i].val / 100);

            t[2].text = "Продажа: "+ cR + " rub";
            t[3].text = "Покупка: "+ (cR + (cR * MyValutesDeltaBuy[i].val / 100)).ToString()+ " rub";
        }
    }

    public void addValutesPrefs()
    {
        listValutePrefs = new GameObject[MyValutes.Count];

        for (int i = 0; i < MyValutes.Count; i++)
        {
            if (MyValutesBal.Count < i + 1)
            {
                MyValutesBal.Add(new ValutesBal());
            }

            // A per-iteration copy: C# for loops share one loop variable, so capturing i would
            // make every button open the last index.
            int iidd = i;
            // Parented without keeping world position, so the layout under
            // listValutePrefsTransform places it.
            listValutePrefs[i] = Instantiate(valutePref, listValutePrefsTransform.transform, false);
            listValutePrefs[i].GetComponentInChildren<Button>().onClick.AddListener(() => { tradeManager.OpenTrade(iidd); });
        }

        // Fills the new prefabs at once instead of waiting for the next Update.
        updateValutesPrefs();
    }

    private IEnumerator UpdateValute()
    {
        while (true)
        {
            viewValutesCourse.text = string.Empty;

            for (int i = 0; i < MyValutes.Count; i++)
            {
                // Integer Random.Range excludes its top, so the step is -10 to 9; at the -50 floor
                // it becomes 1 to 10, so the delta can only rise.
                int t = Random.Range(-10, 10);

                if(MyValutesDelta[i].val <= -50){
                    t = Random.Range(1, 11);
                }

                // A new buy markup of 5 to 19 percent each minute, independent of the sell delta.
                MyValutesDeltaBuy[i].val = Random.Range(5, 20);

                int w = 0;

                w = (int)((MyValutes[i].course + MyValutesDelta[i].val) / 100 * MyValutes[i].change / 2);

                int k = Random.Range(-w, w + 1);

                // After adding the step the delta is clamped, e.g. -45 plus -9 ends at -50.
                MyValutesDelta[i].val += t;

                if (MyValutesDelta[i].val < -50)
                {
                    MyValutesDelta[i].val = -50;
                }
                if (MyValutesDelta[i].val > 50)
                {
                    MyValutesDelta[i].val = 50;
                }
            }

            float rubCourseFloat = (float)rubCourse;
            // Float Random.Range includes both ends, so each course moves by up to 20 percent of
            // itself: 124500 can become anything from 99600 to 149400.
            rubCourse = rubCourse + Random.Range(-rubCourseFloat / 5, rubCourseFloat / 5);

            float btcCourseFloat = (float)btcCourse;
            btcCourse = btcCourse + Random.Range(-btcCourseFloat / 5, btcCourseFloat / 5);

            float ethCourseFloat = (float)ethCourse;
            ethCourse = ethCourse + Random.Range(-ethCourseFloat / 5, ethCourseFloat / 5);

            float ltcCourseFloat = (float)ltcCourse;
            ltcCourse = ltcCourse + Random.Range(-ltcCourseFloat / 5, ltcCourseFloat / 5);

            float dogeCourseFloat = (float)dogeCourse;
            dogeCourse = dogeCourse + Random.Range(-dogeCourseFloat / 5, dogeCourseFloat / 5);

            UpdateAllValuteText();
            // The first pass runs as soon as Start starts the coroutine; later ones follow every
            // 60 seconds of scaled time.
            yield return new WaitForSeconds(60f);
        }
    }

    public void ShowRewardedAd()
    {
        adsManager.showRewardedAD(0);
        Navigation.Instance.showAdPan();
    }

    public void getRewarderBonus()
    {
        // Pays 500 to 9999 rub times the player level when it is above 0, e.g. 2000 at level 3
        // pays 6000.
        int getRub = Random.Range(500, 10000);

        int multyCost = 1;

        if(MathGame.Instance.playerLevel > 0)
        {
            multyCost = MathGame.Instance.playerLevel;
        }

        rub += getRub * multyCost;

        string endText = "Вы получили " + getRub * multyCost + "руб";

        Navigation.Instance.showEndAdPan(endText);
    }
}
