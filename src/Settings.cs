using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    public static bool isPlaying, isCreatemode, newPlayer;
    public static string playmode = "MENU";
    public static int appversion = 10;
    // The live server's credentials are not in the code; the stand-in server does not check them.
    public static string hash = "", adminaccess = "";
    public static string currentplayername;
    public Text playernametext;

    void Start()
    {
        SetPlayernameText(currentplayername);
    }

    public void SetPlayernameText(string name)
    {
        currentplayername = name;
        playernametext.text = name;
    }
}
