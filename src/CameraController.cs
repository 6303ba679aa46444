/*
 * Each frame, eases the camera toward a point 12 units behind the player on z and at height 0,
 * then clamps the camera's y and x so neither goes below 0.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	public Transform Player;
	public float m_speed = 0.1f;
	private Camera mycam;

	public void Start()
	{
		mycam = GetComponent<Camera>();
	}

	public void Update ()
	{

		if (Player)
		{
			Vector3 targetposition = new Vector3(Player.position.x,0, Player.position.z-12);
			// m_speed is the share of the remaining gap closed each frame, so 0.1 covers a tenth
			// of it per frame.
			this.transform.position = Vector3.Lerp(this.transform.position, targetposition, m_speed);

			if(transform.position.y < 0)
			{
				transform.position = new Vector3(transform.position.x,0,transform.position.z);
			}

			if(mycam.transform.position.x <0)
			{
				mycam.transform.position = new Vector3(0,mycam.transform.position.y,mycam.transform.position.z);
			}
		}
	}

}
