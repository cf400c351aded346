using UnityEngine;

/// <summary>
/// Just write this script as component into your purchase object in inspector 
/// </summary>
public class Character4InAppHandler : InAppHandler
{
    /// <summary>
    /// Marks character 4 as bought before running the base success handling.
    /// </summary>
    protected override void Success()
    {
        GameStats.SetBoughtCharacter(4,true);

        base.Success();
    }
}
