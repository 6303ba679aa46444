/*
 * A side trigger of a one-way block. When the player enters it, the trigger reports the parent
 * block to _OneWay.setOneWayInLine, but only for parent rotations 0 or 180.
 */
using UnityEngine;

public class OneWaySeiten : MonoBehaviour {

    public string pos;

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            int rot = gameObject.transform.parent.gameObject.GetComponent<ItemRot>().rot;

            bool isLeft;

            // An "L" side counts as not left, and any other value counts as left.
            if (pos == "L")
                isLeft = false;
            else
                isLeft = true;


            if (rot == 0) {
                gameObject.transform.parent.gameObject.GetComponent<OneWay>().onway.setOneWayInLine(gameObject.transform.parent.gameObject, isLeft, rot);
            }

            if (rot == 180)
            {
                gameObject.transform.parent.gameObject.GetComponent<OneWay>().onway.setOneWayInLine(gameObject.transform.parent.gameObject, isLeft, rot);
            }
            
        }
        
    }
}
