/// <summary>
/// Animation step that disables the collider and gravity when it starts. Its end event turns both
/// back on and clears Y root motion, without changing the character state.
/// </summary>
public class DromFromHang : BaseAnimation
{
    protected override void OnRunAnimation()
    {

        UnityEngine.Debug.Log("run anim");

        playerObjectObserver.character.capsuleCollider.enabled = false;
        playerObjectObserver.character.rb.useGravity = false;
    }

    protected override void OnEndAnimation()
    {
    }

    protected override void OnRunAnimationEvent()
    {
    }

    protected override void OnEndAnimationEvent()
    {
        UnityEngine.Debug.Log("end anim");
        playerObjectObserver.character.capsuleCollider.enabled = true;
        playerObjectObserver.character.rb.useGravity = true;
        playerObjectObserver.character.allowRootMotionInYAxis = false;
    }

}
