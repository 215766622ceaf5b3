/*
 * Drives an enemy each frame according to its type: a melee enemy steers straight at the player,
 * while a ranged one stops, fires a projectile and waits a randomized cooldown. Both act only
 * while the player's current room index selects the room this enemy belongs to, which Start finds
 * from the enemy's grandparent and that room's parent. Stunned, toggled by LifeManager, skips all
 * of this, and speed and cooldown scale with the room index.
 */
using System.Collections;
using UnityEngine;

public class OpponentBehaviour: MonoBehaviour {
	public BEHAVIOURTYPE _Type;

	public float   _CooldownTime = 1;
	public float   _Speed        = 1;
	public Vector3 _Direction;
	Transform _Player;
	Rigidbody _Rigidbody;
	public bool Stunned;
    bool _Cooldown;
    public LayerMask _Layers;

    public GameObject _Room;
    public GameObject _RoomContainer;

	void Awake()
	{
		_Player   = GameObject.FindGameObjectWithTag("Player").transform;
		_Rigidbody = GetComponent <Rigidbody>();
	}

	void FixedUpdate()
	{
	}

	void Start()
	{
		// Expects the hierarchy room, then a holder object, then this enemy, with rooms ordered
		// under one container by index.
		_Room = transform.parent.parent.gameObject;
		_RoomContainer = _Room.transform.parent.gameObject;
	}

	void Update()
	{
		// Si l'opposant et stun stop le process
		if (Stunned)
			return;
		
		// Switch sur le type de monstre
		switch (_Type)
		{
			// SI il est CAC
			case BEHAVIOURTYPE.CAC :
			CACBehaviour();
			break;

            case BEHAVIOURTYPE.DISTANCE:
            DistanceBehaviour();
            break;
		}

		
	}

	// Override Behaviour du CAC
	void CACBehaviour()
	{
		GetDestination();
	}

	public void GetDestination()
	{
		if(_Room == null) return;
		// Compares the container's child at the player's room index with this room, so enemies
		// elsewhere are not steered.
		if(_RoomContainer.transform.GetChild(_Player.GetComponent<ChangeRoom>()._RoomIndex).gameObject != _Room)
			return;
		GoToDestination(_Player.position);
	}

	void GoToDestination(Vector3 _Destination)
	{
        
        // Replaces the target's height with the enemy's own y, keeping the velocity horizontal.
        _Direction = new Vector3(_Destination.x, transform.position.y, _Destination.z) - transform.position;
        _Rigidbody.velocity = _Direction.normalized * _Speed * (1 + _Player.GetComponent < ChangeRoom > ()._RoomIndex * CharacterStats._Stats._MonsterStatIncreasePerRoom);
	}

	/// <summary>
	///     Override behaviour a distance
	/// </summary>
	void DistanceBehaviour()
	{
		// Si le monstre est en cooldown
		if (_Cooldown == true)
			return;
		if(_RoomContainer.transform.GetChild(_Player.GetComponent<ChangeRoom>()._RoomIndex).gameObject != _Room)
			return;
		_Rigidbody.velocity = Vector3.zero;
		ShootAt(_Player.position);
		StartCoroutine(wait());
	}
	void LateUpdate()
    {
		if(_Room == null) return;
		if(_RoomContainer.transform.GetChild(_Player.GetComponent<ChangeRoom>()._RoomIndex).gameObject != _Room)
			return;

		if(_Type == BEHAVIOURTYPE.CAC)
			PlaySound._PlaySound.ChangeVolumeZombie(1f);
		else
			PlaySound._PlaySound.ChangeVolumePoulpe(1f);
    }
	void ShootAt(Vector3 _Target)
	{
		GameObject _Shoot = (GameObject) Instantiate(Resources.Load("FireBall"), transform.position,
			Quaternion.identity);
		_Shoot.GetComponent <ProjectileBehaviour>().SetDestination(_Target);
		PlaySound._PlaySound.PlayOneSound("feu");
	}

	IEnumerator wait()
	{
		_Cooldown = true;
		float _RandomFactor = Random.Range(.8f, 1.2f);
		// Example: cooldown 1, room index 2, increase 0.1 and random factor 1.1 give 1 × 1.2 × 1.1
		// = 1.32 seconds.
		yield return new WaitForSeconds(
			_CooldownTime * (1 + _Player.GetComponent <ChangeRoom>()._RoomIndex * CharacterStats._Stats._MonsterStatIncreasePerRoom) * _RandomFactor);
		_Cooldown = false;
	}
}

public enum BEHAVIOURTYPE
{
	CAC,
	DISTANCE
}
