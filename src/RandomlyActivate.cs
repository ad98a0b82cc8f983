/*
 * Plays a random clip from zombieSounds, looping it when isPlayOnLoop is set, and can switch to a
 * hit sound that plays once.
 */
using UnityEngine;


[RequireComponent(typeof(AudioSource))]
public class RandomlyActivate : MonoBehaviour {
	
	public AudioSource zombieAD;
	public AudioClip[] zombieSounds;
	public bool isPlayOnLoop;
	public AudioClip hitSound;

	void Start () {
		zombieAD = GetComponent<AudioSource>();
		if (isPlayOnLoop)
		{
			zombieAD.loop=true;
		}
		ActivateRandom();
	}
	
	void Update () {
		
	}
	
	public void ActivateRandom()
	{
		if (isPlayOnLoop)
		{
			zombieAD.loop=true;
		}
		// The int overload excludes the maximum, so any index of the array can be picked; with an
		// empty array, the indexing throws.
		int index = Random.Range(0,zombieSounds.Length);
		zombieAD.clip = zombieSounds[index];
		zombieAD.Play();
	}

	public void HitSound()
	{
		zombieAD.loop =false;
		zombieAD.clip = hitSound;
		zombieAD.Play();
	}
}
