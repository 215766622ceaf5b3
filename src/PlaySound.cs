/*
 * Plays named one-shot sounds from child objects and sets the volume of two looping sources,
 * reached through one static instance.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour {

	public static PlaySound _PlaySound;
	public AudioSource _Zombie;
	public AudioSource _Poulpe;

	void Start(){

		if (_PlaySound == null)
			_PlaySound = this;
		else
			Destroy(this);

	}

	void Update(){
		// Muted every frame; enemies in the player's room raise them again in LateUpdate, which
		// runs after all Updates.
		ChangeVolumePoulpe(0);
		ChangeVolumeZombie(0);
	}

	public void PlayOneSound(string sound){
		
		transform.Find("SND_" + sound + " (1)").GetComponent<AudioSource>().Play();

	} 
	public void ChangeVolumeZombie(float Value)
	{
		_Zombie.volume = Value;		
	}
	public void ChangeVolumePoulpe(float Value)
	{
		_Poulpe.volume = Value;		
	}
}
