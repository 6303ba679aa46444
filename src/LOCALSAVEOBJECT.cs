/*
 * A serializable local save holds level data, a world name and a Unix-seconds timestamp, and sorts
 * newest first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class LOCALSAVEOBJECT : IComparable<LOCALSAVEOBJECT> {
	
	public int timestamp;
	public string leveldaten;
	public int levelid;

	public string weltname;
	
	public LOCALSAVEOBJECT(){
		setNewTimeStamp();
		// The id comes from the creation second, so two saves made in the same second get the same
		// id.
		levelid = timestamp;
	}
	
	public void setNewTimeStamp(){
		
		System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);	
		
		timestamp = (int)(DateTime.UtcNow - epochStart).TotalSeconds;
	}
	
	
	public string UnixTimeStampToDateTime(){


		System.DateTime dtDateTime = new DateTime(1970,1,1,0,0,0,0,System.DateTimeKind.Utc);
		 dtDateTime = dtDateTime.AddSeconds(timestamp);
		// Formats the UTC time with the current culture.
		return dtDateTime.ToString();
	}
	
//Sortierfunktion für neueste
	public int CompareTo(LOCALSAVEOBJECT other)
	{
		
		// A null value means that this object is greater
		if (other == null)
			return 1;
		
		// Sorts in descending order: if this is 100 and other is 200, it returns 100, so the newer
		// save comes first.
		return other.timestamp-timestamp;
	}
     

}
