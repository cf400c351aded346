/*
 * Gathers references to one character's components, animator, AI and detectors so other scripts
 * reach them through a single field; gridDetector and roundGridDetector also use the
 * LadderDetector type.
 */
using UnityEngine;

public class PlayerObjectObserver : MonoBehaviour
{
    public Character character;
    public Animator characterAnimator;
    public AIController aiController;
    public AnimationOverridesController animationOverridesController;
    public AnimationControllerStates animationControllerStates;

    public Detector topDetector;
    public Detector bottomDetector;
    public Detector crouchDetector;
    public Detector abyssDetector;

    public ObjectDetector objectDetector;
    public WallDetector wallDetector;
    public LadderDetector ladderDetector;
    public LadderDetector gridDetector;
    public LadderDetector roundGridDetector;
}
