using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds UI references only and has no behaviour of its own.
/// </summary>
public class OnDM : MonoBehaviour
{

    DataMining dataMining;

    public Image timer;
    public Text val;
    public Text timeCost;

    public Button buttonAction;
    public Text buttonActionText;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
