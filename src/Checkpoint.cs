/*
 * Marks a checkpoint the first time a Player-tagged collider enters its trigger, and reset makes
 * it available again.
 */
using UnityEngine;


public class Checkpoint : MonoBehaviour {

	private bool ischecked = false;
	public Color checkcolor;
	public Color uncheck;

	public SoundManager soundmanager;

	// Use this for initialization
	void Start () {
		uncheck = gameObject.GetComponent<SpriteRenderer> ().color;
		soundmanager = GameObject.FindGameObjectWithTag ("soundmanager").GetComponent<SoundManager> ();
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player" && ischecked == false) {
			ischecked = true;
			soundmanager.checkpointsound();
			// The first child is shown as the checked marker.
			gameObject.transform.GetChild(0).gameObject.SetActive(true);
			// The respawn point is 3 units above the checkpoint. ischecked stops later entries
			// from repeating the sound and the respawn change until reset is called.
			other.GetComponent<PlayerController>().respawnpoint = gameObject.transform.position + new Vector3(0,3,0);
		}
	}

	public void reset()
	{
		ischecked = false;
		gameObject.transform.GetChild(0).gameObject.SetActive(false);
	}
}
