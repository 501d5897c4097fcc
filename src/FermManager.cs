/*
 * Keeps the list of mining racks, builds one UI card per rack under racksTransform, and sells more
 * racks at a price that grows tenfold with each rack owned. Start makes sure there is at least one
 * rack, draws the cards and shows the next price. AddRack charges Balans, appends a rack, then
 * destroys and rebuilds every card. Clicking a card passes its index to ControlComponent.OpenFerm.
 * The static Instance is set in Awake, so other scripts can use it from their own Start onward.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class Rack
{
    [Tooltip("Название")]
    public int name;
    [Tooltip("Сколько мегахешей")]
    public int mhs;
    [Tooltip("Сколько потребление")]
    public int power;
    public int maxPower;
    [Tooltip("Тип")]
    public int typeRack;
    [Tooltip("Статус")]
    public int status; //0 - ok
    public int state;
    public int maxState;
    [Space]
    public int countFerms;
}

public class FermManager : MonoBehaviour
{

    ControlComponent controlComponent;

    public GameObject addRackButton;

    public Sprite fermPC;
    public Sprite fermAsic;
    public Sprite fermPCTurbo;

    public Text costMsg;

    GameObject[] RacksGO;

    public int costAdd = 1000000;
    public int limitRack = 5;

    public List<Rack> myRack;
    public RectTransform racksTransform;
    public GameObject rackPref;

    public GameObject fermPanel;

    public static FermManager Instance
    {
        get;
        private set;
    }

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        RacksGO = new GameObject[0];
        controlComponent = FindObjectOfType<ControlComponent>();
        AddAllRecks();
        // The next rack costs costAdd times 10 to the power of racks owned minus one: with costAdd
        // 1000000 it is 1000000 at one rack and 10000000 at two.
        costMsg.text = "Купить стойку за " + (ulong)(costAdd * Mathf.Pow(10, myRack.Count - 1));
    }

    public void AddAllRecks()
    {
        // An empty list gets one default rack, so the price exponent starts at zero.
        while (myRack.Count < 1)
        {
            myRack.Add(new Rack());
        }

        RacksGO = new GameObject[myRack.Count];
        for (int i = 0; i < myRack.Count; i++)
        {

            // The click delegate needs its own copy of i, because the for variable is shared and
            // every card would otherwise open the last index.
            int newi = i;
            RacksGO[i] = Instantiate(rackPref, racksTransform.transform, false);
            // The card prefab must hold at least six Text children, filled in hierarchy order.
            Text[] texts = RacksGO[i].GetComponentsInChildren<Text>();
            texts[0].text = "Мощность:" + myRack[i].mhs;
            texts[1].text = "Температура: Ok";
            texts[2].text = "Потребление: " + myRack[i].power;
            if (myRack[i].status == 0)
            {
                texts[3].text = "Статус: Ok";
            }
            else
            {
                texts[3].text = "Статус: Внимание!";
            }
            texts[4].text = "Ферм: " + myRack[i].countFerms;
            texts[5].text = "Тип: PC";

            RacksGO[i].GetComponent<Button>().onClick.AddListener(delegate { OpenReck(newi); });
        }
        addRackButton.transform.SetAsLastSibling();

        
            // With the default limit of 5 the last rack bought is the fifth, priced costAdd times
            // 1000.
            if (myRack.Count >= limitRack)
            {
                addRackButton.SetActive(false);
            }
            else
            {
                addRackButton.SetActive(true);
            }
        
    }

    /// <summary>
    /// rack must be a valid index into RacksGO, which holds cards only after AddAllRecks has run.
    /// </summary>
    public void UpdateRackInfo(int rack)
    {
        if (RacksGO.Length > 0 && RacksGO != null)
        {
            Text[] texts = RacksGO[rack].GetComponentsInChildren<Text>();
            texts[0].text = "Мощность:" + myRack[rack].mhs;
            texts[1].text = "Температура: Ok";
            texts[2].text = "Потребление: " + myRack[rack].power;
            if (myRack[rack].status == 0)
            {
                texts[3].text = "Статус: Ok";
            }
            else
            {
                texts[3].text = "Статус: Внимание!";
            }
            texts[4].text = "Ферм: " + myRack[rack].countFerms;
            texts[5].text = "Тип: ";
        }
    }

    public void DelAllRecks()
    {
        if (RacksGO.Length > 0 && RacksGO != null)
        {
            for (int i = 0; i < RacksGO.Length; i++)
            {
                Destroy(RacksGO[i]);
            }
        }
    }

    public void AddRack()
    {
        // The price is checked and charged from the count before adding, so it equals the figure
        // costMsg was showing.
        if (myRack.Count < limitRack && Balans.Instance.rub >= (ulong)(costAdd * Mathf.Pow(10, myRack.Count - 1)))
        {
            Balans.Instance.rub -= (ulong)(costAdd * Mathf.Pow(10, myRack.Count - 1));
            myRack.Add(new Rack());
            // Old cards go before the rebuild, or each purchase would leave duplicate cards.
            DelAllRecks();
            AddAllRecks();
            costMsg.text = "Купить стойку за " + (ulong)(costAdd * Mathf.Pow(10, myRack.Count - 1));
            addRackButton.transform.SetAsLastSibling();
        }
    }

    public void OpenReck(int thisReck)
    {
        controlComponent.OpenFerm(thisReck);
    }

    // Update is called once per frame
    void Update()
    {


    }


}
