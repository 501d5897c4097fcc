using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One contract card. ContractManager fills it by slot; its Button opens contract id.
/// </summary>
public class OnContract : MonoBehaviour
{
    ContractManager contractManager;

    public int id;
    public bool onRun;
    public Text mhs;
    public Image progress;
    public Image progressGo;
    public Text gift;
    public Text timeText;

    // Use this for initialization
    void Start()
    {
        contractManager = FindObjectOfType<ContractManager>();
        GetComponent<Button>().onClick.AddListener(() => contractManager.OpenContract(id));
    }
}
