using UnityEngine;

public class TaxManager : MonoBehaviour
{
    public GameObject spawn;
    public BoxCollider2D yesBlock, noBlock;
    public GameObject taxPref;
    public int count, needCount;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Spawns one tax under spawn, with its type chosen true or false at even odds.
    /// </summary>
    public void spawnTax()
    {

        int r = Random.Range(0, 2);
        if (r == 0)
        {
            GameObject tax3 = Instantiate(taxPref, spawn.transform);
            tax3.GetComponent<OnTax>().type = true;
        }
        else
        {
            GameObject tax2 = Instantiate(taxPref, spawn.transform);
            tax2.GetComponent<OnTax>().type = false;
        }
    }
    /// <summary>
    /// Only a matching answer raises count and spawns the next tax. A mismatch leaves both
    /// unchanged.
    /// </summary>
    public void yesTax(bool type)
    {
        if (type == true)
        {
            count++;
            spawnTax();
        }       
    }
    public void noTax(bool type)
    {
        if (type == false)
        {
            count++;
            spawnTax();
        } 

    }
}
