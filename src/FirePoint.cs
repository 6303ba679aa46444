/*
 * Once go is set, moves the object by speed units each frame, not scaled by frame time. It moves
 * up for rot 0, left for 90, down for 180 and right for 270, and any other rot leaves it still. It
 * destroys itself after one second if detroyaftersecond is set at Start.
 */
using UnityEngine;

public class FirePoint : MonoBehaviour {

	public float rot;
	public float speed = 5.0f;
	public bool go;
	public bool detroyaftersecond = true;
	// Use this for initialization
	void Start () 
	{
		if(detroyaftersecond)
		{
			Destroy(gameObject,1.0f);
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if(go)
		{
			if(rot == 0f)
			{
				gameObject.transform.position +=new Vector3(0,1*speed,0);
			}
			else if(rot == 90f)
			{
				gameObject.transform.position +=new Vector3(-1*speed,0,0);
			}
			else if(rot == 180f)
			{
				gameObject.transform.position +=new Vector3(0,-1*speed,0);
			}
			else if(rot == 270f)
			{
				gameObject.transform.position +=new Vector3(1*speed,0,0);
			}
		}
	}
}
