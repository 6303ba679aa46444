/*
 * Sets the sprite that a chosen skin lists for an object's tag, either on the object's UI Image
 * or, when ui is false, on its SpriteRenderer.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinManager : MonoBehaviour
{
    [System.Serializable]
    public class SkinSprite
    {
        public string tag;
        public Sprite sprite;
    }

    [System.Serializable]
    public class Skin
    {
        public SkinSprite[] sprites;
    }

    public Skin[] skins;
    public int currentskin;

    public void setSprite(GameObject ob, bool ui, int skin)
    {
        // 99 stands for the skin in use.
        if (skin == 99)
            skin = currentskin;
        foreach (SkinSprite s in skins[skin].sprites)
        {
            // Each matching entry is applied in turn, so with duplicate tags the last one wins; no
            // match leaves the sprite as it was.
            if (s.tag == ob.tag)
            {
                if (ui)
                    ob.GetComponent<Image>().sprite = s.sprite;
                else
                    ob.GetComponent<SpriteRenderer>().sprite = s.sprite;
            }
        }
    }
}
