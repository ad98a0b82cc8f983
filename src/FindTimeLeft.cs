/*
 * Computes the seconds from the local clock until the start of hour time, the next day if that
 * hour is already under way, and logs the result split into hours and minutes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class FindTimeLeft : MonoBehaviour {

	private static FindTimeLeft Instance;

	public static FindTimeLeft instance {
		get{ return Instance;}
	}


	int  dateHour;
	int dateMinute;
	public int time;
	public int finalTimeInSeconds;

	void Awake()
	{
		Instance = this;
	}

	void Start () {
		getTimer ();
	}

	public int getTimer ()
	{
		// A local, so that repeated calls at the same clock give the same seconds.
		int time = this.time - 1;
		dateHour = System.DateTime.Now.Hour;
		dateMinute = System.DateTime.Now.Minute;
		int hourLeft,hours=0;
		if(dateHour<=time)
		{
			hourLeft = (time - dateHour);
		}
		else{
			hourLeft = (time + 24 - dateHour);
		}
		Debug.Log ("Hour Left " + (hourLeft * 3600) + " Min Left " + ((60 - dateMinute) * 60));
		// Example: with time 18 at 15:20, the local value is 17 and hourLeft is 2, so the result
		// is 7200 + 40 × 60 = 9600 seconds, which ends at 18:00.
		hourLeft = finalTimeInSeconds = (hourLeft * 3600) + ((60 - dateMinute) * 60);
		
		float minutes = hourLeft / 60;
		while (minutes > 60) {

			hours++;	
			minutes -= 60;
		}
		Debug.Log (":: Hours Left " + hours + " Min Left "+minutes  + " ::");
		return finalTimeInSeconds;
	}
	

	void Update () {

	}
}
