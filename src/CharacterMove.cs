/*
 * Sets the player's rigidbody velocity from the raw movement axes every physics step and drives
 * the animator's walking and facing-right flags.
 */
using UnityEngine;

public class CharacterMove : MonoBehaviour
{
    private Rigidbody _Rigidbody;
    private Animator _Animator;

	// Use this for initialization
	void Awake ()
    {
        _Rigidbody = GetComponent<Rigidbody>();
        _Animator = GetComponentInChildren<Animator>();
	}
	
	// Update is called once per frame
	void Update ()
    {
	    
	}

    void FixedUpdate()
    {
        Vector3 _input = new Vector3(Input.GetAxisRaw("Horizontal"), 0, Input.GetAxisRaw("Vertical"));
        // Normalizing keeps diagonal speed equal to straight speed; a speed stat of 1.2 gives 6
        // units per second.
        _Rigidbody.velocity = _input.normalized * 5 * CharacterStats._Stats._PlayerSpeed;
        _Animator.SetBool("Walk", _input.magnitude != 0);
        _Animator.SetBool("Droite", _input.x > 0);
    }
}
