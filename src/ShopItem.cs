using UnityEngine;

/// <summary>
/// Carries no state; both Unity callbacks are empty.
/// </summary>
public class ShopItem : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
