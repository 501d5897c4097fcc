/*
 * Shows the countdown on a bought shop box and asks OnlineShop to check the box once its time is
 * up.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class OnBox : MonoBehaviour
{
    OnlineShop onlineShop;

    public Text data;
    public Image type;
    public int id;

    public Button buttonAction;
    public Text buttonActionText;

    public DateTime time;

    // Use this for initialization
    void Start()
    {
        onlineShop = FindObjectOfType<OnlineShop>();
    }

    // Update is called once per frame
    void Update()
    {
        if (onlineShop.onlineItems[id] != null&& onlineShop.onlineItems[id].buy == true)
        {

            DateTime dateBuscket = DateTime.Now;
            // dateBox holds year, month, day, hour, minute and second; a zero year leaves the
            // deadline at now, so the box counts as ready.
            if(onlineShop.onlineItems[id].dateBox[0] != 0)
            {
                dateBuscket = new DateTime(onlineShop.onlineItems[id].dateBox[0], onlineShop.onlineItems[id].dateBox[1], onlineShop.onlineItems[id].dateBox[2], onlineShop.onlineItems[id].dateBox[3], onlineShop.onlineItems[id].dateBox[4], onlineShop.onlineItems[id].dateBox[5]);
            }
            if (DateTime.Now < dateBuscket)
            {
                TimeSpan dif = dateBuscket - DateTime.Now;
                // Hours leaves out whole days and no part is zero-padded, so 1 day, 2 hours and 5
                // minutes shows as 2:5:0.
                data.text = dif.Hours + ":" + dif.Minutes + ":" + dif.Seconds;
            }else if(onlineShop.onlineItems[id].check == false)
            {
                onlineShop.checkBox(id);
            }
        }

    }
}
