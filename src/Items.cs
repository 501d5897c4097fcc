/*
 * Serializable data for one inventory component: price, power, mhs, state with maxState, type and
 * level, plus the stateUp, powerUp, addPowerUp, mhsUp and turbo values that ComponetUpManager
 * raises and reads.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Items {
    public int id;
    public string itemName;
    public Sprite icon;
    public int price = 1;
    public int power;
    public int mhs;
    public int state;
    public int maxState = 100;
    public int useState;
    public int onFarm;
    public int type;
    public int addMiner;
    public int addCPU;
    public int addRam;
    public int addGpu;
    public int addPower;
    public int levelToOpen;
    public int stateUp;
    public int level;
    //мощность потребления
    public int powerUp;
    public int addPowerUp;
    public int mhsUp;
    public int priceUp;

    public int turbo;
}
