/*
 * Sets up the mobile layout at Awake. Without isInstantiate it enables the mobile canvas,
 * controller and global controller and disables their desktop counterparts. With it set, it only
 * instantiates prefabMobile and leaves those scene objects as they are.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class SwitcherGame : MonoBehaviour {

    [Header("Mobile")]
    public GameObject CanvasMobile;
    public GameObject ControllerMobile;
    public GameObject GlobalControllerMobile;

    [Space]
    [Header("Desktop")]
    public GameObject CanvasDesktop;
    public GameObject ControllerDesktop;
    public GameObject GlobalControllerDesktop;

    [Space]
    [Header("Instantiate?")]
    public bool isInstantiate = false;
    public GameObject prefabMobile;
	public GameObject prefabSteam;

	void Awake () {
        if (!isInstantiate)
        {
            CanvasMobile.SetActive(true);
            CanvasDesktop.SetActive(false);

            ControllerMobile.SetActive(true);
            ControllerDesktop.SetActive(false);

            GlobalControllerMobile.SetActive(true);
            GlobalControllerDesktop.SetActive(false);
        }
        else
        {
            Instantiate(prefabMobile);
        }
    }
}
