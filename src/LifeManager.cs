using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds the health of either the player or a monster, chosen by the object's tag, and applies
/// contact damage, weapon hits, knockback and the on-hit effects.
/// </summary>
public class LifeManager: MonoBehaviour {
	// Decalre Variables
	// Text Refereces
	Text      _LifeDebug;
	Rigidbody _Rigidbody;
	Transform _PlayerTr;

	private float BaseDamages = 100;
	public float  _Life = 100;
	public bool   _invincibility;

	public AnimationCurve DamageReduction;
	public AnimationCurve _KnockBackResist;
	public AnimationCurve _LootChance;
	static Dictionary <string, int> _Counts;


	void Awake()
	{
		_Rigidbody        = GetComponent <Rigidbody>();
		_PlayerTr         = GameObject.FindGameObjectWithTag("Player").transform;
		_LifeDebug        = GameObject.Find("LifeDebug").GetComponent <Text>();
		if (transform.tag == "Player")
		{
            // The player's life is set one second later from the character stats instead of here.
            StartCoroutine(WaitToGetStats());
            
		}
		else
        {
            // Monsters scale with the player's room index, e.g. room 3 with a 0.1 increase per
            // room gives 100 * 1.3 = 130 life.
            _Life *= 1 + _PlayerTr.GetComponent<ChangeRoom>()._RoomIndex * CharacterStats._Stats._MonsterStatIncreasePerRoom;
        }
	}

	void Update()
	{
		// Death is checked every frame, so anything that drops life to zero or below (including
		// KO) is handled on the next Update.
		if (_Life <= 0)
		{
			switch (transform.tag)
			{
				case "Player" :
				// Reset les bonus d'upgrades
				BonusManager._Manager._RoomToNextUpgrade   = 10;
				BonusManager._Manager._RoomUpgradeCount    = 0;
				// A player death wipes the upgrade progress and permanent bonuses before reloading
				// scene 0.
				BonusManager._Manager._BonusesPermanents   = new List <int> ();
				BonusManager._Manager._PreviousWeapon      = WEAPONTYPE.HANDS;

				// Reload la scene
				SceneManager.LoadScene(0);
				break;

				case "Ennemi" :
				// Loot is rolled before Destroy so it spawns at the monster's last position.
				LootItem(); // Lance le call de Item Loot
                Destroy(gameObject);
				break;
			}
		}
	}

	void OnCollisionStay(Collision _Coll)
	{
		// On verif une colision d'ennemi si l'on est un joueur
		if (_Coll.transform.tag == "Ennemi" &&  transform.tag == "Player")
		{
            // Ranged monsters deal no contact damage; only their projectiles hurt.
            if(_Coll.transform.GetComponent<OpponentBehaviour>()._Type == BEHAVIOURTYPE.DISTANCE)
                return;
            EnnemiColision(_Coll.transform.position);
		}
	}

	// Fonction apelée lors du call
	void EnnemiColision(Vector3 _pos)
	{
		// Si l'on vien de se faire toucher
		if (_invincibility == true)
			return;

		// on ajoute la perte de vie à notre vie
		ChangeLife((-BaseDamages + DamageReduction.Evaluate(CharacterStats._Stats._DamagesResist)) * (1 + ( GetComponent<ChangeRoom>()._RoomIndex * CharacterStats._Stats._MonsterStatIncreasePerRoom)));

		// Lance l'anim de hit et d'invincibility
		GetHit(_pos);

		// Update le text en INGAME du joueur
		_LifeDebug.text = "Life : " + _Life;
	}

	// Fonction a apeller lorsque l'on entre dans un trigger Damage
	// Ex : getHit d'une attaque des monstre ou du joueur
	void OnTriggerStay(Collider _Coll)
	{

		// Le player a ete toucher
		if (_Coll.transform.tag == "Damage" &&  transform.tag == "Ennemi")
		{
			if (_invincibility == true)
				return;

			// On verifie si un coup critique est porté
			float _CritMultiplier = 1;
			if (Random.Range(0, 100) < CharacterStats._Stats._CriticalHitChance)
			{
				_CritMultiplier = 1.5f;
				
				GameObject crit = (GameObject) Instantiate(Resources.Load("CritDamage"), transform.position,
					Quaternion.identity);
				Destroy(crit, 3);
			}

			// On ajoute la perte de vie à notre vie avec le bonus du joueur
			ChangeLife(-BaseDamages * (1 + CharacterStats._Stats._PLayerDamages / 100) * _CritMultiplier);

			// Lance l'anim de hit et d'invincibility
			GetHit(_PlayerTr.position);
		}
		
		// Si le monstre a etais touché
		if (_Coll.transform.tag == "Ennemi" &&  transform.tag == "Player")
		{
			EnnemiColision(_Coll.transform.position);
		}
	}

	public void ChangeLife(float _Value)
	{
		// Lance l'anim de hit et d'invincibility
		StartCoroutine(HitAnim());

		// On change notre vie en fonction d'une valeur (Soigné, ou perte de vie)
		_Life += Mathf.RoundToInt(_Value);

		// Si c'est un monstre on update le vol de vie
		if (tag == "Player")
			return;
		// Life leech: _Value is negative on damage, so subtracting a fraction of it heals the
		// player, e.g. a -150 hit with 10 leech gives +15.
		_PlayerTr.GetComponent <LifeManager>()._Life -= _Value * (CharacterStats._Stats._LifeLeech / 100);
		_LifeDebug.text = "Life : " + _PlayerTr.GetComponent <LifeManager>()._Life;
	}

	// Lance l'anim de hit et d'invincibility
	void GetHit(Vector3 Origin)
	{
		// On start l'invincibility
		StartCoroutine(Invincibilityframes());

		// On calcule le knockback dans une direction
		Vector3 _Dir = transform.position - Origin;
		float   _Knockback = 1;

		if (tag == "Player")
		{
			// The resist curve output is scaled up by the room factor, so later rooms push the
			// player harder.
			_Knockback *= _KnockBackResist.Evaluate(CharacterStats._Stats._KnockbackResist) * (1 + ( GetComponent<ChangeRoom>()._RoomIndex * CharacterStats._Stats._MonsterStatIncreasePerRoom));
			PlaySound._PlaySound.PlayOneSound("coup");
		} else
		{
			_Knockback = CharacterStats._Stats._Knockback;

			// Poison
			Poison();
			// Stun
			Stun();
			// KO
			KO();
			// A KO may already have zeroed life; the hit sound is then skipped and only the KO
			// sound plays.
			if (_Life <= 0)
				return;
			string _sound = "poing";
			switch (CharacterStats._Stats._WeaponType)
			{
				case WEAPONTYPE.HANDS :
				_sound = "poing";
				break;
				
				case WEAPONTYPE.SWORD :
				_sound = "epee";
				break;
				
				case WEAPONTYPE.STAFF :
				_sound = "baton";
				break;
				
				case WEAPONTYPE.AXE :
				_sound = "hache";
				break;
				
				case WEAPONTYPE.BOW :
				_sound = "arc";
				break;

			}
			
			PlaySound._PlaySound.PlayOneSound(_sound);
		}
		// On le knockback
		_Rigidbody.AddForce(_Dir.normalized * 1000 * _Knockback, ForceMode.Acceleration);

		
	}

	IEnumerator WaitToGetStats()
	{
		yield return new WaitForSeconds(1);
		_Life         = CharacterStats._Stats._StartingLife;
		_LifeDebug.text = "Life : " + _Life;
	}

	#region Invincibilityframes

	/// <summary>
	/// Half a second of invincibility after any hit, which limits how often the stay callbacks can
	/// deal damage.
	/// </summary>
	IEnumerator Invincibilityframes()
	{
		_invincibility = true;
		yield return new WaitForSeconds(0.5f);
		_invincibility = false;
	}

	#endregion

	#region Poison

	void Poison()
	{
		// Si la Chance de poison n'est pas importante on ne passe pas
		if (CharacterStats._Stats._PoisonChance == 0)
			return;

		// Si ta malchance on ne poison pas
		if (Random.Range(0, 100) > CharacterStats._Stats._PoisonChance)
			return;

		// Si tu s poison on start la coroutine
		StartCoroutine(PoisonDamages());
	}

	IEnumerator PoisonDamages()
	{
		GameObject _PoisonParticles = (GameObject) Instantiate(Resources.Load("Poison"), transform.position,
			Quaternion.identity);
		_PoisonParticles.transform.Rotate(-90, 0, 0);
		_PoisonParticles.transform.SetParent(transform);
		int i = 0;
		// Four ticks, one per second, each scaled by the poison percentage and the player's damage bonus.
		while (i < 4)
		{
			i++;
			yield return new WaitForSeconds(1);
			ChangeLife(CharacterStats._Stats._PoisonDamages / 100 * (1 + CharacterStats._Stats._PLayerDamages / 100) *
				       -BaseDamages);
		}


		Destroy(_PoisonParticles);
	}

	#endregion

	IEnumerator HitAnim()
	{
		

		// Guarde la Couleur du monstre
		SpriteRenderer _spr        = GetComponentInChildren <SpriteRenderer>();
		Color          _baseColor  = _spr.color;

		// Change la couleur d'un frame
		_spr.color = Color.red;
		// The red tint lasts two frames before the stored color is restored.
		yield return null;
		yield return null;

		// Mets la couleur de base
		_spr.color = _baseColor;
	}
	
	#region Loot
	
	// Fonction pour le butin des monstre
	void LootItem()
	{
		// Init Variables
		float _RandomPercent = Random.Range(0f, 100f);
		// The curve maps a 0–100 roll to a loot index; 0 means no drop, any other value loads
		// "Loot/<index>".
		int   _LootIndex     = Mathf.RoundToInt(_LootChance.Evaluate(_RandomPercent));
		if (_LootIndex == 0)
			return;

		GameObject _loot = (GameObject) Instantiate(Resources.Load("Loot/" + _LootIndex), transform.position,
			Quaternion.identity);
		_loot.transform.Rotate(90, 0, 0);
		// The object name carries the item index that LootBehaviour parses on pickup.
		_loot.name = _LootIndex.ToString();
		PlaySound._PlaySound.PlayOneSound("loot");

	}

	#endregion

	#region Stun

	/// <summary>
	///     Calcul si le monstre etourdit le player
	/// </summary>
	void Stun()
	{
		// Si Le monstre a la chance de le faire
		if (Random.Range(0, 100) < CharacterStats._Stats._StunChance)
			StartCoroutine(StunnOpponent());
	}

	IEnumerator StunnOpponent()
	{
		GameObject _StunParticle = (GameObject) Instantiate(Resources.Load("Stun"), transform.position,
			Quaternion.identity);
		_StunParticle.transform.Rotate(-90, 0, 0);
		_StunParticle.transform.SetParent(transform);
		GetComponent <OpponentBehaviour>().Stunned = true;
		yield return new WaitForSeconds(CharacterStats._Stats._StunTime);
		GetComponent <OpponentBehaviour>().Stunned = false;
		Destroy(_StunParticle);
	}

	#endregion

	#region KO

	/// <summary>
	///     Calcul si le monstre KO
	/// </summary>
	void KO()
	{
		// Si Le monstre a la chance de le faire
		if (Random.Range(0, 100) < CharacterStats._Stats._KOChance)
		{
			_Life = 0f;
			PlaySound._PlaySound.PlayOneSound("ko");
		}
    }

	#endregion
}
