/*
 * Checks the rules the scripts keep, by writing static fields of CharacterStats and BonusManager
 * or monster fields directly and stepping frames. Reload writes a first sum into BonusManager and
 * reloads scene 0, so the weapon is chosen from sums that outlive the load.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : Play
{
    /// <summary>
    /// Reloads the scene with this first sum and waits for the bonuses.
    /// </summary>
    static void Reload(int weaponSum)
    {
        BonusManager._Manager._Bonuses = new[] { weaponSum, 0, 0, 0, 0 };
        SceneManager.LoadScene(0);
        Frames(30);
    }

    /// <summary>
    /// 2, 3 and 4 mod 4 are 2, 3 and 0, giving staff, axe and bow; 13 mod 4 is 1, the sword.
    /// </summary>
    [Theory]
    [InlineData(2, WEAPONTYPE.STAFF)]
    [InlineData(3, WEAPONTYPE.AXE)]
    [InlineData(4, WEAPONTYPE.BOW)]
    public void WeaponFromTheFirstSumByModFour(int sum, WEAPONTYPE weapon)
    {
        Reload(sum);
        Assert.Equal(weapon, CharacterStats._Stats._WeaponType);
    }

    [Fact]
    public void WeaponTierAddsStatsAndAnEmptySumKeepsTheWeapon()
    {
        // A sum of 13 gives a sword with damage 31 and speed 1.1; a sum of 0 keeps the sword but
        // damage falls back to 1.
        Reload(13);
        Assert.Equal(WEAPONTYPE.SWORD, CharacterStats._Stats._WeaponType);
        Assert.Equal(31, CharacterStats._Stats._PLayerDamages, 3);
        Assert.Equal(1.1, CharacterStats._Stats._PlayerAttackSpeed, 3);
        Reload(0);
        Assert.Equal(WEAPONTYPE.SWORD, CharacterStats._Stats._WeaponType);
        Assert.Equal(1, CharacterStats._Stats._PLayerDamages, 3);
    }

    [Fact]
    public void UpgradesComeAfterTenRoomsThenFifteenThenTwentyFive()
    {
        BonusManager manager = BonusManager._Manager;
        Assert.Equal(10, manager._RoomToNextUpgrade);
        manager._Bonuses = new[] { 0, 7, 0, 0, 0 };
        // With one room left, clearing room 0 stores the second sum 7 as a permanent, giving
        // knockback resist 0.5, and the count goes to 15.
        manager._RoomToNextUpgrade = 1;
        ClearRoom(0);
        Frames(1);
        Assert.Equal(new[] { 7 }, manager._BonusesPermanents);
        Assert.Equal(0.5, CharacterStats._Stats._KnockbackResist, 3);
        Assert.Equal("15 rooms unitl next upgrade", Label("RoomDebug"));
        manager._Bonuses = new[] { 13, 0, 0, 0, 0 };
        // A count at 0 fires on the next frame; with a second sum of 0 the count becomes 25 and no
        // permanent is added.
        manager._RoomToNextUpgrade = 0;
        Frames(1);
        Assert.Equal(25, manager._RoomToNextUpgrade);
        Assert.Equal(new[] { 7 }, manager._BonusesPermanents);
    }

    [Fact]
    public void AltarSlots()
    {
        Hold(KeyCode.I, 1);
        Game.Click("Inventory/Items/0/2/Icon");
        Assert.Equal(0, Altar.Rows[0]._Buttons[0].Value);
        for (int item = 1; item <= 6; item++)
        {
            Offer(0, item);
        }
        // Of items 1 to 6, five fill the slots as 1, 2, 3, 4 and 6; item 5 stays in the inventory.
        Assert.Equal(new[] { 1, 2, 3, 4, 6 }, Altar.Rows[0]._Buttons.Select(b => b.Value));
        Assert.Equal(1, Inventory._Inventory[5]);
        // Slot "2" is _Buttons[1]: clicking it gives item 2 back, hides its image and drops the
        // sum to 1 + 3 + 4 + 6 = 14.
        Game.Click("Inventory/Altar/0/2");
        Assert.Equal(1, Inventory._Inventory[2]);
        Assert.Equal(0, Altar.Rows[0]._Buttons[1].Value);
        Assert.False(Altar.transform.Find("0/2/Item").GetComponent<Image>().enabled);
        Assert.Equal("14", Altar.transform.Find("0/Sum").GetComponent<Text>().text);
    }

    [Fact]
    public void PlayerLifeAndInvincibility()
    {
        CharacterStats._Stats._StartingLife = 1234;
        // Stunning the ranged monster leaves only contact with the melee one to hurt the player.
        Monsters(0)[1].GetComponent<OpponentBehaviour>().Stunned = true;
        Frames(50);
        Assert.Equal(1234, PlayerLife);
        Transform melee = Monsters(0)[0];
        melee.position = Player.transform.position;
        // Contact costs 100 and plays "coup"; the next hit lands only 21 to 31 frames later.
        Frames(1);
        Assert.Equal(1134, PlayerLife);
        Assert.Equal("Life : 1134", Label("LifeDebug"));
        Assert.True(Played("coup"));
        Frames(20);
        Assert.Equal(1134, PlayerLife);
        Frames(10);
        Assert.Equal(1034, PlayerLife);
    }

    [Fact]
    public void OnHitEffects()
    {
        CharacterStats stats = CharacterStats._Stats;
        stats._PLayerDamages = 100;
        stats._CriticalHitChance = 100;
        stats._LifeLeech = 10;
        stats._PoisonChance = 100;
        stats._PoisonDamages = 50;
        stats._StunChance = 100;
        stats._StunTime = 1;
        Transform melee = Monsters(0)[0];
        LifeManager life = melee.GetComponent<LifeManager>();
        life._Life = 1000;
        Strike(melee);
        // These stats take 300 from 1000, the 10 per cent leech returns 30, and the one-second
        // stun ends within 51 frames.
        Assert.Equal(700, life._Life);
        Assert.NotNull(GameObject.Find("CritDamage(Clone)"));
        Assert.Equal(1030, PlayerLife);
        Assert.True(melee.GetComponent<OpponentBehaviour>().Stunned);
        Frames(51);
        Assert.False(melee.GetComponent<OpponentBehaviour>().Stunned);
        // Poison takes 100 in the first 51 frames and 300 in the next 150, about 100 per second.
        Assert.Equal(600, life._Life);
        Frames(150);
        Assert.Equal(300, life._Life);

        stats._KOChance = 100;
        AudioSource.played.Clear();
        Strike(melee);
        // At a KO chance of 100 the strike removes the monster, playing "ko" instead of "poing".
        Assert.True(melee == null);
        Assert.True(Played("ko"));
        Assert.False(Played("poing"));
    }

    [Fact]
    public void PlayerDeathWipesUpgradesAndReloads()
    {
        BonusManager manager = BonusManager._Manager;
        manager._RoomToNextUpgrade = 4;
        manager._BonusesPermanents.Add(5);
        manager._PreviousWeapon = WEAPONTYPE.AXE;
        GameObject player = Player;
        player.GetComponent<LifeManager>()._Life = 0;
        // One frame after life reaches 0, the count, permanents and previous weapon reset and a
        // new player replaces the old.
        Frames(1);
        Assert.Equal(10, manager._RoomToNextUpgrade);
        Assert.Empty(manager._BonusesPermanents);
        Assert.Equal(WEAPONTYPE.HANDS, manager._PreviousWeapon);
        Assert.True(player == null);
        Assert.NotNull(Player);
    }

    [Fact]
    public void MonstersOutsideThePlayersRoomOrStunnedDoNothing()
    {
        Transform[] monsters = Monsters(0).Concat(Monsters(1)).ToArray();
        Vector3[] start = monsters.Select(m => m.position).ToArray();
        foreach (Transform monster in Monsters(0))
        {
            monster.GetComponent<OpponentBehaviour>().Stunned = true;
        }
        // In 3 s neither room 1's monsters nor room 0's stunned ones move or shoot.
        Frames(150);
        Assert.Equal(start, monsters.Select(m => m.position));
        Assert.Empty(Object.FindObjectsOfType<ProjectileBehaviour>());
    }

    [Theory]
    [InlineData(WEAPONTYPE.SWORD, "Sword(Clone)", 25)]
    [InlineData(WEAPONTYPE.STAFF, "Staff(Clone)", 25)]
    [InlineData(WEAPONTYPE.AXE, "Axe(Clone)", 18)]
    [InlineData(WEAPONTYPE.BOW, "Arrow(Clone)", 100)]
    public void EachWeaponHasItsPrefabAndLifetime(WEAPONTYPE type, string prefab, int frames)
    {
        CharacterStats._Stats._WeaponType = type;
        Hold(KeyCode.UpArrow, 1);
        GameObject weapon = GameObject.Find(prefab);
        Assert.NotNull(weapon);
        // Each weapon lives past frames-2 frames after the press and is gone by frames+3.
        Frames(frames - 3);
        Assert.True(weapon != null);
        Frames(5);
        Assert.True(weapon == null);
    }

    [Fact]
    public void TheAxeStrikesAfterItsWindUpAndTheArrowFliesAlongItsDirection()
    {
        CharacterStats._Stats._WeaponType = WEAPONTYPE.AXE;
        Hold(KeyCode.UpArrow, 1);
        GameObject axe = GameObject.Find("Axe(Clone)");
        Assert.False(axe.GetComponent<SphereCollider>().enabled);
        Frames(13);
        Assert.True(axe.GetComponent<SphereCollider>().enabled);
        Assert.True(GameObject.Find("Burst").GetComponent<ParticleSystem>().isPlaying);

        CharacterStats._Stats._WeaponType = WEAPONTYPE.BOW;
        // The arrow covers 5 units in +z over 10 frames, 25 units per second.
        Frames(40);
        Hold(KeyCode.UpArrow, 1);
        Transform arrow = GameObject.Find("Arrow(Clone)").transform;
        Vector3 start = arrow.position;
        Frames(10);
        Assert.Equal(new Vector3(0, 0, 5), arrow.position - start);
    }
}
