/*
 * Fires an attack toward the held arrow key, limited by a cooldown. Update picks the direction,
 * and AttackWithWeapon starts the cooldown. It then turns the weapon type in the shared
 * CharacterStats instance into a Resources prefab name, spawns that prefab at the player and
 * passes it the direction.
 */
using System.Collections;
using UnityEngine;

public class Attack : MonoBehaviour
{
    private bool _CanAttack = true;
    private Rigidbody _Rigidbody;
    public WEAPONTYPE _WeaponType;
    private LOOKDIRECTION _LookDirection = LOOKDIRECTION.RIGHT;

    // Use this for initialization
    private void Awake()
    {
        _Rigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    private void Update()
    {
        // One attack a frame: with several arrow keys held, the first in this order is used.
        if (_CanAttack)
        {
            if (Input.GetKey(KeyCode.UpArrow))
            {
                _LookDirection = LOOKDIRECTION.UP;
                AttackWithWeapon();
            }
            else if (Input.GetKey(KeyCode.DownArrow))
            {
                _LookDirection = LOOKDIRECTION.DOWN;
                AttackWithWeapon();
            }
            else if (Input.GetKey(KeyCode.LeftArrow))
            {
                _LookDirection = LOOKDIRECTION.LEFT;
                AttackWithWeapon();
            }
            else if (Input.GetKey(KeyCode.RightArrow))
            {
                _LookDirection = LOOKDIRECTION.RIGHT;
                AttackWithWeapon();
            }
        }
    }

    private void AttackWithWeapon()
    {
        // The coroutine runs up to its first yield right away, so _CanAttack is already false
        // before this method returns.
        StartCoroutine(AttackCooldown());
        // Any weapon type the switch does not list keeps this default prefab.
        string WeaponType = "Hand";
        switch (CharacterStats._Stats._WeaponType)
        {
            case WEAPONTYPE.HANDS:
                WeaponType = "Hand";
                break;

            case WEAPONTYPE.SWORD:
                WeaponType = "Sword";
                break;

            case WEAPONTYPE.STAFF:
                WeaponType = "Staff";
                break;
            case WEAPONTYPE.AXE:
                WeaponType = "Axe";
                break;

            // The bow maps to the prefab named Arrow rather than one named after the weapon.
            case WEAPONTYPE.BOW:
                WeaponType = "Arrow";
                break;
        }
        GameObject Weapon = Instantiate(Resources.Load(WeaponType), transform.position, Quaternion.identity) as GameObject;
        Weapon.GetComponent<WeaponBehaviour>().WeaponAnimation(_LookDirection);
    }

    private IEnumerator AttackCooldown()
    {
        _CanAttack = false;
        
        // The wait is the reciprocal of attack speed: speed 1 allows one attack per second, and
        // speed 2.5 waits 0.4 seconds.
        yield return new WaitForSeconds((1f / CharacterStats._Stats._PlayerAttackSpeed));
        _CanAttack = true;
    }
}
