using UnityEngine;

/// <summary>
/// Just write this script as component into your purchase object in inspector 
/// </summary>
public class Character1InAppHandler : InAppHandler
{
    /// <summary>
    /// Marks character 1 as bought before running the base success handling.
    /// </summary>
    protected override void Success()
    {
        GameStats.SetBoughtCharacter(1,true);

        base.Success();
    }
}
