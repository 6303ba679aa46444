using UnityEngine;

public class _OneWay : MonoBehaviour
{
    public void setOneWayInLine(GameObject ob, bool isLeft, int rot)
    {
        // Turned 0 the tiles let the player through from the left side, turned 180 from the right. The side
        // triggers turn with the tile, so the touched side (isLeft false: its own L side) already holds the turn.
        bool offen = !isLeft;
        foreach (GameObject tile in GameObject.FindGameObjectsWithTag(ob.tag))
        {
            if (Mathf.Approximately(tile.transform.position.x, ob.transform.position.x))
                tile.GetComponent<OneWay>().setCanMove(!offen);
        }
    }
}
