/*
 * Keeps prefab instances in lists grouped by an integer id and reuses them instead of creating new
 * ones. An element counts as free through its Employment flag, so deactivating an element returns
 * it to the pool. CreateBar and GetPoolElement go through CreateElement, which stores the
 * handed-out element in the shared Bar field. The ChangeBar overloads and subclass methods then
 * act on Bar, so they must follow a create call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BarPool : MonoBehaviour
{
    /// <summary>
    /// Element most recently handed out; it keeps its old value when CreateElement gets no prefab.
    /// </summary>
    protected GameObject Bar;

    /// <summary>
    /// Serializable so pools can be filled in the Inspector; each pool holds every element made for
    /// one id, free or busy.
    /// </summary>
    [Serializable]
    public class ObjectPool
    {
        public int id;
        public List<Employment> BarObject = new List<Employment>();
    }

    public Transform place;

    public List<ObjectPool> objectPools = new List<ObjectPool>();
    
    /// <summary>
    /// Elements placed in the lists beforehand and marked free start inactive; busy ones are left
    /// as they are.
    /// </summary>
    protected void Awake()
    {                      
        for (int i = 0; i < objectPools.Count; i++)
            for (int j = 0; j < objectPools[i].BarObject.Count; j++)
                if (objectPools[i].BarObject[j].free)
                    objectPools[i].BarObject[j].gameObject.SetActive(false);            
    }

    protected void CreateElement(GameObject Prefab, int id)
    {
        if (Prefab)
        {
            // Reuses the first free element of this id, only reparenting it under place.
            if (obj(id) != null)
            {
                Bar = obj(id);
                Bar.transform.SetParent(place);
            }
            else
            {
                // Otherwise makes a new instance at this object's position and files it under the
                // pool for id, creating that pool when none is found.
                Bar = Instantiate(Prefab, transform.position, Quaternion.identity);
                Bar.transform.SetParent(place);

                if (ContainID(id))
                {
                    GetObjectPool(id).BarObject.Add(Bar.GetComponent<Employment>());
                }
                else
                {
                    ObjectPool structure = new ObjectPool();
                    structure.id = id;
                    structure.BarObject.Add(Bar.GetComponent<Employment>());
                    objectPools.Add(structure);
                }            
            }

            // Once active, the element's Employment has run OnEnable and is marked busy, so obj
            // skips it until it is disabled again.
            Bar.SetActive(true);
        }
        else
            Debug.LogError("Prefab is absent");
    }

    public void CreateBar(int id, GameObject Prefab)
    {
        CreateElement(Prefab, id);                
        ChangeBar();        
    }

    public void CreateBar(int id, GameObject Prefab, Vector3 newPosition, Quaternion newRotation)
    {
        CreateElement(Prefab, id);
        ChangeBar(newPosition, newRotation);
    }

    public void CreateBar(int id, GameObject Prefab, Vector3 newPosition)
    {
        CreateElement(Prefab, id);
        ChangeBar(newPosition);        
    }

    /// <summary>
    /// Pool id 0, as BonusPanel lays its bars out.
    /// </summary>
    public void CreateBar(GameObject Prefab, Vector3 newPosition)
    {
        CreateBar(0, Prefab, newPosition);
    }

    /// <summary>
    /// Hands out a free element of pool id (or a new one made from the prefab) and returns it.
    /// </summary>
    public GameObject GetPoolElement(GameObject Prefab, int id)
    {
        CreateElement(Prefab, id);
        return Bar;
    }

    public virtual void ChangeBar()
    {      
    }

    public virtual void ChangeBar(Vector3 newPosition, Quaternion newRotation)
    {
        Bar.transform.position = newPosition;
        Bar.transform.rotation = newRotation;
    }

    public virtual void ChangeBar(Vector3 newPosition)
    {
        Bar.transform.position = newPosition;
        
    }

    /// <summary>
    /// Returns the first free element whose pool id matches, or null when no pool has that id or
    /// every element in it is busy.
    /// </summary>
    protected GameObject obj(int id)
    {
        for (int j = 0; j < objectPools.Count; j++)
            for (int i = 0; i < objectPools[j].BarObject.Count; i++)
                if (objectPools[j].id == id && objectPools[j].BarObject[i].free)
                    return objectPools[j].BarObject[i].gameObject;
        return null;
    }

    /// <summary>
    /// Deactivates go after speed seconds rather than destroying it, which frees it for reuse.
    /// </summary>
    public virtual void DestroyBar(GameObject go, float speed)
    {
        if(go)
            StartCoroutine(delay(go, speed));
    }

    public virtual void DestroyBar(GameObject go)
    {
        if(go)
             go.SetActive(false);
    }

    protected virtual IEnumerator delay(GameObject go, float speed)
    {
        yield return new WaitForSeconds(speed);
        go.SetActive(false);
    }

    /// <summary>
    /// Deactivates every element at once through the overridable DestroyBar, freeing all of them.
    /// </summary>
    public virtual void DestroyAllBars()
    {
        for (int j = 0; j < objectPools.Count; j++)
            for (int i = 0; i < objectPools[j].BarObject.Count; i++)
                DestroyBar(objectPools[j].BarObject[i].gameObject);
    }

    /// <summary>
    /// The id is only compared inside the element loop, so a pool with an empty list is never
    /// matched; ContainID behaves the same way.
    /// </summary>
    public ObjectPool GetObjectPool(int id)
    {
        for (int j = 0; j < objectPools.Count; j++)
            for (int i = 0; i < objectPools[j].BarObject.Count; i++)
                if (objectPools[j].id == id)
                    return objectPools[j];        
        return null;
    }

    public bool ContainID(int id)
    {
        for (int j = 0; j < objectPools.Count; j++)
            for (int i = 0; i < objectPools[j].BarObject.Count; i++)
                if (objectPools[j].id == id)
                    return true;
        return false;
    }
}
