/*
 * Checks the XML save. A first launch with a filled inspector database writes SaveNN.xml under the
 * data path, and a later launch with no database reads it back into a new object, with its kills
 * and derived totals. Launch builds the manager inactive so dataBase is assigned before the
 * component wakes.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : EngineTest
{
    static XmlManager Launch(DataBase inspector)
    {
        var go = new GameObject("XmlManager");
        go.SetActive(false);
        var xml = go.AddComponent<XmlManager>();
        xml.dataBase = inspector;
        go.SetActive(true);
        return xml;
    }

    [Fact]
    public void FirstLaunchWritesSaveAndNextLaunchLoadsItBackWithTotals()
    {
        var bot = new Bots { armor = 5, damage = 25 };
        bot.body.Add(new Body { armor = 3, _select = 1 });
        bot.head.Add(new Head()); bot.pants.Add(new Pants()); bot.arm.Add(new Arm()); bot.boots.Add(new Boots());
        bot.weapon.Add(new Weapon { damage = 37, staminaPerHit = 2f, _select = 1 });
        var first = Launch(new DataBase { listBots = new List<Bots> { bot } });
        Assert.True(File.Exists(Path.Combine(dataPath, "SaveNN.xml")));

        // Kills are changed after the first launch and saved explicitly, so the reload shows that
        // SaveItems writes current values.
        bot.kills = 7;
        first.SaveItems();

        var next = Launch(null);
        Assert.NotSame(first.dataBase, next.dataBase);
        Assert.Equal(7, next.dataBase.listBots[0].kills);
        // The total armour of 8 is the bot's 5 plus the selected body's 3, and the stamina of 2
        // comes from the selected weapon.
        Assert.Equal(8, next.dataBase.totalArmo);
        Assert.Equal(5, next.dataBase.totalDamage);
        Assert.Equal(2f, next.dataBase.staminaWeapon);
    }
}
