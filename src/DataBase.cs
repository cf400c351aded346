using System.Collections.Generic;

/// <summary>
/// The save data that XmlManager writes to SaveNN.xml and reads back: the bots with their gear,
/// the selected bot and the totals computed for it.
/// </summary>
[System.Serializable]
public class DataBase
{
    public int selectBot;
    public int totalArmo;
    public int totalDamage;
    public float staminaWeapon;
    public List<Bots> listBots = new List<Bots>();
}
