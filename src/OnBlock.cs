/*
 * A trigger zone that passes each entering object's OnTax type to TaxManager, as yesTax when type
 * is true and noTax otherwise, then destroys the object.
 */
using UnityEngine;

public class OnBlock : MonoBehaviour
{
    public TaxManager taxManager;
    public bool type;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (type)
        {
            taxManager.yesTax(col.gameObject.GetComponent<OnTax>().type);
            Destroy(col.gameObject);
        }
        else
        {
            taxManager.noTax(col.gameObject.GetComponent<OnTax>().type);
            Destroy(col.gameObject);
        }
    }
}
