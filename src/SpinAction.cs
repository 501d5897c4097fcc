/*
 * Runs a repeating mining mini-game whose rounds come in three kinds, picked at random: click a
 * set number of times, spin an object's rigidbody past a target in a given direction, or hold the
 * press for some seconds. GenDir pays the reward for the round that just ended into balance slot 4
 * and into experience, then rolls and sets up the next round. Update tracks progress for the
 * current round and calls GenDir once its goal is met. Mouse and drag callbacks feed in clicks,
 * hold state and torque.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SpinAction : MonoBehaviour,IDragHandler,IBeginDragHandler
{

    MathGame mathGame;
    Balans balans;
    public GameObject spin;
    Rigidbody rbody;
    /// <summary>
    /// xx sums spin over a spin round; coin is the round's progress count that the payout
    /// multiplies.
    /// </summary>
    public int xx, spinGo, coin, lastcoin;
    bool dir=true;

    //spinrule
    public int dirValue;
    public Text dirText;
    public Text coinText;
    public int minSpin=1000;

    //actionrule
    int rndGen;
    public int clickGo;
    int clickNeed;
    public bool onPress;
    int pressGo, pressNeed;
    float timer;
    public float mining;
    public bool mine=true;

    public int expClick=25;

    //point
    public Image statImage;
    // Start is called before the first frame update
    void Start()
    {
        
        balans =FindObjectOfType<Balans>();
        mathGame= FindObjectOfType<MathGame>();
        rbody = spin.GetComponent<Rigidbody>();
        // A positive dirValue makes the first spin round ask for a negative target. The first
        // GenDir pays nothing because rndGen and mining are both still zero.
        dirValue = minSpin;
        GenDir();

    }
    /// <summary>
    /// Linear remap used to fill statImage with round progress; Map(5, 0, 10, 0, 1) gives 0.5.
    /// fromSource and toSource must differ.
    /// </summary>
    public float Map(float value, float fromSource, float toSource,
    float fromTarget, float toTarget)
    {
        return (value - fromSource) / (toSource - fromSource) *
        (toTarget - fromTarget) + fromTarget;
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
        // A drag to the right (positive delta.x) gives negative torque about Y. Update measures
        // progress from the resulting angular velocity.
        rbody.AddTorque(new Vector3(0,-eventData.delta.x,0));
        spinGo = (int)-eventData.delta.x;
    }
    public int multuClick = 5;
    public float setMineClick=0.0001f;
    public float mineClick=0.0001f;
    void GenDir()
    {
        // Recomputed at each round change, so a new player level only affects the next round; for
        // example, level 3 gives 0.0003.
        mineClick = setMineClick * mathGame.playerLevel;
        // rndGen still holds the type of the round that just ended. Click and hold rounds pay
        // mineClick × coin × multuClick only when mining is above zero; 10 clicks at 0.0003 pay
        // 0.015.
        if (mining > 0 && rndGen == 0)
        {
            mining = mineClick * coin;
            balans.MyValutesBal[4].val += mining*multuClick;
            mining = 0;
            mathGame.exp += expClick;
        }
        if (mining > 0 && rndGen == 2)
        {
            mining = mineClick * coin;
            balans.MyValutesBal[4].val += mining * multuClick;
            mining = 0;
            mathGame.exp += expClick;
        }
        // Spin rounds pay without the multuClick factor and whether or not mining is above zero.
        if (rndGen == 1)
        {
            balans.MyValutesBal[4].val += mineClick * coin;
            mathGame.exp += expClick;
            mining = 0;

        }

        statImage.fillAmount = 0;
        // Integer Random.Range excludes the top bound, so the next round is 0 (click), 1 (spin) or
        // 2 (hold).
        rndGen = Random.Range(0,3);
        if (rndGen == 1)
        {
            // The target's sign alternates from one spin round to the next, with a magnitude from
            // 5001 to 25000.
            if (dirValue < 0)
            {
                dirValue = Random.Range(5001,25001);
                dirText.text = "Крутить налево";
            }
            else if (dirValue > 0)
            {
                dirValue = -Random.Range(5001, 25001);
                dirText.text = "Крутить направо";
            }
            // Clears progress and re-arms mine so Update counts the new spin from zero.
            coin = 0;
            spinGo = 0;
            xx = 0;
            mine = true;
            coinText.text = "Добыча: " + mining.ToString() + " SNC" + "\r\n" + "Баланс: " + balans.MyValutesBal[4].val.ToString("F8") + " SNC";
        }
        else if (rndGen == 0)
        {
            clickNeed = Random.Range(5, 20);
            mining = 0;
            coin = 0;
            clickGo = 0;

            dirText.text = "Сделать: "+ clickNeed +" кликов";
            coinText.text = "Добыча: " + mining.ToString() + " SNC" + "\r\n" + "Баланс: " + balans.MyValutesBal[4].val.ToString("F8") + " SNC";

        }
        else if (rndGen == 2)
        {
            timer = 0;
            mining = 0;
            coin = 0;
            pressGo = 0;
            pressNeed = Random.Range(3, 7);

            dirText.text = "Удерживать";
            coinText.text = "Добыча: " + mining.ToString() + " SNC" + "\r\n" + "Баланс: " + balans.MyValutesBal[4].val.ToString("F8") + " SNC";
        }
    }
    private void OnMouseDown()
    {        
        // Clicks only count during a click round, but any press sets onPress, which the hold round
        // reads.
        if (rndGen == 0)
        {
            clickGo++;
            coin++;
            statImage.fillAmount = Map(clickGo, 0, clickNeed, 0, 1);
            mining = mineClick * coin;

            dirText.text = "Сделать: " + (clickNeed - clickGo) + " кликов";
            coinText.text = "Добыча: " + (mining * multuClick).ToString() + " SNC" + "\r\n" + "Баланс: " + balans.MyValutesBal[4].val.ToString("F8") + " SNC";
        }        
        onPress = true;

    }

    private void OnMouseUp()
    {
        onPress = false ;
    }
    void Update()
    {
        if (!spin.activeSelf)
        {
            rbody.angularVelocity = Vector3.zero;
        }
        if (rndGen == 2)
        {
            if (onPress)
            {
                // pressGo counts whole seconds held. Releasing pauses the timer without resetting
                // it, and the round ends once pressGo exceeds pressNeed, so a need of 4 ends after
                // 5 seconds.
                if (pressGo <= pressNeed)
                {
                    timer += Time.deltaTime;                  
                    pressGo = (int)timer;
                    coin = pressGo;
                    mining = coin * mineClick * multuClick;
                    statImage.fillAmount = Map(pressGo, 0, pressNeed, 0, 1);
                    coinText.text = "Добыча: " + mining.ToString() + " SNC" + "\r\n" + "Баланс: " + balans.MyValutesBal[4].val.ToString("F8") + " SNC";
                }
                if(pressGo > pressNeed) 
                {
                    GenDir();
                }
            }
        }
        else if (rndGen == 1)
        {

            if (spinGo > 0)
            {
                spinGo--;
            }
            else if (spinGo < 0)
            {
                spinGo++;
            }
            // Adds angular velocity once per frame, so progress depends on frame rate.
            xx += (int)(rbody.angularVelocity.y * 10);         
            statImage.fillAmount = Map(xx, 0, dirValue, 0, 1);
            
            // && binds tighter than ||, so progress counts only while mine is set and xx has the
            // same sign as dirValue. Turning the wrong way resets xx and spinGo.
            if (mine == true && 0 < dirValue && xx > 0 || 0 > dirValue && mine == true && xx < 0)
            {
                coin += xx;
                // Uses integer division by minSpin; coin 0 plus xx 3000 gives coin 3.
                coin = Mathf.Abs(coin)/minSpin;
                mining = mineClick * coin;
                coinText.text = "Добыча: " + mining.ToString() + " SNC" + "\r\n" + "Баланс: " + balans.MyValutesBal[4].val.ToString("F8") + " SNC";

            }
            else
            {
                spinGo = 0;
                xx = 0;
            }

            // Passing the target in its direction ends the round. Clearing mine stops further
            // progress until the next round starts.
            if (xx > dirValue && dirValue > 0 || xx < dirValue && dirValue < 0)
            {
                mine = false;
                GenDir();
            }
        }
        else if(rndGen==0)
        {
            if(clickGo>=clickNeed)
                GenDir();
        }
        
    }
}
