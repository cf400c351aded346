/*
 * Sets its own GameObject active in Awake; Start and Update do nothing.
 */
using UnityEngine;

public class ActiveOnStart : MonoBehaviour
{
    void Awake()
    {
        gameObject.SetActive(true);
    }

    void Start()
    {

    }

    void Update()
    {

    }

}
