/*
 * Keeps the player's bonuses across scene loads and applies them to the current CharacterStats
 * instance. After each scene load it waits, then sets the weapon from slot 0. Next it applies the
 * temporary bonus slots and then every permanent bonus, writing a line for each into the label
 * named TempBonus. Bonuses are resolved by name, so index N runs the method BonusN. Separately,
 * Update watches the room countdown lowered by ChangeRoom; when it reaches zero, Update makes one
 * current temporary bonus permanent and lengthens the next gap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BonusManager : MonoBehaviour
{
    /// <summary>
    /// Slot 0 holds the weapon value read by SetWeapon; slots 1 to 4 hold bonus indices, with 0
    /// meaning an empty slot.
    /// </summary>
    public int[] _Bonuses = new int[5];
    /// <summary>
    /// Granted permanent bonuses, reapplied in order after every scene load; the same index can
    /// appear more than once and then adds its amounts each time.
    /// </summary>
    public List<int> _BonusesPermanents = new List<int>();
    public static BonusManager _Manager;
    /// <summary>
    /// Weapon restored when slot 0 is empty, and updated whenever SetWeapon picks a new one.
    /// </summary>
    public WEAPONTYPE _PreviousWeapon;
    private Text _TempBonus;
    /// <summary>
    /// Upgrades granted so far; also the index of the current gap in _roomsBetweenUpgrades.
    /// </summary>
    public int _RoomUpgradeCount = 0;
    /// <summary>
    /// Gaps in rooms between upgrades; Update appends the sum of the last two entries, so the list
    /// grows 10, 15, 25, 40, 65.
    /// </summary>
    private List<int> _roomsBetweenUpgrades = new List<int>();
    /// <summary>
    /// Rooms left before the next upgrade; ChangeRoom's Loot lowers it by one per cleared room, and
    /// Update acts only when it is exactly 0.
    /// </summary>
    public int _RoomToNextUpgrade = 10;

    private void Awake()
    {
        Singleton();
        // Update reads the last two entries, so both seeds must be present before the first
        // upgrade.
        _roomsBetweenUpgrades.Add(10);
        _roomsBetweenUpgrades.Add(15);
    }

    private void Singleton()
    {
        // DontDestroyOnLoad is called before the check, so the first instance keeps living across
        // scenes, while a later duplicate removes both this component and its GameObject.
        DontDestroyOnLoad(this);

        if (_Manager == null)
        {
            _Manager = this;
        }
        else
        {
            Destroy(this);
            Destroy(this.gameObject);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (_RoomToNextUpgrade == 0)
        {
            // Trace from the start: the list is [10, 15] and the count is 0. The first time the
            // countdown hits 0, the list becomes [10, 15, 25], the count becomes 1 and the
            // countdown restarts at 15. The next time, 40 is appended and the countdown restarts
            // at 25.
            _roomsBetweenUpgrades.Add(_roomsBetweenUpgrades[_roomsBetweenUpgrades.Count-1] + _roomsBetweenUpgrades[_roomsBetweenUpgrades.Count - 2]);
            _RoomUpgradeCount++;
            _RoomToNextUpgrade = _roomsBetweenUpgrades[_RoomUpgradeCount];
            List<int> _possibleBonus = new List<int>();
            // Candidates are the nonzero BonusN indices of slots 1 to 4; slot 0 is the weapon value.
            for (int i = 1; i < _Bonuses.Length; i++)
            {
                if (_Bonuses[i] != 0)
                {
                    _possibleBonus.Add(_Bonuses[i]);
                }
            }

            print(_possibleBonus.Count);
            // The counter and countdown have already advanced here, so with no temporary bonus
            // this upgrade passes without a permanent bonus and the room label is not rewritten.
            if (_possibleBonus.Count == 0)
            {
                return;
            }

            // Random.Range with integers excludes the upper bound, so every candidate is reachable
            // and equally likely.
            _BonusesPermanents.Add(_possibleBonus[Random.Range(0, _possibleBonus.Count)]);
            // The new permanent bonus takes effect now as well as on every later scene load.
            Invoke("Bonus" + _BonusesPermanents[_BonusesPermanents.Count - 1], 0f);
            GameObject.Find("RoomDebug").GetComponent<Text>().text = _Manager._RoomToNextUpgrade + " rooms unitl next upgrade";
        }
    }

    /// <summary>
    /// NewLine true starts the text on a fresh line; false continues the current line, as SetWeapon
    /// does for the tier word. _TempBonus must already be set by AttributeBonuses.
    /// </summary>
    private void AddText(string textToAdd, bool NewLine = true)
    {
        if (NewLine)
        {
            _TempBonus.text += "\n";
        }
        _TempBonus.text += textToAdd;
    }

    void OnLevelWasLoaded()
    {
        // Unity calls this after a scene loads; the actual work is deferred through the wait
        // coroutine.
        StartCoroutine(wait());
    }

    IEnumerator wait()
    {
        // The half-second wait lets the loaded scene finish its Awake and Start calls before the
        // label is looked up by name and stats are changed.
        yield return new WaitForSeconds(0.5f);
        AttributeBonuses();
    }

    private void AttributeBonuses()
    {
        transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        PlaySound._PlaySound.PlayOneSound("rituel");
        _TempBonus = GameObject.Find("TempBonus").GetComponent<Text>();
        _TempBonus.text = string.Empty;
        // The weapon line is written before the temporary heading, so it sits above that section.
        SetWeapon(_Bonuses[0]);
        AddText("Temporary Bonuses : ", true);
        // Starts at 1 because slot 0 was handled by SetWeapon.
        for (int i = 1; i < _Bonuses.Length; i++)
        {
            SetBonuses(_Bonuses[i]);
        }
        StartCoroutine(permaBonuses());
    }

    IEnumerator permaBonuses()
    {
        // Invoke with a zero delay runs the method on a later update rather than inline, so this
        // wait lets the temporary bonuses write their lines before the permanent heading appears.
        yield return new WaitForSeconds(0.25f);
        AddText("\nPermanent Bonuses : ", true);
        for (int i = 0; i < _BonusesPermanents.Count; i++)
        {
            SetBonuses(_BonusesPermanents[i]);
        }
    }

    private void SetWeapon(int _Value)
    {
        // Value 0 means no weapon was chosen, so the previous weapon is kept with no tier bonus.
        if (_Value == 0)
        {
            CharacterStats._Stats._WeaponType = _PreviousWeapon;
            AddText("1) Weapon : " + _PreviousWeapon.ToString(), true);
            _PreviousWeapon = CharacterStats._Stats._WeaponType;
            return;
        }

        // The remainder picks the weapon: 1 sword, 2 staff, 3 axe, 0 bow. A negative value has a
        // negative remainder in C#, matches none of these and keeps the current weapon.
        if (_Value % 4 == 1)
        {
            CharacterStats._Stats._WeaponType = WEAPONTYPE.SWORD;
            AddText("1) Weapon : SWORD", true);
        }
        else if (_Value % 4 == 2)
        {
            CharacterStats._Stats._WeaponType = WEAPONTYPE.STAFF;
            AddText("1) Weapon : STAFF", true);
        }
        else if (_Value % 4 == 3)
        {
            CharacterStats._Stats._WeaponType = WEAPONTYPE.AXE;
            AddText("1) Weapon : AXE", true);
        }
        else if (_Value % 4 == 0)
        {
            CharacterStats._Stats._WeaponType = WEAPONTYPE.BOW;
            AddText("1) Weapon : BOW", true);
        }


        // The tier comes in steps of five and adds damage and attack speed on top of the current
        // stats. Example: 13 gives 13 % 4 = 1, a sword, and falls in 10 to 14, the improved tier,
        // adding 30 damage and 0.1 attack speed. Values 1 to 4 are basic and add nothing; 45 and
        // above are godly.
        if (_Value < 5)
        {
            AddText(" basic", false);
            
        }
        else if (_Value < 10)
        {
            CharacterStats._Stats._PLayerDamages += 20f;
            CharacterStats._Stats._PlayerAttackSpeed += 0.1f;
            AddText(" normal", false);
        }
        else if (_Value < 15)
        {
            CharacterStats._Stats._PLayerDamages += 30f;
            CharacterStats._Stats._PlayerAttackSpeed += 0.1f;
            AddText(" improved", false);
        }
        else if (_Value < 20)
        {
            CharacterStats._Stats._PLayerDamages += 40f;
            CharacterStats._Stats._PlayerAttackSpeed += 0.1f;
            AddText(" advanced", false);
        }
        else if (_Value < 25)
        {
            CharacterStats._Stats._PLayerDamages += 50f;
            CharacterStats._Stats._PlayerAttackSpeed += 0.2f;
            AddText(" sharpened", false);
        }
        else if (_Value < 30)
        {
            CharacterStats._Stats._PLayerDamages += 60f;                
            CharacterStats._Stats._PlayerAttackSpeed += 0.3f;
            AddText(" exelent", false);
        }
        else if (_Value < 35)
        {
            CharacterStats._Stats._PLayerDamages += 70f;
            CharacterStats._Stats._PlayerAttackSpeed += 0.4f;
            AddText(" elite", false);
        }
        else if (_Value < 40)
        {
            CharacterStats._Stats._PLayerDamages += 80f;
            CharacterStats._Stats._PlayerAttackSpeed += 0.6f;
            AddText(" unique", false);
        }
        else if (_Value < 45)
        {
            CharacterStats._Stats._PLayerDamages += 90f;
            CharacterStats._Stats._PlayerAttackSpeed += 0.8f;
            AddText(" legendary", false);
        }
        else
        {
            CharacterStats._Stats._PLayerDamages += 100f;
            CharacterStats._Stats._PlayerAttackSpeed += 1f;
            AddText(" godly", false);
        }
        // Remembered so a later load with slot 0 empty keeps this weapon.
        _PreviousWeapon = CharacterStats._Stats._WeaponType;
    }

    private void SetSecondary(int _Value)
    {

    }

    /// <summary>
    /// A bonus is found by method name, so each stored index must match a BonusN method exactly;
    /// renaming or renumbering one changes which effect every stored index applies.
    /// </summary>
    private void SetBonuses(int BonusIndex)
    {
        Invoke("Bonus" + BonusIndex, 0f);
        
    }

    /// <summary>
    /// Index 0 marks an empty slot, so it changes nothing and writes no line.
    /// </summary>
    private void Bonus0()
    {

    }

    /// <summary>
    /// Each BonusN adds fixed amounts to fields of the shared CharacterStats instance and appends
    /// one line to the label, so applying the same index twice doubles the gain.
    /// </summary>
    private void Bonus1()
    {
        CharacterStats._Stats._PLayerDamages += 10f;
        AddText("You feel slightly more powerful");
    }

    private void Bonus2()
    {
        CharacterStats._Stats._PlayerAttackSpeed += 0.2f;
        AddText("Your weapon is less heavy");
    }

    private void Bonus3()
    {
        CharacterStats._Stats._StartingLife += 200f;
        AddText("You feel a little more energized");
    }

    private void Bonus4()
    {
        CharacterStats._Stats._PlayerSpeed += 0.2f;
        AddText("Your feet feel slightly lighter");
    }

    private void Bonus5()
    {
        CharacterStats._Stats._DamagesResist += 5f;
        AddText("You feel more sturdy");
    }

    private void Bonus6()
    {
        CharacterStats._Stats._Knockback += 0.5f;
        AddText("It is easier to push the ennemies back");
    }

    private void Bonus7()
    {
        CharacterStats._Stats._KnockbackResist += 0.5f;
        AddText("You stand your ground better");
    }

    private void Bonus8()
    {
        AddText("You can stun the ennemies");
    }

    private void Bonus9()
    {
        CharacterStats._Stats._StunTime += .5f;
        CharacterStats._Stats._StunChance += 5f;
        AddText("You can stun the ennemies for longer");
    }

    private void Bonus10()
    {
        CharacterStats._Stats._CriticalHitChance += 5f;
        AddText("You feel critical");
    }

    private void Bonus11()
    {
        CharacterStats._Stats._LifeLeech += 5f;
        AddText("You thirst for blood");
    }

    private void Bonus12()
    {
        CharacterStats._Stats._PLayerDamages += 10f;
        CharacterStats._Stats._PlayerAttackSpeed += 0.2f;
        AddText("swift killer");
    }

    private void Bonus13()
    {
        CharacterStats._Stats._PoisonDamages += 50f;
        CharacterStats._Stats._PoisonChance += 15f;
        AddText("The poison is more potent");
    }

    private void Bonus14()
    {
        CharacterStats._Stats._PlayerSpeed += 0.8f;
        AddText("Your feet feel lighter");
    }

    private void Bonus15()
    {
        CharacterStats._Stats._KOChance += 2f;
        AddText("The god of Death may help you sometime");
    }

    private void Bonus16()
    {
        CharacterStats._Stats._PLayerDamages += 30f;
        AddText("Your feel more powerful");
    }

    private void Bonus17()
    {
        CharacterStats._Stats._PlayerAttackSpeed += 0.8f;
        AddText("Your weapon is lighter");
    }

    private void Bonus18()
    {
        CharacterStats._Stats._StartingLife += 500f;
        AddText("You feel lively");
    }

    private void Bonus19()
    {
        CharacterStats._Stats._PLayerDamages += 35f;
        AddText("You feel even more powerful");
    }

    private void Bonus20()
    {
        CharacterStats._Stats._DamagesResist += 30f;
        AddText("You feel sturdier");
    }

    private void Bonus21()
    {
        CharacterStats._Stats._Knockback += 2f;
        AddText("You can push the ennemies farther");
    }

    private void Bonus22()
    {
        CharacterStats._Stats._KnockbackResist += 2f;
        AddText("You are hard to move");
    }

    private void Bonus23()
    {
        CharacterStats._Stats._LifeLeech += 10f;
        AddText("Blood is sweet");
    }

    private void Bonus24()
    {
        CharacterStats._Stats._StunTime += .5f;
        CharacterStats._Stats._StunChance += 15f;
        AddText("Ennemies are stunned for longer");
    }

    private void Bonus25()
    {
        CharacterStats._Stats._CriticalHitChance += 15f;
        AddText("A new type of critique");
    }

    private void Bonus26()
    {
        CharacterStats._Stats._LifeLeech += 15f;
        AddText("Your thirst for blood grows");
    }

    private void Bonus27()
    {
        CharacterStats._Stats._StartingLife += 500f;
        CharacterStats._Stats._DamagesResist += 20f;
        AddText("TheTank!");
    }

    private void Bonus28()
    {
        CharacterStats._Stats._PoisonDamages += 30f;
        CharacterStats._Stats._PoisonChance += 25f;
        AddText("The poison is lethal");
    }

    private void Bonus29()
    {
        CharacterStats._Stats._PlayerSpeed += 1.2f;
        AddText("You can run");
    }

    private void Bonus30()
    {
        CharacterStats._Stats._KOChance += 1f;
        AddText("The god of Death may help you sometime");
    }

    private void Bonus31()
    {
        CharacterStats._Stats._PLayerDamages += 70f;
        AddText("Your strenght grows exponentially");
    }

    private void Bonus32()
    {
        CharacterStats._Stats._PlayerAttackSpeed += 1.2f;
        AddText("Your weapon moves on its own");
    }

    private void Bonus33()
    {
        CharacterStats._Stats._StartingLife += 1200f;
        AddText("Life is life");
    }

    private void Bonus34()
    {
        CharacterStats._Stats._CriticalHitChance += 20f;
        AddText("Sometimes, you hit harder");
    }

    private void Bonus35()
    {
        CharacterStats._Stats._DamagesResist += 70f;
        AddText("Your skin is thicker");
    }

    private void Bonus36()
    {
        CharacterStats._Stats._Knockback += 2.5f;
        AddText("You can keep the ennemies at bay");
    }

    private void Bonus37()
    {
        CharacterStats._Stats._KnockbackResist += 2.5f;
        AddText("You are stuck in the ground");
    }

    private void Bonus38()
    {
        CharacterStats._Stats._PLayerDamages += 25f;
        CharacterStats._Stats._PlayerSpeed += 1f;
        AddText("Gota go fast!");
    }

    private void Bonus39()
    {
        CharacterStats._Stats._StunTime += 2f;
        CharacterStats._Stats._StunChance += 25f;
        AddText("Ennemies stay disoriented for longer");
    }

    private void Bonus40()
    {
        CharacterStats._Stats._CriticalHitChance += 30f;
        AddText("Monsters give me the crits");
    }

    private void Bonus41()
    {
        CharacterStats._Stats._LifeLeech += 25f;
        AddText("Bloody hell");
    }

    private void Bonus42()
    {
        CharacterStats._Stats._PLayerDamages += 42f;
        CharacterStats._Stats._PlayerAttackSpeed += 4.2f;
        CharacterStats._Stats._PlayerSpeed += 4.2f;
        AddText("Good answer");
    }

    private void Bonus43()
    {
        CharacterStats._Stats._PoisonDamages += 45f;
        CharacterStats._Stats._PoisonChance += 42f;
        AddText("Sly killer");
    }

    private void Bonus44()
    {
        CharacterStats._Stats._PlayerSpeed += 2.5f;
        AddText("Hermes' Shoes");
    }

    private void Bonus45()
    {
        CharacterStats._Stats._KOChance += 2f;
        AddText("The god of Death grows fond of you");
    }

    private void Bonus46()
    {
        CharacterStats._Stats._PLayerDamages += 100f;
        AddText("The power flows through you");
    }

    private void Bonus47()
    {
        CharacterStats._Stats._StartingLife += 2000f;
        AddText("You feel rejuvenated");
    }

    private void Bonus48()
    {
        CharacterStats._Stats._PlayerAttackSpeed += 4f;
        AddText("You can swing your sword");
    }

    private void Bonus49()
    {
        CharacterStats._Stats._PoisonDamages += 50f;
        CharacterStats._Stats._PoisonChance += 75f;
        AddText("Mortal mixture");
    }

    /// <summary>
    /// Bonus50 is the highest index with a method here; a larger index finds no method to invoke.
    /// </summary>
    private void Bonus50()
    {
        CharacterStats._Stats._PLayerDamages += 200f;
        AddText("The force is strong in this one");
    }
}
