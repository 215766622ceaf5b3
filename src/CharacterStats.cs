/*
 * Holds the player's movement and combat numbers in one instance reached through the static
 * _Stats, which other components read and BonusManager adds to. The first instance to wake claims
 * _Stats; any later one removes only this component and leaves its GameObject.
 */
using UnityEngine;

public class CharacterStats : MonoBehaviour
{
    public static CharacterStats _Stats;

    public float _PlayerSpeed = 1f;
    public float _PlayerAttackSpeed = 1f;
    public float _PLayerDamages = 1f;
    public float _Knockback = 1f;
    public float _KnockbackResist = 0f;
    public float _StartingLife = 1000f;
    public float _DamagesResist = 0f;
    public float _MonsterStatIncreasePerRoom = 0.05f;
    public float _PoisonDamages = 0f;
    public float _LifeLeech = 0f;
    public float _StunChance = 0f;
    public float _KOChance = 0f;
    public float _PoisonChance = 0f;
    public float _StunTime = 0f;
    public float _CriticalHitChance = 0f;
    public WEAPONTYPE _WeaponType;

	// Use this for initialization
	void Awake ()
    {
        if (_Stats == null)
        {
            _Stats = this;
        }
        else
        {
            Destroy(this);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
