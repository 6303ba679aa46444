/*
 * Scrolls the camera sideways between min and max while not playing, driven by setRight and
 * setLeft on each press and release. A second press in the same direction within Ntimer seconds
 * jumps the camera: left jumps to min, right jumps to the rightmost qualifying tile in the
 * ErzeugeRaster grid. Both directions share timercount, which Update advances while either timer
 * flag is set and clears once it passes Ntimer.
 */
using UnityEngine;

public class CameraScroll : MonoBehaviour {
	#region Variablen
	public float min = 0;
	public float max = 2347;

	public bool goRight = false;
	public bool goLeft = false;
	public float speed = 5;

	public bool LTimer = false;
	public bool RTimer = false;
	/// <summary>
	/// Window in seconds for a double press: with 0.3, the second press must come before Update has
	/// added more than 0.3 s to timercount.
	/// </summary>
	public float Ntimer = 0.3f;
	public float timercount = 0;

	public ErzeugeRaster erzeugeraster;

	private Camera mycam;
	private Transform cam;

	#endregion
	public void Start()
	{
		mycam = GetComponent<Camera>();
		cam = mycam.GetComponent<Transform>();
	}


	// Update is called once per frame
	void Update () {
		#region bewege Cam
		if (!Settings.isPlaying) {
			if(LTimer || RTimer)
			{
				timercount += Time.deltaTime;
			}
			if(timercount > Ntimer)
			{
				LTimer = false;
				RTimer = false;
				timercount = 0;
			}

			if(goRight)
			{
				// Moves speed units each frame. With speed 5 and x at 2345, x becomes 2350 and is
				// then set back to max, 2347.
				cam.position += new Vector3 (1 * speed,0, 0);
				if(cam.position.x > max)
				{
					cam.position = new Vector3 (max, cam.position.y, cam.position.z);
				}
			}
			if(goLeft)
			{
				cam.position -= new Vector3 (1 * speed,0, 0);
				if(cam.position.x < min)
				{
					cam.position = new Vector3 (min, cam.position.y, cam.position.z);
				}
			}
		}
		#endregion
		// This clamp also runs while playing, so a position set elsewhere is pulled back into
		// [min, max] here as well.
		if(cam.position.x > max)
		{
			cam.position = new Vector3 (max, cam.position.y, cam.position.z);
		}
		if(cam.position.x < min)
		{
			cam.position = new Vector3 (min, cam.position.y, cam.position.z);
		}
	}

	public void gototalright()
	{
		bool found = false;
		// Scans columns from the last one backwards, and each column from its last entry, so the
		// first match is the rightmost tile whose tag is not one of the listed ones. If no tile
		// qualifies, the camera stays where it is.
		for(int i = (erzeugeraster.koords.Length - 1); i >= 0; i--)
		{
			for(int j = (erzeugeraster.koords[i].y.Length - 1); j >= 0; j--)
			{
				if(erzeugeraster.koords[i].y[j].tile.tag != "Untagged" && erzeugeraster.koords[i].y[j].tile.tag != "LEVELWAND"  && erzeugeraster.koords[i].y[j].tile.tag != "CleanTile" && erzeugeraster.koords[i].y[j].tile.tag != "NoTile" && erzeugeraster.koords[i].y[j].tile.tag != "BlackTileNoDestroy")
				{
					Debug.Log(erzeugeraster.koords[i].y[j].tile.tag);
					cam.position = new Vector3 (erzeugeraster.koords[i].y[j].tile.GetComponent<Transform>().position.x, cam.position.y, cam.position.z);
					found = true;
					break;
				}
			}
			if (found == true)
			{
				break;
			}
		}
	}

	public void gototalleft()
	{
		cam.position = new Vector3 (min, cam.position.y, cam.position.z);
	}

	#region Get/Setter
	public void setRight(bool b)
	{
		if (!Settings.isPlaying) {
			// A press while RTimer is still set, before timercount reaches Ntimer, counts as a
			// double press. Any other call, including a release, sets RTimer, which starts the
			// shared window.
			if (RTimer == true && timercount < Ntimer && b) {
				RTimer = false;
				timercount = 0;
				gototalright ();
			} else {
				RTimer = true;
			}	
			goRight = b;
		}
	}
	public void setLeft(bool b)
	{
		if (!Settings.isPlaying) {
			if (LTimer == true && timercount < Ntimer && b) {
				LTimer = false;
				cam.position = new Vector3 (min, cam.position.y, cam.position.z);
				timercount = 0;
			} else {
				LTimer = true;
			}	
			goLeft = b;
		}
	}
	#endregion
}
