/*
 * Outside the MENU play mode, about once a second raises a static count and passes it to the
 * FireTile on each object tagged FireTile.
 */
using UnityEngine;

public class FireTileTimer : MonoBehaviour {

	public float timer;
	public static int count=0;
	public GameObject[] firetil;
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {

		if(Settings.playmode !="MENU")
		{
			timer+=Time.deltaTime;
		
			if(timer>1)
			{
				timer=0;
				count++;
				firetil = GameObject.FindGameObjectsWithTag("FireTile");
				foreach(GameObject p in firetil)
				{
					p.GetComponent<FireTile>().showShot(count);
				}

				
				
			}	
		}

	}
}
