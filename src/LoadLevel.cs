using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLevel : MonoBehaviour
{
    public void startladen()
    {
        SceneManager.LoadScene("Game");
    }

    public void setMessageStatus(bool status)
    {
        // Message.Update reloads the inbox only while this is 1.
        PlayerPrefs.SetInt("LoadMessage", status ? 1 : 0);
    }
}
