using UnityEngine;

public class HitVelDetection : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}

	// Called on collision
	void OnCollisionEnter2D(Collision2D collision2D)
	{
		// Any collision with a relative speed above 35 destroys this object.
		if (collision2D.relativeVelocity.magnitude > 35)
		{
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
