/*
 * Adapts ladder climbing to a flat grid found by the grid detector: the character keeps its height
 * while sliding sideways along the grid's long axis toward the detector's hit point, and the angle
 * logic is inherited unchanged.
 */
using Luminosity.IO;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GridAbility : LadderAbility
{

    protected override void ChangeDetector()
    {
        ladderDetector = playerObjectObserver.gridDetector;
    }

    protected override void ChangeAngle()
    {
        base.ChangeAngle();
    }

    /// <summary>
    /// Runs only while the detector reports contact; otherwise the character is left where it is.
    /// </summary>
    protected override void ChangePosition()
    {
        if (ladderDetector.isCheck)
        {
            Vector3 newPosition = new Vector3();
            // A sine near zero means the grid's yaw is close to 0 or 180 degrees, so its local z
            // lies along world z; otherwise the x and z roles swap. For yaw 0 and scale (0.1, 3,
            // 2), z is longer, so x is locked to the grid centre and z follows the hit point.
            if (Mathf.Abs(Mathf.Sin(ladder.eulerAngles.y * Mathf.Deg2Rad)) < 0.1f)
            {
                if (ladder.localScale.z > ladder.localScale.x)
                {
                    newPosition = new Vector3(ladder.position.x, ladderDetector.ladderHit.point.y, ladderDetector.ladderHit.point.z) + playerObjectObserver.character.transform.forward * horizantal;
                }
                else if (ladder.localScale.z < ladder.localScale.x)
                {
                    newPosition = new Vector3(ladderDetector.ladderHit.point.x, ladderDetector.ladderHit.point.y, ladder.position.z) + playerObjectObserver.character.transform.forward * horizantal;
                }
                else
                {
                    newPosition = ladder.position + playerObjectObserver.character.transform.forward * horizantal;
                }
            }
            else
            {
                if (ladder.localScale.z < ladder.localScale.x)
                {
                    newPosition = new Vector3(ladder.position.x, ladderDetector.ladderHit.point.y, ladderDetector.ladderHit.point.z) + playerObjectObserver.character.transform.forward * horizantal;

                }
                else if (ladder.localScale.z > ladder.localScale.x) 
                {
                    newPosition = new Vector3(ladderDetector.ladderHit.point.x, ladderDetector.ladderHit.point.y, ladder.position.z) + playerObjectObserver.character.transform.forward * horizantal;
                }
                else
                {
                    newPosition = ladder.position + playerObjectObserver.character.transform.forward * horizantal;
                }
            }

            // Height is always taken from the character, so only the horizontal position is pulled
            // toward the target by moveSpeed times the frame time.
            newPosition.y = playerObjectObserver.character.transform.position.y;
            playerObjectObserver.character.transform.position = Vector3.Lerp(playerObjectObserver.character.transform.position, newPosition, moveSpeed * Time.deltaTime);
        }
    }
}
