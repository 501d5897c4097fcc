/*
 * Runs a timed parts shop in which each OnlineItemsClass slot gets a card built from boxPref, and
 * the card's button is rewired as the slot moves from order to waiting to ready. buyBox takes
 * rubles from Balans and stores a ready time in dateBox. upBox and getRewarderBonus pull that time
 * 30 minutes forward through a rewarded ad. openBox hands out a generated part through
 * GenComponent, grants experience and rerolls the slot. boxGO is indexed in step with onlineItems,
 * so every handler takes a slot index and uses it in both, while a coroutine rerolls unbought
 * slots every 600 seconds and Update pads the list to six slots and rebuilds the cards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One shop slot. type is the part code of GenComponent; dateBox is the ready time as year, month,
/// day, hour, minute and second, and a zero year means no time is stored.
/// </summary>
[System.Serializable]
public class OnlineItemsClass
{
    /// <summary>
    /// Part code read by the sprite switch and by GenComponent; the rerolls in openBox and
    /// updateBox never pick 0 or 2.
    /// </summary>
    public int type;
    public int cost;
    /// <summary>
    /// Set by buyBox and cleared by openBox; updateBox rerolls only slots where it is false.
    /// </summary>
    public bool buy;
    /// <summary>
    /// Set by checkBox and cleared by every reroll in openBox and updateBox.
    /// </summary>
    public bool check;
    public int[] dateBox = new int[6];
}

public class OnlineShop : MonoBehaviour
{
    /// <summary>
    /// Slot data; boxGO holds the matching card at the same index, so both must keep the same
    /// count.
    /// </summary>
    public List<OnlineItemsClass> onlineItems;
    ControlComponent controlComponent;
    Balans balans;
    MathGame mathGame;
    AdsManager adsManager;

    public GameObject boxPref;
    public RectTransform boxTransform;
    public GameObject[] boxGO;


    /// <summary>
    /// Slot index waiting for an ad reward, written by upBox and read by getRewarderBonus.
    /// </summary>
    public int onlineItemsObjAds;

    // Start is called before the first frame update
    void Start()
    {
        // Services are looked up before the cards are built, because addBoxOnTransform reads
        // sprites from controlComponent.
        controlComponent = FindObjectOfType<ControlComponent>();
        balans = FindObjectOfType<Balans>();
        mathGame = FindObjectOfType<MathGame>();
        adsManager = FindObjectOfType<AdsManager>();
        addBoxOnTransform();
        StartCoroutine(updaterBox());

    }

    /// <summary>
    /// Linear remap from the source range to the target range, for example Map(5, 0, 10, 0, 100)
    /// gives 0.5 × 100 + 0 = 50; values outside the source range land outside the target range, and
    /// equal source bounds divide by zero.
    /// </summary>
    public float Map(float value, float fromSource, float toSource, float fromTarget, float toTarget)
    {
        return (value - fromSource) / (toSource - fromSource) * (toTarget - fromTarget) + fromTarget;
    }
    public void addBoxOnTransform()
    {
        // Allocates one card per slot without destroying the old ones, which is why Update
        // destroys boxGO before calling this again.
        boxGO = new GameObject[onlineItems.Count];
        for(int i=0;i<onlineItems.Count;i++)
        {

            // Passing false places the card by the prefab's local layout rather than keeping its
            // world position under the new parent.
            boxGO[i] = Instantiate(boxPref, boxTransform.transform, false);

            var q = boxGO[i].GetComponent<OnBox>();

            // Per-iteration copy for the lambdas below, because the for loop's i is one shared
            // variable and capturing it would make every button use onlineItems.Count.
            var z = i;

            q.id = z;
            // Type 0 and any code outside 1 to 6 leave the prefab's sprite unchanged.
            switch (onlineItems[i].type)
            {
                case 0: break;
                case 1: q.type.sprite = controlComponent.imgPS; break;
                case 2: q.type.sprite = controlComponent.imgMB; break;
                case 3: q.type.sprite = controlComponent.imgCpu; break;
                case 4: q.type.sprite = controlComponent.imgRam; break;
                case 5: q.type.sprite = controlComponent.imgGpu; break;
                case 6: q.type.sprite = controlComponent.imgMiner; break;
            }

            DateTime time = DateTime.Now;
            // A zero year means no time was stored, so time stays at now and a bought slot counts
            // as ready at once.
            if (onlineItems[i].dateBox[0] != 0)
            {
                time = new DateTime(onlineItems[i].dateBox[0], onlineItems[i].dateBox[1], onlineItems[i].dateBox[2], onlineItems[i].dateBox[3], onlineItems[i].dateBox[4], onlineItems[i].dateBox[5]);
            }

            // Three card states: bought and due shows Receive and Ready wired to openBox, bought
            // and pending shows Speed up wired to upBox with the ready time handed to OnBox, and
            // unbought shows the cost and Order wired to buyBox.
            if (onlineItems[i].buy)
            {
                if (DateTime.Now >= time)
                {
                    q.buttonActionText.text = "Получить";
                    q.data.text = "Готово";
                    q.buttonAction.onClick.RemoveAllListeners();
                    q.buttonAction.onClick.AddListener(() => openBox(z));
                }
                else
                {
                    q.buttonActionText.text = "Ускорить";
                    q.time = time;
                    q.buttonAction.onClick.RemoveAllListeners();
                    q.buttonAction.onClick.AddListener(() => upBox(z));
                }
            }
            else
            {

                q.data.text = onlineItems[i].cost.ToString();
                q.buttonActionText.text = "Заказать";
                q.buttonAction.onClick.RemoveAllListeners();
                q.buttonAction.onClick.AddListener(() => buyBox(z));
            }
        }
    }

    public void getDateTimeBox(int onlineItemsObj)
    {
        DateTime time = DateTime.Now;
        if (onlineItems[onlineItemsObj].dateBox[0] != 0)
        {
            time = new DateTime(onlineItems[onlineItemsObj].dateBox[0], onlineItems[onlineItemsObj].dateBox[1], onlineItems[onlineItemsObj].dateBox[2], onlineItems[onlineItemsObj].dateBox[3], onlineItems[onlineItemsObj].dateBox[4], onlineItems[onlineItemsObj].dateBox[5]);
        }

    }
    public void checkBox(int onlineItemsObj)
    {
        // Marks a slot ready without looking at its stored time, switching the card to Receive and
        // Ready and wiring openBox.
        var q = boxGO[onlineItemsObj].GetComponent<OnBox>();
        onlineItems[onlineItemsObj].check = true;
        q.buttonActionText.text = "Получить";
        q.data.text = "Готово";
        q.buttonAction.onClick.RemoveAllListeners();
        q.buttonAction.onClick.AddListener(() => openBox(onlineItemsObj));
    }
    public void buyBox(int onlineItemsObj)
    {

        // Nothing changes when rubles fall short of the cost; for example rub 1500 and cost 1200
        // leaves 300 and starts a three-hour wait.
        if (balans.rub>=onlineItems[onlineItemsObj].cost)
        {
            balans.rub -= onlineItems[onlineItemsObj].cost;
        
        onlineItems[onlineItemsObj].buy = true;

            var q = boxGO[onlineItemsObj].GetComponent<OnBox>();
            DateTime timeBuy = DateTime.Now;
            // The ready time is three hours after purchase and is stored field by field in
            // dateBox, where addBoxOnTransform and getRewarderBonus rebuild it to the second.
            timeBuy = timeBuy.AddHours(3);//_TIME
            q.time = timeBuy;


            onlineItems[onlineItemsObj].dateBox[0] = timeBuy.Year;
            onlineItems[onlineItemsObj].dateBox[1] = timeBuy.Month;
            onlineItems[onlineItemsObj].dateBox[2] = timeBuy.Day;
            onlineItems[onlineItemsObj].dateBox[3] = timeBuy.Hour;
            onlineItems[onlineItemsObj].dateBox[4] = timeBuy.Minute;
            onlineItems[onlineItemsObj].dateBox[5] = timeBuy.Second;

         
            q.buttonActionText.text = "Ускорить";
            // Clearing matters here, since the button still holds the buyBox listener and would
            // otherwise charge again on the next click.
            q.buttonAction.onClick.RemoveAllListeners();
            q.buttonAction.onClick.AddListener(() => upBox(onlineItemsObj));
        }
    }
    public void upBox(int onlineItemsObj)
    {
        // Ignored for unbought slots, and the index is parked in onlineItemsObjAds because the ad
        // call carries no slot.
        if (onlineItems[onlineItemsObj].buy)
        {
            onlineItemsObjAds = onlineItemsObj;
            ShowRewardedAd();
        }
    }
    public void openBox(int onlineItemsObj)
    {
        int lvlCP = mathGame.playerLevel;
       
        GenComponent(onlineItems[onlineItemsObj].type);
        // Experience reward grows with level, so level 3 gives 150.
        mathGame.exp += 50 * mathGame.playerLevel;


        var q = boxGO[onlineItemsObj].GetComponent<OnBox>();
        var lastType = onlineItems[onlineItemsObj].type;
        // Rerolls until the type differs from the one just given and is not 2; integer Range(1, 6)
        // excludes 6, so the result is 1, 3, 4 or 5, and the first pass always rerolls because
        // type still equals lastType.
        while (onlineItems[onlineItemsObj].type == lastType || onlineItems[onlineItemsObj].type == 2)//_TYPE
        {
            onlineItems[onlineItemsObj].type = UnityEngine.Random.Range(1, 6);//_TYPE
        }
        // Cost is drawn from 500·L² up to but not including 1000·L², so level 3 gives 4500 to
        // 8999.
        onlineItems[onlineItemsObj].cost = UnityEngine.Random.Range(500* lvlCP* lvlCP, 1000* lvlCP * lvlCP);

        q.data.text = onlineItems[onlineItemsObj].cost.ToString();
        q.buttonActionText.text = "Заказать";
        q.buttonAction.onClick.RemoveAllListeners();
        q.buttonAction.onClick.AddListener(() => buyBox(onlineItemsObj));

        // buy and check are reset but dateBox keeps the old time, which buyBox overwrites on the
        // next purchase.
        onlineItems[onlineItemsObj].buy = false;
        onlineItems[onlineItemsObj].check = false;
        switch (onlineItems[onlineItemsObj].type)
        {
            case 0: break;
            case 1: q.type.sprite = controlComponent.imgPS; break;
            case 2: q.type.sprite = controlComponent.imgMB; break;
            case 3: q.type.sprite = controlComponent.imgCpu; break;
            case 4: q.type.sprite = controlComponent.imgRam; break;
            case 5: q.type.sprite = controlComponent.imgGpu; break;
            case 6: q.type.sprite = controlComponent.imgMiner; break;


        }

    }

    /// <summary>
    /// Rerolls type and cost of every unbought slot and leaves bought slots and their timers alone;
    /// here Range(1, 7) allows 1, 3, 4, 5 or 6, always different from the previous type.
    /// </summary>
    public void updateBox()
    {
       
            for (int i=0;i< onlineItems.Count;i++)
            {
                if (!onlineItems[i].buy)
                {
                    // Loop-body local, so each lambda captures its own index.
                    int onlineItemsObj = i;





                    int lvlCP = mathGame.playerLevel;
              

                var q = boxGO[onlineItemsObj].GetComponent<OnBox>();
                    var lastType = onlineItems[onlineItemsObj].type;
                    while (onlineItems[onlineItemsObj].type == lastType || onlineItems[onlineItemsObj].type == 2)//_TYPE
                    {
                        onlineItems[onlineItemsObj].type = UnityEngine.Random.Range(1, 7);//_TYPE
                    }
                    onlineItems[onlineItemsObj].cost = UnityEngine.Random.Range(500 * lvlCP * lvlCP,
                                                                        1000 * lvlCP * lvlCP);

                    q.data.text = onlineItems[onlineItemsObj].cost.ToString();
                    q.buttonActionText.text = "Заказать";
                    q.buttonAction.onClick.RemoveAllListeners();
                    q.buttonAction.onClick.AddListener(() => buyBox(onlineItemsObj));

                    onlineItems[onlineItemsObj].buy = false;
                    onlineItems[onlineItemsObj].check = false;
                    switch (onlineItems[onlineItemsObj].type)
                    {
                        case 0: break;
                        case 1: q.type.sprite = controlComponent.imgPS; break;
                        case 2: q.type.sprite = controlComponent.imgMB; break;
                        case 3: q.type.sprite = controlComponent.imgCpu; break;
                        case 4: q.type.sprite = controlComponent.imgRam; break;
                        case 5: q.type.sprite = controlComponent.imgGpu; break;
                        case 6: q.type.sprite = controlComponent.imgMiner; break;


                    }
                }
            }
    }


    /// <summary>
    /// Adds one new part to controlComponent.InvComponent with stats scaled by player level and
    /// random factors, then rebuilds the inventory and shop lists; codes 0 and 2 add nothing, but
    /// the lists are still rebuilt.
    /// </summary>
    void GenComponent(int typeComponent)
    {
        
        int lvlCp = mathGame.playerLevel;
        switch (typeComponent)
        {
            //0 пусто  1 PS  2 MB 3 CPU 4 RAM 5 GPU 6 MINER
            case 0 : break;
            case 1 :
                // id is the count plus one at the moment of adding; onFarm -1 matches no farm
                // index in StateManager's loop; state is an int from 25 to 99 times 0.75 to 1.25,
                // truncated, so 18 to 123.
                controlComponent.InvComponent.Add(new Items
                {
                    id = controlComponent.InvComponent.Count + 1,
                    itemName = "Noname PS",
                    price = (int)(10000 * lvlCp * UnityEngine.Random.Range(0.75f, 1.25f)),
                    addPower = (int)(20 * lvlCp * UnityEngine.Random.Range(0.75f, 1.5f)),
                    state = (int)(UnityEngine.Random.Range(25, 100) * UnityEngine.Random.Range(0.75f, 1.25f)),
                    onFarm = -1,
                    type = 1,
                    levelToOpen = lvlCp
                });

                break;
            case 2 : break;
            // At level 3 the CPU price is 10000 × 3 × 0.75 to 1.25, which is 22500 to 37500.
            case 3:
                controlComponent.InvComponent.Add(new Items
                {
                    id = controlComponent.InvComponent.Count + 1,
                    itemName = "Noname CPU",
                    price = (int)(10000 * lvlCp * UnityEngine.Random.Range(0.75f, 1.25f)),
                    power = (int)(10 * lvlCp * UnityEngine.Random.Range(0.75f, 1.5f)),
                    mhs = (int)(10 * lvlCp * UnityEngine.Random.Range(0.75f, 1.25f)),
                    state = (int)(UnityEngine.Random.Range(25, 100) * UnityEngine.Random.Range(0.75f, 1.25f)),
                    onFarm = -1,
                    type = 3,
                    levelToOpen = lvlCp
                });

                break;
            case 4:
                controlComponent.InvComponent.Add(new Items
                {
                    id = controlComponent.InvComponent.Count + 1,
                    itemName = "Noname RAM",
                    price = (int)(5000 * lvlCp * UnityEngine.Random.Range(0.75f, 1.25f)),
                    power = (int)(5 * lvlCp * UnityEngine.Random.Range(0.75f, 1.25f)),
                    mhs = (int)(5 * lvlCp * UnityEngine.Random.Range(0.75f, 1.25f)),
                    state = (int)(UnityEngine.Random.Range(25, 100) * UnityEngine.Random.Range(0.75f, 1.25f)),
                    onFarm = -1,
                    type = 4,
                    levelToOpen = lvlCp
                });

                break;
            case 5:
                controlComponent.InvComponent.Add(new Items
                {
                    id = controlComponent.InvComponent.Count + 1,
                    itemName = "Noname GPU",
                    price = (int)(20000 * lvlCp * UnityEngine.Random.Range(0.75f, 1.25f)),
                    power = (int)(20 * lvlCp * UnityEngine.Random.Range(0.75f, 1.5f)),
                    mhs = (int)(20 * lvlCp * UnityEngine.Random.Range(0.75f, 1.25f)),
                    state = (int)(UnityEngine.Random.Range(25, 100) * UnityEngine.Random.Range(0.75f, 1.25f)),
                    onFarm = -1,
                    type = 5,
                    levelToOpen = lvlCp
                });

                break;
            case 6:

                // One random draw feeds both power and addPower, so the miner's two values match.
                var w = (int)(20 * lvlCp * UnityEngine.Random.Range(0.75f, 1.5f));

                // Miner price scales with level squared, so level 2 gives 40000 × 0.5 to 1, which
                // is 20000 to 40000.
                controlComponent.InvComponent.Add(new Items
                {
                    id = controlComponent.InvComponent.Count + 1,
                    itemName = "Noname Miner",
                    price = (int)(10000 * lvlCp * lvlCp * UnityEngine.Random.Range(0.5f, 1f)),
                    power = w,
                    addPower = w,
                    mhs = (int)(30 * lvlCp * UnityEngine.Random.Range(0.75f, 1.25f)),
                    state = (int)(UnityEngine.Random.Range(25, 100) * UnityEngine.Random.Range(0.75f, 1.25f)),
                    onFarm = -1,
                    type = 6,
                    levelToOpen = lvlCp
                });
                break;
        }
        // Both del calls run before both add calls, the same clear-then-add order StateManager
        // uses for the farm panel.
        controlComponent.delIteminv();
        controlComponent.delItemInvShop();
        controlComponent.addItemInv();
        controlComponent.addItemInvShop();
    }



    void GetGift()
    {
       
    }

    /// <summary>
    /// Loops for the component's life, and the update runs before the wait, so the first reroll
    /// happens at start and then every 600 seconds.
    /// </summary>
    public IEnumerator updaterBox()
    {
        while (true)
        {
            updateBox();
            yield return new WaitForSeconds(600f);//_TIME
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame but acts only when fewer than six slots exist; padding brings the
        // list to exactly six, so the next frame does nothing.
        if (onlineItems.Count < 6)//MAX
        {
            // The cards that Start built are destroyed before the rebuild, so none are left over.
            for (int i = 0; i < boxGO.Length; i++)
            {
                Destroy(boxGO[i]);
            }
            while (onlineItems.Count < 6)//MAX
            {
                // New slots have type 0, cost 0, buy false and a zero dateBox, and updateBox below
                // gives them a real type and price.
                onlineItems.Add(new OnlineItemsClass());
            }
            addBoxOnTransform();
            updateBox();
        }
    }

    public void ShowRewardedAd()
    {

        adsManager.showRewardedAD(1);
    }

    /// <summary>
    /// Applies a 30-minute speed-up to the slot in onlineItemsObjAds: ready time 15:00 with a
    /// reward at 14:40 is past 14:30, so the slot turns ready now, while a reward at 13:00 moves
    /// the time to 14:30.
    /// </summary>
    public void getRewarderBonus()
    {
        DateTime time = DateTime.Now;
        // A zero year leaves time at now, which falls inside the 30-minute window below and turns
        // the slot ready.
        if (onlineItems[onlineItemsObjAds].dateBox[0] != 0)
        {
            time = new DateTime(onlineItems[onlineItemsObjAds].dateBox[0], onlineItems[onlineItemsObjAds].dateBox[1], onlineItems[onlineItemsObjAds].dateBox[2], onlineItems[onlineItemsObjAds].dateBox[3], onlineItems[onlineItemsObjAds].dateBox[4], onlineItems[onlineItemsObjAds].dateBox[5]);
        }
        var q = boxGO[onlineItemsObjAds].GetComponent<OnBox>();

        Debug.Log(time);

        if (DateTime.Now > time.AddMinutes(-30))//_TIME
        {
            time = DateTime.Now;
            q.buttonActionText.text = "Получить";
            q.data.text = "Готово";
            q.buttonAction.onClick.RemoveAllListeners();
            // The button keeps this slot; onlineItemsObjAds moves on with the next ad.
            int onlineItemsObj = onlineItemsObjAds;
            q.buttonAction.onClick.AddListener(() => openBox(onlineItemsObj));
        }
        else
        {
            // The card keeps Speed up and its upBox listener; only the stored time moves.
            time = time.AddMinutes(-30);//_TIME
        }

        // The result is written back to dateBox in both branches.
        onlineItems[onlineItemsObjAds].dateBox[0] = time.Year;
        onlineItems[onlineItemsObjAds].dateBox[1] = time.Month;
        onlineItems[onlineItemsObjAds].dateBox[2] = time.Day;
        onlineItems[onlineItemsObjAds].dateBox[3] = time.Hour;
        onlineItems[onlineItemsObjAds].dateBox[4] = time.Minute;
        onlineItems[onlineItemsObjAds].dateBox[5] = time.Second;
    }
}
