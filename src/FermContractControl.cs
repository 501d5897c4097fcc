using UnityEngine;

public class FermContractControl : MonoBehaviour
{
    ControlComponent controlComponent;
    // Start is called before the first frame update
    void Start()
    {
        // Looks up the scene's ControlComponent once; Update does nothing.
        controlComponent = FindObjectOfType<ControlComponent>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
