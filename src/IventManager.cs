/*
 * Every five seconds, with a 4% chance (a roll of 96 to 99) and while hackPan is hidden, starts a
 * hack event through HackManager.setGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IventManager : MonoBehaviour
{

    HackManager hackManager;
    public GameObject hackPan;

    int hackGameCount = 0;

    // Use this for initialization
    void Start()
    {
        hackManager = FindObjectOfType<HackManager>();
#pragma warning disable CS0618 // Тип или член устарел
        StartCoroutine(hackGame());
#pragma warning restore CS0618 // Тип или член устарел
    }

    public void startHack()
    {

    }

    // Update is called once per frame
    void Update()
    {


    }

    IEnumerator hackGame()
    {
        while (true)
        {
            yield return new WaitForSeconds(5);
            int rnd = UnityEngine.Random.Range(0, 100);
            if (rnd > 95 && !hackPan.activeSelf)
            {
                hackManager.setGame();
                hackGameCount++;
            }
            // The loop ends after the first trigger, so at most one event fires per Start, even
            // when setGame shows nothing because the balance is zero.
            if (hackGameCount > 0)
            {
                break;
            }
        }
    }

}
