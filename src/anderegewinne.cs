/*
 * A sprite paired with an int, serializable so Unity's inspector can edit it.
 */
using UnityEngine;

[System.Serializable]
public class anderegewinne
{
    public Sprite gewinnbild;
    public int gewinn;
}
