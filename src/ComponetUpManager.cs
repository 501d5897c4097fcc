/*
 * Runs an upgrade panel for one component of ControlComponent.InvComponent, chosen by idComponent.
 * StartUp charges the cost, picks the stat to raise and starts PowerChange, which raises the
 * level, fills four quarters of the powerImg wheel with random bonuses and spins it. SetStat reads
 * the quarter under the wheel's angle, adds its bonus to the chosen stat and calls
 * levelUpComponent. A spin settles when it runs out, when the panel closes, or when OpenPan or
 * StartUp is called mid-spin, and goLoop makes it settle once. Update lets the turbo scrollbar set
 * turbo within -50..50 while state allows.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

public class ComponetUpManager : MonoBehaviour
{
    private ControlComponent controlComponent;

    private Balans balans;

    public Scrollbar turboScr;

    /// <summary>
    /// Price of the next upgrade, price / 4 × (level + 1) in integers: 1000 at level 1 gives 500,
    /// and any price below 4 gives 0.
    /// </summary>
    private int costUp;

    public int maxLevel = 4;

    public Image statMhs;
    public Image statPower;
    public Image statState;

    public Image statLevel;

    public Text[] sectorsText = new Text[4];

    /// <summary>
    /// Bonus percent for each 90-degree quarter of powerImg; the initial values are replaced by
    /// SetSectors at each spin.
    /// </summary>
    float[] sectors = new float[4];

    public GameObject upPan;
    public GameObject repairPan;

    public Button upButton;

    public Image powerImg;

    public int type;

    public Text typeUp;

    public Text sector0Text;
    public Text sector1Text;
    public Text sector2Text;
    public Text sector3Text;

    public float sectorLenght;

    public float sector0;
    public float sector1;
    public float sector2;
    public float sector3;

    public int idComponent;

    public int circle;

    /// <summary>
    /// True while a spin runs; SetStat clears it, which ends the spin and keeps its bonus from
    /// being applied twice.
    /// </summary>
    public bool goLoop;

    public float step = 0.05f;

    /// <summary>
    /// Linear remap without clamping: turbo 20 over -50..50 to 0..1 gives 0.7, and a value outside
    /// the source range maps outside the target.
    /// </summary>
    public float Map(float value, float fromSource, float toSource, float fromTarget, float toTarget)
    {
        return (value - fromSource) / (toSource - fromSource) * (toTarget - fromTarget) + fromTarget;
    }

    // Use this for initialization
    void Start()
    {
        sectors[0] = 2.5f;
        sectors[1] = 5f;
        sectors[2] = 7.5f;
        sectors[3] = 10f;

        controlComponent = FindObjectOfType<ControlComponent>();
        balans = FindObjectOfType<Balans>();
    }

    private void SetSectors()
    {
        for (int i = 0; i < sectors.Length; i++)
        {
            // Integer Random.Range excludes its top, so each quarter gets 1 to 24.
            sectors[i] = Random.Range(1, 25);
            sectorsText[i].text = sectors[i] + "%";
        }
    }

    public void SwitchSelfPan()
    {
        upPan.SetActive(!upPan.activeSelf);
    }

    public void OpenPan(int id)
    {
        // A click on the component already shown in the open panel closes it; any other click
        // opens the panel for id.
        if (!upPan.activeSelf || id != idComponent)
        {
            // A wheel still spinning lands on the component it was spun for.
            if (goLoop)
            {
                SetStat();
            }
            idComponent = id;
            turboScr.value = Map(controlComponent.InvComponent[idComponent].turbo, -50, 50, 0, 1);
            CheckStats();
            upPan.SetActive(true);
        }
        else
        {
            upPan.SetActive(false);
        }
    }

    private void CheckStats()
    {
        statMhs.fillAmount = Map(controlComponent.InvComponent[idComponent].mhsUp, 0, 100, 0, 1);

        // Type 1 components show addPowerUp in the power bar, all others powerUp.
        if (controlComponent.InvComponent[idComponent].type == 1)
        {
            statPower.fillAmount = Map(controlComponent.InvComponent[idComponent].addPowerUp, 0, 100, 0, 1);
        }
        else
        {
            statPower.fillAmount = Map(controlComponent.InvComponent[idComponent].powerUp, 0, 100, 0, 1);
        }

        statState.fillAmount = Map(controlComponent.InvComponent[idComponent].stateUp, 0, 100, 0, 1);

        statLevel.fillAmount = Map(controlComponent.InvComponent[idComponent].level, 0, maxLevel , 0, 1);

        if (controlComponent.InvComponent[idComponent].level < maxLevel)
        {
            costUp = controlComponent.InvComponent[idComponent].price / 4 * (controlComponent.InvComponent[idComponent].level + 1);
            typeUp.text = "Начать\r\nза " + costUp;
        }
        else
        {
            typeUp.text = "Улучшение\r\nневозможно";
        }
    }

    void SetStat()
    {
        goLoop = false;
        // eulerAngles.z lies in [0, 360), so dividing by 90 picks quarter 0 to 3; 200 degrees
        // reads sectors[2].
        Debug.Log(sectors[(int)(powerImg.transform.rotation.eulerAngles.z / 90)]);
        int upStat = (int)sectors[(int)(powerImg.transform.rotation.eulerAngles.z / 90)];

        // type 0 to 3 raise mhsUp, powerUp, stateUp or addPowerUp; any other value raises nothing,
        // but the component is still levelled below.
        switch (type)
        {
            case 0:
                controlComponent.InvComponent[idComponent].mhsUp += upStat;
                break;
            case 1:
                controlComponent.InvComponent[idComponent].powerUp += upStat;
                break;
            case 2:
                controlComponent.InvComponent[idComponent].stateUp += upStat;
                break;
            case 3:
                controlComponent.InvComponent[idComponent].addPowerUp += upStat;
                break;
            default:
                break;
        }

        // Redraws bars and cost for the level PowerChange already raised, then lets
        // ControlComponent apply the change.
        CheckStats();
        controlComponent.levelUpComponent(idComponent);
    }

    public void StartUp()
    {
        // Charged on the level before PowerChange raises it: price 1000 at level 0 costs 250.
        costUp = controlComponent.InvComponent[idComponent].price / 4 * (controlComponent.InvComponent[idComponent].level + 1);

        // While a spin runs, a press stops it on the current quarter; at maxLevel with no spin
        // nothing happens.
        if (!goLoop && controlComponent.InvComponent[idComponent].level < maxLevel)
        {
            if (balans.rub >= costUp)
            {
                balans.rub -= costUp;
                StartCoroutine(PowerChange());

                // Type 0 parts keep the current type, type 1 picks 2 or 3, type 2 always 2, types
                // 3 to 6 pick 0 to 2; other types keep it.
                switch (controlComponent.InvComponent[idComponent].type)
                {
                    case 0:

                        break;
                    case 1:
                        type = Random.Range(2, 4);
                        break;
                    case 2:
                        type = 2;
                        break;
                    case 3:
                        type = Random.Range(0, 3);
                        break;
                    case 4:
                        type = Random.Range(0, 3);
                        break;
                    case 5:
                        type = Random.Range(0, 3);
                        break;
                    case 6:
                        type = Random.Range(0, 3);
                        break;
                    default:
                        break;
                }



                // The label names the stat being raised while the wheel spins; CheckStats restores
                // the price or limit text once SetStat runs.
                switch (type)
                {
                    case 0:
                        typeUp.text = "Мощность";
                        break;
                    case 1:
                        typeUp.text = "Потребление";
                        break;
                    case 2:
                        typeUp.text = "Ресурс";
                        break;
                    case 3:
                        typeUp.text = "Энергия";
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            if (goLoop)
            {
                SetStat();
            }

        }
    }

    // Update is called once per frame
    void Update()
    {
        // Only components of type above 2 take turbo; this check runs every frame while the panel
        // is open.
        if (upPan.activeSelf && controlComponent.InvComponent[idComponent].type > 2)
        {
            if (controlComponent.InvComponent[idComponent].turbo != (int)Map(turboScr.value, 0, 1, -50, 50))
            {
                // Example: maxState 100 and stateUp 20 give st 120; with state 50 and turbo 40,
                // stNew is 120 - 50 - 20 = 50, so the setting is kept.
                int st = controlComponent.InvComponent[idComponent].maxState + controlComponent.InvComponent[idComponent].maxState * controlComponent.InvComponent[idComponent].stateUp / 100;

                int stNew = st - controlComponent.InvComponent[idComponent].state - (controlComponent.InvComponent[idComponent].state) * ((int)Map(turboScr.value, 0, 1, -50, 50)) / 100;

                if (stNew > 0)
                {
                    controlComponent.InvComponent[idComponent].turbo = (int)Map(turboScr.value, 0, 1, -50, 50);
                    controlComponent.levelUpComponent(idComponent);
                }
                else
                {
                    // A setting that would leave stNew at or below zero is refused by snapping the
                    // scrollbar back to the stored turbo.
                    turboScr.value = Map(controlComponent.InvComponent[idComponent].turbo, -50, 50, 0, 1);
                }
            }
        }
    }

    private void ComponentInfo()
    {

    }

    private void NextUptType()
    {


    }

    public void ClosePanel()
    {
        upPan.SetActive(false);
        repairPan.SetActive(false);
    }

    private IEnumerator PowerChange()
    {
        // Raised before spinning, so a spin stopped early through OpenPan or StartUp still counts
        // the level.
        controlComponent.InvComponent[idComponent].level++;

        SetSectors();

        // A random start angle makes the landing quarter random.
        powerImg.transform.Rotate(new Vector3(0, 0, Random.Range(0, 360)));
        goLoop = true;
        int loop = 5;
        float allStep = 1;
        int circle = 1;
        // allStep grows by step per frame and circle counts its 360-unit laps, so each lap lasts
        // 360 / step frames and turns the wheel 180 × circle degrees; the four laps turn about
        // 1800 degrees, faster each lap, and step changes only how long that takes.
        while (circle < loop)
        {
            allStep += step;
            circle = (int)(allStep / 360) + 1;
            float speed = step * circle / 2;
            powerImg.transform.Rotate(new Vector3(0, 0, speed));

            // Closing the panel mid-spin settles the bonus at once; SetStat clears goLoop, so the
            // check below breaks out.
            if (!upPan.activeSelf)
            {
                SetStat();
            }

            if (!goLoop)
            {
                break;
            }

            yield return new WaitForSeconds(0);
        }
        // A wheel that spins out by itself lands where it stopped.
        if (goLoop)
        {
            SetStat();
        }

        // StartUp picks the type anew for every part but one of type 0, which takes the next of
        // the four stats that SetStat knows.
        type = (type + 1) % 4;
    }
}
