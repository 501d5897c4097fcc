using UnityEngine;

public class roomManager : MonoBehaviour
{
    public GameObject fan1;
    public GameObject fan2;
    public GameObject bitcoin;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // 5 degrees per frame, so spin speed follows frame rate, e.g. 300 degrees per second at 60
        // fps.
        fan1.transform.Rotate(0, 0, 5);
        fan2.transform.Rotate(0, 0, 5);
    }
}
