using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// The card of data-mining box id: shows the time left on a bought box and offers it once ready.
/// </summary>
public class OnDM : MonoBehaviour
{

    DataMining dataMining;

    public int id;

    public Image timer;
    public Text val;
    public Text timeCost;

    public Button buttonAction;
    public Text buttonActionText;

    // Use this for initialization
    void Start()
    {
        dataMining = FindObjectOfType<DataMining>();
    }

    // Update is called once per frame
    void Update()
    {
        if (dataMining.dmItems[id].buy)
        {
            DateTime ready = dataMining.readyTime(id);
            if (DateTime.Now < ready)
            {
                TimeSpan dif = ready - DateTime.Now;
                timeCost.text = dif.Hours + ":" + dif.Minutes + ":" + dif.Seconds;
            }
            else if (dataMining.dmItems[id].check == false)
            {
                // Turned once: check stays set until the box is opened.
                dataMining.dmItems[id].check = true;
                timeCost.text = string.Empty;
                buttonActionText.text = "Получить";
                buttonAction.onClick.RemoveAllListeners();
                buttonAction.onClick.AddListener(() => dataMining.openDM(id));
            }
        }
    }
}
