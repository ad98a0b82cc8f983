/*
 * Moves one flying animal toward a shared target Transform that it keeps relocating, and plays
 * animation clips chosen by the pigon and duck flags. Death hands the body to physics, raises the
 * kill counters on LevelManager and GuiManager, then asks LevelManager to check the level. Start
 * reads the target's position at once, so target must be assigned.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeerAnimator : MonoBehaviour {
	
	private Animation deerAnim;
	public bool isDead;
	public Transform target;
	public Vector3 initialposition;
	public Vector3 targetPosition;
	public float speed;
	public enum deerAnimationState {flyNormal,idleFloor1,walk,deathGoToFallNormal}
	public bool pigon;
	public bool duck;

	public deerAnimationState deerState;
	
	void Start ()
	{
		initialposition = transform.position;
		targetPosition  = target.transform.position;
		deerAnim = GetComponent<Animation>();
		CheckState();
		// Integer overload of Random.Range, so speed is a whole number from 5 to 9.
		speed=Random.Range(5,10);
	
	}
	
	void Update () 
	{
		if (deerState == deerAnimationState.flyNormal && !isDead)
		{
			float step = speed * Time.deltaTime;
			
			transform.position = Vector3.MoveTowards(transform.position, target.transform.position, step);
			transform.LookAt(target);
			
			// On arrival the shared target is moved, so the bird keeps flying: to its start point
			// shifted 20 up and 20 sideways, or, once there, back to the stored target position.
			if(Vector3.Distance(transform.position, target.transform.position) < 2f)
			{
				Vector3 returnPosition = initialposition;
				returnPosition.x=returnPosition.x+20;
				returnPosition.y=returnPosition.y+20;
				// The target was set to exactly this point on the previous arrival, so on the next
				// arrival this test fails and the target goes back to targetPosition; the two
				// points alternate.
				if (target.transform.position != returnPosition)
				{
				target.transform.position = returnPosition;
				}
				else target.transform.position = targetPosition;
				if( SceneManager.GetActiveScene().buildIndex > 9 && SceneManager.GetActiveScene().buildIndex < 13)
				{
				}
			
			}

					
		}
		// Checked every frame, so while the flag stays set, every instance is forced into
		// flyNormal and crossfades its flight clip again.
		if (GuiManager.instance.isFireSound)
		{
		deerState=deerAnimationState.flyNormal;
		CheckState();
		}
	}
	
	public void Idle()
	{
		if (!isDead)
		{
			// Idle, Walk and Run pick the same clip: pigon is tested before duck, both use "fly",
			// and any other animal uses "flyNormal".
			if (pigon)
			{
				deerAnim.CrossFade("fly");
			}
			else if(duck)
			{
				deerAnim.CrossFade("fly");
			}
			else 
			{
				deerAnim.CrossFade("flyNormal");
			}
		}
	}
	
	public void Walk()
	{
		if (!isDead)
		{
			if (pigon)
			{
				deerAnim.CrossFade("fly");
			}
			else if(duck)
			{
				deerAnim.CrossFade("fly");
			}
			else 
			{
				deerAnim.CrossFade("flyNormal");
			}
		}
	}
	
	public void Run()
	{
		if (!isDead)
		{
			if (pigon)
			{
				deerAnim.CrossFade("fly");
			}
			else if(duck)
			{
				deerAnim.CrossFade("fly");
			}
			else 
			{
				deerAnim.CrossFade("flyNormal");
			}
		}
	}
	
	public void Death()
	{
		if (!isDead)
		{
			if (pigon)
			{
				deerAnim.CrossFade("inAirDeathGoToFall");
			}
			else if(duck)
			{
				deerAnim.CrossFade("falling");
			}
			else 
			{
				deerAnim.CrossFade("deathGoToFallNormal");
			}
			this.gameObject.AddComponent<Rigidbody>();
			GetComponent<MapMarker>().isActive = false;
			
			LevelManager.instance.animalKilled++;	
			GuiManager.instance.monstersKilled++;
			// The guard above reads this flag, so each death is counted only once.
			isDead = true;
			
			if(deerState==deerAnimationState.flyNormal)
			{
				if( SceneManager.GetActiveScene().buildIndex > 18 && SceneManager.GetActiveScene().buildIndex < 19)
				{
					Invoke("ResetDeer",5f);
				}
				else Destroy(this.gameObject, 5f);
			}
			else Destroy(this.gameObject, 5f);
		}
			// This call is outside the guard, so the level is checked again even when Death runs
			// on an animal that is already dead.
			LevelManager.instance.CheckLevelKills();
	}
	
	public void CheckState()
	{
		if (deerState == deerAnimationState.flyNormal)
		{
			Idle();
		}
		else if (deerState == deerAnimationState.deathGoToFallNormal)
		{
			Death();
		}
	}
	
	public void ResetDeer ()
	{
		transform.position = initialposition;
		GetComponent<MapMarker>().isActive = true;
		isDead= false;
		Run ();
	}
	
}
