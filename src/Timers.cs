/*
 * Serializable records: a ferm action with cost, state bounds, experience and timer, and a
 * ferm-action timer entry.
 */
using UnityEngine;


[System.Serializable]
public class ControlFermAction{
    public int id;
    public string name;
    public int jobMhsGo;
    public int cost;
    public int stateMin;
    public int stateMax;
    public int giftExp;
    public int timer;
}

[System.Serializable]
public class Timers{
    public int ferm;
    public int action;
    public int timer;
}
