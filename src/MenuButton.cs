/*
 * Holds one menu tab's background image and label text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButton : MonoBehaviour
{
    public Image background;
    public Text text;
}
