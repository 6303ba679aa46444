/*
 * A component holding one public flag, canswitch, that starts true.
 */
using UnityEngine;

public class MainMenuLeft : MonoBehaviour
{
    public bool canswitch = true;
}
