using UnityEngine;

public class FakeOpponent : MonoBehaviour
{
    public BEHAVIOURTYPE _Type;

	// Use this for initialization
	void Start ()
    {
        // Any type other than CAC spawns the ranged enemy.
        if (_Type == BEHAVIOURTYPE.CAC)
        {
            // The enemy is placed at y = 0 and takes this object's parent, so ChangeRoom counts it
            // among the room's enemies.
            GameObject Ennemy = Instantiate(Resources.Load("Ennemi CAC"), new Vector3(transform.position.x, 0f, transform.position.z), Quaternion.identity) as GameObject;
            Ennemy.transform.SetParent(transform.parent);
        }
        else
        {
            GameObject Ennemy = Instantiate(Resources.Load("Ennemi Distance"), new Vector3(transform.position.x, 0f, transform.position.z), Quaternion.identity) as GameObject;
            Ennemy.transform.SetParent(transform.parent);
        }
        // Destroy is deferred to the end of the frame, so the parent never briefly has zero
        // children.
        Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
