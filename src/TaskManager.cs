/*
 * Holds a list of tasks and finds the balance, game and control components at start. GenTask picks
 * one of two cases at random. Only case 0 adds a task: a currency task worth 100 experience.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable lets Unity show and edit the myTask entries in the Inspector.
/// </summary>
[System.Serializable]
public class Task
    {
    public int id;
    public string taskText;
    public bool valute;
    public bool part;
    public bool level;
    public bool ivent;

    public int exp;
    public int count;

    //Тип задачи
    public int type;
    public int levelNeed;

    //Подарок
    public int gift;
    public int giftType;
    public double giftValue;

    }
public class TaskManager : MonoBehaviour
{
    ControlComponent controlComponent;
    Balans balans;
    MathGame mathGame;
    public List<Task> myTask;
    public RectTransform taskTransform;
    public GameObject taskPref;
    // Start is called before the first frame update
    void Start()
    {
        controlComponent = FindObjectOfType<ControlComponent>();
        balans = FindObjectOfType<Balans>();
        mathGame = FindObjectOfType<MathGame>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void GenTask()
    {
        // With integer arguments the top bound is excluded, so r is 0 or 1.
        int r = Random.Range(0, 2);
        int lvl = mathGame.playerLevel;

        switch (r)
        {
            case 0:
                myTask.Add(new Task {taskText = "Принести ", valute=true, exp = 100 });


                break;
            case 1:
                break;
        }
    }
}
