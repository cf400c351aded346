using UnityEngine;

/// <summary>
/// Just write this script as component into your purchase object in inspector 
/// </summary>
public class Character3InAppHandler : InAppHandler
{
    /// <summary>
    /// Marks character 3 as bought before running the base success handling.
    /// </summary>
    protected override void Success()
    {
        GameStats.SetBoughtCharacter(3,true);

        base.Success();
    }
}
