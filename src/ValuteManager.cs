/*
 * Serializable records for each currency's name, icon and rate figures, and for a balance kept per
 * currency id.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[System.Serializable]
public class Valutes
{
    public int id;
    public string Name;
    public Sprite icon;
    public double course;//курс
    public double diff;//разница
    public double change;//изменнения
    public double val;
}

[System.Serializable]
public class ValutesBal
{
    public int id;
    public double val;
}
