/*
 * Exposes the scene object called PointsInScene and a list of start checkpoints through a static
 * instance, set during Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.AI;

public class NavmeshServant : MonoBehaviour
{
    public static NavmeshServant instance;
    public GameObject PointsInScene;
    public List<GameObject> StartCheckpoints = new List<GameObject>();
    private void Awake()
    {
        instance = this;
    }
}
