/*
 * Destroys this object on a 2D collision: hits with the Player tag follow destroyafterhit, and
 * hits with anything else follow destroyafterhitOB.
 */
using UnityEngine;

public class FireBallCollider : MonoBehaviour {

	public bool destroyafterhit = true;
	public bool destroyafterhitOB = true;
	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.tag == "Player")
		{
			if(destroyafterhit)
			{
				Destroy(this.gameObject);
					
			}
			
		}
		else
		{
			if(destroyafterhitOB)
			{
				Destroy(this.gameObject);
			}

		}
	}
}
