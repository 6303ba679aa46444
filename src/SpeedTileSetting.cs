using UnityEngine;

public class SpeedTileSetting : MonoBehaviour
{
    public int richtung = 1;

    void Start()
    {
        SpeedTiledrehen();
    }

    public void SpeedTiledrehen()
    {
        // Turned round, the tile pushes the other way.
        richtung = GetComponent<ItemRot>().rot == 180 ? -1 : 1;
    }
}
