/*
 * Fills the attached Image as a bar of progress through the current level. Level n spans
 * 500·(n−1)² to 500·n² exp, so at level 3 with 2,600 exp the bar is (2600−2000)/(4500−2000) = 0.24
 * full.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpControl : MonoBehaviour
{

    MathGame mathGame;
    private Image expImg;
    private int maxExpLvl;
    private int mixExpLvl;

    void Start()
    {
        expImg = GetComponent<Image>();
        mathGame = FindObjectOfType<MathGame>();

    }

    public float Map(float value, float fromSource, float toSource, float fromTarget, float toTarget)
    {
        return (value - fromSource) / (toSource - fromSource) * (toTarget - fromTarget) + fromTarget;
    }

    void Update()
    {
        int xp = mathGame.exp;
        int lvl = mathGame.playerLevel;
        maxExpLvl = lvl * 500 * lvl;
        mixExpLvl = (lvl - 1) * 500 * (lvl - 1);
        expImg.fillAmount = Map(xp, mixExpLvl, maxExpLvl, 0, 1);
    }
}
