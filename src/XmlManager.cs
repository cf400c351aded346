/*
 * Keeps the game's save data, a single DataBase object of bots and their equipment, in an XML file
 * under Unity's persistent data path, and exposes the component through a static instance. Awake
 * sets the path, writes default volumes once on first launch, loads the save or creates it, and
 * then derives totals for the selected bot. SaveItems and LoadItem serialize the whole DataBase
 * with XmlSerializer, and SaveItems recomputes the totals first so the file holds current values.
 * Filling resets bots 0 to 3 from bot 4's prices and sets every upgrade price to a tenth of the
 * purchase price. The serializable classes at the end describe each bot's data.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
public class XmlManager : MonoBehaviour {
    /// <summary>
    /// This stays empty until Awake runs, so SaveItems and LoadItem must not run before it.
    /// </summary>
    public static string dataPath = string.Empty;
    public static XmlManager instance;
    /// <summary>
    /// LoadItem replaces this whole object, and TotalParams writes its derived fields totalArmo,
    /// totalDamage and staminaWeapon.
    /// </summary>
    public DataBase dataBase;
    private void Awake(){
        // This must be set before LoadItem and TotalParams, because TotalParams reads through
        // instance.dataBase while writing this.dataBase; the two are the same object only once
        // instance is this.
        instance = this;
        // Application.persistentDataPath is a writable folder on each platform, so the save file
        // sits there rather than in the build.
        dataPath = Path.Combine (Application.persistentDataPath, "SaveNN.xml");
        // Volumes get their 0.5 defaults only while the FirstLoad flag reads false. Setting the
        // flag afterwards stops later launches from overwriting the player's settings.
        if (!PlayerPrefsHelper.GetBool("FirstLoad")) {
            UserSettings.SetMusicVolume(0.5f);
            UserSettings.SetSoundVolume(0.5f);
            PlayerPrefsHelper.SetBool("FirstLoad", true);
        }
        // When no file exists, LoadItem saves instead, and that save already runs TotalParams once
        // before the call below runs it again.
        LoadItem();
        TotalParams ();

    }
    private void Start () {
        
	}
    //параметри до оновлень
    public void Filling()
    {

       //--- основні налаштування
        instance.dataBase.listBots[4].head[0].priceUpdateGold = Mathf.CeilToInt(instance.dataBase.listBots[4].head[0].priceGold/10f);
        // An upgrade price is a tenth of the purchase price rounded up. For example, priceMoney 25
        // gives 25/10f = 2.5, which rounds up to 3, and a price of 0 stays 0. Only slot 0 of each
        // armour list on bot 4 gets this.
        instance.dataBase.listBots[4].head[0].priceUpdateMoney = Mathf.CeilToInt(instance.dataBase.listBots[4].head[0].priceMoney/10f);
        instance.dataBase.listBots[4].body[0].priceUpdateGold = Mathf.CeilToInt(instance.dataBase.listBots[4].body[0].priceGold/10f);
        instance.dataBase.listBots[4].body[0].priceUpdateMoney = Mathf.CeilToInt(instance.dataBase.listBots[4].body[0].priceMoney/10f);
        instance.dataBase.listBots[4].arm[0].priceUpdateGold = Mathf.CeilToInt(instance.dataBase.listBots[4].arm[0].priceGold/10f);
        instance.dataBase.listBots[4].arm[0].priceUpdateMoney = Mathf.CeilToInt(instance.dataBase.listBots[4].arm[0].priceMoney/10f);
        instance.dataBase.listBots[4].pants[0].priceUpdateGold = Mathf.CeilToInt(instance.dataBase.listBots[4].pants[0].priceGold/10f);
        instance.dataBase.listBots[4].pants[0].priceUpdateMoney = Mathf.CeilToInt(instance.dataBase.listBots[4].pants[0].priceMoney/10f);
        instance.dataBase.listBots[4].boots[0].priceUpdateGold = Mathf.CeilToInt(instance.dataBase.listBots[4].boots[0].priceGold/10f);
        instance.dataBase.listBots[4].boots[0].priceUpdateMoney = Mathf.CeilToInt(instance.dataBase.listBots[4].boots[0].priceMoney/10f);

        // Bot 4 acts as the template: bots 0 to 3 copy its slot-0 armour prices and upgrade
        // prices. This needs listBots to hold at least five entries and every armour list to have
        // a first element.
        for (int i = 0; i < 4; i++)
        {
            
            instance.dataBase.listBots[i].head[0].priceUpdateGold = instance.dataBase.listBots[4].head[0].priceUpdateGold;
            instance.dataBase.listBots[i].head[0].priceUpdateMoney = instance.dataBase.listBots[4].head[0].priceUpdateMoney;
            instance.dataBase.listBots[i].body[0].priceUpdateGold = instance.dataBase.listBots[4].body[0].priceUpdateGold;
            instance.dataBase.listBots[i].body[0].priceUpdateMoney = instance.dataBase.listBots[4].body[0].priceUpdateMoney;
            instance.dataBase.listBots[i].arm[0].priceUpdateGold = instance.dataBase.listBots[4].arm[0].priceUpdateGold;
            instance.dataBase.listBots[i].arm[0].priceUpdateMoney = instance.dataBase.listBots[4].arm[0].priceUpdateMoney;
            instance.dataBase.listBots[i].pants[0].priceUpdateGold = instance.dataBase.listBots[4].pants[0].priceUpdateGold;
            instance.dataBase.listBots[i].pants[0].priceUpdateMoney = instance.dataBase.listBots[4].pants[0].priceUpdateMoney;
            instance.dataBase.listBots[i].boots[0].priceUpdateGold = instance.dataBase.listBots[4].boots[0].priceUpdateGold;
            instance.dataBase.listBots[i].boots[0].priceUpdateMoney = instance.dataBase.listBots[4].boots[0].priceUpdateMoney;
            instance.dataBase.listBots[i].head[0].priceGold = instance.dataBase.listBots[4].head[0].priceGold;
            instance.dataBase.listBots[i].head[0].priceMoney = instance.dataBase.listBots[4].head[0].priceMoney;
            instance.dataBase.listBots[i].body[0].priceGold = instance.dataBase.listBots[4].body[0].priceGold;
            instance.dataBase.listBots[i].body[0].priceMoney = instance.dataBase.listBots[4].body[0].priceMoney;
            instance.dataBase.listBots[i].arm[0].priceGold = instance.dataBase.listBots[4].arm[0].priceGold;
            instance.dataBase.listBots[i].arm[0].priceMoney = instance.dataBase.listBots[4].arm[0].priceMoney;
            instance.dataBase.listBots[i].pants[0].priceGold = instance.dataBase.listBots[4].pants[0].priceGold;
            instance.dataBase.listBots[i].pants[0].priceMoney = instance.dataBase.listBots[4].pants[0].priceMoney;
            instance.dataBase.listBots[i].boots[0].priceGold = instance.dataBase.listBots[4].boots[0].priceGold;
            instance.dataBase.listBots[i].boots[0].priceMoney = instance.dataBase.listBots[4].boots[0].priceMoney;

            // Resetting the level to 1 goes with the reset prices, so an upgraded piece starts
            // over at its base upgrade cost.
            instance.dataBase.listBots[i].head[0].level = 1;
            instance.dataBase.listBots[i].body[0].level = 1;
            instance.dataBase.listBots[i].arm[0].level = 1;
            instance.dataBase.listBots[i].pants[0].level = 1;
            instance.dataBase.listBots[i].boots[0].level = 1;


           
        }


        //--- зброя
        for (int i = 0; i < instance.dataBase.listBots[0].weapon.Count; i++)
        {
            
            // The loop bound comes from bot 0's weapon list, but bot 4 and bots 1 to 3 are indexed
            // too, so every bot needs at least that many weapons. The upgrade price uses the same
            // ceiling of a tenth as the armour prices.
            instance.dataBase.listBots[4].weapon[i].priceUpdateGold = Mathf.CeilToInt(instance.dataBase.listBots[4].weapon[i].priceGold/10f);
            instance.dataBase.listBots[4].weapon[i].priceUpdateMoney = Mathf.CeilToInt(instance.dataBase.listBots[4].weapon[i].priceMoney/10f);
            instance.dataBase.listBots[4].weapon[i].level = 1;
            // Kills are reset inside the weapon loop. If bot 0 has no weapons, the body never runs
            // and no bot's kills are cleared.
            instance.dataBase.listBots[4].kills = 0;
            for (int o = 0; o < 4; o++)
            {
                // Each later iteration assigns 0 again, so repeating this reset has no further
                // effect.
                instance.dataBase.listBots[o].kills = 0;
                instance.dataBase.listBots[o].weapon[i].level = 1;
                instance.dataBase.listBots[o].weapon[i].priceGold = instance.dataBase.listBots[4].weapon[i].priceGold;
                instance.dataBase.listBots[o].weapon[i].priceMoney = instance.dataBase.listBots[4].weapon[i].priceMoney;
                instance.dataBase.listBots[o].weapon[i].priceUpdateGold = instance.dataBase.listBots[4].weapon[i].priceUpdateGold;
                instance.dataBase.listBots[o].weapon[i].priceUpdateMoney = instance.dataBase.listBots[4].weapon[i].priceUpdateMoney;
            }

        }

        //---- щити
        for (int i = 0; i < instance.dataBase.listBots[0].shield.Count; i++)
        {
            
            // Shields follow the weapon pattern with the bound taken from bot 0's shield list, but
            // kills are not touched here. Filling only changes memory, so nothing reaches the file
            // until SaveItems runs.
            instance.dataBase.listBots[4].shield[i].priceUpdateGold = Mathf.CeilToInt(instance.dataBase.listBots[4].shield[i].priceGold/10f);
            instance.dataBase.listBots[4].shield[i].priceUpdateMoney = Mathf.CeilToInt(instance.dataBase.listBots[4].shield[i].priceMoney/10f);
            instance.dataBase.listBots[4].shield[i].level = 1;
            for (int o = 0; o < 4; o++)
            {
                instance.dataBase.listBots[o].shield[i].level = 1;
                instance.dataBase.listBots[o].shield[i].priceGold = instance.dataBase.listBots[4].shield[i].priceGold;
                instance.dataBase.listBots[o].shield[i].priceMoney = instance.dataBase.listBots[4].shield[i].priceMoney;
                instance.dataBase.listBots[o].shield[i].priceUpdateGold = instance.dataBase.listBots[4].shield[i].priceUpdateGold;
                instance.dataBase.listBots[o].shield[i].priceUpdateMoney = instance.dataBase.listBots[4].shield[i].priceUpdateMoney;
            }
            
        }

    }
    
    //збереження гри 
    public void SaveItems () {
        print("Save");
        // Totals are recomputed so the XML carries the current armour and damage. This reads
        // listBots[selectBot], so dataBase must be loaded and selectBot must be a valid index
        // before any save.
        TotalParams();
        XmlSerializer save = new XmlSerializer (typeof(DataBase));
        // FileMode.Create truncates an existing file, so each save replaces the whole previous
        // file.
        FileStream saveFile = new FileStream(dataPath, FileMode.Create);
        save.Serialize (saveFile, dataBase);
        // Both branches release the file handle. For a FileStream, Close ends in Dispose, so the
        // platform check only chooses which call is made.
        if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.OSXPlayer)
        {
            saveFile.Dispose();
        }
        else
        {
            saveFile.Close();
        }
    }
    //Завантаження гри 
    public void LoadItem () {
        print("Load");
        FileInfo _dataPath = new FileInfo(dataPath);
        if (!_dataPath.Exists)
        {
            // On first run, whatever dataBase currently holds becomes the initial save file, and
            // the file is not read back.
            SaveItems();
            return;
        }
        XmlSerializer load = new XmlSerializer (typeof(DataBase));
        FileStream loadFile = new FileStream(dataPath, FileMode.Open);
        // XmlSerializer built for DataBase yields a DataBase object. Any reference to the previous
        // dataBase taken before this line no longer matches the field.
        dataBase = load.Deserialize (loadFile) as DataBase;
        if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.OSXPlayer)
        {
            loadFile.Dispose();
        }
        else
        {
            loadFile.Close();
        }

    }
    //Розрахунок загальних параметрів
    public void TotalParams()
    {
        // The selected bot's own armour is the starting total for armour before its equipped
        // pieces are added.
        dataBase.totalArmo = instance.dataBase.listBots[instance.dataBase.selectBot].armor;
        // Integer division truncates the damage, so a bot damage of 57 contributes 5.
        dataBase.totalDamage = instance.dataBase.listBots[instance.dataBase.selectBot].damage/10;

        // The bound comes from the body list while head, pants, arm and boots are indexed with the
        // same i, so those four lists must be at least as long as body. For example, a bot armour
        // of 10 with a selected body of 5 and a selected head of 3 gives a total of 18.
        for (int i = 0; i < instance.dataBase.listBots[instance.dataBase.selectBot].body.Count; i++)
        {
            // Only a _select value of exactly 1 counts as equipped. Any other value, including 0,
            // leaves the piece out of the total.
            if (instance.dataBase.listBots[instance.dataBase.selectBot].body[i]._select == 1)
            {
                dataBase.totalArmo += instance.dataBase.listBots[instance.dataBase.selectBot].body[i].armor;
            }
            if (instance.dataBase.listBots[instance.dataBase.selectBot].head[i]._select == 1)
            {
                dataBase.totalArmo += instance.dataBase.listBots[instance.dataBase.selectBot].head[i].armor;
            }
            if (instance.dataBase.listBots[instance.dataBase.selectBot].pants[i]._select == 1)
            {
                dataBase.totalArmo += instance.dataBase.listBots[instance.dataBase.selectBot].pants[i].armor;
            }
            if (instance.dataBase.listBots[instance.dataBase.selectBot].arm[i]._select == 1)
            {
                dataBase.totalArmo += instance.dataBase.listBots[instance.dataBase.selectBot].arm[i].armor;
            }
            if (instance.dataBase.listBots[instance.dataBase.selectBot].boots[i]._select == 1)
            {
                dataBase.totalArmo += instance.dataBase.listBots[instance.dataBase.selectBot].boots[i].armor;
            }
        }
        // Each selected weapon adds its damage divided by 10, so bot damage 57 with weapon damage
        // 34 gives 5 + 3 = 8.
        for (int i = 0; i < instance.dataBase.listBots[instance.dataBase.selectBot].weapon.Count; i++)
        {
            if (instance.dataBase.listBots[instance.dataBase.selectBot].weapon[i]._select == 1)
            {
                dataBase.totalDamage += instance.dataBase.listBots[instance.dataBase.selectBot].weapon[i].damage/10;
                // staminaWeapon takes the staminaPerHit of the last selected weapon in list order.
                // If no weapon is selected, it keeps its previous value.
                dataBase.staminaWeapon = instance.dataBase.listBots[dataBase.selectBot].weapon[i].staminaPerHit;
            }
        }
       

        
    }
}
/// <summary>
/// This is a serializable holder for the gold, money, fuel and kill counters.
/// </summary>
[System.Serializable]
public class GeneralData {
    public int gold;
    public int money;
    public int fuel;
    public int kills;
}
/// <summary>
/// Holds one bot's stats and its equipment lists. Filling and TotalParams index these lists in step
/// across bots and across the armour kinds, so their lengths must line up.
/// </summary>
[System.Serializable]
public class Bots {
    [Header ("--- Stats Bot ---")]
    public string botName;
    public int level;
    public int pointCount;
    public int health;
    public int damage;
    public float stamina;
    public float hpSec;
    public float staminaSec;
    public int kills;
    public int priceMoney;
    public int priceGold;
    public int buy;
    public int armor;
    public int _select;
    /// <summary>
    /// The lists start empty, so a Bots created in code never has null lists.
    /// </summary>
    [Header ("--- List of equipment ---")]
    public List<Weapon> weapon = new List<Weapon> ();
    public List<Shield> shield = new List<Shield> ();
    public List<Body> body = new List<Body> ();
    public List<Head> head = new List<Head> ();
    public List<Pants> pants = new List<Pants> ();
    public List<Arm> arm = new List<Arm> ();
    public List<Boots> boots = new List<Boots> ();
}
/// <summary>
/// TotalParams divides damage by 10 when it adds it to the total. The staminaPerHit of the last
/// selected weapon becomes DataBase.staminaWeapon.
/// </summary>
[System.Serializable]
public class Weapon {
    public string name;
    public int level;
    public int damage;
    public float staminaPerHit;
    public int buy;
    /// <summary>
    /// TotalParams treats only the value 1 as equipped.
    /// </summary>
    public int _select;
    /// <summary>
    /// Filling sets both upgrade prices to the ceiling of a tenth of the matching purchase price.
    /// </summary>
    public int priceUpdateMoney;
    public int priceUpdateGold;
    public int priceMoney;
    public int priceGold;
    public bool twoHanded;
}
/// <summary>
/// Filling resets shield prices, upgrade prices and levels from bot 4, in the same way as weapons.
/// </summary>
[System.Serializable]
public class Shield {
    public string name;
    public int level;
    public int armor;
    public int buy;
    public int _select;
    public int priceUpdateMoney;
    public int priceUpdateGold;
    public int priceMoney;
    public int priceGold;
}
/// <summary>
/// When _select is 1, TotalParams adds this armor to the selected bot's total. Body also sets how
/// many entries of the other four armour lists TotalParams reads.
/// </summary>
[System.Serializable]
public class Body {
    public string name;
    public int level;
    public int armor;
    public int buy;
    public int _select;
    public int priceUpdateMoney;
    public int priceUpdateGold;
    public int priceMoney;
    public int priceGold;
}
/// <summary>
/// Head armor is added when _select is 1, at the same index as the matching body entry.
/// </summary>
[System.Serializable]
public class Head {
    public string name;
    public int level;
    public int armor;
    public int buy;
    public int _select;
    public int priceUpdateMoney;
    public int priceUpdateGold;
    public int priceMoney;
    public int priceGold;
}
/// <summary>
/// Pants armor is added when _select is 1, at the same index as the matching body entry.
/// </summary>
[System.Serializable]
public class Pants {
    public string name;
    public int level;
    public int armor;
    public int buy;
    public int _select;
    public int priceUpdateMoney;
    public int priceUpdateGold;
    public int priceMoney;
    public int priceGold;
}
/// <summary>
/// Arm armor is added when _select is 1, at the same index as the matching body entry.
/// </summary>
[System.Serializable]
public class Arm {
    public string name;
    public int level;
    public int armor;
    public int buy;
    public int _select;
    public int priceUpdateMoney;
    public int priceUpdateGold;
    public int priceMoney;
    public int priceGold;
}
/// <summary>
/// Boots armor is added when _select is 1. Filling resets only slot 0 of this list on bots 0 to 3.
/// </summary>
[System.Serializable]
public class Boots {
    public string name;
    public int level;
    public int armor;
    public int buy;
    public int _select;
    public int priceUpdateMoney;
    public int priceUpdateGold;
    public int priceMoney;
    public int priceGold;
}
