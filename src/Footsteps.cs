using UnityEngine;

/// <summary>
/// Receives the "Step" animation event of its character and the ground it touches, and reports
/// both with the object's instance id, which StepEffect on the same object compares.
/// </summary>
public class Footsteps : MonoBehaviour
{
    public delegate void StepEvent(int id);
    public static event StepEvent StepCheck = delegate { };

    public delegate void MaterialEvent(string material, int id);
    public static event MaterialEvent MaterialCheck = delegate { };

    void Step()
    {
        StepCheck(gameObject.GetInstanceID());
    }

    // The ground's tag names its material: "Sand", "Wood", "Concrete", "Metal".
    void OnCollisionEnter(Collision collision)
    {
        MaterialCheck(collision.gameObject.tag, gameObject.GetInstanceID());
    }
}
