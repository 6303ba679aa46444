/*
 * Shows panel 13 and makes the player's rigidbody kinematic, so forces and gravity no longer move
 * it.
 */
using UnityEngine;

public class EndTileSetting : MonoBehaviour {

	public PanelHandler panelhandler;
	public Rigidbody2D playerrig;

	public void setEnd()
	{
		panelhandler.showPanel (13);
		playerrig.isKinematic = true;
	}
}
