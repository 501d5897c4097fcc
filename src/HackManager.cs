/*
 * Runs the hacker mini-game against one of the player's currencies. setGame picks a random
 * currency and, if its balance is positive, threatens a quarter of it. pay gives that amount up,
 * and startHack begins the puzzle. Each round the player must click the one button showing the
 * target number in binary before the timer runs out. needCount correct clicks win; a wrong click
 * or a timeout shows the loss panel, whose button calls payDouble. count, actionTimer and
 * timerRoutine are shared by the click handlers and the timer coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class HackManager : MonoBehaviour
{
    Balans balans;

    public Text[] bitText;
    public Text rightText;
    public Text preHackText;

    public int typeVal;
    public double countVal;

    public int right = 170;

    public int needCount;
    public int count;

    public int timerTime;
    int actionTimer;
    Coroutine timerRoutine;

    public Text timerText;
    public Text countText;

    public GameObject mainPan;
    public GameObject hackPan;
    public GameObject preHackPan;
    public GameObject resultPan;
    public Button resultButton;

    // Use this for initialization
    void Start()
    {
        balans = FindObjectOfType<Balans>();
    }

    public void startHack()
    {
        count = 0;
        genHackText();
        timerRoutine = StartCoroutine(runTimer());
        countText.text = "0/" + needCount;
#pragma warning disable CS0618 // Тип или член устарел
        hackPan.SetActive(true);
        preHackPan.SetActive(false);
#pragma warning restore CS0618 // Тип или член устарел
    }

    public void pay()
    {
        // The threatened amount is removed, or the whole balance when it is smaller, so the
        // balance never goes negative here.
        if (balans.MyValutesBal[typeVal].val >= countVal)
        {
            balans.MyValutesBal[typeVal].val -= countVal;
        }
        else
        {
            balans.MyValutesBal[typeVal].val = 0;
        }
        mainPan.SetActive(false);
    }

    public void payDouble()
    {
        // A loss costs twice the threat: a balance of 10 gives countVal 2.5, and this takes 5.
        if (balans.MyValutesBal[typeVal].val >= countVal * 2)
        {
            balans.MyValutesBal[typeVal].val -= countVal * 2;
        }
        else
        {
            balans.MyValutesBal[typeVal].val = 0;
        }
        mainPan.SetActive(false);
    }

    public void setGame()
    {
        // Random.Range over ints excludes the upper bound, so any index from 0 to Count - 1 can be
        // drawn; MyValutesBal is read at the same index.
        typeVal = UnityEngine.Random.Range(0, balans.MyValutes.Count);
        if (balans.MyValutesBal[typeVal].val > 0)
        {
            // A quarter of the balance; a zero balance shows no panel at all.
            countVal = balans.MyValutesBal[typeVal].val * 25 / 100;
#pragma warning disable CS0618 // Тип или член устарел
            mainPan.SetActive(true);
            hackPan.SetActive(false);
            resultPan.SetActive(false);
            preHackPan.SetActive(true);
#pragma warning restore CS0618 // Тип или член устарел
            preHackText.text = "Вас пытаются взломать!\r\nХакеры могут украсть " + countVal.ToString("F6") + balans.MyValutes[typeVal].Name + "\r\nЧто делать?";
        }
    }

    public void genHackText()
    {
        // Drawn from 128 to 249, so every binary text has eight digits starting with 1 and length
        // gives nothing away.
        right = UnityEngine.Random.Range(128, 250);
        rightText.text = Convert.ToString(right, 2);

        for (int i = 0; i < bitText.Length; i++)
        {
            int rnd = UnityEngine.Random.Range(128, 250);
            if (rnd == right)
            {
                // Redraws until this decoy differs from the target; decoys may still repeat one
                // another.
                for (rnd = UnityEngine.Random.Range(128, 250); rnd == right; rnd = UnityEngine.Random.Range(128, 250)) ;
            }
            bitText[i].text = Convert.ToString(rnd, 2);
            Button curButton = bitText[i].GetComponent<Button>();
            // Old listeners are removed so a button never keeps a handler from an earlier round.
            curButton.onClick.RemoveAllListeners();
            curButton.onClick.AddListener(() => { errorClick(); });
        }

        // The target overwrites one of slots 0 to 17, so bitText needs at least 18 entries.
        int rndText = UnityEngine.Random.Range(0, 18);
        bitText[rndText].text = Convert.ToString(right, 2);
        Button editTextButton = bitText[rndText].GetComponent<Button>();
        editTextButton.onClick.RemoveAllListeners();
        editTextButton.onClick.AddListener(() => { winClick(); });
    }

    public void winClick()
    {
        // Clicks after the countdown has reached zero do not count.
        if (actionTimer > 0)
        {
            count++;
            if (count >= needCount)
            {
                // A won round stops its timer, so that it does not run on beside a later one.
                StopCoroutine(timerRoutine);
#pragma warning disable CS0618 // Тип или член устарел
                hackPan.SetActive(false);
                resultPan.SetActive(true);
#pragma warning restore CS0618 // Тип или член устарел
                resultPan.GetComponentInChildren<Text>().text = "Вы победили";
                resultButton.GetComponentInChildren<Text>().text = "ok";
                resultButton.onClick.RemoveAllListeners();
                resultButton.onClick.AddListener(() => { closeMainPan(); });
            }
            else
            {
                countText.text = string.Empty + count + "/" + needCount;
                genHackText();
            }
        }
    }

    public void closeMainPan()
    {
#pragma warning disable CS0618 // Тип или член устарел
        mainPan.SetActive(false);
#pragma warning restore CS0618 // Тип или член устарел
    }

    public void errorClick()
    {
        if (actionTimer > 0)
        {
            if (timerRoutine != null)
            {
                StopCoroutine(timerRoutine);
            }
        }
        // The result panel is shown first, as in winClick: its Texts are found only while shown.
#pragma warning disable CS0618 // Тип или член устарел
        hackPan.SetActive(false);
        resultPan.SetActive(true);
#pragma warning restore CS0618 // Тип или член устарел
        resultPan.GetComponentInChildren<Text>().text = "Вы проиграли\r\nЗаплатите: " + (countVal * 2).ToString("F6") + balans.MyValutes[typeVal].Name;
        resultButton.GetComponentInChildren<Text>().text = "Заплатить";
        resultButton.onClick.RemoveAllListeners();
        resultButton.onClick.AddListener(() => { payDouble(); });
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator runTimer()
    {
        // startHack starts this once and winClick does not restart it, so the limit covers the
        // whole game, not each round.
        actionTimer = timerTime;
        timerText.text = actionTimer.ToString();
        while (actionTimer > 0)
        {
            yield return new WaitForSeconds(1);
            actionTimer--;
            timerText.text = actionTimer.ToString();
        }
        // A timeout is a loss; errorClick skips its stop here because actionTimer is already zero.
        if (count < needCount)
        {
            errorClick();
        }
    }
}
