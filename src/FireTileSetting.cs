/*
 * Shows and edits a FireTile's firerate with one slider. setoob must run first to pick the tile
 * and load the slider, and changeFireRate then writes whole-number values back.
 */
using UnityEngine;
using UnityEngine.UI;

public class FireTileSetting : MonoBehaviour {

	public GameObject currentob;
	public Slider slider;
	public Text firereatetext;

    public void setoob(GameObject ob)
    {
        currentob = ob;
       slider.value = (int)currentob.GetComponent<FireTile>().firerate;
       firereatetext.text = "ONE SHOT EVERY "+slider.value.ToString()+" SECOND(S)";
    }

	public void changeFireRate()
	{
        currentob.GetComponent<FireTile>().firerate = (int)slider.value;
        firereatetext.text = "ONE SHOT EVERY " + slider.value.ToString() + " SECOND(S)";
	}
}
