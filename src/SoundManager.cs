using UnityEngine;

public class SoundManager : MonoBehaviour {

	public static SoundManager instance;

	public AudioSource ButtonAudioSource;
	public AudioSource RunningAudioSource;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The running sound loops while the value is above 0 and stops at 0.
	/// </summary>
	public void PlayerRunning(float value)
	{
		if (value > 0)
		{
			if (!RunningAudioSource.isPlaying)
			{
				RunningAudioSource.loop = true;
				RunningAudioSource.Play();
			}
		}
		else
		{
			RunningAudioSource.Stop();
		}
	}
}
