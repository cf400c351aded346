using UnityEngine;

/// <summary>
/// Just write this script as component into your purchase object in inspector 
/// </summary>
public class Character2InAppHandler : InAppHandler
{
    /// <summary>
    /// Marks character 2 as bought before running the base success handling.
    /// </summary>
    protected override void Success()
    {
        GameStats.SetBoughtCharacter(2,true);

        base.Success();
    }
}
