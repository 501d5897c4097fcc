using UnityEngine;

public class Scroller : MonoBehaviour
{
	/// <summary>
	/// Range on an int field shows a 1 to 50 slider in the inspector.
	/// </summary>
	[Range(1f, 50f)]
	[Header("Controllers")]
	public int panCount;
	[Header("pan")]
	public GameObject panPrefab;

    // Start is called before the first frame update
    void Start()
    {
		// Children are spawned once at Start; later changes to panCount have no effect.
		for (int i = 0; i < panCount; i++)
			Instantiate(panPrefab, transform, false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
