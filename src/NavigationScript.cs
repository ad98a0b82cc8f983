/*
 * Makes a ground animal chase the object tagged Player with a NavMeshAgent, choosing speed and
 * animation by distance. The destination is reset every frame, and three flags make each band's
 * setup run once on entry and rearm the other bands.
 */
using UnityEngine;

public class NavigationScript : MonoBehaviour {

	private static NavigationScript Instance;

	public static NavigationScript instance {
		get{ return Instance;}
	}

	public GameObject target;
	public bool onceFlagAttack;
	public bool onceFlagRun;
	public bool onceFlagWalk;

	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		onceFlagWalk = onceFlagRun = onceFlagAttack =true;
		target = GameObject.FindGameObjectWithTag ("Player");
	}
	
	// Update is called once per frame
	void Update () {
		float distanceToPlayer = Vector3.Distance (this.gameObject.transform.position, target.transform.position);

		this.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent> ().SetDestination (target.transform.position);
		// Bands: at 6 or less it stops, from 7 to 25 it runs at 7.5, and at 25 or more it walks at
		// 1.5. Exactly 25 counts as running because that test comes first, and between 6 and 7
		// nothing changes.
		if (distanceToPlayer <= 6f && onceFlagAttack)
		{
			this.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent> ().speed =0f;
			onceFlagAttack = false;
			onceFlagRun=true;
			onceFlagWalk=true;
		} 
		else if (distanceToPlayer <= 25f && distanceToPlayer >= 7f && onceFlagRun)
		{
			this.gameObject.GetComponent<DeerAnimator>().Run();
			this.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent> ().speed =7.5f;
			onceFlagRun = false;
			onceFlagAttack=true;
			onceFlagWalk=true;
		}
		else if(distanceToPlayer >= 25f && onceFlagWalk)
		{
			this.gameObject.GetComponent<DeerAnimator>().Walk();
			this.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent> ().speed =1.5f;
			onceFlagWalk = false;
			onceFlagRun =true;
			onceFlagAttack=true;
		}
	}
	
	public void LookAtPlayer()
	{
		this.gameObject.transform.LookAt(target.transform, Vector3.up);
	}
}
