/*
 * Finishes a level when a Player-tagged collider enters the trigger and plays the star and finish
 * sounds. In play mode it shows the level result; in create mode it stops the LevelManager timer
 * and hands over to EndTileSetting.
 */
using UnityEngine;

public class EndTile : MonoBehaviour {
	private SoundManager soundmanager;
	private bool triggerstart = false;

	// Use this for initialization
	void Start () {
		soundmanager = GameObject.FindGameObjectWithTag ("soundmanager").GetComponent<SoundManager> ();
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player" && triggerstart == false) {
			soundmanager.collectStar ();
			// triggerstart makes this run only once until reset is called.
			triggerstart = true;
			
			soundmanager.levelFinish ();

			//Signal weiter ans LevelManager
			if(Settings.isCreatemode == false)
			{
				GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>().showLevelResult();
			}
			else if(Settings.isCreatemode == true)
			{
				GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>().setTimer(false);
				GameObject.FindGameObjectWithTag("OBSETTINGS").GetComponent<EndTileSetting>().setEnd();
			}
		}
	}

	public void reset()
	{
		triggerstart = false;
	}
}
