/*
 * Opens the share sheet. shareworld shares a level's link, titled "LEVEL" and its id.
 */
using UnityEngine;

public class Share : MonoBehaviour
{
    public void shareTEXT(string text, string title)
    {
        ShareSheet.Share(text, title);
    }

    public void shareworld(int id)
    {
        shareTEXT("http://games.example/CBUILD/" + id, "LEVEL " + id);
    }
}
