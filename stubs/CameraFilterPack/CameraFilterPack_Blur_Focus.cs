// Stand-in for CameraFilterPack's Blur_Focus image effect: keeps its blur size, draws nothing.
using UnityEngine;

public class CameraFilterPack_Blur_Focus : MonoBehaviour
{
    public float ChangeSize;
}
