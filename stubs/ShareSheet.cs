// Stand-in for the phone's share sheet: it prints what it is given to share.
using UnityEngine;

public static class ShareSheet
{
    public static void Share(string text, string title) => Host.Print("Share: " + title + " " + text);
}
