/*
 * Moves the object a fixed distance each frame along the direction to the point given to
 * SetDestination, and destroys it on touching anything not tagged Ennemi.
 */
using UnityEngine;

public class ProjectileBehaviour: MonoBehaviour {
	Vector3      _Direction;
	public float _Speed = 1;

	void Start()
	{
	}

	void Update()
	{
		transform.position += _Direction.normalized * _Speed;	
	}

	public void SetDestination(Vector3 Dest)
	{
		_Direction = Dest - transform.position;
	}

	void OnTriggerEnter(Collider _Coll)
	{
		if (_Coll.tag == "Ennemi")
			return;
		Destroy(gameObject);
	}
	void OnCollisionEnter(Collision _Coll)
	{
		if (_Coll.transform.tag == "Ennemi")
			return;
		Destroy(gameObject);
	}
}
