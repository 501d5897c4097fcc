/*
 * A double-or-nothing slot game on a chosen currency. roll takes the bet from the balance, draws
 * the outcome and starts startMachine. startMachine fills the loading bar for about 2.5 seconds,
 * then pays out, grants MathGame experience and, every sixth game, shows an interstitial through
 * AdsManager. The action flag blocks a second roll during a spin, and Update redraws the labels
 * and the start button each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MachineGame : MonoBehaviour
{
    ControlComponent controlComponent;
    Balans balans;
    MathGame mathGame;
    AdsManager adsManager;

    public Text valuteText;
    public Text betText;
    public Text result;
    public Text valuteBalans;

    public Image loading;

    public int valuteType = 0;

    public int bet = 1;

    public Button startButton;

    public bool action = false;

    int countGame = 0;

    // Use this for initialization
    void Start()
    {
        controlComponent = FindObjectOfType<ControlComponent>();
        balans = FindObjectOfType<Balans>();
        mathGame = FindObjectOfType<MathGame>();
        adsManager = FindObjectOfType<AdsManager>();
        valuteText.text = balans.MyValutes[valuteType].Name;
        betText.text = bet.ToString();
        valuteBalans.text = Mathf.FloorToInt((float)balans.MyValutesBal[valuteType].val).ToString();
    }

    public void changeValute()
    {
        // Steps to the next currency, wrapping to 0 after the last.
        if (valuteType + 1 > balans.MyValutes.Count - 1)
        {
            valuteType = 0;
        }
        else
        {
            valuteType++;
        }
        result.text = string.Empty;
    }

    public void changeBetUp()
    {
        // Bets go 1, 5, 10, 15 and so on, capped at the floored balance: with a balance of 12 the
        // steps are 1, 5, 10, 12.
        if (bet == 1)
        {
            bet = 5;
        }
        else
        {
            bet += 5;
        }
        if (bet >= Mathf.FloorToInt((float)balans.MyValutesBal[valuteType].val))
        {
            bet = Mathf.FloorToInt((float)balans.MyValutesBal[valuteType].val);
        }
        // A balance below 1 would cap the bet at 0, so it falls back to the minimum of 1.
        if(bet == 0)
        {
            bet = 1;
        }
        betText.text = bet.ToString();
    }

    public void changeBetDown()
    {
        if (bet > 1)
        {
            // Steps down by 5 but never below 1: from 12 it goes 7, 2, then -3, which becomes 1.
            bet -= 5;
            if (bet >= Mathf.FloorToInt((float)balans.MyValutesBal[valuteType].val))
            {
                bet = Mathf.FloorToInt((float)balans.MyValutesBal[valuteType].val);
            }
        }
        if(bet <= 0)
        {
            bet = 1;
        }
        if (bet == 1)
        {
            bet = 1;
        }
        betText.text = bet.ToString();
        result.text = string.Empty;
    }

    public void roll()
    {
        // Compared with the floored balance, so 4.9 cannot cover a bet of 5.
        if (Mathf.FloorToInt((float)balans.MyValutesBal[valuteType].val) >= bet && action == false)
        {
            countGame++;
            action = true;
            balans.MyValutesBal[valuteType].val -= bet;
            result.text = "Ожидайте";
            // The outcome is fixed here, before the animation; 50 to 99 win, an even chance.
            int rnd = UnityEngine.Random.Range(0, 100);
#pragma warning disable CS0618 // Тип или член устарел
            StartCoroutine(startMachine(rnd));
#pragma warning restore CS0618 // Тип или член устарел
        }
    }

    // Update is called once per frame
    void Update()
    {
        valuteText.text = "Валюта: " + balans.MyValutes[valuteType].Name;
        valuteBalans.text = "Баланс: " + Mathf.FloorToInt((float)balans.MyValutesBal[valuteType].val).ToString();
        betText.text = "Ставка: " + bet.ToString();

        if (action)
        {
            startButton.interactable = false;
        }
        else
        {
            startButton.interactable = true;
        }
    }


    /// <summary>
    /// Linear rescale; fromSource must differ from toSource. Map(50, 0, 100, 0, 1) gives 0.5.
    /// </summary>
    public float Map(float value, float fromSource, float toSource, float fromTarget, float toTarget)
    {
        return (value - fromSource) / (toSource - fromSource) * (toTarget - fromTarget) + fromTarget;
    }

    public IEnumerator startMachine(int rnd)
    {
        loading.fillAmount = 0;
        int status = 0;
        // The bet and currency that roll took: a change during the spin is for the next one.
        int spinBet = bet;
        int spinValute = valuteType;

        // 100 steps of 0.025 seconds, about 2.5 seconds in all.
        while (status < 100)
        {
            status += 1;
            loading.fillAmount = Map(status, 0, 100, 0, 1);
            yield return new WaitForSeconds(0.025f);
        }

        if (rnd >= 50)
        {
            result.text = "Выгрыш: " + (spinBet * 2).ToString() + balans.MyValutes[spinValute].Name;
            // roll already took the bet, so twice the bet back is a net gain of one bet.
            balans.MyValutesBal[spinValute].val += spinBet * 2;
            // Experience is 5 per bet unit times level, capped at 125 times level from a bet of 25
            // up: bet 10 at level 2 gives 100.
            if (spinBet < 25)
            {
                mathGame.exp += 5 * spinBet * mathGame.playerLevel;
            }
            else
            {
                mathGame.exp += 125 * mathGame.playerLevel;
            }
        }
        else
        {
            result.text = "Проигрыш";
        }
        action = false;
        // countGame rises in roll; when it passes 5, an ad follows the spin and the count
        // restarts.
        if(countGame > 5)
        {
#pragma warning disable CS0618 // Тип или член устарел
            adsManager.showAD();
#pragma warning restore CS0618 // Тип или член устарел
            countGame = 0;
        }
    }
}
