/*
 * Runs a set of rentable boxes, each with a rub price, a duration in seconds and a payout in some
 * currency. updateDM rerolls the terms of every unbought box. buyDM takes the price and stores a
 * ready time as six ints in dateBox. Until that time the button offers an ad speed-up; after it,
 * openDM pays out and frees the box for the next reroll. Cards in dmGO share their index with
 * dmItems, and click handlers capture that index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// dateBox holds the ready time as year, month, day, hour, minute and second. A year of 0 means no
/// time is stored.
/// </summary>
[System.Serializable]
public class DataMiningClass
{
    public int id;
    public int cost;
    public int type;
    public int time;
    public double valValute;
    public int typeValute;
    public bool buy;
    public bool check;
    public int[] dateBox = new int[6];
}

public class DataMining : MonoBehaviour
{

    public List<DataMiningClass> dmItems;

    private ControlComponent controlComponent;
    private Balans balans;
    private MathGame mathGame;
    private AdsManager adsManager;

    public GameObject dmPref;
    public RectTransform dmTransform;

    public GameObject[] dmGO;

    /// <summary>
    /// The box whose speed-up ad is pending; the ad reward callback reads it from here.
    /// </summary>
    public int dmItemsObjAds;

    void Start()
    {
        controlComponent = FindObjectOfType<ControlComponent>();
        balans = FindObjectOfType<Balans>();
        mathGame = FindObjectOfType<MathGame>();
        adsManager = FindObjectOfType<AdsManager>();

        addBoxOnTransform();
    }

    public float Map(float value, float fromSource, float toSource, float fromTarget, float toTarget)
    {
        return (value - fromSource) / (toSource - fromSource) * (toTarget - fromTarget) + fromTarget;
    }

    /// <summary>
    /// Works only when fewer than three records exist, such as an empty saved list. It destroys all
    /// cards, pads the list with fresh records to three, and rebuilds the cards; addBoxOnTransform
    /// already ends in updateDM, and the call after it rerolls again.
    /// </summary>
    void Update()
    {
        if (dmItems.Count < 3)
        {

            if (dmGO.Length > 0)
            {
                for (int i = 0; i < dmGO.Length; i++)
                {
                    Destroy(dmGO[i]);
                }
            }
            while (dmItems.Count < 3)
            {
                dmItems.Add(new DataMiningClass());
            }


            addBoxOnTransform();
            updateDM();

        }
    }

    /// <summary>
    /// Builds one card per record and binds its button from the saved state: unbought gives rent,
    /// bought and past the ready time gives collect, and bought but not ready gives speed-up. The
    /// closing updateDM rerolls every unbought box, replacing the placeholder texts set here.
    /// </summary>
    public void addBoxOnTransform()
    {
        dmGO = new GameObject[dmItems.Count];
        for (int i = 0; i < dmItems.Count; i++)
        {
            dmGO[i] = Instantiate(dmPref, dmTransform.transform, false);
            OnDM sOnDm = dmGO[i].GetComponent<OnDM>();
            int dmObj = i;
            sOnDm.id = dmObj;
            DateTime checkTime = DateTime.Now;
            if (dmItems[i].dateBox[0] != 0)
            {
                checkTime = new DateTime(dmItems[i].dateBox[0], dmItems[i].dateBox[1],
                     dmItems[i].dateBox[2], dmItems[i].dateBox[3], dmItems[i].dateBox[4], dmItems[i].dateBox[5]);
            }
            if (dmItems[i].buy == true)
            {
                if ((DateTime.Now) >= checkTime)
                {
                    sOnDm.buttonActionText.text = "Получить";
                    sOnDm.timeCost.text = string.Empty;
                    sOnDm.timer.gameObject.SetActive(true);
                    sOnDm.buttonAction.onClick.RemoveAllListeners();
                    sOnDm.buttonAction.onClick.AddListener(() => openDM(dmObj));
                }
                else
                {
                    sOnDm.buttonActionText.text = "Ускорить";
                    sOnDm.timeCost.text = string.Empty;
                    sOnDm.timer.gameObject.SetActive(true);
                    sOnDm.buttonAction.onClick.RemoveAllListeners();
                    sOnDm.buttonAction.onClick.AddListener(() => upDM(dmObj));
                }
            }
            else
            {
                sOnDm.val.text = "1 BTC";
                sOnDm.timeCost.text = "Время: 10 день";
                sOnDm.timer.gameObject.SetActive(false);
                sOnDm.buttonActionText.text = "Арендовать";
                sOnDm.buttonAction.onClick.RemoveAllListeners();
                sOnDm.buttonAction.onClick.AddListener(() => buyDM(dmObj));
            }
        }
        updateDM();
    }

    public void buyDM(int dmObj)
    {
        // Does nothing when rub is below cost. Otherwise it takes the cost, marks the box bought
        // and rebinds its button to the speed-up.
        if (balans.rub >= dmItems[dmObj].cost)
        {
            balans.rub -= dmItems[dmObj].cost;
            dmItems[dmObj].buy = true;

            OnDM sOnDm = dmGO[dmObj].GetComponent<OnDM>();
            // The box is ready once its time in seconds has passed.
            setReadyTime(dmObj, DateTime.Now.AddSeconds(dmItems[dmObj].time));
            sOnDm.buttonActionText.text = "Ускорить";
            sOnDm.timeCost.text = string.Empty;
            sOnDm.timer.gameObject.SetActive(true);
            sOnDm.buttonAction.onClick.RemoveAllListeners();
            sOnDm.buttonAction.onClick.AddListener(() => upDM(dmObj));
        }
    }
    /// <summary>
    /// Only bought boxes can be sped up. The index is kept for the ad callback.
    /// </summary>
    public void upDM(int dmObj)
    {
        if (dmItems[dmObj].buy)
        {
            dmItemsObjAds = dmObj;
            adsManager.showRewardedAD(4);
        }
    }
    /// <summary>
    /// Pays the box's coins and exp, then returns it to the unbought boxes that updateDM rerolls.
    /// </summary>
    public void openDM(int dmObj)
    {
        balans.MyValutesBal[dmItems[dmObj].typeValute].val += dmItems[dmObj].valValute;
        // The exp reward grows with level: 50 at level 1 and 150 at level 3.
        mathGame.exp += 50 * mathGame.playerLevel;
        dmItems[dmObj].buy = false;
        dmGO[dmObj].GetComponent<OnDM>().timer.gameObject.SetActive(false);
        updateDM();
    }

    /// <summary>
    /// Ad reward: cuts 30 minutes from the pending box's ready time, or makes it ready if less than
    /// 30 minutes remain.
    /// </summary>
    public void getRewarderBonus()
    {
        DateTime time = readyTime(dmItemsObjAds);
        // Example: with 20 minutes left, the shifted time is already past, so the box is ready
        // now; with 90 minutes left, 60 remain.
        if (DateTime.Now > time.AddMinutes(-30))
        {
            time = DateTime.Now;
        }
        else
        {
            time = time.AddMinutes(-30);
        }
        setReadyTime(dmItemsObjAds, time);
    }

    /// <summary>
    /// With no stored time this is now, so a bought box reads as ready.
    /// </summary>
    public DateTime readyTime(int dmObj)
    {
        int[] d = dmItems[dmObj].dateBox;
        return d[0] != 0 ? new DateTime(d[0], d[1], d[2], d[3], d[4], d[5]) : DateTime.Now;
    }

    /// <summary>
    /// Stores the time to the whole second, so readyTime returns it without any fraction of a
    /// second.
    /// </summary>
    void setReadyTime(int dmObj, DateTime time)
    {
        dmItems[dmObj].dateBox = new[] { time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second };
    }


    /// <summary>
    /// Rerolls the terms of each unbought box. Duration is 30 to 9,999 seconds, and price grows
    /// with the square of level because integer Random.Range excludes its top, so level 2 costs
    /// 2,000 to 3,999 rub. Payout is the price divided by the currency's course, times a factor
    /// between 1 and 2. Durations up to 60 s show in seconds and longer ones in whole minutes, so
    /// 125 s shows as 2m.
    /// </summary>
    public void updateDM()
    {
        for (int i = 0; i < dmItems.Count; i++)
        {
            if (dmItems[i].buy == false)
            {
                int dmObj = i;

                int level = mathGame.playerLevel;
                int typedm = Random.Range(0, 3);
                int timeRand = 0;
                int cost = 0;
                DateTime nowDT = DateTime.Now;
                OnDM sOnDm = dmGO[dmObj].GetComponent<OnDM>();

                timeRand = Random.Range(30, 10000);
                dmItems[dmObj].typeValute = Random.Range(0, balans.MyValutes.Count);
                cost = Random.Range(500 * level*level, 1000 * level *level);
                dmItems[dmObj].valValute = cost / balans.MyValutes[dmItems[dmObj].typeValute].course * UnityEngine.Random.Range(1, 2f);
                dmItems[dmObj].time = timeRand;
                dmItems[dmObj].cost = cost;
                if (timeRand <= 60)
                {
                    sOnDm.timeCost.text = "Время: " + timeRand.ToString() + "s" + " | Цена: " + cost + "rub";
                }
                else
                {
                    sOnDm.timeCost.text = "Время: " + (timeRand / 60).ToString() + "m" + " | Цена: " + cost + "rub";
                }
                sOnDm.val.text = dmItems[dmObj].valValute.ToString() + " " + balans.MyValutes[dmItems[dmObj].typeValute].Name;
                sOnDm.buttonActionText.text = "Арендовать";
                sOnDm.buttonAction.onClick.RemoveAllListeners();
                sOnDm.buttonAction.onClick.AddListener(() => buyDM(dmObj));
                dmItems[dmObj].buy = false;
                dmItems[dmObj].check = false;
			}
        }
    }

}
