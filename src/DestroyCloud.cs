using UnityEngine;

public class DestroyCloud : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Removes the cloud 0.8 seconds after it appears, through the named method.
		Invoke("DestroyIt",0.8f);
	}
	
	void DestroyIt()
	{
		Destroy(gameObject);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
