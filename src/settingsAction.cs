using UnityEngine;

public class settingsAction : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void giveMoneyDev()
    {
        // Opens the donation page in the external browser.
        Application.OpenURL("https://donate.example/to/wallet/50");
       
    }
    public void openGroup()
    {
        // Opens the community group page in the external browser.
        Application.OpenURL("https://community.example/group");

    }
}
