/*
 * When the tick count passed in is a multiple of firerate, truncated to an int, and the tile is
 * visible, spawns a FirePoint shot as a child of this tile. The shot copies the tile's ItemRot
 * angle, so it travels the way the tile faces.
 */
using UnityEngine;


public class FireTile : MonoBehaviour {

	public float timer;
	public GameObject fireclone;
	public Sprite firesprite;
	public float firerate=2;
	public bool shott=true;
	public void showShot(int count)
	{
		if(count%(int)firerate==0)
		shot();
	}
	void shot()
	{
		if(GetComponent<Renderer>().isVisible)
		{
			GameObject bullet = Instantiate(fireclone,new Vector3 (0,0,1),Quaternion.identity);
			bullet.GetComponent<FirePoint>().rot =gameObject.GetComponent<ItemRot>().rot;
			bullet.transform.position = gameObject.transform.position;
			bullet.transform.parent = gameObject.transform;
			bullet.GetComponent<SpriteRenderer>().sprite=firesprite;
			bullet.name= "FIRE";
			bullet.GetComponent<FirePoint>().go = true;
		}

	}
}
