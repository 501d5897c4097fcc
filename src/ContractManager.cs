/*
 * Runs a board of mining contracts held in a fixed number of slots. Each slot is a Contracts
 * record with a work target (jobMhs), progress so far (jobMhsGo) and a reward. On Start it sums
 * every farm's mhs into allPower, builds one card per slot, fills any empty slots and rerolls
 * every contract not taken. OpenContract sets thisContract, and every later panel action reads it:
 * adding or removing farms, starting, speeding up and collecting. A farm joins a contract by
 * having its onJob set to the slot index. A coroutine adds each running contract's mhsPower to its
 * progress once a second and switches the panel button to collect when the target is reached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One contract slot. ferms and mhsPower are the count and summed mhs of the farms whose onJob
/// equals this slot's index. gift 0 pays giftValue of currency giftType, and gift 1 pays a
/// generated part. my marks a taken contract, which rerolling skips, and onRun marks a contract in
/// progress.
/// </summary>
[System.Serializable]
public class Contracts
{
    public int id;
    public ulong jobMhs;
    public ulong jobMhsGo;
    public int ferms;
    public ulong mhsPower;
    public int gift;
    public int giftType;
    public double giftValue;
    public int exp;
    public int needCPU;
    public int needRam;
    public int needGpu;
    public int needPower;
    public int needMhs;
    public int needLvl;

    public int mhsSpeed = 1;
    public bool my;
    public bool onRun;
    public int jobMhsLvl;
    public int jobLvl;
}

public class ContractManager : MonoBehaviour
{
    private ControlComponent controlComponent;
    private Balans balans;
    private MathGame mathGame;
    private AdsManager adsManager;

    public Button buttonControl;
    /// <summary>
    /// Number of contract slots and cards. PrintContract sizes the card arrays from it, and
    /// CreateContracts tops myContract up to it.
    /// </summary>
    private int limitContract = 7;
    /// <summary>
    /// Summed mhs of all farms, working or idle. It scales generated targets and estimated minutes,
    /// and is set to 100 when the sum is 0 so the divisions by it stay defined.
    /// </summary>
    public ulong allPower;
    /// <summary>
    /// Indexed by slot, in the same order as ScrCotractPrefs. Farm onJob values point into this
    /// list.
    /// </summary>
    public List<Contracts> myContract;
    public RectTransform contractTransform;
    public GameObject contractPref;
    private GameObject[] contractPrefs;
    private OnContract[] ScrCotractPrefs;
    public GameObject infoContractPan;
    public RectTransform infoContractTransform;

    public Text mhsText;
    public Text giftText;
    public Text timeText;

    public RectTransform addFermTransform;
    public GameObject addFermPref;
    /// <summary>
    /// Indexed by farm index, so a row's position equals its farm. Entries stay null for farms that
    /// are not offered.
    /// </summary>
    private GameObject[] addFermPrefs;
    public GameObject addFermPan;

    /// <summary>
    /// Slot shown in the detail panel. OpenContract sets it, and every panel action and SetButton
    /// read it.
    /// </summary>
    public int thisContract;

    public RectTransform fermTransform;
    public GameObject fermPref;
    /// <summary>
    /// Rows for the farms on the open contract, indexed by farm index so AddFermToContract and
    /// RevomeFermToContract can reach a farm's row directly.
    /// </summary>
    private GameObject[] fermPrefs;
    public GameObject fermPan;

    /// <summary>
    /// allPower has to be set before PrintContract, because CreateContracts divides by it.
    /// PrintContract also has to run before the coroutine, since it fills ScrCotractPrefs.
    /// </summary>
    void Start()
    {
        controlComponent = FindObjectOfType<ControlComponent>();
        balans = FindObjectOfType<Balans>();
        mathGame = FindObjectOfType<MathGame>();
        adsManager = FindObjectOfType<AdsManager>();

        for (int i = 0; i < controlComponent.fermList.Count; i++)
        {
            allPower += (ulong)controlComponent.fermList[i].mhs;
        }

        // Example: with no farms the sum is 0 and becomes 100, so a 30,000 target shows as
        // 30000/100/60+1 = 6 minutes.
        if (allPower == 0)
        {
            allPower = 100;
        }

        PrintContract();

        StartCoroutine(WorkContracts());
    }

    /// <summary>
    /// Rescales value linearly from the source range to the target range. Progress bars use it with
    /// a 0..1 target, so 2,500 of 10,000 gives 0.25. The two source ends must differ.
    /// </summary>
    public float Map(float value, float fromSource, float toSource, float fromTarget, float toTarget)
    {
        return (value - fromSource) / (toSource - fromSource) * (toTarget - fromTarget) + fromTarget;
    }

    /// <summary>
    /// Offers only farms that are mining and not on any contract (onJob -1). The row array is sized
    /// to the whole farm list so each row's index equals its farm index, which the click handler
    /// passes on to AddFermToContract.
    /// </summary>
    public void OpenPanAddFermToContract()
    {
        addFermPan.SetActive(true);
        addFermPrefs = new GameObject[controlComponent.fermList.Count];
        for (int i = 0; i < controlComponent.fermList.Count; i++)
        {
            if ((controlComponent.fermList[i].onMine == true) && (controlComponent.fermList[i].onJob == -1))
            {
                addFermPrefs[i] = Instantiate(addFermPref, addFermTransform, false);
                Text[] textGenCon = addFermPrefs[i].GetComponentsInChildren<Text>();
                textGenCon[0].text = "Мощность: " + controlComponent.fermList[i].mhs + "mhs/s";
                textGenCon[1].text = string.Empty;
                // A copy of i is captured so each listener keeps its own farm index rather than
                // the loop's final value.
                int newi = i;
                addFermPrefs[newi].GetComponentInChildren<Button>().onClick.AddListener(() => {
                    AddFermToContract(newi);
                });
            }
        }
    }

    /// <summary>
    /// Rebuilds mhsPower and ferms for every contract from scratch out of the farm list, counting
    /// only farms that are mining.
    /// </summary>
    public void CheckContracts()
    {
        for (int i = 0; i < myContract.Count; i++)
        {
            myContract[i].mhsPower = 0;
            myContract[i].ferms = 0;
        }
        for (int i = 0; i < controlComponent.fermList.Count; i++)
        {
            if ((controlComponent.fermList[i].onJob > -1)&&(controlComponent.fermList[i].onMine == true))
            {
                // A farm's onJob is used directly as an index into myContract, so it must be -1 or
                // a valid slot.
                myContract[controlComponent.fermList[i].onJob].mhsPower += (ulong)controlComponent.fermList[i].mhs;
                myContract[controlComponent.fermList[i].onJob].ferms++;
            }
        }
    }


    /// <summary>
    /// Adds one random part scaled by player level. Integer Random.Range excludes its upper bound,
    /// so type is 3, 4 or 5 and cases 0 to 2 never run. Each stat is base × level × a factor in
    /// 0.75..1.25, so at level 2 a CPU's price falls between 1,500 and 2,500. After the switch, the
    /// four ControlComponent calls refresh the inventory and shop lists.
    /// </summary>
    private void GenComponent()
    {
        int type = UnityEngine.Random.Range(3, 6);

        int playerLevel = mathGame.playerLevel;

        switch (type)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                controlComponent.InvComponent.Add(new Items
                {
                    id = controlComponent.InvComponent.Count + 1,
                    itemName = "Noname CPU",
                    price = (int)(1000 * playerLevel * UnityEngine.Random.Range(0.75f, 1.25f)),
                    power = (int)(10 * playerLevel * UnityEngine.Random.Range(0.75f, 1.25f)),
                    mhs = (int)(10 * playerLevel * UnityEngine.Random.Range(0.75f, 1.25f)),
                    state = (int)(UnityEngine.Random.Range(25, 100) * UnityEngine.Random.Range(0.75f, 1.25f)),
                    onFarm = -1,
                    type = 3,
                    levelToOpen = playerLevel,

                });
                break;
            case 4:
                controlComponent.InvComponent.Add(new Items
                {
                    id = controlComponent.InvComponent.Count + 1,
                    itemName = "Noname RAM",
                    price = (int)(500 * playerLevel * UnityEngine.Random.Range(0.75f, 1.25f)),
                    power = (int)(5 * playerLevel * UnityEngine.Random.Range(0.75f, 1.25f)),
                    mhs = (int)(5 * playerLevel * UnityEngine.Random.Range(0.75f, 1.25f)),
                    state = (int)(UnityEngine.Random.Range(25, 100) * UnityEngine.Random.Range(0.75f, 1.25f)),
                    onFarm = -1,
                    type = 4,
                    levelToOpen = playerLevel,
                });
                break;
            case 5:
                controlComponent.InvComponent.Add(new Items
                {
                    id = controlComponent.InvComponent.Count + 1,
                    itemName = "Noname GPU",
                    price = (int)(2000 * playerLevel * UnityEngine.Random.Range(0.75f, 1.25f)),
                    power = (int)(20 * playerLevel * UnityEngine.Random.Range(0.75f, 1.25f)),
                    mhs = (int)(20 * playerLevel * UnityEngine.Random.Range(0.75f, 1.25f)),
                    state = (int)(UnityEngine.Random.Range(25, 100) * UnityEngine.Random.Range(0.75f, 1.25f)),
                    onFarm = -1,
                    type = 5,
                    levelToOpen = playerLevel,
                });
                break;
        }

        controlComponent.delIteminv();
        controlComponent.delItemInvShop();
        controlComponent.addItemInv();
        controlComponent.addItemInvShop();
    }


    /// <summary>
    /// Pays the reward of thisContract. A currency gift adds giftValue to the balance of currency
    /// giftType, a part gift calls GenComponent, and positive exp goes to the player. my and onRun
    /// are cleared before GenContracts so that reroll replaces this slot with a new contract.
    /// CloseContract then sees onRun false, frees the farms still pointing at the slot and hides
    /// the panel.
    /// </summary>
    private void GetGift()
    {
        string textInfo = "Вы получили: \r\n";
        if (myContract[thisContract].gift == 0)
        {
            // giftType indexes both MyValutesBal and MyValutes, so the two lists must share the
            // same order.
            balans.MyValutesBal[myContract[thisContract].giftType].val += myContract[thisContract].giftValue;
            textInfo += string.Empty + myContract[thisContract].giftValue + " " + balans.MyValutes[myContract[thisContract].giftType].Name + "\r\n";
        }
        if (myContract[thisContract].gift == 1)
        {
            GenComponent();
            textInfo += "Деталь \r\n";
        }
        if (myContract[thisContract].exp > 0)
        {
            mathGame.exp += myContract[thisContract].exp;
        }
        textInfo = textInfo + myContract[thisContract].exp + " опыта";
        myContract[thisContract].onRun = false;
        myContract[thisContract].my = false;
        GenContracts();
        CloseContract();
        Navigation.Instance.showUniInfoPan(textInfo);
    }

    private void SpeedUpContract()
    {

    }
    //---------------------------------------------
    public void StartContract()
    {
        if (myContract[thisContract].ferms > 0)
        {
            myContract[thisContract].onRun = true;
            ScrCotractPrefs[thisContract].onRun = true;
            ScrCotractPrefs[thisContract].mhs.text = "my";
            ScrCotractPrefs[thisContract].onRun = true;
            ScrCotractPrefs[thisContract].mhs.enabled = false;
            ScrCotractPrefs[thisContract].progress.enabled = true;
            ScrCotractPrefs[thisContract].progressGo.enabled = true;
            ScrCotractPrefs[thisContract].progressGo.fillAmount = Map(myContract[thisContract].jobMhsGo, 0, myContract[thisContract].jobMhs, 0, 1);
            SetButton();
            controlComponent.UpdateTextFermsn();
        }
        else
        {
            string textInfo = "Добавьте ферму";
            Navigation.Instance.showUniInfoPan(textInfo);
        }
    }

    public void ShowRewardedAd()
    {
        adsManager.showRewardedAD(3);
    }

    /// <summary>
    /// Applies the speed-up reward to thisContract by adding 20 to 30 percent of the target
    /// (integer Random.Range excludes 31). The percent is taken on jobMhs/100 with integer
    /// division, so a 12,345 target with a bonus of 25 gains 123 × 25 = 3,075. Progress may pass
    /// the target here; WorkContracts clamps it on its next pass.
    /// </summary>
    public void getRewarderBonus()
    {
        ulong bonus = (ulong)UnityEngine.Random.Range(20, 31);
        myContract[thisContract].jobMhsGo += ((myContract[thisContract].jobMhs / 100)) * bonus;
        string textInfo = "Вы ускорили на " + bonus +"% (" + ((myContract[thisContract].jobMhs / 100) * bonus) + "mh2)";
        Navigation.Instance.showUniInfoPan(textInfo);
    }

    public void ForceContract()
    {
        ShowRewardedAd();
    }

    /// <summary>
    /// Rebinds the panel button from the state of thisContract: running and unfinished gives the ad
    /// speed-up, running and finished gives the reward, and not running gives start. The first two
    /// tests exclude each other and the third covers the rest, so exactly one applies.
    /// RemoveAllListeners runs each time so only one action stays bound.
    /// </summary>
    private void SetButton()
    {
        if ((myContract[thisContract].onRun == true) && (myContract[thisContract].jobMhsGo < myContract[thisContract].jobMhs))
        {
            buttonControl.onClick.RemoveAllListeners();
            buttonControl.onClick.AddListener(() => ForceContract());
            buttonControl.GetComponentInChildren<Text>().text = "Ускорить";
        }
        if ((myContract[thisContract].onRun == true) && (myContract[thisContract].jobMhsGo >= myContract[thisContract].jobMhs))
        {
            buttonControl.onClick.RemoveAllListeners();
            buttonControl.onClick.AddListener(() => GetGift());
            buttonControl.GetComponentInChildren<Text>().text = "Получить";
        }
        if (myContract[thisContract].onRun == false)
        {
            buttonControl.onClick.RemoveAllListeners();
            buttonControl.onClick.AddListener(() => StartContract());
            buttonControl.GetComponentInChildren<Text>().text = "Начать";
        }
        
    }

    /// <summary>
    /// Lists the mining farms whose onJob equals id, each row with a button that removes that farm.
    /// The array is rebuilt at the size of the farm list so AddFermToContract can later fill any
    /// farm's position.
    /// </summary>
    private void PrintFermToConctract(int id)
    {
        fermPrefs = new GameObject[controlComponent.fermList.Count];
        for (int i = 0; i < controlComponent.fermList.Count; i++)
        {
            if ((controlComponent.fermList[i].onMine == true) && (controlComponent.fermList[i].onJob == id))
            {
                fermPrefs[i] = Instantiate(fermPref, fermTransform, false);
                int newi = i;
                fermPrefs[newi].GetComponentInChildren<Button>().onClick.AddListener(() => {
                    RevomeFermToContract(newi);
                });
                Text[] textGenCon = fermPrefs[i].GetComponentsInChildren<Text>();
                textGenCon[0].text = "Мощность: " + controlComponent.fermList[i].mhs + "mhs/s";
                textGenCon[1].text = string.Empty;

            }
        }
    }

    /// <summary>
    /// id is a farm index, not a contract index. It moves the farm's row from the offer list to the
    /// contract's list, ties the farm to thisContract and adds its mhs to the totals, matching what
    /// CheckContracts would count. fermPrefs must already exist, so OpenContract has to run first.
    /// </summary>
    private void AddFermToContract(int id)
    {
        Destroy(addFermPrefs[id]);
        fermPrefs[id] = Instantiate(fermPref, fermTransform, false);

        fermPrefs[id].GetComponentInChildren<Button>().onClick.AddListener(() => {
            RevomeFermToContract(id);
        });
        Text[] textGenCon = fermPrefs[id].GetComponentsInChildren<Text>();
        textGenCon[0].text = "Мощность: " + controlComponent.fermList[id].mhs + "mhs/s";
        textGenCon[1].text = string.Empty;

        controlComponent.fermList[id].onJob = thisContract;
        myContract[thisContract].ferms++;
        myContract[thisContract].mhsPower += (ulong)controlComponent.fermList[id].mhs;
    }

    /// <summary>
    /// Detaches farm id from thisContract. A running contract keeps at least one farm, so with
    /// ferms at 1 the call does nothing, while a contract not started can drop every farm. The
    /// farm's mhs must already be counted in the ulong mhsPower it is subtracted from.
    /// </summary>
    private void RevomeFermToContract(int id)
    {
        if (((myContract[thisContract].onRun == true) && (myContract[thisContract].ferms > 1))|| (myContract[thisContract].onRun == false))
        {
            Destroy(fermPrefs[id]);
            controlComponent.fermList[id].onJob = -1;
            myContract[thisContract].ferms--;
            myContract[thisContract].mhsPower -= (ulong)controlComponent.fermList[id].mhs;
        }

    }

    /// <summary>
    /// Must follow OpenPanAddFermToContract, which creates addFermPrefs. It destroys every offer
    /// row and hides the offer panel.
    /// </summary>
    public void ClosePanAddFermToContract()
    {
        for (int i = 0; i < addFermPrefs.Length; i++)
        {
            Destroy(addFermPrefs[i]);
        }
        addFermPan.SetActive(false);
    }

    /// <summary>
    /// Opens the detail panel for slot id and makes that slot the target of all panel actions.
    /// Setting my keeps GenContracts from rerolling the contract while it is shown; CloseContract
    /// clears it again unless the contract was started. The time line assumes the whole target at
    /// allPower per second: 360,000 at 1,000 gives 360000/1000/60+1 = 7 minutes. Update replaces
    /// this text each frame while the panel is open.
    /// </summary>
    public void OpenContract(int id)
    {
        thisContract = id;
        myContract[thisContract].my = true;
        SetButton();
        
        PrintFermToConctract(thisContract);
        infoContractPan.SetActive(true);
        mhsText.text = myContract[id].jobMhsGo.ToString() + " / " + myContract[id].jobMhs.ToString();
        if (myContract[id].gift == 0)
        {
            giftText.text = "Награда:\r\n" + myContract[thisContract].giftValue + " " + balans.MyValutes[myContract[thisContract].giftType].Name;
        }
        if (myContract[id].gift == 1)
        {
            giftText.text = "Награда:\r\nДеталь";
        }
        ulong rtime = (myContract[thisContract].jobMhs - myContract[thisContract].jobMhsGo) / allPower / 60 + 1;
        timeText.text = "Время: ~ " + ((myContract[thisContract].jobMhs / allPower / 60) + 1) + " мин.";
    }

    /// <summary>
    /// Removes the farm rows and hides the panel. For a contract that was never started, it also
    /// frees every farm pointing at the slot and clears my, mhsPower and ferms, returning the slot
    /// to the pool GenContracts rerolls. A running contract keeps its farms.
    /// </summary>
    public void CloseContract()
    {
        for (int i = 0; i < fermPrefs.Length; i++)
        {
            Destroy(fermPrefs[i]);
        }
        if (myContract[thisContract].onRun == false)
        {
            for (int i = 0; i < controlComponent.fermList.Count; i++)
            {
                if (controlComponent.fermList[i].onJob == thisContract)
                {
                    controlComponent.fermList[i].onJob = -1;
                }
            }
            myContract[thisContract].my = false;
            myContract[thisContract].mhsPower = 0;
            myContract[thisContract].ferms = 0;
        }
        infoContractPan.SetActive(false);
    }

    /// <summary>
    /// Creates limitContract cards tagged with their slot id, then draws each saved contract: taken
    /// ones with progress bars, others with their target. CreateContracts then adds records for
    /// empty slots, and GenContracts rerolls every untaken one, so only taken contracts keep their
    /// saved values. myContract must not hold more than limitContract entries, since each entry
    /// reads the card at its index.
    /// </summary>
    private void PrintContract()
    {
        contractPrefs = new GameObject[limitContract];
        ScrCotractPrefs = new OnContract[limitContract];
        for (int i = 0; i < limitContract; i++)
        {
            contractPrefs[i] = Instantiate(contractPref, contractTransform, false);
            int newi = i;
            ScrCotractPrefs[newi] = contractPrefs[i].GetComponent<OnContract>();
            ScrCotractPrefs[newi].id = i;

        }
        for (int i = 0; i < myContract.Count; i++)
        {
            if (myContract[i].my == true)
            {
                ScrCotractPrefs[i].onRun = true;
                ScrCotractPrefs[i].mhs.text = "my";
                ScrCotractPrefs[i].onRun = true;
                ScrCotractPrefs[i].mhs.enabled = false;
                ScrCotractPrefs[i].progress.enabled = true;
                ScrCotractPrefs[i].progressGo.enabled = true;
                ScrCotractPrefs[i].progressGo.fillAmount = Map(myContract[i].jobMhsGo, 0, myContract[i].jobMhs, 0, 1);
                ScrCotractPrefs[i].mhs.text = myContract[i].jobMhs.ToString() + "mhs";
                if (myContract[i].gift == 0)
                {
                    ScrCotractPrefs[i].gift.text = "Награда: " + myContract[i].giftValue + " " + balans.MyValutes[myContract[i].giftType].Name;
                }
                if (myContract[i].gift == 1)
                {
                    ScrCotractPrefs[i].gift.text = "Награда: Деталь";
                }
                ScrCotractPrefs[i].timeText.text = "Время: ~ " + ((myContract[i].jobMhs / allPower / 60) + 1) + " мин.";
            }
            else
            {
                ScrCotractPrefs[i].onRun = false;
                ScrCotractPrefs[i].mhs.enabled = true;
                ScrCotractPrefs[i].progress.enabled = false;
                ScrCotractPrefs[i].progressGo.enabled = false;
                ScrCotractPrefs[i].mhs.text = myContract[i].jobMhs.ToString() + "mhs";
                if (myContract[i].gift == 0)
                {
                    ScrCotractPrefs[i].gift.text = "Награда: " + myContract[i].giftValue + " " + balans.MyValutes[myContract[i].giftType].Name;
                }
                if (myContract[i].gift == 1)
                {
                    ScrCotractPrefs[i].gift.text = "Награда: Деталь";
                }
                ScrCotractPrefs[i].timeText.text = "Время: ~ " + ((myContract[i].jobMhs / allPower / 60) + 1) + " мин.";
            }
        }
        CreateContracts();
        GenContracts();
    }

    /// <summary>
    /// Recomputes allPower from the farm list, then gives each untaken slot a new target, reward
    /// and exp, clears its progress and farm totals, and resets its card.
    /// </summary>
    private void GenContracts()
    {
        allPower = 0;
        for (int i = 0; i < controlComponent.fermList.Count; i++)
        {
            allPower += (ulong)controlComponent.fermList[i].mhs;
        }
        if (allPower == 0)
        {
            allPower = 100;
        }
        for (int i = 0; i < myContract.Count; i++)
        {
            if (myContract[i].my == false)
            {
                int genGift = 0;
                int genValute = 0;
                double genValuteValue = 0;
                // The target is drawn between 5 and 300 minutes of work at allPower per second.
                // With allPower 100 it falls between 30,000 and 1,800,000.
                ulong genMhs = (ulong)UnityEngine.Random.Range((float)(allPower * 60 * 5), (float)(allPower * 60 * 60 * 5));
                // A target of at least two hours of work pays a part with even odds, since integer
                // Random.Range(0, 2) yields 0 or 1. Shorter targets always pay currency.
                if (genMhs >= allPower * 60 * 60 * 2)
                {
                    genGift = UnityEngine.Random.Range(0, 2);
                }
                if (genGift == 0)
                {
                    genValute = UnityEngine.Random.Range(0, balans.MyValutes.Count);
                    // The currency reward grows with the target, scaled by that currency's diff
                    // factor.
                    genValuteValue = (genMhs * balans.MyValutes[genValute].diff);
                }
                // Exp is one per 40 seconds of work at allPower, plus one. A 30,000 target at 100
                // gives 30000/100/40+1 = 8.
                ulong genExp = genMhs / allPower / 40 + 1;
                myContract[i].exp = (int)genExp;
                myContract[i].ferms = 0;
                myContract[i].mhsPower = 0;
                myContract[i].jobMhs = genMhs;
                myContract[i].gift = genGift;
                myContract[i].giftType = genValute;
                myContract[i].giftValue = genValuteValue;
                myContract[i].jobMhsGo = 0;
                ScrCotractPrefs[i].onRun = false;
                ScrCotractPrefs[i].mhs.enabled = true;
                ScrCotractPrefs[i].progress.enabled = false;
                ScrCotractPrefs[i].progressGo.enabled = false;
                ScrCotractPrefs[i].mhs.text = genMhs.ToString() + "mhs";
                if (genGift == 0)
                {
                    ScrCotractPrefs[i].gift.text = "Награда: " + genValuteValue + " " + balans.MyValutes[genValute].Name;
                }
                if (genGift == 1)
                {
                    ScrCotractPrefs[i].gift.text = "Награда: Деталь";
                }
                ScrCotractPrefs[i].timeText.text = "Время: ~ " + ((genMhs / allPower / 60) + 1) + " мин.";
            }

        }
    }

    /// <summary>
    /// Appends records for slots myContract.Count to limitContract−1, using the same draws as
    /// GenContracts except that exp is one per 60 seconds of work plus one: 30,000 at 100 gives 6.
    /// It writes to the cards, so ScrCotractPrefs must be built first, which PrintContract does
    /// before calling it.
    /// </summary>
    private void CreateContracts()
    {
        if (myContract.Count < limitContract)
        {
            for (int i = myContract.Count; i < limitContract; i++)
            {
                int genGift = 0;
                int genValute = 0;
                double genValuteValue = 0;
                ulong genMhs = (ulong)UnityEngine.Random.Range((float)(allPower * 60 * 5), (float)(allPower * 60 * 60*5));
                if (genMhs >= allPower * 60 * 60 * 2)
                {
                    genGift = UnityEngine.Random.Range(0, 2);
                }
                if (genGift == 0)
                {
                    genValute = UnityEngine.Random.Range(0, balans.MyValutes.Count);
                    genValuteValue = (genMhs * balans.MyValutes[genValute].diff);
                }
                ulong genExp = genMhs / allPower / 60 + 1;
                myContract.Add(new Contracts() { id = i, jobMhs = genMhs, gift = genGift,
                    giftType = genValute, giftValue = genValuteValue,
                    exp = (int)genExp});
                ScrCotractPrefs[i].onRun = false;
                ScrCotractPrefs[i].mhs.enabled = true;
                ScrCotractPrefs[i].progress.enabled = false;
                ScrCotractPrefs[i].progressGo.enabled = false;
                ScrCotractPrefs[i].mhs.text = genMhs.ToString() + "mhs";
                if (genGift == 0)
                {
                    ScrCotractPrefs[i].gift.text = "Награда: " + genValuteValue + " " + balans.MyValutes[genValute].Name;
                }
                if (genGift == 1)
                {
                    ScrCotractPrefs[i].gift.text = "Награда: Деталь";
                }
                ScrCotractPrefs[i].timeText.text = "Время: ~ " + ((genMhs / allPower / 60) + 1) + " мин.";
            }
        }

    }


    /// <summary>
    /// While the panel is open, it refreshes the time and progress texts of thisContract every
    /// frame. With farms attached, the remaining work is divided by their combined mhsPower: 9,000
    /// left at 50 gives (180+1)/60+1 = 4 minutes. Without farms it falls back to allPower.
    /// </summary>
    void Update()
    {
        if (infoContractPan.activeSelf && myContract[thisContract].ferms > 0)
        {
            ulong rtime = ((myContract[thisContract].jobMhs - myContract[thisContract].jobMhsGo) / myContract[thisContract].mhsPower + 1) /60+1;
            timeText.text = "Время: ~ " + rtime + " мин.";
            if (myContract[thisContract].jobMhsGo < myContract[thisContract].jobMhs)
            {
                mhsText.text = myContract[thisContract].jobMhsGo.ToString() + " / " + myContract[thisContract].jobMhs.ToString();
            }
            else
            if (myContract[thisContract].jobMhsGo >= myContract[thisContract].jobMhs)
            {
                mhsText.text = "Готово";
                timeText.text = "Время: ~ " + rtime + " мин.";
            }
				
        }
        else if (infoContractPan.activeSelf && myContract[thisContract].ferms == 0)
        {
            ulong rtime = (myContract[thisContract].jobMhs - myContract[thisContract].jobMhsGo) / allPower / 60 + 1;
            timeText.text = "Время: ~ " + rtime + " мин.";
        }
    }

    /// <summary>
    /// Ticks once a second, forever. Each running, unfinished contract gains its mhsPower, so a
    /// rate in mhs/s equals work per tick, and its card shows the remaining minutes computed before
    /// the add. A contract at or past its target is clamped to exactly jobMhs and shown as done.
    /// SetButton reads thisContract, so this refreshes the button of the open slot, not necessarily
    /// of slot i.
    /// </summary>
    private IEnumerator WorkContracts()
    {
        while (true)
        {
            for (int i = 0; i < myContract.Count; i++)
            {
                if ((myContract[i].onRun == true) && (myContract[i].jobMhsGo < myContract[i].jobMhs))
                {
                    ulong rtime = (myContract[i].jobMhs - myContract[i].jobMhsGo) / myContract[i].mhsPower / 60 + 1;
                    myContract[i].jobMhsGo += (uint)myContract[i].mhsPower;
                    ScrCotractPrefs[i].progressGo.fillAmount = Map(myContract[i].jobMhsGo, 0, myContract[i].jobMhs, 0, 1);
                    ScrCotractPrefs[i].timeText.text = "Время: ~ " + rtime + " мин.";
                }
                if (myContract[i].jobMhsGo >= myContract[i].jobMhs)
                {
                    ScrCotractPrefs[i].progressGo.fillAmount = 1;
                    myContract[i].jobMhsGo = myContract[i].jobMhs;
                    ScrCotractPrefs[i].timeText.text = "Готово";
                    SetButton();
                }

            }
            yield return new WaitForSeconds(1f);
        }
    }
}
