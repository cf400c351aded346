using UnityEngine;

/// <summary>
/// The runner's prefab as its asset holds it: body, animator whose intro state leads back to the ground, observer,
/// detectors (the crouch detector on a child object), move and crouch abilities, controller, intro pose and camera link.
/// </summary>
public static class Runner
{
    public static GameObject Prefab()
    {
        var body = Scene.Asset("Runner");
        body.tag = "Player";
        body.AddComponent<Rigidbody>();
        body.AddComponent<CapsuleCollider>().height = 2;
        var animator = body.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = "Start" } } };
        var graph = body.AddComponent<AnimatorTransition>();
        graph.trigger = graph.state = "Start";
        graph.next = "Grounded";
        var observer = body.AddComponent<PlayerObjectObserver>();
        observer.character = body.AddComponent<Character>();
        observer.characterAnimator = animator;
        observer.animationOverridesController = body.AddComponent<AnimationOverridesController>();
        observer.animationOverridesController.animator = animator;
        observer.objectDetector = body.AddComponent<ObjectDetector>();
        observer.objectDetector.character = observer.character;
        observer.objectDetector.characterCollider = body.GetComponent<CapsuleCollider>();
        observer.wallDetector = body.AddComponent<WallDetector>();
        var crouch = new GameObject("CrouchDetector");
        crouch.transform.SetParent(body.transform, false);
        observer.crouchDetector = crouch.AddComponent<Detector>();
        observer.animationControllerStates = body.AddComponent<AnimationControllerStates>();
        observer.animationControllerStates.playerObjectObserver = observer;
        var controller = body.AddComponent<PlayerController>();
        controller.playerObjectObserver = observer;
        controller.moveAbility = body.AddComponent<MoveAbility>();
        controller.moveAbility.playerObjectObserver = observer;
        controller.crouchController = body.AddComponent<CrouchController>();
        controller.crouchController.playerObjectObserver = observer;
        controller.HighAnimationControllers = controller.LowAnimationControllers = new BaseAnimation[0];
        var intro = body.AddComponent<StartState>();
        intro.playerObjectObserver = observer;
        intro.animationClips = new[] { new AnimationClip { name = "Pose" } };
        foreach (var (field, value) in new[] { ("animatorLayerName", "Base Layer"), ("animatorStateName", "Start"), ("animationName", "Start"), ("animationParameter", "Start") })
            Scene.Set(intro, field, value);
        var link = body.AddComponent<CameraLink>();
        Scene.Fill(link, 0);
        return body;
    }
}

/// <summary>
/// The transition of an animator controller asset that the run reaches (the Animator stand-in runs no state graph):
/// the trigger enters its state, which goes on to the next state after one clip length.
/// </summary>
public class AnimatorTransition : MonoBehaviour
{
    public string trigger, state, next;

    void Update()
    {
        var animator = GetComponent<Animator>();
        var current = animator.GetCurrentAnimatorStateInfo(0);
        if (animator.GetBool(trigger)) { animator.ResetTrigger(trigger); animator.Play(state, 0, 0); }
        else if (current.IsName(state) && current.normalizedTime >= 1) animator.Play(next);
    }
}
