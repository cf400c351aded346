using UnityEngine;

/// <summary>
/// Reports the ground its character touches with the object's instance id, which StepEffect on
/// the same object compares; StepEffect also listens to StepCheck.
/// </summary>
public class Footsteps : MonoBehaviour
{
    public delegate void StepEvent(int id);
    public static event StepEvent StepCheck = delegate { };

    public delegate void MaterialEvent(string material, int id);
    public static event MaterialEvent MaterialCheck = delegate { };

    // The ground's tag names its material: "Sand", "Wood", "Concrete", "Metal".
    void OnCollisionEnter(Collision collision)
    {
        MaterialCheck(collision.gameObject.tag, gameObject.GetInstanceID());
    }
}
