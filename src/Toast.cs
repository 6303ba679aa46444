/*
 * Shows a toast only as a log line prefixed with TOAST.
 */
using UnityEngine;

public class Toast
{
    public static void show(string s)
    {
        Debug.Log("TOAST: " + s);
    }
}
