/*
 * Turns on Google Play Games as Unity's Social platform, keeps this object alive across scene
 * loads, and wraps sign-in, achievements, leaderboards and sign-out. Login hides the store button
 * and authenticates. On success it passes the user id to Register. On failure it signs out and
 * shows the button again. Achievement and score reports are sent only while the local user is
 * authenticated.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class PLAYGOOGLE : MonoBehaviour
{
    public GameObject ladebalken;
    public GameObject playstorebutton;
    public LoadLevel loadlevel;
    public bool check;
    public Register register;
    // Use this for initialization
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // After this call Social.Active is the Play Games platform, which the casts in
        // IncrementAchievement and SignOut depend on.
        PlayGamesPlatform.Activate();
    }

    public void startlogin()
    {
        login();
    }

    public bool login()
    {
        playstorebutton.SetActive(false);
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                check = true;
                register.checkRegister(Social.localUser.id);
            }
            else
            {
                logout();
                playstorebutton.SetActive(true);
                check = false;
            }
        });

        // check is set inside the callback, so if authentication has not finished yet this returns
        // the value left by an earlier attempt.
        return check;
    }

    public void StartGame()
    {

        playstorebutton.SetActive(false);
        ladebalken.SetActive(true);
        loadlevel.startladen();
        loadlevel.setMessageStatus(true);
    }

    public void getachievement(string text)
    {
        if (Social.localUser.authenticated)
        {

            // Progress 100 reports the achievement as fully unlocked. The result is ignored.
            Social.ReportProgress(text, 100.0f, (bool success) =>
            {
            });
        }
    }

    public void Incrementklicks(string text)
    {
        if (Social.localUser.authenticated)
        {
            ((PlayGamesPlatform)Social.Active).IncrementAchievement(text, 1, (bool success) =>
            {

            });

        }
    }

    public void Incrementklicksprefab(string text, string prefab)
    {
        if (Social.localUser.authenticated)
        {
            // Sends the clicks stored under the prefs key as one increment, then takes the sent
            // clicks off the stored count when the increment succeeded.
            int anzahlklicks = PlayerPrefs.GetInt(prefab);
            ((PlayGamesPlatform)Social.Active).IncrementAchievement(text, anzahlklicks, (bool success) =>
            {
                // Reading the prefs again in the callback keeps clicks stored while the request
                // was out: 5 sent and 2 added meanwhile leaves 7 - 5 = 2.
                if (success)
                    PlayerPrefs.SetInt(prefab, PlayerPrefs.GetInt(prefab) - anzahlklicks);
            });

        }
    }

    public void postbestenliste(int x, string y)
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(x, y, (bool success) =>
            {
            });
        }
    }

    public void Showboard()
    {
        Social.ShowLeaderboardUI();
    }

    public void ShowAchievment()
    {
        Social.ShowAchievementsUI();
    }

    public void logout()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }

    public void spezialboard()
    {

    }

    /// <summary>
    /// Gives the sign-in state as 1 or 0 rather than a bool.
    /// </summary>
    public int checkangemeldet()
    {
        if (Social.localUser.authenticated)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
}
