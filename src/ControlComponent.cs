/*
 * Holds the ferm-mining game's core state and screens: owned parts live in InvComponent, ferms in
 * fermList and racks, through FermManager, in myRack. Each part points at its ferm by fermList
 * index in onFarm, and each ferm points at its rack by index. Awake and Start copy the PlayerPrefs
 * save "SV" into this class and the other managers, OfflineSave credits wear, income and contract
 * progress for the time since the stored save time, and resetGame rebuilds every ferm and rack
 * total from the attached parts. Player actions move, buy, sell or repair parts or refill energy,
 * then destroy and re-instantiate the affected UI rows so button closures capture current list
 * indexes. Coroutines started in Start tick once a second to pay running ferms and count down
 * action and repair timers, and OnApplicationPause saves on pause and runs OfflineSave on resume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;
using UnityEngine.Events;
using Random = UnityEngine.Random;

/// <summary>
/// One ferm in a rack. state is its energy, thisState the summed wear of its parts and maxState their
/// summed resource. The limit* fields are the slots a part type may take and the use* fields the
/// slots taken.
/// </summary>
[System.Serializable]
public class Ferms
{
    /// <summary>
    /// Index into fermManager.myRack. resetGame moves a ferm whose index is negative or past the
    /// last rack onto rack 0, and rack totals are summed by this index.
    /// </summary>
    public int rack;
    /// <summary>
    /// Index into Balans.Instance.MyValutes and MyValutesBal that picks the currency this ferm pays
    /// into; fermChangeValute steps it through the list and wraps to 0.
    /// </summary>
    public int valute;
    /// <summary>
    /// Miner ferms start with limitMiner 1 and limitMb and limitPs 0, so they take a single type 6
    /// part instead of the motherboard, power supply, CPU, RAM and GPU set; resetGame reapplies
    /// these limits.
    /// </summary>
    public bool miner;
    /// <summary>
    /// Toggled by startStopFerm; WorkFerms and OfflineSave pay income and add wear only for ferms
    /// with this set.
    /// </summary>
    public bool onRun;
    /// <summary>
    /// Recomputed every second by WorkFerms and again when the rack's ferm buttons are built; it
    /// drives the spinning fan in CheckCoolingPref and the OnFerm cooling flag on the buttons.
    /// </summary>
    public bool onMine;
    /// <summary>
    /// Index into ContractManager.myContract, or -1 while the ferm has no contract.
    /// </summary>
    public int onJob = -1;
    /// <summary>
    /// Set until StartFerm has filled the energy once.
    /// </summary>
    public bool firstRun = true;
    /// <summary>
    /// Summed from the attached parts by resetGame and the transfer methods; WorkFerms pays mhs
    /// times the currency's diff every second, and a rack's mhs is the sum of its ferms.
    /// </summary>
    public int mhs;
    /// <summary>
    /// Consumption of the attached parts, including powerUp. A non-miner ferm mines only while
    /// maxPower, the supply added by power supply or miner parts, is at least this value.
    /// </summary>
    public int power;
    public int maxPower;
    public int state;
    public int thisState;
    public int maxState;
    /// <summary>
    /// Set by assignment from the motherboard's addCPU, addRam and addGpu, so a ferm without a
    /// motherboard has no CPU, RAM or GPU slots; limitMb and limitPs default to one slot each.
    /// </summary>
    public int limitCpu;
    public int limitGpu;
    public int limitMb = 1;
    public int limitPs = 1;
    public int limitRam;
    public int limitMiner;
    /// <summary>
    /// Count of attached parts per type; transferInvToFarm accepts a part only while its count is
    /// below the matching limit, and resetGame recounts them from onFarm.
    /// </summary>
    public int useCpu;
    public int useGpu;
    public int useMb;
    public int usePs;
    public int useRam;
    public int useMiner;
}

/// <summary>
/// Everything ForceSave writes under the PlayerPrefs key "SV". The date arrays hold year, month,
/// day, hour, minute and second; a zero year means no time is stored.
/// </summary>
[System.Serializable]
public class SaveGame
{
    /// <summary>
    /// Copied to and from Balans.Instance; ForceSave assigns the live lists below by reference and
    /// serializes them at once.
    /// </summary>
    public double rub;
    public double btc;
    public int exp;
    public int playerLevel;
    public List<ValutesBal> MyValutesBal;
    public List<ValutesBal> MyValutesDelta;
    public List<ValutesBal> MyValutesDeltaBuy;
    public List<Items> InvComponent;
    public List<Ferms> fermList;
    public List<Rack> myRack;
    public List<Contracts> myContract;
    public List<Timers> timersActions;
    public List<OnlineItemsClass> onlineItems;
    /// <summary>
    /// Starts empty; ForceSave replaces it with the DataMining component's list before writing.
    /// </summary>
    public List<DataMiningClass> dmItems = new List<DataMiningClass>();
    /// <summary>
    /// Copied to and from CheckPay.datePay; ForceSave fills CheckPay's array with the current time
    /// when it has fewer than six entries.
    /// </summary>
    public int[] datePay = new int[6];
    /// <summary>
    /// lastData and newData are copied to and from CheckPay; OfflineSave adds to newData a
    /// power-based amount for the time ferms ran while the game was closed.
    /// </summary>
    public float lastData;
    public float newData;
    public int fineX;
    /// <summary>
    /// Written with the current time by ForceSave and at the end of OfflineSave, and read by
    /// OfflineSave as the start of the offline span.
    /// </summary>
    public int[] dateSG = new int[6];
}

/// <summary>
/// Single scene component that other scripts reach through Instance. Most actions work on the ferm
/// in ShowDetailFermId, the rack in thisRack and the part in showInfoComponentInv, so the panel
/// that sets each of these must have been opened first.
/// </summary>
public class ControlComponent : MonoBehaviour
{
    /// <summary>
    /// Assigned at the end of Awake, after the saved lists have been loaded into this component.
    /// </summary>
    public static ControlComponent Instance { get; private set; }
    
    /// <summary>
    /// Looked up with FindObjectOfType in Awake and again in Start; adsManager is found only in
    /// Start, so ad calls work only after Start has run.
    /// </summary>
    private ContractManager contractManager;
    private SpinAction clickAction;
    private ComponetUpManager componetUpManager;
    private FermManager fermManager;
    private OnlineShop onlineShop;
    private MathGame mathGame;
    private CheckPay checkPay;
    private AdsManager adsManager;

    /// <summary>
    /// Set to 8 in Awake.
    /// </summary>
    public int gameVerison;
    public Text debugText;
    public Text statText;

    /// <summary>
    /// Row objects for the inventory, install list, shop and ferm-part lists. Each array is sized
    /// to its source list and indexed like it, so entries for filtered-out items stay null; the del
    /// methods destroy the entries but keep the array.
    /// </summary>
    GameObject[] ItemInv;
    GameObject[] ItemInvShop;
    GameObject[] ItemShop;
    GameObject[] ItemFerm;

    GameObject[] JobNewJobs;
    GameObject[] JobMyJobs;
    GameObject[] FermJobs;
    GameObject[] FermOnJobs;
  
    /// <summary>
    /// Buttons built once in Start from actionFerm and repairComponent and indexed like those
    /// lists; the timer coroutines find a button by the action index stored in a timer.
    /// </summary>
    GameObject[] actionsFerm;
    GameObject[] repairsComponent;
    GameObject[] repairsFerm;

    //сохранение
    SaveGame sv = new SaveGame();

    /// <summary>
    /// Starts at 1 in Start and resetGame; Start then adds each ferm's hash rate.
    /// </summary>
    public int allPowerMhs;
    /// <summary>
    /// Repair cost of the ferm shown, summed by addItemFerm and charged by fullRepairFerm, so it is
    /// only as current as the last addItemFerm call.
    /// </summary>
    public int costAllRepairFerm;
    /// <summary>
    /// Filled by checkFullRepairRack and charged by fullRepairRack.
    /// </summary>
    public int costAllRepairRack;


    /// <summary>
    /// Icons chosen by part type: 1 power supply, 2 motherboard, 3 CPU, 4 RAM, 5 GPU, 6 miner; type
    /// 0 gets the text "N/A" instead of an icon.
    /// </summary>
    public Sprite imgGpu;
    public Sprite imgCpu;
    public Sprite imgRam;
    public Sprite imgMB;
    public Sprite imgPS;
    public Sprite imgMiner;

    /// <summary>
    /// Running ferm-action countdowns in seconds, one entry per use, where ferm holds the fermList
    /// index and action the actionFerm index; they are saved and reloaded. timersRepairs works the
    /// same way for repairs, with ferm holding an InvComponent index, and it is not saved.
    /// </summary>
    public List<Timers> timersActions;
    public List<Timers> timersRepairs;

    /// <summary>
    /// Catalogue, sorted by levelToOpen in Start; shop buttons capture indexes into the sorted
    /// list.
    /// </summary>
    public List<Items> ShopComponent;
    /// <summary>
    /// Owned parts; onFarm is -1 for a part in inventory or the fermList index of the ferm it sits
    /// in.
    /// </summary>
    public List<Items> InvComponent;
    public List<Ferms> fermList;
    /// <summary>
    /// Jobs advanced by WorkJobs, cleared by checkMyNoRunFerm and sped up by getRewarderBonus.
    /// </summary>
    public List<Jobs> NewJobs;
    public List<Jobs> MyJobs;
    /// <summary>
    /// actionFerm entries refill ferm energy and repairComponent entries reduce part wear; each
    /// entry gives a cost, a percent range from stateMin to stateMax and a timer in seconds.
    /// </summary>
    public List<ControlFermAction> actionFerm;
    public List<ControlFermAction> repairComponent;

    // Храним ссылки на панели со скролами и пулами
    public RectTransform invComponentTransform; 
    /// <summary>
    /// Parents under which the row prefabs are instantiated.
    /// </summary>
    public RectTransform invShopComponentTransform;
    public RectTransform shopComponentTransform;
    public RectTransform fermCompopentTransform;
    public RectTransform actionFermTransform;
    public RectTransform repairComponentTransform;
    public RectTransform repairFermTransform;
    public RectTransform newJobsTransform;
    public RectTransform fermJobsTransform;
    public RectTransform fermOnJobsTransform;




    //Префабсы
    public GameObject addFermPref;
    /// <summary>
    /// The buy-ferm button. Its label shows the next ferm price, it is kept last among the ferm
    /// buttons, and it is hidden once the rack holds fermsLimit ferms.
    /// </summary>
    public GameObject addFermGM;
    public GameObject actionFermPref;
    public GameObject itemInvPref;
    public GameObject itemInvShopPref;
    public GameObject itemShopPref;
    public GameObject itemFermPref;
    public GameObject jobNewPref;
    public GameObject jobMyPref;
    public GameObject fermJobsPref;
    public GameObject fermOnJobsPref;
    public GameObject fanFerm;

    /// <summary>
    /// Yes/no panel that confirms a full rack repair.
    /// </summary>
    public GameObject panYesNo;
    public Text panYesNoText;
    public GameObject infoPanelInv;
    public GameObject infoPanelShop;
    public GameObject listFermJobs;
    public GameObject infoFermJobs;
    public GameObject fermPanel;



    /// <summary>
    /// Buttons for the ferms of thisRack, in fermList order. UpdateTextFermsn walks fermList in the
    /// same order, so it expects buttons built for the current list.
    /// </summary>
    GameObject[] FermButtons;
    public GameObject minerPref;
    public GameObject fermPref;

    public GameObject fermInfoPan;
    public GameObject invInfoPan;
    public Button startFermButton;
    public GameObject RepairPan;
    /// <summary>
    /// Slot counters on the ferm panel: 0 CPU, 1 GPU, 2 motherboard, 3 power supply, 4 RAM, 5
    /// miner.
    /// </summary>
    public GameObject[] fermComponent;
    public Text costAllRapairFermText;

    public Text[] TextInfoJob;
    public Text[] TextJob;
    public Text textFermInfoPanValute;
    
    public GameObject fermToJobPan;

    //мои фермы скрол
    public RectTransform fermsComponentTransform;

    public int countFermOnJob;
    /// <summary>
    /// Maximum ferms per rack; addFerm and addMiner refuse to buy beyond it.
    /// </summary>
    public int fermsLimit = 10;
    /// <summary>
    /// Base ferm price. A ferm costs costFerm × (rack index + 1) × 2^(ferms already in the rack),
    /// so with 1000, rack index 1 and 3 ferms the price is 1000 × 2 × 8 = 16000.
    /// </summary>
    public int costFerm = 1000;
    public ArrayList fermJobOn = new ArrayList();

    public int idTransfer = -1;
    /// <summary>
    /// fermList index of the ferm whose detail panel is open. It is -1 until showDetailFerm runs,
    /// and the ferm actions index fermList with it.
    /// </summary>
    public int ShowDetailFermId = -1;
    /// <summary>
    /// NewJobs index used by getRewarderBonus.
    /// </summary>
    public int ShowDetailJobsId = -1;
    /// <summary>
    /// InvComponent index of the part shown in the inventory info panel; InfoItemShopInv sets it
    /// and the part repair methods use it.
    /// </summary>
    public int showInfoComponentInv = -1;

    /// <summary>
    /// Set from the saved exp in Awake.
    /// </summary>
    public int level;
    /// <summary>
    /// Rack opened by OpenFerm; the ferm and part transfer methods adjust this rack's totals.
    /// </summary>
    public int thisRack;

    /// <summary>
    /// Copies balances, inventory, ferm and rack lists, timers and level from the save into this
    /// component and the singletons before any Start runs. Start repeats most of this load with
    /// more fields and then runs the offline catch-up. Without a save, the inspector lists stay as
    /// they are.
    /// </summary>
    public void Awake()
    {
        fermManager = FindObjectOfType< FermManager>();
        contractManager = FindObjectOfType<ContractManager>();
        clickAction = FindObjectOfType<SpinAction>();
        componetUpManager = FindObjectOfType<ComponetUpManager>();
        checkPay = FindObjectOfType<CheckPay>();
        onlineShop = FindObjectOfType<OnlineShop>();
        mathGame = FindObjectOfType<MathGame>();
        gameVerison = 8;
        if (PlayerPrefs.HasKey("SV"))
        {      
            sv = JsonUtility.FromJson<SaveGame>(PlayerPrefs.GetString("SV"));

            Balans.Instance.rub = sv.rub;
            Balans.Instance.btc = sv.btc;


            level = sv.exp;
            Balans.Instance.MyValutesBal = sv.MyValutesBal;
            Balans.Instance.MyValutesDelta = sv.MyValutesDelta;
            Balans.Instance.MyValutesDeltaBuy = sv.MyValutesDeltaBuy;
            onlineShop.onlineItems = sv.onlineItems;
            FindObjectOfType<DataMining>().dmItems = sv.dmItems;

            mathGame.exp = sv.exp;
            mathGame.playerLevel = sv.playerLevel;

            InvComponent = sv.InvComponent;
            timersActions = sv.timersActions;

            fermList = sv.fermList;

            fermManager.myRack = sv.myRack;
        }
        Instance = this;
    }

    public void delItemPref(int idItem, GameObject objItem)
    {

    }

    public void OpenCase()
    {

    }

    /// <summary>
    /// Shows the ferm panel for a rack: sets thisRack, writes the next ferm price on the buy
    /// button, destroys the previous buttons and builds one for each ferm in the rack.
    /// </summary>
    public void OpenFerm(int rack)
    {
        thisRack = rack;
        int thisCountFerms = fermManager.myRack[rack].countFerms;
        // Example: costFerm 1000, rack index 0 and 2 ferms give 1000 × 1 × 4 = 4000; Mathf.Pow
        // makes the product a float.
        addFermGM.GetComponentInChildren<Text>().text = "Купить ферму\n" + costFerm * (thisRack+1) * Mathf.Pow(2, thisCountFerms) + "руб";
        // FermButtons is an empty array from Start on, so the Length test keeps this loop from
        // running before any buttons exist.
        if (FermButtons.Length > 0 && FermButtons != null)
        {
            for (int i = 0; i < FermButtons.Length; i++)
            {
                Destroy(FermButtons[i]);
            }
        }
        addFermsOnContant();
        fermPanel.SetActive(true);

    }

    public void checkInvItem()
    {
        for (int i = 0; i < InvComponent.Count; i++)
        {

        }

    }

    /// <summary>
    /// Builds one button per actionFerm entry, with Text slots 0 to 3 for name, cost, energy range
    /// and time; each click calls GoActionFerm with that entry's index.
    /// </summary>
    public void AddActionFerm()
    {
        actionsFerm = new GameObject[actionFerm.Count];
        for (int i = 0; i < actionFerm.Count; i++)
        {
            // Each lambda needs its own copy: a lambda capturing the loop variable i would see its
            // final value, actionFerm.Count, on every click.
            int newi = i;
            actionsFerm[i] = Instantiate(actionFermPref, actionFermTransform.transform, false);
            Text[] w = actionsFerm[i].GetComponentsInChildren<Text>();
            w[0].text = ((object)actionFerm[i].name).ToString();
            // Same cost formula that GoActionFerm checks and charges, cost × player level, taken
            // when the button is built.
            w[1].text = "Стоимость: " + actionFerm[i].cost * MathGame.Instance.playerLevel;
            w[2].text = "Энергия: + " + actionFerm[i].stateMin +" - " + actionFerm[i].stateMax + "%";
            w[3].text = "Время: " + actionFerm[i].timer;
            actionsFerm[i].GetComponent<Button>().onClick.AddListener(() => GoActionFerm(newi));
        }
    }

    /// <summary>
    /// Builds the part repair buttons from repairComponent, wired to GoRepairComponent. The cost
    /// shown here is the raw entry cost until ClearRepair replaces it with a price based on the
    /// selected part.
    /// </summary>
    public void AddRepairComponent()
    {
        repairsComponent = new GameObject[repairComponent.Count];
        for (int i = 0; i < repairComponent.Count; i++)
        {
            int newi = i;
            repairsComponent[i] = Instantiate(actionFermPref, repairComponentTransform.transform, false);
            Text[] w = repairsComponent[i].GetComponentsInChildren<Text>();
            w[0].text = ((object)repairComponent[i].name).ToString();
            w[1].text = "Стоимость: " + repairComponent[i].cost;
            w[2].text = "Ресурс: + " + repairComponent[i].stateMin + " - " + repairComponent[i].stateMax + "%";
            w[3].text = "Время: " + repairComponent[i].timer;
            repairsComponent[i].GetComponent<Button>().onClick.AddListener(() => GoRepairComponent(newi));
        }
    }

    /// <summary>
    /// Builds a second set of buttons from the same repairComponent list for repairing a whole
    /// ferm, wired to GoRepairFerm; UpdateFermRepair later fills in their cost.
    /// </summary>
    public void AddRepairFerm()
    {
        repairsFerm = new GameObject[repairComponent.Count];
        for (int i = 0; i < repairComponent.Count; i++)
        {
            int newi = i;
            repairsFerm[i] = Instantiate(actionFermPref, repairFermTransform.transform, false);
            Text[] w = repairsFerm[i].GetComponentsInChildren<Text>();
            w[0].text = ((object)repairComponent[i].name).ToString();
            w[1].text = "Стоимость: " + repairComponent[i].cost;
            w[2].text = "Ресурс: + " + repairComponent[i].stateMin + " - " + repairComponent[i].stateMax + "%";
            w[3].text = "Время: " + repairComponent[i].timer;
            repairsFerm[i].GetComponent<Button>().onClick.AddListener(() => GoRepairFerm(newi));
        }
    }

    /// <summary>
    /// Resets every part repair button for the part in showInfoComponentInv, then disables and
    /// partly fills the buttons whose repair timer for that part is still running.
    /// </summary>
    public void ClearRepair()
    {
        for(int i = 0; i < repairComponent.Count; i++)
        {
            repairsComponent[i].GetComponent<Button>().interactable = true;
            repairsComponent[i].transform.Find("Timer").GetComponent<Image>().fillAmount = 0;
            Text[] w = repairsComponent[i].GetComponentsInChildren<Text>();
            // Cost is half of price × the entry's cost percent, in integer steps: price 800 and
            // cost 50 give 800 × 50 / 100 / 2 = 200.
            w[1].text = "Стоимость: " + InvComponent[showInfoComponentInv].price * repairComponent[i].cost / 100/2;
        }
        for (int i = 0; i < timersRepairs.Count; i++)
        {
            // A part repaired twice with the same entry adds two timers; the later one in the list
            // sets the fill.
            if (timersRepairs[i].timer > 0 && timersRepairs[i].ferm == showInfoComponentInv)
            {
                repairsComponent[timersRepairs[i].action].GetComponent<Button>().interactable = false;
                // Fill is the fraction of time left: 30 of 60 seconds gives 0.5.
                repairsComponent[timersRepairs[i].action].transform.Find("Timer").GetComponent<Image>().fillAmount = Map(timersRepairs[i].timer, 0, repairComponent[timersRepairs[i].action].timer, 0, 1);
            }

        }
    }

    /// <summary>
    /// Prices the ferm repair buttons for the ferm shown. It sums the price of each worn part on
    /// the ferm and shows half the sum times each entry's cost percent, or the no-repair text when
    /// nothing is worn.
    /// </summary>
    public void UpdateFermRepair()
    {
        int cost = 0;
        for(int i = 0; i<InvComponent.Count; i++)
        {
            if(InvComponent[i].onFarm == ShowDetailFermId && InvComponent[i].state>0)
            {
                cost += InvComponent[i].price;
            }
        }
        for (int i = 0; i < repairComponent.Count; i++)
        {
            repairsFerm[i].GetComponent<Button>().interactable = true;
            repairsFerm[i].transform.Find("Timer").GetComponent<Image>().fillAmount = 0;
            Text[] w = repairsFerm[i].GetComponentsInChildren<Text>();
            if (cost > 0)
            {
                // Example: worn parts priced 600 and 400 with cost 50 give 1000 × 50 / 100 / 2 =
                // 250.
                w[1].text = "Стоимость: " + cost * repairComponent[i].cost / 100 / 2;
            }
            else
            {
                w[1].text = "Ремонт не требуется";
            }            
        }
    }

    /// <summary>
    /// Repairs the part shown in the info panel when it has wear and the balance covers half its
    /// price times the entry's cost percent. The amount repaired is a random percent of the
    /// resource raised by stateUp: maxState 100 and stateUp 20 give 120, and a roll of 30 takes 36
    /// off the wear. The method then charges, starts the timer, disables the button and refreshes
    /// the panel.
    /// </summary>
    public void GoRepairComponent(int action)
    {
        if (InvComponent[showInfoComponentInv].state>0 && Balans.Instance.rub >= InvComponent[showInfoComponentInv].price * repairComponent[action].cost/100/2)
        {
            int thisState = InvComponent[showInfoComponentInv].maxState + InvComponent[showInfoComponentInv].maxState*InvComponent[showInfoComponentInv].stateUp/100;
            // Integer Random.Range excludes its upper bound, so the +1 lets stateMax itself be
            // rolled.
            int repair = Random.Range(repairComponent[action].stateMin, repairComponent[action].stateMax + 1);
            // Wear falls by that percent of the effective resource and is clamped at zero.
            InvComponent[showInfoComponentInv].state -= thisState * repair / 100;
            if (InvComponent[showInfoComponentInv].state < 0)
            {
                InvComponent[showInfoComponentInv].state = 0;
            }
            Balans.Instance.rub -= InvComponent[showInfoComponentInv].price * repairComponent[action].cost / 100/2;

            // TimeRepairs counts this down once a second and re-enables the button when it runs
            // out.
            timersRepairs.Add(new Timers { ferm = showInfoComponentInv, action = action, timer = repairComponent[action].timer });
            int idTimer = timersActions.Count - 1;
            repairsComponent[action].GetComponent<Button>().interactable = false;
            Text[] w = infoPanelInv.GetComponentsInChildren<Text>();
            thisState = InvComponent[showInfoComponentInv].maxState + InvComponent[showInfoComponentInv].maxState * InvComponent[showInfoComponentInv].stateUp / 100;
            // Shows resource left, which is effective resource minus wear, over the effective
            // resource.
            w[3].text = "Ресурс: " + (thisState - InvComponent[showInfoComponentInv].state) + " / " + thisState + "%" + "(" + InvComponent[showInfoComponentInv].stateUp + "%)";
            levelUpComponent(showInfoComponentInv);
        }

    }

    /// <summary>
    /// Repairs each worn part on the shown ferm separately. Each part is checked against the
    /// balance and charged in list order, so once money runs short the remaining parts are skipped.
    /// Every repaired part adds its own timer keyed by its InvComponent index, and the ferm's part
    /// rows are then rebuilt.
    /// </summary>
    public void GoRepairFerm(int action)
    {
        for (int j = 0; j < InvComponent.Count; j++)
        {
            if (InvComponent[j].onFarm == ShowDetailFermId && InvComponent[j].state > 0 && Balans.Instance.rub >= InvComponent[j].price * repairComponent[action].cost / 100 / 2)
            {
                int thisState = InvComponent[j].maxState + InvComponent[j].maxState * InvComponent[j].stateUp / 100;
                int repair = Random.Range(repairComponent[action].stateMin, repairComponent[action].stateMax + 1);
                InvComponent[j].state -= thisState * repair / 100;
                if (InvComponent[j].state < 0)
                {
                    InvComponent[j].state = 0;
                }
                Balans.Instance.rub -= InvComponent[j].price * repairComponent[action].cost / 100 / 2;

                timersRepairs.Add(new Timers { ferm = j, action = action, timer = repairComponent[action].timer });
                int idTimer = timersActions.Count - 1;
                levelUpComponent(j);
            }
        }
        delItemFerm();
        addItemFerm(ShowDetailFermId);
    }

    /// <summary>
    /// Refills the energy of the shown ferm when it is below thisState and the balance covers cost
    /// × player level. The gain is a random percent of maxState: maxState 200 and a roll of 25 add
    /// 50, and the result is capped at thisState. The rack status is reset to 0, the button is
    /// disabled and a timer is queued for TimeAction2.
    /// </summary>
    public void GoActionFerm(int action)
    {
        if (fermList[ShowDetailFermId].state < fermList[ShowDetailFermId].thisState && Balans.Instance.rub >= actionFerm[action].cost * MathGame.Instance.playerLevel)
        {
            int thisState = Random.Range(actionFerm[action].stateMin, actionFerm[action].stateMax + 1);
            fermList[ShowDetailFermId].state += fermList[ShowDetailFermId].maxState * thisState / 100;

            if (fermList[ShowDetailFermId].state > fermList[ShowDetailFermId].thisState)
            {
                fermList[ShowDetailFermId].state = fermList[ShowDetailFermId].thisState;
            }
            // WorkFerms sets a rack's status to 1 when one of its ferms is not mining; a refill
            // resets it to 0.
            fermManager.myRack[thisRack].status = 0;
            Balans.Instance.rub -= actionFerm[action].cost* MathGame.Instance.playerLevel;
            updateTextDeteailFerm();
            timersActions.Add(new Timers { ferm = ShowDetailFermId, action = action, timer = actionFerm[action].timer });
            int idTimer = timersActions.Count - 1;
            actionsFerm[action].GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Repair timer loop, started in Start. Every second it decrements each running timer and,
    /// while the repair panel shows that part, keeps its button disabled and its fill in step. A
    /// timer already at zero is removed on the next tick, after its button is re-enabled.
    /// </summary>
    IEnumerator TimeRepairs()
    {
        while (true)
        {
            if (timersRepairs.Count > 0)
            {
                for (int i = 0; i < timersRepairs.Count; i++)
                {
                    if (timersRepairs[i].timer > 0)
                    {
                        timersRepairs[i].timer--;
                        if (RepairPan.activeSelf && showInfoComponentInv == timersRepairs[i].ferm)
                        {
                            float time = Map(timersRepairs[i].timer, 0, repairComponent[timersRepairs[i].action].timer, 0, 1);
                            repairsComponent[timersRepairs[i].action].GetComponent<Button>().interactable = false;
                            repairsComponent[timersRepairs[i].action].transform.Find("Timer").GetComponent<Image>().fillAmount = time;
                        }
                    }
                    else
                    {
                        if (RepairPan.activeSelf && showInfoComponentInv == timersRepairs[i].ferm)
                        {
                            repairsComponent[timersRepairs[i].action].GetComponent<Button>().interactable = true;
                            repairsComponent[timersRepairs[i].action].transform.Find("Timer").GetComponent<Image>().fillAmount = 0;
                        } 
                        timersRepairs.RemoveAt(i);
                        // The next timer has moved down to i and ticks in this pass too.
                        i--;
                    }

                }

            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Action timer loop with the same steps as TimeRepairs, keyed by ferm; it updates the action
    /// buttons while fermInfoPan shows that ferm.
    /// </summary>
    IEnumerator TimeAction2()
    {
        while (true)
        {
            if (timersActions.Count > 0)
            {

                for (int i = 0; i < timersActions.Count; i++)
                {

                    if (timersActions[i].timer > 0)
                    {
                        timersActions[i].timer--;
                        if (fermInfoPan.activeSelf && ShowDetailFermId == timersActions[i].ferm)
                        {
                            float time = Map(timersActions[i].timer, 0, actionFerm[timersActions[i].action].timer, 0, 1);
                            actionsFerm[timersActions[i].action].GetComponent<Button>().interactable = false;
                            actionsFerm[timersActions[i].action].transform.Find("Timer").GetComponent<Image>().fillAmount = time;
                        }

                    }
                    else
                    {
                        if (fermInfoPan.activeSelf && ShowDetailFermId == timersActions[i].ferm)
                        {
                            actionsFerm[timersActions[i].action].GetComponent<Button>().interactable = true;
                            actionsFerm[timersActions[i].action].transform.Find("Timer").GetComponent<Image>().fillAmount = 0;
                        }
                        timersActions.RemoveAt(i);
                        // The next timer has moved down to i and ticks in this pass too.
                        i--;
                    }

                }

            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Maps a value linearly from one range onto another: Map(15, 0, 60, 0, 1) is 0.25. Values
    /// outside the source range map outside the target range, and equal source bounds divide by
    /// zero, which for floats gives infinity or NaN instead of an exception.
    /// </summary>
    public float Map(float value, float fromSource, float toSource, float fromTarget, float toTarget)
    {
        return (value - fromSource) / (toSource - fromSource) * (toTarget - fromTarget) + fromTarget;
    }

    /// <summary>
    /// The job index is not used; the call only shows the rewarded ad.
    /// </summary>
    public void timeUpJob(int IdJobGo)
    {
       ShowRewardedAd();
    }

    public void ShowRewardedAd()
    {
        // Depends on adsManager, which Start looks up.
        adsManager.showRewardedAD(2);
    }

    /// <summary>
    /// Adds a tenth of the job's jobMhs, rounded down, to the progress of the job in
    /// ShowDetailJobsId, then reports the amount: jobMhs 1234 adds 123.
    /// </summary>
    public void getRewarderBonus()
    {
        int broosCount = NewJobs[ShowDetailJobsId].jobMhs / 10;
        NewJobs[ShowDetailJobsId].jobMhsGo += broosCount;
        string t = "Вы ускорили на " + broosCount;
        Navigation.Instance.showUniInfoPan(t);
    }

    /// <summary>
    /// Clears the inventory rows and rebuilds them for inventory parts (onFarm -1) of one type. The
    /// icon comes from the part type and the background colour from levelToOpen, with levels above
    /// 10 sharing the default grey; a click opens the info panel for that part index.
    /// </summary>
    public void addItemInvType(int idType)
    {

        delIteminv();
        ItemInv = new GameObject[InvComponent.Count];
        for (int i = 0; i < InvComponent.Count; i++)
        {

            if (InvComponent[i].onFarm == -1 && InvComponent[i].type == idType)
            {
                ItemInv[i] = Instantiate(itemInvPref, invComponentTransform.transform, false);

                // Copied on each pass for the click closure, as in AddActionFerm.
                int typeComp = i;

                switch (InvComponent[typeComp].type)
                {
                    case 0:
                        // Type 0 has no icon; the first Text of the row gets "N/A" instead.
                        ItemInv[i].GetComponentInChildren<Text>().text = "N/A";
                        break;
                    case 1:
                        ItemInv[i].transform.Find("Image").GetComponent<Image>().sprite = imgPS;
                        break;
                    case 2:
                        ItemInv[i].transform.Find("Image").GetComponent<Image>().sprite = imgMB;
                        break;
                    case 3:
                        ItemInv[i].transform.Find("Image").GetComponent<Image>().sprite = imgCpu;
                        break;
                    case 4:
                        ItemInv[i].transform.Find("Image").GetComponent<Image>().sprite = imgRam;
                        break;
                    case 5:
                        ItemInv[i].transform.Find("Image").GetComponent<Image>().sprite = imgGpu;
                        break;
                    case 6:
                        ItemInv[i].transform.Find("Image").GetComponent<Image>().sprite = imgMiner;
                        break;
                }
                switch (InvComponent[typeComp].levelToOpen)
                {
                    case 0:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(160, 230, 150, 255);
                        break;
                    case 1:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(230, 160, 150, 255);
                        break;
                    case 2:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(150, 220, 230, 255);
                        break;
                    case 3:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 140, 230, 255);
                        break;
                    case 4:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(230, 120, 150, 255);
                        break;
                    case 5:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(50, 130, 200, 255);
                        break;
                    case 6:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 50, 50, 255);
                        break;
                    case 7:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 70, 50, 255);
                        break;
                    case 8:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 100, 100, 255);
                        break;
                    case 9:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 50, 100, 255);
                        break;
                    case 10:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 200, 50, 255);
                        break;
                    default:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 200, 200, 255);
                        break;
                }
                // InvComponent[typeComp] is read when the row is clicked, not when it is built.
                // The rows must therefore be rebuilt whenever parts are added or removed, or the
                // index would point at another part.
                ItemInv[i].GetComponentInChildren<Button>().onClick.AddListener(() => InfoItemShopInv(InvComponent[typeComp], typeComp));
            }
        }
    }

    /// <summary>
    /// Builds the same rows as addItemInvType without the type filter. It does not clear old rows,
    /// so callers call delIteminv first.
    /// </summary>
    public void addItemInv()
    {
        ItemInv = new GameObject[InvComponent.Count];
        for (int i = 0; i < InvComponent.Count; i++)
        {

            if (InvComponent[i].onFarm == -1)
            {
                ItemInv[i] = Instantiate(itemInvPref, invComponentTransform.transform, false);

                int typeComp = i;

                switch (InvComponent[typeComp].type)
                {
                    case 0:
                        ItemInv[i].GetComponentInChildren<Text>().text = "N/A";
                        break;
                    case 1:
                        ItemInv[i].transform.Find("Image").GetComponent<Image>().sprite = imgPS;
                        break;
                    case 2:
                        ItemInv[i].transform.Find("Image").GetComponent<Image>().sprite = imgMB;
                        break;
                    case 3:
                        ItemInv[i].transform.Find("Image").GetComponent<Image>().sprite = imgCpu;
                        break;
                    case 4:
                        ItemInv[i].transform.Find("Image").GetComponent<Image>().sprite = imgRam;
                        break;
                    case 5:
                        ItemInv[i].transform.Find("Image").GetComponent<Image>().sprite = imgGpu;
                        break;
                    case 6:
                        ItemInv[i].transform.Find("Image").GetComponent<Image>().sprite = imgMiner;
                        break;
                }
                switch (InvComponent[typeComp].levelToOpen)
                {
                    case 0:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(160, 230, 150, 255);
                        break;
                    case 1:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(230, 160, 150, 255);
                        break;
                    case 2:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(150, 220, 230, 255);
                        break;
                    case 3:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 140, 230, 255);
                        break;
                    case 4:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(230, 120, 150, 255);
                        break;
                    case 5:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(50, 130, 200, 255);
                        break;
                    case 6:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 50, 50, 255);
                        break;
                    case 7:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 70, 50, 255);
                        break;
                    case 8:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 100, 100, 255);
                        break;
                    case 9:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 50, 100, 255);
                        break;
                    case 10:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 200, 50, 255);
                        break;
                    default:
                        ItemInv[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 200, 200, 255);
                        break;
                }
                ItemInv[i].GetComponentInChildren<Button>().onClick.AddListener(() => InfoItemShopInv(InvComponent[typeComp], typeComp));
            }
        }
    }
    /// <summary>
    /// Destroys the part rows of the ferm panel; the array keeps its length and holds the destroyed
    /// objects until addItemFerm replaces it.
    /// </summary>
    public void delItemFerm()
    {
        if (ItemFerm.Length > 0)
        {
            for (int i = 0; i < ItemFerm.Length; i++)
            {
                Destroy(ItemFerm[i]);
            }
        }
    }
    /// <summary>
    /// Builds a row for each part on ferm idFarm showing effective hash rate and remaining
    /// resource, and sums the full-repair cost into costAllRepairFerm for fullRepairFerm. Clicking
    /// a row sends that part back to inventory.
    /// </summary>
    public void addItemFerm(int idFarm)
    {
        costAllRepairFerm = 0;
        ItemFerm = new GameObject[InvComponent.Count];
        for (int i = 0; i < InvComponent.Count; i++)
        {

            if (InvComponent[i].onFarm == idFarm)
            {
                ItemFerm[i] = Instantiate(itemFermPref, fermCompopentTransform.transform, false);
                int iComp = i;
                switch (InvComponent[iComp].type)
                {
                    case 0:
                        ItemFerm[i].GetComponentInChildren<Text>().text = "N/A";
                        break;
                    case 1:
                        ItemFerm[i].transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgPS;
                        break;
                    case 2:
                        ItemFerm[i].transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgMB;
                        break;
                    case 3:
                        ItemFerm[i].transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgCpu;
                        break;
                    case 4:
                        ItemFerm[i].transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgRam;
                        break;
                    case 5:
                        ItemFerm[i].transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgGpu;
                        break;
                    case 6:
                        ItemFerm[i].transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgMiner;
                        break;
                }
                switch (InvComponent[iComp].levelToOpen)
                {
                    case 0:
                        ItemFerm[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(160, 230, 150, 255);
                        break;
                    case 1:
                        ItemFerm[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(230, 160, 150, 255);
                        break;
                    case 2:
                        ItemFerm[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(150, 220, 230, 255);
                        break;
                    case 3:
                        ItemFerm[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 140, 230, 255);
                        break;
                    case 4:
                        ItemFerm[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(230, 120, 150, 255);
                        break;
                    case 5:
                        ItemFerm[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(50, 130, 200, 255);
                        break;
                    case 6:
                        ItemFerm[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 50, 50, 255);
                        break;
                    case 7:
                        ItemFerm[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 70, 50, 255);
                        break;
                    case 8:
                        ItemFerm[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 100, 100, 255);
                        break;
                    case 9:
                        ItemFerm[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 50, 100, 255);
                        break;
                    case 10:
                        ItemFerm[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 200, 50, 255);
                        break;
                    default:
                        ItemFerm[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 200, 200, 255);
                        break;
                }

                Text[] t = ItemFerm[i].GetComponentsInChildren<Text>();
                // Effective hash rate: mhsUp applies first, then turbo on the result, both as
                // integer percents. mhs 100, mhsUp 10 and turbo 20 give 110, then 132.
                int mhs = InvComponent[i].mhs + InvComponent[i].mhs * InvComponent[i].mhsUp / 100;
                
	            mhs += mhs * InvComponent[i].turbo / 100;

                // Turbo takes resource away by the same percent it adds to hash rate: maxState
                // 100, stateUp 20 and turbo 20 give 120, then 96.
                int maxState = InvComponent[i].maxState + InvComponent[i].maxState * InvComponent[i].stateUp / 100;
	            maxState -= maxState * InvComponent[i].turbo / 100;
                t[1].text = InvComponent[i].itemName;
                t[2].text = "Мощность: " + mhs + "mhs  (" + InvComponent[i].mhsUp + "%) " + InvComponent[i].turbo + "%";
                t[3].text = "Ресурс: " + (maxState - InvComponent[i].state) + " / " + maxState + "% (" + InvComponent[i].stateUp * -1 + "%) " + InvComponent[i].turbo + "%";
                ItemFerm[i].GetComponent<Button>().onClick.AddListener(() => transferFarmToInv(iComp));

                //ремонт фермы
                int state = InvComponent[i].state * 100 / maxState;
	            state -= state * InvComponent[i].turbo / 100;
                // Wear is taken as a percent of the effective resource and reduced by turbo, and
                // the cost is half the price times that percent. Wear 48 of 96 is 50, turbo 20
                // makes it 40, and price 1000 costs 1000 × 40 / 100 / 2 = 200.
                costAllRepairFerm += InvComponent[i].price * state / 100/2;
            }
            // Written on every pass of the loop, so it ends with the full total; with an empty
            // inventory the label is left as it was.
            costAllRapairFermText.text = "Полный ремонт \r\n"+ costAllRepairFerm;
        }
    }
    /// <summary>
    /// Destroys the inventory rows without resizing the array.
    /// </summary>
    public void delIteminv()
    {
        if (ItemInv.Length > 0)
        {
            for (int i = 0; i < ItemInv.Length; i++)
            {
                Destroy(ItemInv[i]);
            }
        }
    }
    /// <summary>
    /// Builds the list of inventory parts offered while editing a ferm; clicking one calls
    /// transferInvToFarm for the ferm in ShowDetailFermId. Rows show effective hash rate and
    /// remaining resource, computed as in addItemFerm.
    /// </summary>
    public void addItemInvShop()
    {
        ItemInvShop = new GameObject[InvComponent.Count];
        for (int i = 0; i < InvComponent.Count; i++)
        {

            if (InvComponent[i].onFarm == -1)
            {
                ItemInvShop[i] = Instantiate(itemInvShopPref, invShopComponentTransform.transform, false);
                int type = i;
                switch (InvComponent[type].type)
                {
                    case 0:
                        ItemInvShop[i].GetComponentInChildren<Text>().text = "N/A";
                        break;
                    case 1:
                        ItemInvShop[i].transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgPS;
                        break;
                    case 2:
                        ItemInvShop[i].transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgMB;
                        break;
                    case 3:
                        ItemInvShop[i].transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgCpu;
                        break;
                    case 4:
                        ItemInvShop[i].transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgRam;
                        break;
                    case 5:
                        ItemInvShop[i].transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgGpu;
                        break;
                    case 6:
                        ItemInvShop[i].transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgMiner;
                        break;
                }
                switch (InvComponent[type].levelToOpen)
                {
                    case 0:
                        ItemInvShop[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(160, 230, 150, 255);
                        break;
                    case 1:
                        ItemInvShop[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(230, 160, 150, 255);
                        break;
                    case 2:
                        ItemInvShop[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(150, 220, 230, 255);
                        break;
                    case 3:
                        ItemInvShop[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 140, 230, 255);
                        break;
                    case 4:
                        ItemInvShop[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(230, 120, 150, 255);
                        break;
                    case 5:
                        ItemInvShop[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(50, 130, 200, 255);
                        break;
                    case 6:
                        ItemInvShop[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 50, 50, 255);
                        break;
                    case 7:
                        ItemInvShop[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 70, 50, 255);
                        break;
                    case 8:
                        ItemInvShop[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 100, 100, 255);
                        break;
                    case 9:
                        ItemInvShop[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 50, 100, 255);
                        break;
                    case 10:
                        ItemInvShop[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 200, 50, 255);
                        break;
                    default:
                        ItemInvShop[i].transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 200, 200, 255);
                        break;
                }

                Text[] t = ItemInvShop[i].GetComponentsInChildren<Text>();
                int mhs = InvComponent[i].mhs + InvComponent[i].mhs * InvComponent[i].mhsUp / 100;
            	mhs += mhs * InvComponent[i].turbo / 100;

                int maxState = InvComponent[i].maxState + InvComponent[i].maxState * InvComponent[i].stateUp / 100;
            	maxState -= maxState * InvComponent[i].turbo / 100;

                t[1].text = InvComponent[i].itemName;
                t[2].text = "Мощность: " + mhs + "mhs (" + InvComponent[i].mhsUp + "%)" + InvComponent[i].turbo + "%";
                t[3].text = "Ресурс: " + (maxState - InvComponent[i].state) + " / " + maxState + "% (" + InvComponent[i].stateUp + "%)" + InvComponent[i].turbo * -1 + "%";
                // The captured index goes stale if InvComponent changes without a rebuild, so
                // every transfer rebuilds this list.
                ItemInvShop[i].GetComponent<Button>().onClick.AddListener(() => transferInvToFarm(type));
            }
        }
    }
    /// <summary>
    /// Destroys the install-list rows.
    /// </summary>
    public void delItemInvShop()
    {
        if (ItemInv.Length > 0)
        {
            for (int i = 0; i < ItemInv.Length; i++)
            {
                Destroy(ItemInvShop[i]);
            }
        }
    }
    /// <summary>
    /// Destroys the shop rows.
    /// </summary>
    public void delItemShop()
    {
        if (ItemShop.Length > 0 && ItemShop != null)
        {
            for (int t = 0; t < ItemShop.Length; t++)
            {

                Destroy(ItemShop[t]);
            }
        }
    }
    /// <summary>
    /// Clears the shop and shows the catalogue items of category idCat that the player's level has
    /// unlocked.
    /// </summary>
    public void addItemShopType(int idCat)
    {
        delItemShop();
        ItemShop = new GameObject[ShopComponent.Count];
        for (int i = 0; i < ShopComponent.Count; i++)
        {

            // Items with levelToOpen above the player's level are left out, and their slots in
            // ItemShop stay null.
            if (MathGame.Instance.playerLevel >= ShopComponent[i].levelToOpen && ShopComponent[i].type == idCat)
            {
                int typeComp = i;

                ItemShop[i] = Instantiate(itemShopPref, shopComponentTransform.transform, false);

                switch (ShopComponent[typeComp].type)
                {
                    case 0:
                        ItemShop[i].GetComponentInChildren<Text>().text = "N/A";
                        break;
                    case 1:
                        ItemShop[i].transform.Find("Image").GetComponent<Image>().sprite = imgPS;
                        break;
                    case 2:
                        ItemShop[i].transform.Find("Image").GetComponent<Image>().sprite = imgMB;
                        break;
                    case 3:
                        ItemShop[i].transform.Find("Image").GetComponent<Image>().sprite = imgCpu;
                        break;
                    case 4:
                        ItemShop[i].transform.Find("Image").GetComponent<Image>().sprite = imgRam;
                        break;
                    case 5:
                        ItemShop[i].transform.Find("Image").GetComponent<Image>().sprite = imgGpu;
                        break;
                    case 6:
                        ItemShop[i].transform.Find("Image").GetComponent<Image>().sprite = imgMiner;
                        break;
                }
                switch (ShopComponent[typeComp].levelToOpen)
                {
                    case 0:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(160, 230, 150, 255);
                        break;
                    case 1:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(230, 160, 150, 255);
                        break;
                    case 2:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(150, 220, 230, 255);
                        break;
                    case 3:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 140, 230, 255);
                        break;
                    case 4:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(230, 120, 150, 255);
                        break;
                    case 5:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(50, 130, 200, 255);
                        break;
                    case 6:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 50, 50, 255);
                        break;
                    case 7:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 70, 50, 255);
                        break;
                    case 8:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 100, 100, 255);
                        break;
                    case 9:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 50, 100, 255);
                        break;
                    case 10:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 200, 50, 255);
                        break;
                    default:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 200, 200, 255);
                        break;
                }

                // The click passes the catalogue entry and its index in the sorted ShopComponent,
                // which buyComponent copies from.
                ItemShop[i].GetComponentInChildren<Button>().onClick.AddListener(() => InfoItemShopInv(ShopComponent[typeComp], typeComp));
            }
        }
    }
    /// <summary>
    /// Builds shop rows for every unlocked item of every category; like addItemInv, it does not
    /// clear existing rows.
    /// </summary>
    public void addItemShop()
    {
        ItemShop = new GameObject[ShopComponent.Count];
        for (int i = 0; i < ShopComponent.Count; i++)
        {

            if (MathGame.Instance.playerLevel >= ShopComponent[i].levelToOpen)
            {
                int typeComp = i;

                ItemShop[i] = Instantiate(itemShopPref, shopComponentTransform.transform, false);

                switch (ShopComponent[typeComp].type)
                {
                    case 0:
                        ItemShop[i].GetComponentInChildren<Text>().text = "N/A";
                        break;
                    case 1:
                        ItemShop[i].transform.Find("Image").GetComponent<Image>().sprite = imgPS;
                        break;
                    case 2:
                        ItemShop[i].transform.Find("Image").GetComponent<Image>().sprite = imgMB;
                        break;
                    case 3:
                        ItemShop[i].transform.Find("Image").GetComponent<Image>().sprite = imgCpu;
                        break;
                    case 4:
                        ItemShop[i].transform.Find("Image").GetComponent<Image>().sprite = imgRam;
                        break;
                    case 5:
                        ItemShop[i].transform.Find("Image").GetComponent<Image>().sprite = imgGpu;
                        break;
                    case 6:
                        ItemShop[i].transform.Find("Image").GetComponent<Image>().sprite = imgMiner;
                        break;
                }
                switch (ShopComponent[typeComp].levelToOpen)
                {
                    case 0:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(160, 230, 150, 255);
                        break;
                    case 1:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(230, 160, 150, 255);
                        break;
                    case 2:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(150, 220, 230, 255);
                        break;
                    case 3:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 140, 230, 255);
                        break;
                    case 4:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(230, 120, 150, 255);
                        break;
                    case 5:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(50, 130, 200, 255);
                        break;
                    case 6:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 50, 50, 255);
                        break;
                    case 7:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 70, 50, 255);
                        break;
                    case 8:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 100, 100, 255);
                        break;
                    case 9:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 50, 100, 255);
                        break;
                    case 10:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 200, 50, 255);
                        break;
                    default:
                        ItemShop[i].transform.GetComponent<Image>().color = (Color)new Color32(200, 200, 200, 255);
                        break;
                }

                
                ItemShop[i].GetComponentInChildren<Button>().onClick.AddListener(() => InfoItemShopInv(ShopComponent[typeComp],typeComp));
            }
        }
    }
    /// <summary>
    /// Removes the my flag from jobs that were taken but never started.
    /// </summary>
    public void checkMyNoRunFerm()
    {
        for (int i = 0; i < NewJobs.Count; i++)
        {
            if (NewJobs[i].my == true && NewJobs[i].onRun == false)
            {
                NewJobs[i].my = false;
            }
        }
    }


    /// <summary>
    /// Credits the time since the save time in sv.dateSG. Each running, not fully worn ferm with a
    /// complete supplied set of parts, or with a miner, gets one unit of wear per 5 minutes spread
    /// over its parts, is paid hash rate × seconds × its currency's diff for as long as its
    /// resource lasted, and adds to CheckPay's energy counter. Contracts then advance by mhsPower
    /// per second, capped at jobMhs. Finally the current time is stamped into dateSG, so a second
    /// call does not count the same span again.
    /// </summary>
    void OfflineSave()
    {
        // With no stored time, the span starts now and is zero.
        DateTime data = DateTime.Now;
        if (sv.dateSG.Length < 6)
        {
            sv.dateSG = new int[6];
        }
        // A zero year marks that no time has been stored.
        if (sv.dateSG[0] != 0)
        {
            data = new DateTime(sv.dateSG[0], sv.dateSG[1], sv.dateSG[2], sv.dateSG[3], sv.dateSG[4], sv.dateSG[5]);
        }

        TimeSpan oSpan = DateTime.Now - data;

        if (fermList.Count > 0)
        {

            for (int i = 0; i < fermList.Count; i++)
            {
                // Ferms that are switched off or already fully worn get nothing.
                if (fermList[i].onRun && fermList[i].thisState < fermList[i].maxState && fermList[i].onRun)
                {
                    // && binds tighter than ||, so this tests for supply covering consumption with
                    // at least one of each of the five parts, or for an attached miner part.
                    if ((fermList[i].maxPower >= fermList[i].power && fermList[i].useCpu > 0 && fermList[i].useGpu > 0 && fermList[i].useMb > 0 && fermList[i].usePs > 0 && fermList[i].useRam > 0)|| fermList[i].useMiner>0)
                    {

                        int thisMhs = 0;
                        int thisMaxState = 0;
                        int thisState = 0;
                        int usePower = 0;
                        int thisPower = 0;
                        List<int> idComp = new List<int>();
                        for (int j = 0; j < InvComponent.Count; j++)
                        {
                            if (InvComponent[j].onFarm == i)
                            {
                                idComp.Add(j);
                                int mhs = InvComponent[j].mhs + InvComponent[j].mhs * InvComponent[j].mhsUp / 100;
            	                mhs += mhs * InvComponent[j].turbo / 100;

                                int maxState = InvComponent[j].maxState + InvComponent[j].maxState * InvComponent[j].stateUp / 100;
            	                maxState += maxState * InvComponent[j].turbo *-1 / 100;

                                int state = InvComponent[j].state;
                                // Power draw summed over the parts, including powerUp; it is used
                                // only for CheckPay's counter.
                                usePower += InvComponent[j].power + InvComponent[j].power * InvComponent[j].powerUp / 100;
                                thisMhs += mhs;
                                thisMaxState += maxState;
                                thisState += state;
                            }
                        }
                        // Resource left, in units. One unit lasts 5 minutes, so 200 units cover
                        // 1000 minutes.
                        thisPower = (thisMaxState - thisState);
                        // If the player was away at least as long as the remaining resource lasts,
                        // every part, and so the ferm, is set to fully worn and income is paid only
                        // for the minutes that resource covered.
                        if ((int)oSpan.TotalMinutes >= thisPower * 5)
                        {
                            for (int k = 0; k < idComp.Count; k++)
                            {
                                int maxState = InvComponent[idComp[k]].maxState + InvComponent[idComp[k]].maxState * InvComponent[idComp[k]].stateUp / 100;
            	                maxState += maxState * InvComponent[idComp[k]].turbo *-1 / 100;


                                // Each part is set to its full effective resource, which is its
                                // maximum wear.
                                InvComponent[idComp[k]].state = maxState;
                            }
                            fermList[i].thisState = thisMaxState;
                            // Example: thisMhs 100 and 200 units cover 1000 minutes, or 60000
                            // seconds, and pay 100 × 60000 × diff.
                            DateTime dataLog = data.AddMinutes(thisPower * 5);
                            TimeSpan Hours = dataLog - data;
                            double myOfValute = thisMhs * Hours.TotalSeconds * (Balans.Instance.MyValutes[fermList[i].valute].diff );
                            Balans.Instance.MyValutesBal[fermList[i].valute].val += myOfValute;
                            // Adds kilowatts × tens of seconds / 2: 500 W over 60000 seconds adds
                            // 0.5 × 6000 / 2 = 1500.
                            checkPay.newData += usePower / 1000f * ((int)Hours.TotalSeconds / 10f) / 2f;
                        }
                        else
                        {
                            // Target wear: 47 minutes away adds 47 / 5 = 9 units.
                            int thisFerm = thisState + (int)oSpan.TotalMinutes / 5;
                            // Adds one unit at a time to a randomly chosen part that still has
                            // resource. This branch runs only when the target is below the ferm's
                            // total resource, so some part still has room and the loop ends.
                            while (thisState < thisFerm)
                            {
                                int curComp = Random.Range(0, idComp.Count);
                                int maxState = InvComponent[idComp[curComp]].maxState + InvComponent[idComp[curComp]].maxState * InvComponent[idComp[curComp]].stateUp / 100;
            	                maxState += maxState * InvComponent[idComp[curComp]].turbo *-1 / 100;
                                if (InvComponent[idComp[curComp]].state < maxState)
                                {
                                    InvComponent[idComp[curComp]].state += 1;
                                    thisState += 1;
                                }

                            }
                            fermList[i].thisState = thisState;
                            // The whole offline span counts here, because the ferm's resource
                            // outlasted it.
                            checkPay.newData += usePower / 1000f * ((int)oSpan.TotalSeconds / 10f) / 2f;
                            double myOfValute = thisMhs * oSpan.TotalSeconds * (Balans.Instance.MyValutes[fermList[i].valute].diff );
                            Balans.Instance.MyValutesBal[fermList[i].valute].val += myOfValute;

                        }
                    }
                }
            }
        }

        // A contract advances only while onRun is set and it is not yet complete; x is mhsPower ×
        // whole seconds away. Example: jobMhs 10000, progress 4000, mhsPower 50 and 200 seconds
        // give x = 10000, which reaches the target, so progress is set to 10000.
        for (int i = 0; i < contractManager.myContract.Count; i++)
        {
            if (contractManager.myContract[i].onRun && contractManager.myContract[i].jobMhsGo<contractManager.myContract[i].jobMhs)
            {
                ulong x = contractManager.myContract[i].mhsPower * ((ulong)oSpan.TotalSeconds);
                if (contractManager.myContract[i].jobMhsGo + x >= contractManager.myContract[i].jobMhs)
                {
                    ulong y = contractManager.myContract[i].jobMhs - contractManager.myContract[i].jobMhsGo;
                    ulong z = y / contractManager.myContract[i].mhsPower;
                    contractManager.myContract[i].jobMhsGo = contractManager.myContract[i].jobMhs;

                }                
                else
                {
                    ulong z = x;
                    ulong y = (ulong)oSpan.TotalSeconds;
                    contractManager.myContract[i].jobMhsGo += (uint)x;
                }
                if (contractManager.myContract[i].jobMhsGo > contractManager.myContract[i].jobMhs)
                {
                    contractManager.myContract[i].jobMhsGo = contractManager.myContract[i].jobMhs;
                }
                
            }

        }

        // Stamp of the current time in the same fields ForceSave writes.
        sv.dateSG[0] = DateTime.Now.Year;
        sv.dateSG[1] = DateTime.Now.Month;
        sv.dateSG[2] = DateTime.Now.Day;
        sv.dateSG[3] = DateTime.Now.Hour;
        sv.dateSG[4] = DateTime.Now.Minute;
        sv.dateSG[5] = DateTime.Now.Second;
    }

    /// <summary>
    /// Finds the managers and reloads the save with each field in its own try block, so one failing
    /// assignment does not stop the rest; exp and level fall back to 1. It then runs OfflineSave on
    /// the loaded data, sizes the row arrays, sorts the catalogue, builds the UI lists and action
    /// buttons, rebuilds all totals with resetGame and starts the three one-second coroutines.
    /// </summary>
    private void Start()
    {
        fermManager = FindObjectOfType<FermManager>();
        contractManager = FindObjectOfType<ContractManager>();
        clickAction = FindObjectOfType<SpinAction>();
        componetUpManager = FindObjectOfType<ComponetUpManager>();
        onlineShop = FindObjectOfType<OnlineShop>();
        checkPay = FindObjectOfType<CheckPay>();
        mathGame = FindObjectOfType<MathGame>();
        adsManager = FindObjectOfType<AdsManager>();

        if (PlayerPrefs.HasKey("SV"))
        {

            sv = JsonUtility.FromJson<SaveGame>(PlayerPrefs.GetString("SV"));

            try
            {
                mathGame.exp = sv.exp;
            }
            catch{ mathGame.exp = 1; }
            try
            {
                mathGame.playerLevel = sv.playerLevel;
            }
            catch{ mathGame.playerLevel = 1; }
            try
            {
                Balans.Instance.rub = sv.rub;
            }
            catch{ }
            try
            {
                Balans.Instance.btc = sv.btc;
            }
            catch{ }
            try
            {
                Balans.Instance.MyValutesBal = sv.MyValutesBal;
            }
            catch{ }
            try
            {
                Balans.Instance.MyValutesDelta = sv.MyValutesDelta;
            }
            catch{ }
            try
            {
                Balans.Instance.MyValutesDeltaBuy = sv.MyValutesDeltaBuy;
            }
            catch{ }
            try
            {
                InvComponent = sv.InvComponent;
            }
            catch{ }
            try
            {
                fermList = sv.fermList;
            }
            catch{ }
            try
            {
                fermManager.myRack = sv.myRack;
            }
            catch{ }
            try
            {
                contractManager.myContract = sv.myContract;
            }
            catch{ }

            try
            {
                onlineShop.onlineItems = sv.onlineItems;
            }
            catch { }

            try
            {checkPay.datePay = sv.datePay;}
            catch{}
            try
            {checkPay.lastData = sv.lastData;}
            catch{}
            try
            {checkPay.newData = sv.newData;}
            catch{}
            try
            {checkPay.fineX = sv.fineX;}
            catch{}
            try
            {timersActions = sv.timersActions;}
            catch{}


            checkInvItem();

            // Runs on the loaded lists before resetGame, which then recomputes ferm and rack
            // totals from the wear OfflineSave added.
            OfflineSave();

        }

        // Starts at 1 and adds each loaded ferm's hash rate.
        allPowerMhs = 1;
        for (int i = 0; i < fermList.Count; i++)
        {
            allPowerMhs += fermList[i].mhs;

        }
        if (allPowerMhs == 0)
        {
            allPowerMhs = 100;
        }

        // Arrays are sized from the loaded lists.
        FermOnJobs = new GameObject[fermList.Count];
        JobNewJobs = new GameObject[NewJobs.Count];
        FermJobs = new GameObject[fermList.Count];
        // An empty array, so the Length checks on FermButtons pass before OpenFerm first builds
        // buttons.
        FermButtons = new GameObject[0];
        // Sorted before any shop row is built, so the indexes captured by shop buttons refer to
        // the sorted order.
        ShopComponent = ShopComponent.OrderBy(w=>w.levelToOpen).ToList();
        addItemInv();
        addItemShop();
        addItemInvShop();
        AddRepairComponent();
        AddActionFerm();
        AddRepairFerm();
        resetGame();


        
        // WorkFerms pays the ferms; TimeRepairs and TimeAction2 run the timers.
        StartCoroutine(WorkFerms());
        StartCoroutine(TimeRepairs());
        StartCoroutine(TimeAction2());
        Balans.Instance.CheckMulti();


    }

    private void checkComponent()
    {
        
    }
    /// <summary>
    /// Rebuilds every derived total from the parts. It makes sure a rack exists, zeroes the rack
    /// totals and returns to inventory any part whose ferm index is past the end of fermList. Then,
    /// for each ferm, it resets the totals and slot limits, adds each attached part by type, clamps
    /// wear to resource and adds the ferm into its rack. Inventory lists and cooling flags are
    /// refreshed at the end. Call it after any change to which ferms exist or where parts sit.
    /// </summary>
    public void resetGame()
    {
        int h = 1;
        // Makes sure rack 0 exists, since the fallback below writes into it.
        while (fermManager.myRack.Count<1)
        {
            fermManager.myRack.Add(new Rack());
        }

        if (fermManager.myRack.Count > 0)
        {
            for(int i = 0; i < fermManager.myRack.Count; i++)
            {
                fermManager.myRack[i].countFerms = 0;
                fermManager.myRack[i].mhs = 0;
                fermManager.myRack[i].power = 0;
                fermManager.myRack[i].maxPower = 0;
                fermManager.myRack[i].state = 0;
                fermManager.myRack[i].maxState = 0;
            }
        }


        if (InvComponent.Count > 0)
        {
            for(int i = 0; i < InvComponent.Count; i++)
            {
                // A part on a ferm index that no longer exists goes back to inventory.
                if (InvComponent[i].onFarm > fermList.Count - 1)
                {
                    InvComponent[i].onFarm = -1;
                }
            }
        }

        allPowerMhs = 1;
        if (fermList.Count > 0)
        {
            for (int i = 0; i < fermList.Count; i++)
            {
                // Limits start at zero, so only a motherboard opens CPU, RAM and GPU slots; miners
                // get their own defaults next.
                fermList[i].onMine = false;
                fermList[i].mhs = 0;
                fermList[i].limitCpu = 0;
                fermList[i].limitGpu = 0;
                fermList[i].limitMb = 1;
                fermList[i].limitPs = 1;
                fermList[i].limitRam = 0;
                fermList[i].thisState = 0;
                fermList[i].maxState = 0;
                fermList[i].useCpu = 0;
                fermList[i].useGpu = 0;
                fermList[i].useMb = 0;
                fermList[i].usePs = 0;
                fermList[i].useRam = 0;
                fermList[i].power = 0;
                fermList[i].maxPower = 0;
                if (fermList[i].miner == true)
                {
                    fermList[i].limitMb = 0;
                    fermList[i].limitPs = 0;
                    fermList[i].limitMiner = 1;
                    fermList[i].useMiner = 0;
                }
                // A ferm that claimed a contract that is not running gives it up: the contract
                // loses its my flag, power and ferm count, and the ferm's onJob goes back to -1.
                if (fermList[i].onJob>-1 && contractManager.myContract[fermList[i].onJob].my && !contractManager.myContract[fermList[i].onJob].onRun)
                {
                    contractManager.myContract[fermList[i].onJob].my = false;
                    contractManager.myContract[fermList[i].onJob].mhsPower = 0;
                    contractManager.myContract[fermList[i].onJob].ferms = 0;
                    fermList[i].onJob = -1;
                }
                for (int j = 0; j < InvComponent.Count; j++)
                {
                    // If any owned part needs a higher level than the player's, exp is set to
                    // levelToOpen² × 500 + 1, so a level 3 part sets 4501.
                    if (InvComponent[j].levelToOpen > MathGame.Instance.playerLevel)
                    {
                        
                        MathGame.Instance.exp = (InvComponent[j].levelToOpen * InvComponent[j].levelToOpen * 500) + 1;
                    }
                    if (InvComponent[j].onFarm == i)
                    {
                        int mhs = InvComponent[j].mhs + InvComponent[j].mhs * InvComponent[j].mhsUp / 100;
            	        mhs += mhs * InvComponent[j].turbo / 100;

                        int maxState = InvComponent[j].maxState + InvComponent[j].maxState * InvComponent[j].stateUp / 100;
            	        maxState += maxState * InvComponent[j].turbo * -1 / 100;

                        int state = InvComponent[j].state;
                        // What each part type adds. A power supply adds supply and resource. A
                        // motherboard sets the slot limits and adds its raw power and raw mhs,
                        // without the upgrade percents. A CPU, RAM or GPU adds power with powerUp
                        // and effective mhs. A miner adds both supply and consumption. Every type
                        // except 0 adds its wear and its effective resource.
                        switch (InvComponent[j].type)
                        {

                            case 0:
                                break;
                            case 1:
                                InvComponent[j].onFarm = i;
                                fermList[i].usePs += 1;
                                fermList[i].maxPower += InvComponent[j].addPower;
                                fermList[i].maxPower += InvComponent[j].addPower * InvComponent[j].addPowerUp / 100;
                                fermList[i].thisState += state;
                                fermList[i].maxState += maxState;
                                break;

                            case 2:
                                InvComponent[j].onFarm = i;
                                fermList[i].useMb += 1;
                                fermList[i].limitCpu = InvComponent[j].addCPU;
                                fermList[i].limitRam = InvComponent[j].addRam;
                                fermList[i].limitGpu = InvComponent[j].addGpu;
                                fermList[i].power += InvComponent[j].power;
                                fermList[i].mhs += InvComponent[j].mhs;
                                fermList[i].thisState += state;
                                fermList[i].maxState += maxState;
                                break;
                            case 3:
                                InvComponent[j].onFarm = i;
                                fermList[i].useCpu += 1;
                                fermList[i].power += InvComponent[j].power;
                                fermList[i].thisState += state;
                                fermList[i].mhs += mhs;
                                fermList[i].maxState += maxState;
                                fermList[i].power += InvComponent[j].power * InvComponent[j].powerUp / 100;
                                break;
                            case 4:
                                InvComponent[j].onFarm = i;
                                fermList[i].useRam += 1;
                                fermList[i].power += InvComponent[j].power;
                                fermList[i].mhs += mhs;
                                fermList[i].thisState += state;
                                fermList[i].maxState += maxState;
                                fermList[i].power += InvComponent[j].power * InvComponent[j].powerUp / 100;
                                break;
                            case 5:
                                InvComponent[j].onFarm = i;
                                fermList[i].useGpu += 1;
                                fermList[i].power += InvComponent[j].power;
                                fermList[i].mhs += mhs;
                                fermList[i].thisState += state;
                                fermList[i].maxState += maxState;
                                fermList[i].power += InvComponent[j].power * InvComponent[j].powerUp / 100;
                                break;
                            case 6:
                                InvComponent[j].onFarm = i;
                                fermList[i].useMiner += 1;
                                fermList[i].maxPower += InvComponent[j].addPower;
                                fermList[i].maxPower += InvComponent[j].addPower * InvComponent[j].addPowerUp / 100;
                                fermList[i].power += InvComponent[j].power;
                                fermList[i].mhs += mhs;
                                fermList[i].thisState += state;
                                fermList[i].maxState += maxState;
                                fermList[i].power += InvComponent[j].power * InvComponent[j].powerUp / 100;
                                break;
                        }
                    }
                }
                // Wear cannot exceed resource.
                if (fermList[i].thisState > fermList[i].maxState)
                {
                    fermList[i].thisState = fermList[i].maxState;
                }
                
                
                if (allPowerMhs == 0)
                {
                    allPowerMhs = 100;
                }

                if(fermList[i].rack >= 0 && fermList[i].rack < fermManager.myRack.Count)
                {
                    fermManager.myRack[fermList[i].rack].countFerms += 1;
                    fermManager.myRack[fermList[i].rack].mhs += fermList[i].mhs;
                    fermManager.myRack[fermList[i].rack].power += fermList[i].power;
                    fermManager.myRack[fermList[i].rack].maxPower += fermList[i].maxPower;
                    fermManager.myRack[fermList[i].rack].maxState += fermList[i].maxState;
                    fermManager.myRack[fermList[i].rack].state += fermList[i].state;
                }
                else
                {
                    // A ferm with an invalid rack index is moved to rack 0 and counted there.
                    fermList[i].rack = 0;
                    fermManager.myRack[fermList[i].rack].countFerms += 1;
                    fermManager.myRack[fermList[i].rack].mhs += fermList[i].mhs;
                    fermManager.myRack[fermList[i].rack].power += fermList[i].power;
                    fermManager.myRack[fermList[i].rack].maxPower += fermList[i].maxPower;
                    fermManager.myRack[fermList[i].rack].maxState += fermList[i].maxState;
                    fermManager.myRack[fermList[i].rack].state += fermList[i].state;
                }
            }
        }
        
        // Rebuilt so the inventory rows include parts just returned from missing ferms.
        delIteminv();
        delItemInvShop();
        addItemInv();
        addItemInvShop();
        checkCooling();
    }

    /// <summary>
    /// While the ferm panel is open, copies each ferm's onMine into its button's OnFerm.cooling,
    /// finding the ferm through OnFerm.thisFerm.
    /// </summary>
    void checkCooling()
    {
        if (fermPanel.activeSelf && (FermButtons.Length > 0 && FermButtons != null))
        {
            for (int i = 0; i < FermButtons.Length; i++)
            {
                int idRack = FermButtons[i].GetComponent<OnFerm>().thisFerm;
                if (fermList[idRack].onMine == true)
                {
                    FermButtons[i].GetComponent<OnFerm>().cooling = true;
                }
                else
                {
                    FermButtons[i].GetComponent<OnFerm>().cooling = false;
                }
            }
        }
    }

    /// <summary>
    /// Spins the fan once per frame, so its speed follows the frame rate.
    /// </summary>
    private void Update()
    {
        CheckCoolingPref();
    }
    /// <summary>
    /// Buys the catalogue entry when the balance covers its price. The base stats of
    /// ShopComponent[idAction] are copied into a new inventory part with no wear and onFarm -1, and
    /// the upgrade fields are not set in the initializer. Rows are rebuilt around the add so their
    /// indexes include the new part.
    /// </summary>
    public void buyComponent(Items item, int idAction)
    {
        
        if (Balans.Instance.rub >= item.price)
        {
            delIteminv();
            delItemInvShop();
            InvComponent.Add(new Items
            {
                id = InvComponent.Count + 1,
                itemName = ShopComponent[idAction].itemName,
                icon = ShopComponent[idAction].icon,
                price = ShopComponent[idAction].price,
                power = ShopComponent[idAction].power,
                mhs = ShopComponent[idAction].mhs,
                maxState = ShopComponent[idAction].maxState,
                state = 0,
                onFarm = -1,
                type = ShopComponent[idAction].type,
                addCPU = ShopComponent[idAction].addCPU,
                addRam = ShopComponent[idAction].addRam,
                addGpu = ShopComponent[idAction].addGpu,
                addPower = ShopComponent[idAction].addPower,
                levelToOpen = ShopComponent[idAction].levelToOpen
            });
            addItemInv();
            addItemInvShop();
            // Charged after the part is added and the rows rebuilt.
            Balans.Instance.rub -= item.price;
        }
    }
    /// <summary>
    /// Removes the part at idAction and refunds half its price, rounded down: 999 returns 499.
    /// Later parts move down one index, so the rows are rebuilt and the upgrade and info panels
    /// closed.
    /// </summary>
    public void sellComponent(Items item, int idAction)
    {
        delIteminv();
        delItemInvShop();
        InvComponent.RemoveAt(idAction);
        addItemInv();
        addItemInvShop();
        componetUpManager.ClosePanel();
        infoPanelInv.SetActive(false);
        int price = item.price/2;
        Balans.Instance.rub += price;
    }

    /// <summary>
    /// Rewrites the hash rate, resource, consumption and sale price lines of the inventory info
    /// panel for part idAction.
    /// </summary>
    public void levelUpComponent(int idAction)
    {
        int i = idAction;
        // The panel may be hidden, as after a part went onto a ferm, so its hidden Texts count too.
        Text[] t = infoPanelInv.GetComponentsInChildren<Text>(true);
        int mhs = InvComponent[i].mhs + InvComponent[i].mhs * InvComponent[i].mhsUp / 100;
	    mhs += mhs * InvComponent[i].turbo / 100;
        int maxState = InvComponent[i].maxState + InvComponent[i].maxState * InvComponent[i].stateUp / 100;
	    maxState -= maxState * InvComponent[i].turbo / 100;
        // Same effective formulas as addItemFerm; the sale price line shows half the purchase
        // price, matching the refund in sellComponent.
        t[2].text = "Мощность: " + mhs + "mhs (" + InvComponent[i].mhsUp + "%) " + InvComponent[i].turbo+"%";
        t[3].text = "Ресурс: " + (maxState - InvComponent[i].state) + " / " + maxState + "% (" + InvComponent[i].stateUp +"%) " + InvComponent[i].turbo * -1 + "%";
        t[4].text = "Потребление: " + (InvComponent[i].power+InvComponent[i].power*InvComponent[i].powerUp/100) + "W (" + InvComponent[i].powerUp + "%)";
        t[5].text = "Стоимость " + InvComponent[i].price/2 + "руб";
    }

    /// <summary>
    /// Installs inventory part idAction on the shown ferm when the ferm has no contract and that
    /// part type still has a free slot. The ferm's totals are taken off its rack, the part is
    /// added, and the new totals are put back, so the rack follows the change. When no slot is
    /// free, nothing on the ferm changes and only the UI is refreshed.
    /// </summary>
    public void transferInvToFarm(int idAction)
    {
        if (fermList[ShowDetailFermId].onJob == -1)
        {
            int mhs = InvComponent[idAction].mhs + InvComponent[idAction].mhs * InvComponent[idAction].mhsUp / 100;
	        mhs += mhs * InvComponent[idAction].turbo / 100;

            int maxState = InvComponent[idAction].maxState + InvComponent[idAction].maxState * InvComponent[idAction].stateUp / 100;
            	maxState += maxState * InvComponent[idAction].turbo * -1 / 100;
            // The ferm gains only the part's remaining resource: effective 96 with wear 40 adds
            // 56.
            maxState -= InvComponent[idAction].state;

            fermManager.myRack[thisRack].mhs -= fermList[ShowDetailFermId].mhs;
            fermManager.myRack[thisRack].maxPower -= fermList[ShowDetailFermId].maxPower;
            fermManager.myRack[thisRack].maxState -= fermList[ShowDetailFermId].maxState;
            fermManager.myRack[thisRack].power -= fermList[ShowDetailFermId].power;
            fermManager.myRack[thisRack].state -= fermList[ShowDetailFermId].state;


            switch (InvComponent[idAction].type)
            {
                case 0:
                    break;
                case 1:
                    if (fermList[ShowDetailFermId].usePs < fermList[ShowDetailFermId].limitPs)
                    {
                        InvComponent[idAction].onFarm = ShowDetailFermId;
                        fermList[ShowDetailFermId].usePs += 1;
                        fermList[ShowDetailFermId].maxPower += InvComponent[idAction].addPower;
                        fermList[ShowDetailFermId].maxPower += InvComponent[idAction].addPower * InvComponent[idAction].addPowerUp / 100;
                        fermList[ShowDetailFermId].maxState += maxState;
                    }
                    break;
                case 2:
                    if (fermList[ShowDetailFermId].useMb < fermList[ShowDetailFermId].limitMb)
                    {
                        InvComponent[idAction].onFarm = ShowDetailFermId;
                        fermList[ShowDetailFermId].useMb += 1;
                        // Assignment, not addition: the motherboard's numbers become the slot
                        // limits.
                        fermList[ShowDetailFermId].limitCpu = InvComponent[idAction].addCPU;
                        fermList[ShowDetailFermId].limitRam = InvComponent[idAction].addRam;
                        fermList[ShowDetailFermId].limitGpu = InvComponent[idAction].addGpu;
                        fermList[ShowDetailFermId].power += InvComponent[idAction].power;
                        fermList[ShowDetailFermId].mhs += mhs;
                        fermList[ShowDetailFermId].maxState += maxState;
                    }
                    break;
                case 3:
                    if (fermList[ShowDetailFermId].useCpu < fermList[ShowDetailFermId].limitCpu)
                    {
                        InvComponent[idAction].onFarm = ShowDetailFermId;
                        fermList[ShowDetailFermId].useCpu += 1;
                        fermList[ShowDetailFermId].power += InvComponent[idAction].power;
                        fermList[ShowDetailFermId].power += InvComponent[idAction].power * InvComponent[idAction].powerUp / 100;
                        fermList[ShowDetailFermId].mhs += mhs;
                        fermList[ShowDetailFermId].maxState += maxState;
                    }
                    break;
                case 4:
                    if (fermList[ShowDetailFermId].useRam < fermList[ShowDetailFermId].limitRam)
                    {
                        InvComponent[idAction].onFarm = ShowDetailFermId;
                        fermList[ShowDetailFermId].useRam += 1;
                        fermList[ShowDetailFermId].power += InvComponent[idAction].power;
                        fermList[ShowDetailFermId].power += InvComponent[idAction].power * InvComponent[idAction].powerUp / 100;
                        fermList[ShowDetailFermId].mhs += mhs;
                        fermList[ShowDetailFermId].maxState += maxState;
                    }

                    break;
                case 5:

                    if (fermList[ShowDetailFermId].useGpu < fermList[ShowDetailFermId].limitGpu)
                    {
                        InvComponent[idAction].onFarm = ShowDetailFermId;
                        fermList[ShowDetailFermId].useGpu += 1;
                        fermList[ShowDetailFermId].power += InvComponent[idAction].power;
                        fermList[ShowDetailFermId].power += InvComponent[idAction].power * InvComponent[idAction].powerUp / 100;
                        fermList[ShowDetailFermId].mhs += mhs;
                        fermList[ShowDetailFermId].maxState += maxState;
                    }
                    break;
                case 6:
                    if (fermList[ShowDetailFermId].useMiner < fermList[ShowDetailFermId].limitMiner)
                    {
                        InvComponent[idAction].onFarm = ShowDetailFermId;
                        fermList[ShowDetailFermId].useMiner += 1;
                        fermList[ShowDetailFermId].maxPower += InvComponent[idAction].addPower;
                        fermList[ShowDetailFermId].maxPower += InvComponent[idAction].addPower * InvComponent[idAction].addPowerUp / 100;
                        fermList[ShowDetailFermId].power += InvComponent[idAction].power;
                        fermList[ShowDetailFermId].power += InvComponent[idAction].power * InvComponent[idAction].powerUp / 100;
                        fermList[ShowDetailFermId].mhs += mhs;
                        fermList[ShowDetailFermId].maxState += maxState;
                    }
                    break;
            }
            fermManager.myRack[thisRack].mhs += fermList[ShowDetailFermId].mhs;
            fermManager.myRack[thisRack].maxPower += fermList[ShowDetailFermId].maxPower;
            fermManager.myRack[thisRack].maxState += fermList[ShowDetailFermId].maxState;
            fermManager.myRack[thisRack].power += fermList[ShowDetailFermId].power;
            fermManager.myRack[thisRack].state += fermList[ShowDetailFermId].state;

            // The rack is marked status 0 after the change, and every list that shows this part or
            // ferm is rebuilt.
            fermManager.myRack[thisRack].status = 0;
            delItemFerm();
            fermManager.UpdateRackInfo(thisRack);
            addItemFerm(ShowDetailFermId);
            delItemInvShop();
            delIteminv();
            addItemInv();
            addItemInvShop();
            componetUpManager.ClosePanel();
            updateTextDeteailFerm();
            UpdateTextFermsn();
            infoPanelInv.SetActive(false);
        }
        else
        {
            // A ferm in a contract keeps its parts, and a message says so.
            Navigation.Instance.showUniInfoPan("Ферма в контракте");
        }
        checkCooling();
    }
    /// <summary>
    /// Returns part idAction from the shown ferm to inventory when the ferm has no contract. It
    /// subtracts what transferInvToFarm added for that type, moving the rack totals off and back on
    /// around the change. Afterwards wear is clamped to resource and energy to wear, and the same
    /// lists as in transferInvToFarm are rebuilt.
    /// </summary>
    public void transferFarmToInv(int idAction)
    {
        if (fermList[ShowDetailFermId].onJob == -1)
        {
            fermManager.myRack[thisRack].mhs -= fermList[ShowDetailFermId].mhs;
            fermManager.myRack[thisRack].maxPower -= fermList[ShowDetailFermId].maxPower;
            fermManager.myRack[thisRack].maxState -= fermList[ShowDetailFermId].maxState;
            fermManager.myRack[thisRack].power -= fermList[ShowDetailFermId].power;
            fermManager.myRack[thisRack].state -= fermList[ShowDetailFermId].state;
            int mhs = InvComponent[idAction].mhs + InvComponent[idAction].mhs * InvComponent[idAction].mhsUp / 100;
	        mhs += mhs * InvComponent[idAction].turbo / 100;

            int maxState = InvComponent[idAction].maxState + InvComponent[idAction].maxState * InvComponent[idAction].stateUp / 100;
            	maxState += maxState * InvComponent[idAction].turbo * -1 / 100;
            // Remaining resource, computed the same way transferInvToFarm computes it when adding
            // the part.
            maxState -= InvComponent[idAction].state;

            switch (InvComponent[idAction].type)
            {
                case 0:
                    break;
                case 1:
                    InvComponent[idAction].onFarm = -1;
                    fermList[ShowDetailFermId].usePs -= 1;
                    fermList[ShowDetailFermId].maxPower -= InvComponent[idAction].addPower;
                    fermList[ShowDetailFermId].maxPower -= InvComponent[idAction].addPower * InvComponent[idAction].addPowerUp / 100;
                    fermList[ShowDetailFermId].maxState -= maxState;

                    break;
                // Removing the motherboard takes off what transferInvToFarm added for it and drops
                // the CPU, RAM and GPU limits to zero. Every other part except the power supply
                // therefore also returns to inventory, and its contribution is subtracted.
                case 2:
                    InvComponent[idAction].onFarm = -1;
                    fermList[ShowDetailFermId].useMb -= 1;
                    fermList[ShowDetailFermId].power -= InvComponent[idAction].power;
                    fermList[ShowDetailFermId].mhs -= mhs;
                    fermList[ShowDetailFermId].maxState -= maxState;
                    fermList[ShowDetailFermId].limitCpu = 0;
                    fermList[ShowDetailFermId].limitRam = 0;
                    fermList[ShowDetailFermId].limitGpu = 0;

                    for (int i = 0; i < InvComponent.Count; i++)
                    {
                        if (InvComponent[i].onFarm == ShowDetailFermId && InvComponent[i].type != 1)
                        {
                            InvComponent[i].onFarm = -1;
                            if (InvComponent[i].type == 3)
                            {
                                fermList[ShowDetailFermId].useCpu -= 1;
                            }
                            if (InvComponent[i].type == 4)
                            {
                                fermList[ShowDetailFermId].useRam -= 1;
                            }
                            if (InvComponent[i].type == 5)
                            {
                                fermList[ShowDetailFermId].useGpu -= 1;
                            }
                            mhs = InvComponent[i].mhs + InvComponent[i].mhs * InvComponent[i].mhsUp / 100;
	                        mhs += mhs * InvComponent[i].turbo / 100;

                            maxState = InvComponent[i].maxState + InvComponent[i].maxState * InvComponent[i].stateUp / 100;
                        	maxState += maxState * InvComponent[i].turbo * -1 / 100;
                            maxState -= InvComponent[i].state;
                            fermList[ShowDetailFermId].maxState -= maxState;
                            fermList[ShowDetailFermId].power -= InvComponent[i].power;
                            fermList[ShowDetailFermId].mhs -= mhs;
                            fermList[ShowDetailFermId].power -= InvComponent[i].power * InvComponent[i].powerUp / 100;
                        }
                    }
                    break;
                case 3:
                    InvComponent[idAction].onFarm = -1;
                    fermList[ShowDetailFermId].useCpu -= 1;
                    fermList[ShowDetailFermId].power -= InvComponent[idAction].power;
                    fermList[ShowDetailFermId].power -= InvComponent[idAction].power * InvComponent[idAction].powerUp/100;
                    fermList[ShowDetailFermId].mhs -= mhs;
                    fermList[ShowDetailFermId].maxState -= maxState;
                    break;
                case 4:
                    InvComponent[idAction].onFarm = -1;
                    fermList[ShowDetailFermId].useRam -= 1;
                    fermList[ShowDetailFermId].power -= InvComponent[idAction].power;
                    fermList[ShowDetailFermId].mhs -= mhs;
                    fermList[ShowDetailFermId].maxState -= maxState;
                    fermList[ShowDetailFermId].power -= InvComponent[idAction].power * InvComponent[idAction].powerUp / 100;
                    break;
                case 5:
                    InvComponent[idAction].onFarm = -1;
                    fermList[ShowDetailFermId].useGpu -= 1;
                    fermList[ShowDetailFermId].power -= InvComponent[idAction].power;
                    fermList[ShowDetailFermId].power -= InvComponent[idAction].power * InvComponent[idAction].powerUp / 100;
                    fermList[ShowDetailFermId].mhs -= mhs;
                    fermList[ShowDetailFermId].maxState -= maxState;

                    break;
                case 6:
                    InvComponent[idAction].onFarm = -1;
                    fermList[ShowDetailFermId].useMiner -= 1;
                    fermList[ShowDetailFermId].maxPower -= InvComponent[idAction].addPower;
                    fermList[ShowDetailFermId].maxPower -= InvComponent[idAction].addPower * InvComponent[idAction].addPowerUp / 100;
                    fermList[ShowDetailFermId].power -= InvComponent[idAction].power;
                    fermList[ShowDetailFermId].power -= InvComponent[idAction].power * InvComponent[idAction].powerUp / 100;
                    fermList[ShowDetailFermId].mhs -= mhs;
                    fermList[ShowDetailFermId].maxState -= maxState;

                    break;
            }
            // Removing parts lowers maxState, so wear and then energy are brought down to the new
            // caps.
            if (fermList[ShowDetailFermId].thisState > fermList[ShowDetailFermId].maxState)
            {
                fermList[ShowDetailFermId].thisState = fermList[ShowDetailFermId].maxState;
            }
            if (fermList[ShowDetailFermId].state > fermList[ShowDetailFermId].thisState)
            {
                fermList[ShowDetailFermId].state = fermList[ShowDetailFermId].thisState;
            }

            fermManager.myRack[thisRack].mhs += fermList[ShowDetailFermId].mhs;
            fermManager.myRack[thisRack].maxPower += fermList[ShowDetailFermId].maxPower;
            fermManager.myRack[thisRack].maxState += fermList[ShowDetailFermId].maxState;
            fermManager.myRack[thisRack].power += fermList[ShowDetailFermId].power;
            fermManager.myRack[thisRack].state += fermList[ShowDetailFermId].state;
            fermManager.myRack[thisRack].status = 0;
            delItemInvShop();
            delIteminv();
            delItemFerm();
            componetUpManager.ClosePanel();
            addItemFerm(ShowDetailFermId);
            fermManager.UpdateRackInfo(thisRack);
            addItemInvShop();
            addItemInv();
            updateTextDeteailFerm();
            UpdateTextFermsn();
            infoPanelInv.SetActive(false);
        }
        else
        {
            Navigation.Instance.showUniInfoPan("Ферма в контракте");
        }
        checkCooling();
    }

    /// <summary>
    /// Fills one of two info panels, depending on which screen is active. In the shop it shows
    /// catalogue item idAction with its base stats and wires the buy button. In the inventory it
    /// shows owned part idAction with upgraded stats, stores it in showInfoComponentInv, and wires
    /// the sell and upgrade buttons.
    /// </summary>
    public void InfoItemShopInv(Items item, int idAction)
    {
        if (Navigation.Instance.shopPan.activeSelf)
        {
            Button b = infoPanelShop.GetComponentInChildren<Button>();
            // Listeners are cleared first so that reopening the panel does not stack buy handlers.
            b.onClick.RemoveAllListeners();
            Text[] t = infoPanelShop.GetComponentsInChildren<Text>();
            t[0].text = item.itemName;
            t[1].text = string.Empty;
            switch (item.type)
            {
                case 0:
                    t[1].text += "N/A: ";
                    break;
                case 1:
                    t[1].text += "Блок питания: ";
                    break;
                case 2:
                    t[1].text += "Мат. плата: ";
                    break;
                case 3:
                    t[1].text += "Процессор: ";
                    break;
                case 4:
                    t[1].text += "Оперативная память: ";
                    break;
                case 5:
                    t[1].text += "Видеокарта: ";
                    break;
                case 6:
                    t[1].text += "Майнер: ";
                    break;
            }
            // Icon and colour come from ShopComponent[idAction], so in the shop branch idAction
            // must be a catalogue index.
            switch (ShopComponent[idAction].type)
            {
                case 0:
                    infoPanelShop.GetComponentInChildren<Text>().text = "N/A";
                    break;
                case 1:
                    infoPanelShop.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgPS;
                    break;
                case 2:
                    infoPanelShop.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgMB;
                    break;
                case 3:
                    infoPanelShop.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgCpu;
                    break;
                case 4:
                    infoPanelShop.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgRam;
                    break;
                case 5:
                    infoPanelShop.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgGpu;
                    break;
                case 6:
                    infoPanelShop.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgMiner;
                    break;
            }
            switch (ShopComponent[idAction].levelToOpen)
            {
                case 0:
                    infoPanelShop.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(160, 230, 150, 255);
                    break;
                case 1:
                    infoPanelShop.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(230, 160, 150, 255);
                    break;
                case 2:
                    infoPanelShop.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(150, 220, 230, 255);
                    break;
                case 3:
                    infoPanelShop.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 140, 230, 255);
                    break;
                case 4:
                    infoPanelShop.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(230, 120, 150, 255);
                    break;
                case 5:
                    infoPanelShop.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(50, 130, 200, 255);
                    break;
                case 6:
                    infoPanelShop.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 50, 50, 255);
                    break;
                case 7:
                    infoPanelShop.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 70, 50, 255);
                    break;
                case 8:
                    infoPanelShop.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 100, 100, 255);
                    break;
                case 9:
                    infoPanelShop.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 50, 100, 255);
                    break;
                case 10:
                    infoPanelShop.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 200, 50, 255);
                    break;
                default:
                    infoPanelShop.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 200, 200, 255);
                    break;
            }
            // Lists what the part adds: CPU, RAM and GPU slots and supply watts.
            if (item.addCPU > 0)
            {
                t[1].text += "+" + item.addCPU + " CPU|";
            }
            if (item.addRam > 0)
            {
                t[1].text += "+" + item.addRam + " RAM|";
            }
            if (item.addGpu > 0)
            {
                t[1].text += "+" + item.addGpu + " GPU|";
            }
            if (item.addPower > 0)
            {
                t[1].text += "+" + item.addPower + " W";
            }

            // Catalogue items carry no upgrades, so the base stats are shown.
            t[2].text = "Мощность: " + item.mhs.ToString() + "mhs";
            t[3].text = "Ресурс: " + item.maxState.ToString() + "%";
            t[4].text = "Потребление: " + item.power.ToString() + "W";
            t[5].text = "Стоимость " + item.price.ToString() + "руб";
            b.onClick.AddListener(() => buyComponent(item, idAction));
            infoPanelShop.SetActive(true);
        }
        if (Navigation.Instance.invPan.activeSelf)
        {
            // Shown first: selling or moving a part hides the panel, and its buttons and Texts are
            // found only while it is shown.
            infoPanelInv.SetActive(true);
            Button[] t = infoPanelInv.GetComponentsInChildren<Button>();
            t[0].onClick.RemoveAllListeners();
            Text[] ss = infoPanelInv.GetComponentsInChildren<Text>();
            // The repair methods act on this index.
            showInfoComponentInv = idAction;
            ss[0].text = item.itemName;
            // Half the purchase price, the amount sellComponent refunds.
            int price = item.price / 2;
            ss[0].text = item.itemName;

            ss[1].text = string.Empty;
            switch (InvComponent[idAction].type)
            {
                case 0:
                    infoPanelInv.GetComponentInChildren<Text>().text = "N/A";
                    break;
                case 1:
                    infoPanelInv.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgPS;
                    break;
                case 2:
                    infoPanelInv.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgMB;
                    break;
                case 3:
                    infoPanelInv.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgCpu;
                    break;
                case 4:
                    infoPanelInv.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgRam;
                    break;
                case 5:
                    infoPanelInv.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgGpu;
                    break;
                case 6:
                    infoPanelInv.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgMiner;
                    break;
            }
            switch (InvComponent[idAction].levelToOpen)
            {
                case 0:
                    infoPanelInv.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(160, 230, 150, 255);
                    break;
                case 1:
                    infoPanelInv.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(230, 160, 150, 255);
                    break;
                case 2:
                    infoPanelInv.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(150, 220, 230, 255);
                    break;
                case 3:
                    infoPanelInv.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 140, 230, 255);
                    break;
                case 4:
                    infoPanelInv.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(230, 120, 150, 255);
                    break;
                case 5:
                    infoPanelInv.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(50, 130, 200, 255);
                    break;
                case 6:
                    infoPanelInv.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 50, 50, 255);
                    break;
                case 7:
                    infoPanelInv.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 70, 50, 255);
                    break;
                case 8:
                    infoPanelInv.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 100, 100, 255);
                    break;
                case 9:
                    infoPanelInv.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 50, 100, 255);
                    break;
                case 10:
                    infoPanelInv.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 200, 50, 255);
                    break;
                default:
                    infoPanelInv.transform.GetChild(0).GetComponent<Image>().color = (Color)new Color32(200, 200, 200, 255);
                    break;
            }
            switch (item.type)
            {
                case 0:
                    ss[1].text += "N/A: ";
                    break;
                case 1:
                    ss[1].text += "Блок питания: ";
                    break;
                case 2:
                    ss[1].text += "Мат. плата: ";
                    break;
                case 3:
                    ss[1].text += "Процессор: ";
                    break;
                case 4:
                    ss[1].text += "Оперативная память: ";
                    break;
                case 5:
                    ss[1].text += "Видеокарта: ";
                    break;
                case 6:
                    ss[1].text += "Майнер: ";
                    break;
            }
            if (item.addCPU > 0)
            {
                ss[1].text += "+" + item.addCPU + " CPU|";
            }
            if (item.addRam > 0)
            {
                ss[1].text += "+" + item.addRam + " RAM|";
            }
            if (item.addGpu > 0)
            {
                ss[1].text += "+" + item.addGpu + " GPU|";
            }
            if (item.addPower > 0)
            {
                ss[1].text += "+" + item.addPower + " W";
            }
            int mhs = InvComponent[idAction].mhs + InvComponent[idAction].mhs * InvComponent[idAction].mhsUp / 100;
	        mhs += mhs * InvComponent[idAction].turbo / 100;

            int maxState = InvComponent[idAction].maxState + InvComponent[idAction].maxState * InvComponent[idAction].stateUp / 100;
            	maxState -= maxState * InvComponent[idAction].turbo / 100;
            
            ss[2].text = "Мощность: " + (mhs).ToString() + "mhs (" + InvComponent[idAction].mhsUp + "%) " + InvComponent[idAction].turbo +"%";
            // Resource left over effective resource, with turbo lowering the effective value as in
            // addItemFerm.
            ss[3].text = "Ресурс: " + (maxState - InvComponent[idAction].state) + " / " + (maxState)+ "% (" + InvComponent[idAction].stateUp + "%) " + InvComponent[idAction].turbo * -1+"%";
            ss[4].text = "Потребление: " + (InvComponent[idAction].power+ InvComponent[idAction].power * InvComponent[idAction].powerUp / 100) +"W ("+ InvComponent[idAction].powerUp + "%)";
            ss[5].text = "Стоимость " + price + "руб";
            // Button 0 sells the part and button 1 opens the upgrade panel for this part index.
            t[1].onClick.RemoveAllListeners();
            t[0].onClick.RemoveAllListeners();
            t[0].onClick.AddListener(() => sellComponent(item, idAction));
            t[1].onClick.AddListener(() => componetUpManager.OpenPan(idAction));
        }
    }
    /// <summary>
    /// Destroys the rack's ferm buttons.
    /// </summary>
    public void delFermsOnContant()
    {
        if (FermButtons.Length > 0 && FermButtons != null)
        {
            for (int i = 0; i < FermButtons.Length; i++)
            {
                Destroy(FermButtons[i]);
            }

        }
    }
    /// <summary>
    /// Builds one button per ferm whose rack is thisRack, in fermList order. The array is sized
    /// from the rack's countFerms, so that count must match the number of ferms pointing at the
    /// rack; resetGame recomputes it and the buy and sell methods adjust it. Each button shows hash
    /// rate, income per second, contract status and remaining resource, stores its fermList index
    /// in OnFerm.thisFerm, and sets onMine and the cooling flag. The buy button is then moved last
    /// and hidden once the rack is full.
    /// </summary>
    public void addFermsOnContant()
    {
        int thisCountFerms = fermManager.myRack[thisRack].countFerms;

        FermButtons = new GameObject[thisCountFerms];
        int j = 0;
        if (fermList.Count > 0)
        {
            for (int i = 0; i < fermList.Count; i++)
            {
                if (fermList[i].rack == thisRack)
                {

                    if (fermList[i].miner == true)
                    {
                        FermButtons[j] = Instantiate(minerPref, fermsComponentTransform.transform, false);
                    }
                    else
                    {
                        FermButtons[j] = Instantiate(fermPref, fermsComponentTransform.transform, false);
                    }

                    int typeFerm = i;
                    Text[] t = FermButtons[j].GetComponentsInChildren<Text>();
                    
                    t[0].text = "Мощность: " + (fermList[i].mhs) + "mhs";
                    // Income per second with six decimals: mhs 100 and diff 0.000001 show
                    // 0.000100.
                    t[1].text = "Добыча: " + (fermList[i].mhs * Balans.Instance.MyValutes[fermList[i].valute].diff).ToString("F6") + Balans.Instance.MyValutes[fermList[i].valute].Name;


                    if (fermList[i].onJob > -1)
                    {
                        t[2].text = "Статус: контракт";
                    }
                    if (fermList[i].onJob == -1)
                    {
                        t[2].text = "Статус: простаивает"; 
                    }
                    // Remaining resource is the resource minus summed wear.
                    t[3].text = "Ресурс: " + (fermList[typeFerm].maxState - fermList[typeFerm].thisState) + " / " + (fermList[typeFerm].maxState);
                    FermButtons[j].GetComponentInChildren<Button>().onClick.AddListener(() => showDetailFerm(typeFerm));
                    FermButtons[j].GetComponent<OnFerm>().thisFerm = i;

                    // Here mining needs energy above zero and the full part set with enough
                    // supply; WorkFerms recomputes onMine every second by its own rule.
                    if (fermList[i].state > 0 && fermList[i].maxPower >= fermList[i].power && fermList[i].useCpu > 0 && fermList[i].useGpu > 0 && fermList[i].useMb > 0 && fermList[i].usePs > 0 && fermList[i].useRam > 0)
                    {
                        fermList[i].onMine = true;
                    }
                    else
                    {fermList[i].onMine = false;}
                    
                    if (fermList[i].onMine == true)
                    {
                        FermButtons[j].GetComponent<OnFerm>().cooling = true;
                    }
                    else
                    {
                        FermButtons[j].GetComponent<OnFerm>().cooling = false;
                    }

                    j++;
                }


            }
        }
        // Keeps the buy button after the ferm buttons in the layout.
        addFermGM.transform.SetAsLastSibling();

        if (fermManager.myRack[thisRack].countFerms >=fermsLimit)
        {
            addFermGM.SetActive(false);
        }
        else
        {
            addFermGM.SetActive(true);
        }
    }
    /// <summary>
    /// Switches the shown ferm to the next currency and wraps around: with 3 currencies, index 2
    /// goes to 0.
    /// </summary>
    public void fermChangeValute()
    {

        if (fermList[ShowDetailFermId].valute + 1 > Balans.Instance.MyValutes.Count - 1)
        {
            fermList[ShowDetailFermId].valute = 0;
        }
        else
        {
            fermList[ShowDetailFermId].valute += 1;
        }
        updateTextDeteailFerm();
        UpdateTextFermsn();
    }
    /// <summary>
    /// Buys a standard ferm for thisRack when the rack has room and the balance covers the price.
    /// It charges the price, counts the ferm on the rack, shows the next price and rebuilds the
    /// ferm buttons.
    /// </summary>
    public void addFerm()
    {
        int thisCountFerms = fermManager.myRack[thisRack].countFerms;
        if (thisCountFerms < fermsLimit && Balans.Instance.rub >= costFerm * (thisRack+1)* Mathf.Pow(2, thisCountFerms))
        {

            fermList.Add(new Ferms
            {
                rack = thisRack
            }) ;

            // The price uses the count before this purchase: with costFerm 1000, the third ferm in
            // rack 0 costs 1000 × 1 × 4.
            Balans.Instance.rub -= costFerm * (thisRack + 1) * Mathf.Pow(2, thisCountFerms);
            fermManager.myRack[thisRack].countFerms += 1;
            thisCountFerms++;
            addFermGM.GetComponentInChildren<Text>().text = "Купить ферму\n" + costFerm * (thisRack + 1) * Mathf.Pow(2, thisCountFerms) + "руб";
            delFermsOnContant();
            addFermsOnContant();
            fermManager.UpdateRackInfo(thisRack);

        }
    }

    /// <summary>
    /// Buys a miner ferm at the same price as addFerm; it has one miner slot and no motherboard or
    /// power supply slot.
    /// </summary>
    public void addMiner()
    {
        int thisCountFerms = fermManager.myRack[thisRack].countFerms;
        if (thisCountFerms < fermsLimit && Balans.Instance.rub >= costFerm * (thisRack + 1) * Mathf.Pow(2, thisCountFerms))
        {

            fermList.Add(new Ferms
            {
                rack = thisRack,
                miner = true,
                limitMiner = 1,
                limitMb = 0,
                limitPs = 0
            });

            Balans.Instance.rub -= costFerm * (thisRack + 1) * Mathf.Pow(2, thisCountFerms);
            fermManager.myRack[thisRack].countFerms += 1;
            thisCountFerms++;
            addFermGM.GetComponentInChildren<Text>().text = "Купить ферму\n" + costFerm * (thisRack + 1) * Mathf.Pow(2, thisCountFerms) + "руб";
            delFermsOnContant();
            addFermsOnContant();
            fermManager.UpdateRackInfo(thisRack);

        }
    }

    /// <summary>
    /// While the ferm panel is open, recomputes the shown ferm's resource and wear by summing its
    /// parts afresh, overwriting the running totals. It also refreshes the start button label, the
    /// slot counters and the text lines.
    /// </summary>
    public void updateTextDeteailFerm()
    {
        if (fermInfoPan.activeSelf)
        {
            int state = 0;
            int maxState = 0;
            for (int i = 0; i < InvComponent.Count; i++)
            {

                if (InvComponent[i].onFarm == ShowDetailFermId)
                {

                    int t = InvComponent[i].maxState + InvComponent[i].maxState * InvComponent[i].stateUp / 100;
                	t -= t * InvComponent[i].turbo / 100;

                    maxState += t;
                    state += InvComponent[i].state;
                }
            }
            fermList[ShowDetailFermId].maxState = maxState;
            fermList[ShowDetailFermId].thisState = state;
            if (fermList[ShowDetailFermId].onRun == true)
            {
                startFermButton.GetComponentInChildren<Text>().text = "Выключить";
            }
            else
            {
                startFermButton.GetComponentInChildren<Text>().text = "Включить";
            }
            checkFermComponent();
            Text[] t2 = fermInfoPan.GetComponentsInChildren<Text>();

            // Name of the currency at the ferm's valute index.
            textFermInfoPanValute.text = string.Empty + Balans.Instance.MyValutes[fermList[ShowDetailFermId].valute].Name;
            t2[1].text = "Мощность: " + (fermList[ShowDetailFermId].mhs) + "mhs";
            t2[2].text = "Добыча: " + (fermList[ShowDetailFermId].mhs * Balans.Instance.MyValutes[fermList[ShowDetailFermId].valute].diff).ToString("F6") + Balans.Instance.MyValutes[fermList[ShowDetailFermId].valute].Name;
            t2[3].text = "Ресурс: " + (maxState - state) + " / " + (maxState);
            t2[4].text = "Потребление: " + fermList[ShowDetailFermId].power + " / " + fermList[ShowDetailFermId].maxPower+ "W";
        }
    }
    /// <summary>
    /// Refreshes the texts of the existing ferm buttons without rebuilding them, walking the rack's
    /// ferms in the same order as addFermsOnContant.
    /// </summary>
    public void UpdateTextFermsn()
    {
        if (fermPanel.activeSelf && (FermButtons.Length > 0 && FermButtons != null))
        {
            int j = 0;
            if (fermList.Count > 0)
            {
                for (int i = 0; i < fermList.Count; i++)
                {
                    if (fermList[i].rack == thisRack)
                    {
                        int typeFerm = i;
                        Text[] t = FermButtons[j].GetComponentsInChildren<Text>();
                        t[0].text = "Мощность: " + (fermList[i].mhs) + "mhs";
                        t[1].text = "Добыча: " + (fermList[i].mhs * Balans.Instance.MyValutes[fermList[i].valute].diff).ToString("F6") + Balans.Instance.MyValutes[fermList[i].valute].Name;
                        if (fermList[i].onJob > -1)
                        {
                            t[2].text = "Статус: контракт";
                        }
                        if (fermList[i].onJob == -1)
                        {
                            t[2].text = "Статус: простаивает"; 
                        }
                        
                        t[3].text = "Ресурс: " + (fermList[i].maxState - fermList[i].thisState) + " / " + (fermList[i].maxState);
                        j++;
                    }
                    



                }
            }
        }
    }

    /// <summary>
    /// Shows the five standard slot counters for a normal ferm, or only the miner counter for a
    /// miner ferm, each as used/limit.
    /// </summary>
    public void checkFermComponent()
    {
        if (fermInfoPan.activeSelf)
        {
            if (fermList[ShowDetailFermId].miner == false)
            {
                fermComponent[0].SetActive(true);
                fermComponent[0].GetComponentInChildren<Text>().text = fermList[ShowDetailFermId].useCpu + "/" + fermList[ShowDetailFermId].limitCpu;
                fermComponent[1].SetActive(true);
                fermComponent[1].GetComponentInChildren<Text>().text = fermList[ShowDetailFermId].useGpu + "/" + fermList[ShowDetailFermId].limitGpu;
                fermComponent[2].SetActive(true);
                fermComponent[2].GetComponentInChildren<Text>().text = fermList[ShowDetailFermId].useMb + "/" + fermList[ShowDetailFermId].limitMb;
                fermComponent[3].SetActive(true);
                fermComponent[3].GetComponentInChildren<Text>().text = fermList[ShowDetailFermId].usePs + "/" + fermList[ShowDetailFermId].limitPs;
                fermComponent[4].SetActive(true);
                fermComponent[4].GetComponentInChildren<Text>().text = fermList[ShowDetailFermId].useRam + "/" + fermList[ShowDetailFermId].limitRam;
                fermComponent[5].SetActive(false);
            }
            else
            {
                fermComponent[0].SetActive(false);
                fermComponent[1].SetActive(false);
                fermComponent[2].SetActive(false);
                fermComponent[3].SetActive(false);
                fermComponent[4].SetActive(false);
                fermComponent[5].SetActive(true);
                fermComponent[5].GetComponentInChildren<Text>().text = fermList[ShowDetailFermId].useMiner + "/" + fermList[ShowDetailFermId].limitMiner;
            }
            
        }
    }

    /// <summary>
    /// Selects a ferm and opens its panel. The panel is shown before updateTextDeteailFerm runs,
    /// because that method does nothing while the panel is hidden.
    /// </summary>
    public void showDetailFerm(int id)
    {
        ShowDetailFermId = id;
        idTransfer = id;
        fermInfoPan.SetActive(true);
        addItemFerm(id);
        updateTextDeteailFerm();
    }

    /// <summary>
    /// Sums the full repair cost of every part on every ferm of thisRack, priced as in addItemFerm.
    /// It then either asks for confirmation with the total or reports that no repair is needed.
    /// </summary>
    public void checkFullRepairRack()
    {
        costAllRepairRack = 0;
        for (int i = 0; i < fermList.Count; i++)
        {
            if(fermList[i].rack == thisRack)
            {
                for (int j = 0; j < InvComponent.Count; j++)
                {
                    if(InvComponent[j].onFarm == i)
                    {

                        int maxState = InvComponent[j].maxState + InvComponent[j].maxState * InvComponent[j].stateUp / 100;
                        	maxState -= maxState * InvComponent[j].turbo / 100;

                        int state = InvComponent[j].state*100 / maxState;
                        	state -= state * InvComponent[j].turbo / 100;

                        costAllRepairRack += InvComponent[j].price * state / 100 / 2;
                    }
                }
            }
        }
        if (costAllRepairRack > 0)
        {
            panYesNo.SetActive(true);
            panYesNoText.text = "Ремонт стойки \r\n" + costAllRepairRack;
            
        }
        else
        {
            Navigation.Instance.showUniInfoPan("Ремонт не требуется");
        }
    }

    /// <summary>
    /// Charges the total last computed by checkFullRepairRack, so that method must run first. Every
    /// part on the rack's ferms loses all wear, each ferm's thisState goes to 0, and an ad is
    /// shown. Without enough money the panel closes with a message.
    /// </summary>
    public void fullRepairRack()
    {
        if (Balans.Instance.rub >= costAllRepairRack)
        {
            Balans.Instance.rub -= costAllRepairRack;
            for (int i = 0; i < fermList.Count; i++)
            {
                if (fermList[i].rack == thisRack)
                {
                    for (int j = 0; j < InvComponent.Count; j++)
                    {
                        if (InvComponent[j].onFarm == i)
                        {
                            InvComponent[j].state = 0;
                        }
                    }
                    fermList[i].thisState = 0;
                }
            }
            UpdateTextFermsn();
            panYesNo.SetActive(false);
            adsManager.showAD();
        }
        else
        {
            panYesNo.SetActive(false);
            Navigation.Instance.showUniInfoPan("Недостаточно средст");
        }
    }
    /// <summary>
    /// Uses costAllRepairFerm from the last addItemFerm call for the shown ferm. It clears the wear
    /// of each worn part, charges the total once and rebuilds the rows, which also recomputes the
    /// cost.
    /// </summary>
    public void fullRepairFerm()
    {
        if (Balans.Instance.rub >= costAllRepairFerm)
        {
            for(int j = 0; j < InvComponent.Count; j++)
            {
                // The balance check inside the loop gives the same answer on every pass, because
                // nothing is charged until after the loop.
                if(InvComponent[j].onFarm == ShowDetailFermId && InvComponent[j].state > 0 && Balans.Instance.rub >= costAllRepairFerm)
                {
                    InvComponent[j].state = 0;
                    levelUpComponent(j);
                }
            }
            Balans.Instance.rub -= costAllRepairFerm;
            delItemFerm();
            addItemFerm(ShowDetailFermId);
            updateTextDeteailFerm();
            UpdateTextFermsn();
        }
    
    }

    /// <summary>
    /// The first time the shown ferm is started with a full supplied set of the five part types,
    /// its energy is filled to its resource and the button is disabled. A ferm that is ready but
    /// was already started gets the already-running message, and any other ferm gets the not-ready
    /// message.
    /// </summary>
    public void StartFerm()
    {
        if (!fermList[ShowDetailFermId].firstRun && fermList[ShowDetailFermId].maxPower >= fermList[ShowDetailFermId].power && fermList[ShowDetailFermId].useCpu > 0 && fermList[ShowDetailFermId].useGpu > 0 && fermList[ShowDetailFermId].useMb > 0 && fermList[ShowDetailFermId].usePs > 0 && fermList[ShowDetailFermId].useRam > 0)
        {
            Navigation.Instance.showUniInfoPan("Ферма уже запущена");
        }
        else if (fermList[ShowDetailFermId].firstRun && fermList[ShowDetailFermId].maxPower >= fermList[ShowDetailFermId].power && fermList[ShowDetailFermId].useCpu > 0 && fermList[ShowDetailFermId].useGpu > 0 && fermList[ShowDetailFermId].useMb > 0 && fermList[ShowDetailFermId].usePs > 0 && fermList[ShowDetailFermId].useRam > 0)
        {
            fermList[ShowDetailFermId].state = fermList[ShowDetailFermId].maxState;
            fermList[ShowDetailFermId].firstRun = false;
            startFermButton.interactable = false;
        }
        else
        {
            Navigation.Instance.showUniInfoPan("Ферма не готова");
        }
    }
    /// <summary>
    /// Switches the shown ferm on or off and updates the button label.
    /// </summary>
    public void startStopFerm()
    {
        fermList[ShowDetailFermId].onRun = ! fermList[ShowDetailFermId].onRun;

        if (fermList[ShowDetailFermId].onRun == true)
        {
            startFermButton.GetComponentInChildren<Text>().text = "Выключить";
        }
        else
        {
            startFermButton.GetComponentInChildren<Text>().text = "Включить";
        }

    }

    /// <summary>
    /// Sells the shown ferm when it has no contract. Each part on it is refunded at half price and
    /// removed, the ferm is removed from fermList, and the rack count drops by one. Parts on later
    /// ferms get their onFarm lowered by one to follow the shifted indexes, and resetGame
    /// recomputes every total.
    /// </summary>
    public void sellFerm()
    {
        if (fermList[ShowDetailFermId].onJob == -1)
        {
            delIteminv();
            delItemInvShop();
            for (int i = 0; i < InvComponent.Count; i++)
            {


                if (InvComponent[i].onFarm == ShowDetailFermId)
                {
                    int price = InvComponent[i].price / 2;
                    Balans.Instance.rub += price;
                    InvComponent.RemoveAt(i);
                    // RemoveAt shifts the next part into slot i, so i steps back to check it.
                    i--;
                }


            }
            addItemInv();
            addItemInvShop();
            delFermsOnContant();
            fermInfoPan.SetActive(false);
            // Ferms after this one move down one index.
            fermList.RemoveAt(ShowDetailFermId);

            fermManager.myRack[thisRack].countFerms -= 1;
            addFermsOnContant();
            delItemFerm();
            for (int i = 0; i < InvComponent.Count; i++)
            {
                // Keeps parts attached to the same ferms after the shift.
                if (InvComponent[i].onFarm > ShowDetailFermId)
                {
                    InvComponent[i].onFarm -= 1;

                }
            }
            resetGame();
            int thisCountFerms = fermManager.myRack[thisRack].countFerms;
            addFermGM.GetComponentInChildren<Text>().text = "Купить ферму\n" + costFerm * (thisRack + 1) * Mathf.Pow(2, thisCountFerms) + "руб";

            fermManager.UpdateRackInfo(thisRack);
            updateTextDeteailFerm();
            UpdateTextFermsn();
        }
    }
    /// <summary>
    /// Returns every part of the shown ferm to inventory when the ferm has no contract, then
    /// resetGame recomputes the ferm and rack totals.
    /// </summary>
    public void fermToInv()
    {
        if(fermList[ShowDetailFermId].onJob == -1)
        {
            for (int i = 0; i < InvComponent.Count; i++)
            {
                if (InvComponent[i].onFarm == ShowDetailFermId)
                {
                    InvComponent[i].onFarm = -1;
                }
            }
            delItemFerm();
            resetGame();

            fermManager.UpdateRackInfo(thisRack);
            updateTextDeteailFerm();
            UpdateTextFermsn();
        }
    }
    public void configFerm(int powerFermSet)
    {
        Debug.Log("sssss");
    }

    /// <summary>
    /// Opens or closes the ferm panel and destroys its part rows.
    /// </summary>
    public void switchFermInfoPan()
    {
        fermInfoPan.SetActive(!fermInfoPan.activeSelf);
        Instance.delItemFerm();
    }

    public void switchShopInfoPan()
    {
        invInfoPan.SetActive(!invInfoPan.activeSelf);
    }
    /// <summary>
    /// Clears the hash rate and part counts of every ferm.
    /// </summary>
    void startInit()
    {
        for (int i = 0; i < fermList.Count; i++)
        {
            fermList[i].mhs = 0;
            fermList[i].useRam = 0;
            fermList[i].usePs = 0;
            fermList[i].useGpu = 0;
            fermList[i].useCpu = 0;
            fermList[i].useMb = 0;
        }
    }


    /// <summary>
    /// Every 120 seconds adds one energy to each ferm that has energy above zero and a full
    /// supplied part set.
    /// </summary>
    IEnumerator WorkFermsAction()
    {
        while (true)
        {
            if (fermList.Count > 0)
            {
                for (int i = 0; i < fermList.Count; i++)
                {
                    if (fermList[i].state > 0 && fermList[i].maxPower >= fermList[i].power && fermList[i].useCpu > 0 && fermList[i].useGpu > 0 && fermList[i].useMb > 0 && fermList[i].usePs > 0 && fermList[i].useRam > 0)
                    {
                        fermList[i].state = fermList[i].state + 1;
                    }
                }

            }
            yield return new WaitForSeconds(120);
        }
    }

    /// <summary>
    /// Rotates the fan 10 degrees around z each frame while the shown ferm is on and mining. The
    /// activeSelf test comes first, so ShowDetailFermId is not used while the panel is closed.
    /// </summary>
    public void CheckCoolingPref()
    {
        if (fermInfoPan.activeSelf && fermList[ShowDetailFermId].onRun == true && fermList[ShowDetailFermId].onMine == true)
        {
            fanFerm.transform.Rotate(new Vector3(0, 0, 10));
        }
    }

    /// <summary>
    /// Every second, each mining ferm is paid mhs × its currency's diff and marked onMine. A ferm
    /// that is off, fully worn or incomplete is marked not mining and its rack's status is set to
    /// 1. The currency texts update once after all ferms are processed.
    /// </summary>
    IEnumerator WorkFerms()
    {
        while (true)
        {
            if (fermList.Count > 0)
            {
                for (int i = 0; i < fermList.Count; i++)
                {
                    if (fermList[i].onRun && fermList[i].thisState < fermList[i].maxState && fermList[i].onRun)
                    {
                        // && binds tighter than ||, so this accepts a supplied full set of the
                        // five part types, or any miner part.
                        if (fermList[i].maxPower >= fermList[i].power &&fermList[i].useCpu > 0 && fermList[i].useGpu > 0 && fermList[i].useMb > 0 && fermList[i].usePs > 0 && fermList[i].useRam > 0 || fermList[i].useMiner>0)
                        {
                            fermList[i].onMine = true;
                            Balans.Instance.MyValutesBal[fermList[i].valute].val += fermList[i].mhs * Balans.Instance.MyValutes[fermList[i].valute].diff;
                            // Skips the not-mining step below for this ferm.
                            continue;
                        }
                    }

                    fermList[i].onMine = false;
                    if (fermManager.myRack.Count > 0)
                    {
                        // Indexes myRack by the ferm's rack, which resetGame keeps within the rack
                        // list.
                        fermManager.myRack[fermList[i].rack].status = 1;

                    }


                }
                Balans.Instance.UpdateAllValuteText();
            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Copies the live balances, lists and timers into sv, stamps the current time into dateSG and
    /// writes sv as JSON under "SV". Lists are assigned by reference and serialized at once, so
    /// later changes are saved only by the next call.
    /// </summary>
    public void ForceSave()
    {
        sv.rub = Balans.Instance.rub;
        sv.btc = Balans.Instance.btc;
        sv.InvComponent = InvComponent;
        sv.exp = MathGame.Instance.exp;
        sv.playerLevel = MathGame.Instance.playerLevel;
        sv.fermList = fermList;
        sv.myRack = fermManager.myRack;
        sv.lastData = checkPay.lastData;
        sv.newData = checkPay.newData;
        // CheckPay's date gets the current time when it has fewer than six entries.
        if (checkPay.datePay.Length < 6)
        {
            checkPay.datePay = new int[6];
            checkPay.datePay[0] = DateTime.Now.Year;
            checkPay.datePay[1] = DateTime.Now.Month;
            checkPay.datePay[2] = DateTime.Now.Day;
            checkPay.datePay[3] = DateTime.Now.Hour;
            checkPay.datePay[4] = DateTime.Now.Minute;
            checkPay.datePay[5] = DateTime.Now.Second;
        }

        sv.datePay = checkPay.datePay;
        sv.fineX = checkPay.fineX;
        sv.myContract = contractManager.myContract;
        sv.timersActions = timersActions;
        sv.onlineItems = onlineShop.onlineItems;
        sv.dmItems = FindObjectOfType<DataMining>().dmItems;
        if (sv.dateSG.Length < 6)
        {
            sv.dateSG = new int[6];
        }

        sv.dateSG[0] = DateTime.Now.Year;
        sv.dateSG[1] = DateTime.Now.Month;
        sv.dateSG[2] = DateTime.Now.Day;
        sv.dateSG[3] = DateTime.Now.Hour;
        sv.dateSG[4] = DateTime.Now.Minute;
        sv.dateSG[5] = DateTime.Now.Second;

        sv.MyValutesBal = Balans.Instance.MyValutesBal;
        sv.MyValutesDelta = Balans.Instance.MyValutesDelta;
        sv.MyValutesDeltaBuy = Balans.Instance.MyValutesDeltaBuy;
        PlayerPrefs.SetString("SV", JsonUtility.ToJson(sv));
    }

    /// <summary>
    /// Every second, each running, unfinished job gains the hash rate of the ferms whose onJob
    /// equals its NewJobs index, capped at jobMhs.
    /// </summary>
    IEnumerator WorkJobs()
    {
        while (true)
        {

            for (int i = 0; i < NewJobs.Count; i++)
            {

                if (NewJobs[i].onRun && NewJobs[i].jobMhsGo < NewJobs[i].jobMhs)
                {
                    for (int j = 0; j < fermList.Count; j++)
                    {
                        if (fermList[j].onJob == i)
                        {
                            NewJobs[i].jobMhsGo += fermList[j].mhs;
                        }
                    }
                    if (NewJobs[i].jobMhsGo > NewJobs[i].jobMhs)
                    {
                        NewJobs[i].jobMhsGo = NewJobs[i].jobMhs;
                    }
                }

            }
            yield return new WaitForSeconds(1f);
        }

    }

    /// <summary>
    /// Saves when the app is paused and runs OfflineSave on return; OfflineSave reads the time that
    /// ForceSave just stored.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            ForceSave();
        }

        if (!pause)
        {
            OfflineSave();
        }

    }
}
