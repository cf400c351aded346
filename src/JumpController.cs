using UnityEngine;

/// <summary>
/// The jump: starting it lifts the body, and from then until the clip's end event a ledge may be
/// grabbed.
/// </summary>
public class JumpController : BaseAnimation
{
    [SerializeField] private float jumpPower = 6f;
    private bool canClimb;

    public bool CanClimb { get { return canClimb; } }

    public void DoJump(float power)
    {
        Vector3 velocity = playerObjectObserver.character.rb.velocity;
        velocity.y = power;
        playerObjectObserver.character.rb.isKinematic = false;
        playerObjectObserver.character.rb.useGravity = true;
        playerObjectObserver.character.rb.velocity = velocity;
        playerObjectObserver.character.ChangeState(CharacterState.States.Jump);
    }

    protected override void OnRunAnimation()
    {
        DoJump(jumpPower);
        canClimb = true;
    }

    protected override void OnEndAnimation()
    {
        canClimb = false;
    }

    protected override void OnRunAnimationEvent()
    {
    }

    protected override void OnEndAnimationEvent()
    {
        canClimb = false;
    }
}
