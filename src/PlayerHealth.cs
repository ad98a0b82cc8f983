/*
 * Holds the player's health and ends the game once a hit takes it to -1 or lower; maximum and
 * minimum swap about every two seconds.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour {
	private static PlayerHealth Instance;

	public static PlayerHealth instance {
		get{ return Instance;}
	}

	public float playerHealth;
	public float damageFactor;
	public float maximum = 100f;
	public float minimum;

	static float t= 0.0f;
	
	void Awake()
	{
		Instance = this;
	}
	
	void Start () {
		minimum = maximum = playerHealth;
	}
	
	void Update () {
		t += 0.5f * Time.deltaTime;
		if (t > 1f)
		{
			float temp = maximum;
			maximum = minimum;
			minimum = temp;
			t = 0.0f;
		}
	}
	
	public void ReduceHealth()
	{
		playerHealth -= damageFactor;
		minimum = playerHealth;
		t = 0.0f;
		// Example: with 100 health and damageFactor 25, the fifth hit gives -25 and ends the game,
		// while 0 does not.
		if (playerHealth <= -1f)
		{
			GuiManager.instance.OnGameOver();
		}
	}
}
