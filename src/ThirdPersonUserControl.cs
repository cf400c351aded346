using Luminosity.IO;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Drives the player's ThirdPersonCharacter from the joystick axes and the Action and Crouch
/// buttons, relative to the main camera, and tells the camera when the player starts moving, keeps
/// going forward and stops.
/// </summary>
[RequireComponent(typeof(ThirdPersonCharacter))]
public class ThirdPersonUserControl : MonoBehaviour
{
    public delegate void MoveEvent(int empty);
    public static event MoveEvent PlayerMove = delegate { };

    public delegate void NoParameterEvent();
    public static event NoParameterEvent PlayerStop = delegate { };
    public static event NoParameterEvent MoveV = delegate { };

    public float ratio_H_to_V = 1f;
    public float deadZone = 0.2f;

    ThirdPersonCharacter m_Character;
    Transform m_Cam;
    bool isMoving;

    void Start()
    {
        m_Character = GetComponent<ThirdPersonCharacter>();
        if (Camera.main != null) m_Cam = Camera.main.transform;
    }

    void FixedUpdate()
    {
        float h = CrossPlatformInputManager.GetAxis("Horizontal");
        float v = CrossPlatformInputManager.GetAxis("Vertical");
        bool action = InputManager.GetButton("Action", PlayerID.One);
        bool crouch = InputManager.GetButton("Crouch", PlayerID.One);
        m_Character.AlternativeMove(h, v, ratio_H_to_V, deadZone, crouch, action, false, m_Cam);

        bool moving = Mathf.Abs(h) >= deadZone || Mathf.Abs(v) >= deadZone;
        if (moving && !isMoving) PlayerMove(0);
        else if (!moving && isMoving) PlayerStop();
        isMoving = moving;
        if (v >= deadZone) MoveV();
    }

    void OnDisable()
    {
        // A disabled control no longer moves the player, so the camera is told it stopped.
        if (isMoving)
        {
            isMoving = false;
            PlayerStop();
        }
    }
}
