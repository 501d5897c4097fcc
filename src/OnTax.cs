using UnityEngine;

/// <summary>
/// One tax to sort: type is the answer the yes block accepts when true and the no block when false.
/// </summary>
public class OnTax : MonoBehaviour
{
    public bool type;
}
