using UnityEngine;

/// <summary>
/// Energy timer element of the menu canvas; CanvasController only keeps a reference to it.
/// </summary>
public class EnergyTimerControllerCanvas : MonoBehaviour
{
}
