/*
 * Switches a one-way block between passable and blocking, turning its collider and red tint on
 * together and off together. _OneWay is looked up by the OBSETTINGS tag.
 */
using UnityEngine;

public class OneWay : MonoBehaviour {

    public BoxCollider2D MainCollider;

    public bool canmove;
    public _OneWay onway;


    // Use this for initialization
    void Start () {
        
        onway = GameObject.FindGameObjectWithTag("OBSETTINGS").GetComponent<_OneWay>();
    }

    public void setCanMove(bool status) {
        canmove = status;
        MainCollider.enabled = status;

        if (status == false)
        {
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
        }
        else {
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 0, 0);
        }
    }

    /// <summary>
    /// Enables only the collider, leaving canmove and the color unchanged.
    /// </summary>
    public void reset() {
        MainCollider.enabled = true;
    }
    
}
