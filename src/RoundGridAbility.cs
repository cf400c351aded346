/*
 * Climbing on a round grid: the character faces the grid's centre horizontally and is pulled
 * toward the detector's hit point, offset by horizantal along that facing, while keeping its
 * height.
 */
using Luminosity.IO;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RoundGridAbility : LadderAbility
{

    protected override void ChangeDetector()
    {
        ladderDetector = playerObjectObserver.roundGridDetector;
    }

    protected override void ChangeAngle()
    {
        // The y component is zeroed so the facing stays level.
        Vector3 newPos = ladder.transform.position - playerObjectObserver.character.transform.position;
        newPos.y = 0;

        playerObjectObserver.character.transform.forward = newPos;
    }

    protected override void ChangePosition()
    {
        // Positioning pauses whenever the detector loses contact.
        if (ladderDetector.isCheck)
        {
            Vector3 newPosition = ladderDetector.ladderHit.point + playerObjectObserver.character.transform.forward * horizantal;
            newPosition.y = playerObjectObserver.character.transform.position.y;
            playerObjectObserver.character.transform.position = Vector3.Lerp(playerObjectObserver.character.transform.position, newPosition, moveSpeed * Time.deltaTime);
        }
    }
}
