/*
 * Snaps a climbing player to a fixed point on a ledge when they reach it. While the player stays
 * in this trigger in the Climb state, and the ledge being climbed is this one and not the previous
 * one, a short coroutine moves and turns the character toward a target offset from this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LedgeLimit : MonoBehaviour
{
    [SerializeField]
    private Vector3 TargetPosition;
    [SerializeField]
    private Transform LedgeReference;

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            Character characterComponent = other.GetComponent<Character>();

            if (characterComponent == null)
                return;

            if (characterComponent.CharState == CharacterState.States.Climb)
            {
                ClimbingAbility climbAbilityComponent = characterComponent.GetComponent<ClimbingAbility>();

                if (climbAbilityComponent.CurrentLedgeTransform == LedgeReference &&
                    climbAbilityComponent.LastLedgeTransform != LedgeReference)
                {
                    StartCoroutine(SetPosition(characterComponent, climbAbilityComponent.HorizontalDeltaFromLedge));
                }
            }
        }
    }

    private Vector3 CalculatePosition(Transform other, float horizontalDelta)
    {
        // TargetPosition is a world-space offset, not rotated with this object; the result is
        // pulled back along this object's forward by horizontalDelta and keeps the character's
        // height.
        Vector3 targetPosition = transform.position + TargetPosition - transform.forward * horizontalDelta;
        targetPosition.y = other.position.y;
        return targetPosition;
    }

    private IEnumerator SetPosition(Character character, float horizontalDelta)
    {
        if (!character.IsCoroutinePlaying)
        {
            character.IsCoroutinePlaying = true;
            Vector3 newPos = CalculatePosition(character.transform, horizontalDelta);

            // The speed covers the distance in 0.1 seconds of fixed steps: 0.5 units gives 5 units
            // per second, so 0.1 units per 0.02 step over about five iterations.
            float speed = Vector3.Distance(character.transform.position, newPos) / 0.1f;

            float time = 0;
            Quaternion rot =
                Quaternion.FromToRotation(character.transform.forward, transform.forward) * character.transform.rotation;
            while (time < 0.1f)
            {
                character.transform.position =
                    Vector3.MoveTowards(character.transform.position, newPos, speed * Time.fixedDeltaTime);
                // Rotation eases 10 percent per frame toward facing along this object's forward.
                character.transform.rotation = Quaternion.Lerp(character.transform.rotation, rot, 0.1f);
                time += Time.fixedDeltaTime;
                yield return null;
            }

            character.IsCoroutinePlaying = false;
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position + TargetPosition, 0.05f);
    }
}
