/*
 * Animates one weapon hit: WeaponAnimation aims the object along the look direction, then picks a
 * motion by weapon type, each of which ends by destroying the object. Hands thrust out from the
 * player, sword and staff sweep 90 and 360 degree arcs, the axe swings with its collider off, and
 * the bow travels as a projectile; durations shrink as attack speed grows.
 */
using System.Collections;
using UnityEngine;

public class WeaponBehaviour: MonoBehaviour {

	// Declare Variables
	LOOKDIRECTION _Direction;
	Vector3       _Pos;
	Transform     _PlayerTr;
	public float  _HandRange = .5f;

	void Awake()
	{
	}

	void Update()
	{
	}

	public void WeaponAnimation(LOOKDIRECTION Direction)
	{
		_Direction = Direction;
        _PlayerTr = FindObjectOfType<CharacterMove>().transform;
		// On regarde ou l'on doit shoot
		switch (_Direction)
		{
			case LOOKDIRECTION.UP :
			transform.LookAt(transform.position + Vector3.left);
			break;
			case LOOKDIRECTION.DOWN :
			transform.LookAt(transform.position - Vector3.left);
			break;
			case LOOKDIRECTION.LEFT :
			transform.LookAt(transform.position - Vector3.forward);
			break;
			case LOOKDIRECTION.RIGHT :
			transform.LookAt(transform.position + Vector3.forward);
			break;
		}
		
		transform.Rotate(90, 0, 0);


		// On switch sur le type d'attaque
		switch (CharacterStats._Stats._WeaponType)
		{
			case WEAPONTYPE.HANDS :
			HandAnimation();
			break;
			case WEAPONTYPE.SWORD :
			SwordAnimation();
			break;
			case WEAPONTYPE.STAFF :
			StaffAnimation();
			break;
			case WEAPONTYPE.AXE :
			AxeAnimation();
			break;
			case WEAPONTYPE.BOW :
			ArrowAnimation();
			break;
		}

	}

	/// <summary>
	/// Anime le hit des Mains
	/// </summary>
	void HandAnimation()
	{
		Destroy(gameObject, 1.1f / CharacterStats._Stats._PlayerAttackSpeed);
		StartCoroutine(TranslateToPos());
	}

	/// <summary>
	/// Anime le hit de l epee
	/// </summary>
	void SwordAnimation()
	{
		StartCoroutine(RotateAngle(90));
	}

	/// <summary>
	/// Anime le hit du baton
	/// </summary>
	void StaffAnimation()
	{
		StartCoroutine(RotateAngle(360));
	}

	void AxeAnimation()
	{
		StartCoroutine(AxeAnim(90));
	}

	void ArrowAnimation()
	{
		Destroy(gameObject, 2f);
		GetComponent <ProjectileBehaviour>().SetDestination(transform.position + transform.right);
	}

	/// <summary>
	/// Mouvement lineaire
	/// </summary>
	IEnumerator TranslateToPos()
	{
		// Hands get two timed destroys and the earlier one wins, here 0.5 / attack speed, so a
		// speed of 2 ends the thrust after 0.25 seconds.
		Destroy(gameObject, 0.5f / CharacterStats._Stats._PlayerAttackSpeed);
		Vector3 _RealPos = Vector3.zero;
		while (true)
		{
			yield return null;
			// The offset grows along local right and is re-anchored to the player each frame, so
			// the fist follows a moving player.
			_RealPos += transform.right * (Time.deltaTime * CharacterStats._Stats._PlayerAttackSpeed * _HandRange);
			transform.position = _PlayerTr.position + _RealPos;
		}
	}

	/// <summary>
	/// Mouvement circulaire
	/// </summary>
	IEnumerator RotateAngle(float Value)
	{
		// Starting 45 degrees back centres a 90 degree sweep on the aim; at Value × speed × 2
		// degrees per second, any arc lasts 0.5 / speed seconds.
		transform.Rotate(0, 0, -45);
		float Angle = 0;
		while (Angle < Value)
		{
			yield return null;
			transform.position = _PlayerTr.position;
			transform.Rotate(0, 0,
				Time.deltaTime * Value * CharacterStats._Stats._PlayerAttackSpeed *
				2);
			Angle += Time.deltaTime * Value * CharacterStats._Stats._PlayerAttackSpeed * 2;
		}

		Destroy(gameObject);
	}

	IEnumerator AxeAnim(float Value)
	{
		transform.Rotate(0, 90, 0);
		float Angle = 0;
		// The collider stays off during the swing, so the hit lands only after the 0.25 / speed
		// second swing ends.
		GetComponent <SphereCollider>().enabled = false;
		while (Angle < Value)
		{
			yield return null;
			transform.position = _PlayerTr.position;
			transform.Rotate(0, -Time.deltaTime * Value * CharacterStats._Stats._PlayerAttackSpeed * 4,
				0);
			Angle += Time.deltaTime * Value * CharacterStats._Stats._PlayerAttackSpeed * 4;
		}

		GetComponent <SphereCollider>().enabled = true;
		transform.GetChild(1).GetComponent <ParticleSystem>().Play();
		// The particle child is detached after its one-second destroy is scheduled, so it outlives
		// the weapon destroyed 0.1 seconds later.
		Destroy(transform.GetChild(1).gameObject, 1);
		transform.GetChild(1).SetParent(null);
		Destroy(gameObject, 0.1f);
	}
}

public enum LOOKDIRECTION
{
	UP,
	DOWN,
	LEFT,
	RIGHT
}

public enum WEAPONTYPE
{
	HANDS,
	SWORD,
	STAFF,
	AXE,
	BOW
}
