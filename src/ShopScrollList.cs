/*
 * Displays a list of Items as pooled buttons and moves items between this list and a paired list.
 * RefreshDisplay returns every child of contentPanel to buttonObjectPool and takes one button per
 * item, handing it the item and this list. Clicking shows an info panel whose button buys when
 * isShop is set or sells otherwise, trading rubles in Balans against the shop-side gold. Farm
 * lists with isFerm move the item straight to otherShop, and every transfer refreshes both lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists hold references, so a transfer moves this same instance from one list to the other.
/// </summary>
[System.Serializable]
public class Item
{
    public string itemName;
    public Sprite icon;
    public int power;
    public int state;
    public int onFarm;
    public int type;
    public float price = 1f;
}
public class ShopScrollList : MonoBehaviour
{
    public List<Item> itemList;
    public Transform contentPanel;
    public ShopScrollList otherShop;
    public ShopScrollList fermComp;
    public Text myGoldDisplay;
    /// <summary>
    /// Set in Awake, so with several lists in the scene it points to whichever woke last.
    /// </summary>
    public static ShopScrollList Instance { get; private set; }
    public SimpleObjectPool buttonObjectPool;
    /// <summary>
    /// Shop-side money that grows when the player buys from this list and pays out when the player
    /// sells to it.
    /// </summary>
    public float gold = 20f;
    public GameObject infoItemPanClear;
    public GameObject infoItemPan;
    public Text nameOfComponet;
    public Text powerOfComponent;
    public Text stateOfComponet;
    public Text priceOfComponet;
    public Button buyComponent;

    public bool isShop;
    public bool isFerm;
    public bool isInv;


    public void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        RefreshDisplay();
    }

    void RefreshDisplay()
    {
        RemoveButtons();
        AddButtons();
    }

    void RemoveButtons()
    {
        // ReturnObject reparents each pooled child under the pool, so childCount falls on every
        // pass.
        while (contentPanel.childCount > 0)
        {
            GameObject toRemove = contentPanel.GetChild(0).gameObject;
            buttonObjectPool.ReturnObject(toRemove);
        }
    }

    void AddButtons()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            Item item = itemList[i];

            GameObject newButton = buttonObjectPool.GetObject();
            newButton.transform.SetParent(contentPanel);
            // Scale is reset after reparenting, because SetParent keeps world scale and would
            // otherwise adjust localScale.
            newButton.transform.localScale = new Vector3(1f, 1f, 1f);

            SampleButton sampleButton = newButton.GetComponent<SampleButton>();
            sampleButton.Setup(item, this);
        }
    }
    public void SetupInfoPanel(Item item)
    {
        if (!isFerm)
        {
            infoItemPanClear.SetActive(false);
            infoItemPan.SetActive(true);
            nameOfComponet.text = item.itemName;
            powerOfComponent.text = "Мощность: " + item.power.ToString() + "mhs";
            stateOfComponet.text = "Ресурс: " + item.state.ToString() + "%";
            priceOfComponet.text = "Стоимость " + item.price.ToString() + "руб";
            buyComponent.onClick.RemoveAllListeners();
            buyComponent.onClick.AddListener(() => TryTransferItemToOtherShop(item));
            if (isShop)
            {
                buyComponent.GetComponentInChildren<Text>().text = "Купить";
            }
            else
            {
                buyComponent.GetComponentInChildren<Text>().text = "Продать";
            }

        }

        // Farm lists skip the panel and move the item at once.
        if (isFerm)
        {
            AddItem(item, otherShop);
            RemoveItem(item, this);
            RefreshDisplay();
            otherShop.RefreshDisplay();

        }


    }
    public void TryTransferItemToOtherShop(Item item)
    {

        // The & operator evaluates both sides, and the second if reads otherShop.gold as well, so
        // otherShop must be set on every list; buying with rub 100 at price 40 leaves 60 and
        // raises this list's gold by 40.
        if (isShop & Balans.Instance.rub >= item.price)
        {
            Balans.Instance.rub -= item.price;
            gold += item.price;
            AddItem(item, otherShop);
            RemoveItem(item, this);
            if (!isFerm)
            {
                infoItemPanClear.SetActive(true);
                infoItemPan.SetActive(false);
            }
        }

        // Selling needs the receiving list's gold to cover the price; the player gains the rubles
        // and that list pays them.
        if (!isShop & otherShop.gold >= item.price)
        {
            Balans.Instance.rub += item.price;
            otherShop.gold -= item.price;
            AddItem(item, otherShop);
            RemoveItem(item, this);
            if (!isFerm)
            {
                infoItemPanClear.SetActive(true);
                infoItemPan.SetActive(false);
            }
        }
        // Both lists refresh even when neither branch ran.
        RefreshDisplay();
        otherShop.RefreshDisplay();

        Debug.Log("enough gold");
        Debug.Log("attempted");
    }

    private void AddItem(Item itemToAdd, ShopScrollList shopList)
    {
        shopList.itemList.Add(itemToAdd);


    }

    private void RemoveItem(Item itemToRemove, ShopScrollList shopList)
    {
        // Walks backward so RemoveAt never skips the next entry, removing every reference to the
        // item.
        for (int i = shopList.itemList.Count - 1; i >= 0; i--)
        {
            if (shopList.itemList[i] == itemToRemove)
            {
                shopList.itemList.RemoveAt(i);
            }
        }
    }

    public void getComponentOnFarm( int idFarm, int type)
    {
        
    }
}
