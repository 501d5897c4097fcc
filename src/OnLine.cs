using UnityEngine;

public class OnLine : MonoBehaviour
{
    public GameObject panUp;
    public GameObject panDown;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Moves down 0.85 local units per frame and snaps back to panUp once it reaches panDown,
        // looping forever.
        if (transform.localPosition.y <= panDown.transform.localPosition.y)
        {
            transform.localPosition = panUp.transform.localPosition;
        }
        else
        {
            transform.localPosition -= new Vector3(0, 0.85f, 0);
        }
    }
}
