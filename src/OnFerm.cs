using UnityEngine;

/// <summary>
/// Marks a ferm button: thisFerm is the ferm's index in fermList, and cooling is set while it mines.
/// </summary>
public class OnFerm : MonoBehaviour
{
    public int thisFerm;
    public bool cooling;
}
