/*
 * Reuses GameObjects made from one prefab. GetObject pops an inactive instance or creates one
 * tagged with a PooledObject that points back to this pool, while ReturnObject deactivates it,
 * parents it under the pool and pushes it back. Objects this pool did not create are destroyed
 * instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class SimpleObjectPool : MonoBehaviour
{
    public GameObject prefab; 
    private Stack<GameObject> inactiveInstances = new Stack<GameObject>(); 

    public GameObject GetObject()
    {
        GameObject spawnedGameObject; 

        if (inactiveInstances.Count > 0) 
        {
            spawnedGameObject = inactiveInstances.Pop(); 
        }
        else
        {
            spawnedGameObject = GameObject.Instantiate(prefab); 
            PooledObject pooledObject = spawnedGameObject.AddComponent<PooledObject>();
            pooledObject.pool = this;
        }

        // The object is detached to the scene root and activated, so callers must set the parent
        // themselves.
        spawnedGameObject.transform.SetParent(null);
        spawnedGameObject.SetActive(true); 

        return spawnedGameObject; 
    }

    public void ReturnObject(GameObject toReturn)
    {
        PooledObject pooledObject = toReturn.GetComponent<PooledObject>();

        // Only objects tagged with this pool are kept.
        if (pooledObject != null && pooledObject.pool == this) 
        {
           
            toReturn.transform.SetParent(transform);
            toReturn.SetActive(false); 
            inactiveInstances.Push(toReturn); 
        }
        else
        {
            Debug.LogWarning(toReturn.name + " was returned to a pool it wasn't spawned from! Destroying.");
            Destroy(toReturn);
        }
    }
}

public class PooledObject : MonoBehaviour
{
    public SimpleObjectPool pool;
}
