/*
 * CreateBar adds a pool element and then calls ChangeBar; the one-argument GetPoolElement passes a
 * fixed 0.
 */
using UnityEngine;

public class ComboPool : BarPool
{
    public void CreateBar(int id, GameObject Prefab)
    {
        CreateElement(Prefab, id);
        ChangeBar();
    }

    public GameObject GetPoolElement(GameObject Prefab)
    {
        return GetPoolElement(Prefab, 0);
    }
}
