/*
 * Lets the player pick up a dropped item after a half-second delay, adding one to its inventory
 * count and destroying the object.
 */
using System.Collections;
using UnityEngine;

public class LootBehaviour: MonoBehaviour {
	bool _CanBeCollected;

	void Awake()
	{
		StartCoroutine(Collect());
	}

	void Update()
	{
	}

	// Loot ramasser
	void OnTriggerEnter(Collider _Coll)
	{
		if (_CanBeCollected == false)
			return;
		if (_Coll.tag == "Player")
		{
			PlaySound._PlaySound.PlayOneSound("parade");
			// The name must parse as an int; LifeManager.LootItem names each drop by its loot
			// index.
			FindObjectOfType <InventoryManager> ()._Inventory[int.Parse(name)]++;
			Destroy(gameObject);
		}
	}

	/// <summary>
	///     Attends 0.5 avant d etre lootable
	/// </summary>
	IEnumerator Collect()
	{
		yield return new WaitForSeconds(0.5f);
		_CanBeCollected = true;
	}
}
