using UnityEngine;

public class AchieveManager : MonoBehaviour
{
    public void SetUpAchievment(string name, int value, bool flag)
    {
        // The count waits under its name until Play Games takes it; PLAYGOOGLE then takes the sent count off.
        PlayerPrefs.SetInt(name, PlayerPrefs.GetInt(name) + value);
        FindObjectOfType<PLAYGOOGLE>().Incrementklicksprefab(name, name);
    }
}
