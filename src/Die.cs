/*
 * Deals 1 damage to any Player-tagged object that collides with this one.
 */
using UnityEngine;

public class Die : MonoBehaviour {

	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.tag == "Player") 
		{
			coll.gameObject.GetComponent<LifeController>().getDamage(1);
		}
	}

}
