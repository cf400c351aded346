/*
 * On-screen drag joystick. Dragging moves the knob up to MovementRange pixels from a start
 * position and writes the offset divided by that range to CrossPlatformInputManager axes;
 * releasing snaps it back. The start position is mirrored for left-handed players and scaled by
 * the resolution factor from GraphicSettings.ChangeGraphics. LateUpdate re-places the knob once
 * the screen width actually changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class Joystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public enum AxisOption {
            Both,
            OnlyHorizontal,
            OnlyVertical
        }

        public int         MovementRange = 100;
        public	AxisOption     axesToUse;
	    public	string         horizontalAxisName = "Horizontal";
	    public	string         verticalAxisName = "Vertical";

        private Vector3    m_StartPos;
        private Vector3    m_StartPosStandart_left;
        private Vector3    m_StartPosStandart_right;
        private bool       m_UseX;
        private bool       m_UseY;
        private CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis;
	    private CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis;
        /// <summary>
        /// Range at full resolution. ChangeMovementRange scales from this, so repeated changes do
        /// not compound.
        /// </summary>
        private int        standartMovementRange = 100;
        /// <summary>
        /// Current resolution factor from GraphicSettings, applied to the start position.
        /// </summary>
        private float      resolutions = 1;
        private int        widthScreen = Screen.width;
        private bool       isCheckScreen;

        private void Awake () {
            // The 60-unit lift happens before the start position is captured, so it stays part of
            // every later start position.
            if (PlayerPrefsHelper.GetInt("NoAds", 0) == 0 && DeviceInfo.IsTablet == true)
                UpControlForBigBanner();

            // Scales the inspector range to screen width in integer arithmetic. Example: width
            // 1280 and range 100 give 125.
            MovementRange = CalculateMovementRange ();
            standartMovementRange = MovementRange;
            // Must run before InitStartPosition, which builds the start position from the saved
            // left and right positions.
            InitStartPosition_OnStart();
            InitStartPosition();
            Subscribe();
        }

        private void UpControlForBigBanner() {
            transform.position = new Vector3(transform.position.x, transform.position.y + 60
                    , transform.position.z);
        }

	    private void OnEnable () {
            CreateVirtualAxes ();
            ResetJoystickPosition();
	    }

        private void Subscribe() {
            GlobalControllerFR.ChangeLeftRightControl   += InitStartPosition;
            GlobalControllerFR.CheckControlType         += InitStartPosition;
            GraphicSettings.ChangeGraphics              += ChangeMovementRange;
        }

        private void OnDestroy() {
            UnSubscribe();
        }

        private void UnSubscribe() {
            GlobalControllerFR.ChangeLeftRightControl   -= InitStartPosition;
            GlobalControllerFR.CheckControlType         -= InitStartPosition;
            GraphicSettings.ChangeGraphics              -= ChangeMovementRange;
        }

        private void Start() {

        }

        private int CalculateMovementRange() {
            return Screen.width * MovementRange / 1024; 
        }

        private void ChangeMovementRange(float deltaMovementRange) {
            resolutions = deltaMovementRange;
            // Example: factor 0.7 and standard range 125 give 87.
            MovementRange = (int)(deltaMovementRange * standartMovementRange);
            InitStartPosition();
            // The new resolution may apply in a later frame, so LateUpdate waits until the width
            // really differs.
            isCheckScreen = true;
        }

        private void LateUpdate() {
            if(isCheckScreen && Screen.width != widthScreen) {
                isCheckScreen = false;
                widthScreen = Screen.width;
                // Re-places the knob at the scaled start position once the new width is in effect,
                // then stops checking.
                transform.position = m_StartPos;
            }
        }

        public void InitStartPosition()
        {
            // Left-handed players get the mirrored position. Both x and y are scaled by the
            // resolution factor, while z is kept.
            if (PlayerPrefsHelper.GetBool("isLeftHanded"))
                m_StartPos = new Vector3(m_StartPosStandart_right.x * resolutions, m_StartPosStandart_right.y * resolutions, m_StartPos.z);
            else
                m_StartPos = new Vector3(m_StartPosStandart_left.x * resolutions, m_StartPosStandart_left.y * resolutions, m_StartPos.z);

            transform.position = m_StartPos;
        }

        public void InitStartPosition_OnStart() {
            m_StartPos = transform.position;
            m_StartPosStandart_left = m_StartPos;
            // Mirrors across the screen width read now. Example: x 150 on a 1920-wide screen gives
            // 1770.
            m_StartPosStandart_right = new Vector3(Screen.width - m_StartPos.x, m_StartPos.y, m_StartPos.z);
        }

        private void UpdateVirtualAxes(Vector3 value)
        {
            // The sign flips cancel out, so each axis is (knob − start) / range. Example: range
            // 100 and a 50-unit drag right give horizontal 0.5.
            var delta = m_StartPos - value;
            delta.y = -delta.y;
            delta /= MovementRange;
            if (m_UseX)
            {
                CrossPlatformInputManager.SetAxis(horizontalAxisName, -delta.x);
            }

            if (m_UseY)
            {
                CrossPlatformInputManager.SetAxis(verticalAxisName, delta.y);
            }
        }

        private void CreateVirtualAxes()
        {
            m_UseX = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal);
            m_UseY = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical);
        }

        private void ResetJoystickPosition() {
            // Resets the default axis names, not the configured horizontalAxisName and
            // verticalAxisName.
            CrossPlatformInputManager.SetAxis("Horizontal", 0);
            CrossPlatformInputManager.SetAxis("Vertical", 0);
            transform.position = m_StartPos;
        }
		
        public void OnDrag(PointerEventData data)
        {
            Vector3 newPos = Vector3.zero;

            if (m_UseX) {
                // The cast truncates the offset, and the clamp bounds each axis separately. The
                // knob moves within a square, so a diagonal drag can reach ±1 on both axes at
                // once.
                int delta = (int) (data.position.x - m_StartPos.x);
                delta = Mathf.Clamp(delta, - MovementRange, MovementRange);
                newPos.x = delta;
            }

            if (m_UseY) {
                int delta = (int) (data.position.y - m_StartPos.y);
                delta = Mathf.Clamp(delta, -MovementRange, MovementRange);
                newPos.y = delta;
            }
            // Unused axes keep a zero offset, so the knob stays on the start line for that axis.
            transform.position = new Vector3(m_StartPos.x + newPos.x, m_StartPos.y + newPos.y, m_StartPos.z + newPos.z);
            UpdateVirtualAxes (transform.position);
        }


        public void OnPointerUp(PointerEventData data)
        {
            transform.position = m_StartPos;
            // Passing the start position gives a zero offset, so both used axes return to 0.
            UpdateVirtualAxes(m_StartPos);
        }


        /// <summary>
        /// Empty, but implementing pointer-down lets the event system send the matching pointer-up
        /// to this object.
        /// </summary>
        public void OnPointerDown(PointerEventData data) { }
    }
}
