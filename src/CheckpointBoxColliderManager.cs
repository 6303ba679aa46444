/*
 * Switches which of the object's first two BoxCollider2D components is active, depending on the
 * game mode, but only while its renderer is visible.
 */
using UnityEngine;

[System.Serializable]
public class CheckpointBoxColliderManager : MonoBehaviour {
	
	public BoxCollider2D[] boxcollider;

	// Use this for initialization
	void Start () {
		boxcollider = gameObject.GetComponents<BoxCollider2D>();
	}
	
	// Update is called once per frame
	void Update () {
		if (GetComponent<Renderer>().isVisible) {
			if (Settings.isPlaying) {
				// Index 1 is active while playing and index 0 in create mode, so the object needs
				// at least two BoxCollider2D components. Outside both modes nothing changes.
				boxcollider[0].enabled = false;
				boxcollider[1].enabled = true;
			}
			else if (Settings.isCreatemode) {
				boxcollider[0].enabled = true;
				boxcollider[1].enabled = false;
			}
		}
	}
}
