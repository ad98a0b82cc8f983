using System;
using UnityEngine;

/// <summary>
/// One of the player's guns: its zoom steps and its clip.
/// </summary>
public class Gun : MonoBehaviour {

	public float[] ZoomFOVLists;
	public int IndexZoom;
	public bool Zooming;
	public int Clip;
	public int ClipSize;
}

public class GunHanddle : MonoBehaviour {

	public Gun[] Guns;
	public int GunIndex;
	public Gun CurrentGun;
	private float unzoomedFieldOfView;

	void Start()
	{
		SwitchGun(PlayerPrefs.GetInt("gunIndex"));
	}

	void Update()
	{
		if (CurrentGun.Zooming)
		{
			Camera.main.fieldOfView = CurrentGun.ZoomFOVLists[CurrentGun.IndexZoom];
		}
	}

	/// <summary>
	/// Shows the gun at index and hides the others; an index past either end wraps round.
	/// </summary>
	public void SwitchGun(int index)
	{
		GunIndex = (index % Guns.Length + Guns.Length) % Guns.Length;
		CurrentGun = Guns[GunIndex];
		for (int i = 0; i < Guns.Length; i++)
		{
			Guns[i].gameObject.SetActive(i == GunIndex);
		}
	}

	public void Zoom()
	{
		CurrentGun.Zooming = !CurrentGun.Zooming;
		if (CurrentGun.Zooming)
		{
			unzoomedFieldOfView = Camera.main.fieldOfView;
		}
		else
		{
			Camera.main.fieldOfView = unzoomedFieldOfView;
		}
	}

	public void ZoomAdjust(int step)
	{
		CurrentGun.IndexZoom = Math.Clamp(CurrentGun.IndexZoom + step, 0, CurrentGun.ZoomFOVLists.Length - 1);
	}

	/// <summary>
	/// Spends a bullet on a ray from the main camera. A creature hit counts a head or body shot
	/// before its Death, so that the level's goals see the shot.
	/// </summary>
	public void Shoot()
	{
		if (CurrentGun.Clip <= 0)
		{
			return;
		}
		CurrentGun.Clip--;
		Transform aim = Camera.main.transform;
		RaycastHit hit;
		if (!Physics.Raycast(aim.position, aim.forward, out hit))
		{
			return;
		}
		DeerAnimator creature = hit.transform.GetComponent<DeerAnimator>();
		if (!creature && hit.transform.parent)
		{
			creature = hit.transform.parent.GetComponent<DeerAnimator>();
		}
		if (!creature)
		{
			return;
		}
		if (hit.transform.tag == "Head")
		{
			LevelManager.instance.headShots++;
			GuiManager.instance.ShowHeadShot();
		}
		else
		{
			LevelManager.instance.bodyShots++;
		}
		RandomlyActivate voice = creature.GetComponent<RandomlyActivate>();
		if (voice)
		{
			voice.HitSound();
		}
		creature.Death();
	}
}
