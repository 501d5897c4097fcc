/*
 * Holds the player's experience and level, and raises the level in Update, rebuilding the
 * ControlComponent shop each time.
 */
using UnityEngine;

public class MathGame : MonoBehaviour
{
    ControlComponent controlComponent;

    public int exp = 1;
    public int playerLevel = 1;

    public static MathGame Instance
    {
        get;
        private set;
    }

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        controlComponent = FindObjectOfType<ControlComponent>();
    }

    // Update is called once per frame
    void Update()
    {
        int selectLvlUp = playerLevel * 500 * playerLevel;
        int selectLvlDown = (playerLevel - 1) * 500 * (playerLevel - 1);
        if (playerLevel == 0)
        {
            playerLevel = 1;
        }
        if (exp == 0)
        {
            exp = 1;
        }

        // Level n needs more than 500·n² experience: above 500 at level 1 gives level 2, which
        // then needs above 2000; at most one level is gained per frame.
        if (exp >= 500 * playerLevel * playerLevel)
        {
            if (exp > selectLvlUp)
            {
                playerLevel++;
                controlComponent.delItemShop();
                controlComponent.addItemShop();
            }
        }
    }
}
