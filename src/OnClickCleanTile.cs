/*
 * Handles clicks on a grid tile through the ErzeugeRaster component on the MainCamera object.
 * Releasing in CREATE mode calls CreateBoden at this tile, and pressing when a teleport is
 * pending, outside CREATE and MENU, moves the player here.
 */
using UnityEngine;

public class OnClickCleanTile : MonoBehaviour {

    public GameObject raster;

    public int xpos;
    public int ypos;

    public int TileID;

	// Use this for initialization
	void Start () {

        raster = GameObject.FindGameObjectWithTag("MainCamera");
    }
	

    void OnMouseUp() {
        if (Settings.playmode == "CREATE")
            raster.GetComponent<ErzeugeRaster>().CreateBoden(xpos, ypos);
    }

    void OnMouseDown()
    {
        if (raster.GetComponent<ErzeugeRaster>().nextClickTeleport == true) {
            if (Settings.playmode != "CREATE" && Settings.playmode != "MENU") {
                raster.GetComponent<ErzeugeRaster>().portplayer(xpos,ypos);
            }
        }
    }

    void OnMouseOver() {

    }
}
