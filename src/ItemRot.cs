/*
 * Rotates the object about z in drehgrad steps, tracks the angle in rot and keeps the
 * settingbilder images unrotated.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ItemRot : MonoBehaviour {

	public int rot = 0;

	public int drehgrad = 90;

	public GameObject[] settingbilder;

	//Gegenstand um differenz-winkel drehen
	public void spin(){

		rot = rot + drehgrad;
        // rot wraps only at exactly 360, so 90-degree steps cycle 0, 90, 180, 270, 0.
        if (rot == 360) { rot = 0; }

		gameObject.transform.Rotate (0,0,drehgrad); 

        if (gameObject.GetComponent<SpeedTileSetting>()){
            gameObject.GetComponent<SpeedTileSetting>().SpeedTiledrehen();
        }


        settingNull();
	}



	public void spinnTo(int s){

		// Rotate adds s to the current angle, but rot is set to s.
		gameObject.transform.Rotate (0,0,s);
		rot = s;

		settingNull();
	}

	public void settingNull(){
		//setting rotation zurücknullen

		for (int i = 0; i < settingbilder.Length; i++){
			settingbilder[i].transform.rotation = Quaternion.Euler(0, 0, 0);
		}

	}
}
