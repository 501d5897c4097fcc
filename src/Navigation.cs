using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the main panels and shows the message panels that other scripts ask for.
/// </summary>
public class Navigation : MonoBehaviour
{
    public static Navigation Instance
    {
        get;
        private set;
    }

    public GameObject shopPan;
    public GameObject invPan;

    public GameObject adPan;
    public GameObject endAdPan;
    public Text endAdText;
    public GameObject uniInfoPan;
    public Text uniInfoText;

    void Awake()
    {
        Instance = this;
    }

    public void showAdPan()
    {
        adPan.SetActive(true);
    }

    public void showEndAdPan(string text)
    {
        endAdText.text = text;
        endAdPan.SetActive(true);
    }

    public void showUniInfoPan(string text)
    {
        uniInfoText.text = text;
        uniInfoPan.SetActive(true);
    }
}
