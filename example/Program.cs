// The start: makes the start scene, registers the game scene, signs in, types the name where the server asks
// for one, and prints what the player would see. The server stand-in is reached through http_proxy.
using System;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds the start scene, signs in, answers the name request when the register panel shows, and
/// prints the rankings and message count. The exit code is 0 on success and 1 if the game scene
/// never loads.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string name = args.Length > 0 ? args[0] : "NewPlayer";
        // Sign-in reads this id. The PLAYER_ID environment variable overrides the default "g900".
        PlayGamesPlatform.PlayerId = Environment.GetEnvironmentVariable("PLAYER_ID") ?? "g900";
        // Registered before the start scene exists, so LoadScene("Game") from LoadLevel.startladen
        // builds the game scene through Scenes.GameScene.
        SceneManager.Register("Game", Scenes.GameScene);
        Scenes.StartScene();
        Host.Frame();
        UnityEngine.Object.FindObjectOfType<PLAYGOOGLE>().startlogin();
        Register register = UnityEngine.Object.FindObjectOfType<Register>();
        // Waits up to 50 steps for one of two things: the panel shows, or the register object is
        // gone because a Unity object destroyed by the scene change compares equal to null.
        Host.RunUntil(() => register == null || register.registerPanel.activeSelf, 50);
        if (register != null && register.registerPanel.activeSelf)
        {
            Console.WriteLine("The server asks for a name: " + name);
            register.nameinput.text = name;
            register.checkword();
            register.startregister();
        }
        // The Rangliste exists only once the game scene is built, so its absence after 50 steps
        // means the load failed.
        if (!Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<Rangliste>() != null, 50))
        {
            Console.WriteLine("The game scene did not load.");
            return 1;
        }
        Rangliste rangliste = UnityEngine.Object.FindObjectOfType<Rangliste>();
        Host.RunUntil(() => rangliste.loaded, 50);
        Host.Run(1);
        Console.WriteLine("Player: " + UnityEngine.Object.FindObjectOfType<Settings>().playernametext.text);
        // The titles are matched to rangliste.parents by index. Scenes.GameScene makes exactly
        // three lists, one per title.
        string[] listen = { "BEST RATED", "HARDEST", "MOST PLAYED" };
        for (int i = 0; i < rangliste.parents.Length; i++)
        {
            Console.WriteLine(listen[i] + ":");
            // Each list's items sit under its first child, the "Content" object that
            // Scenes.GameScene makes.
            foreach (Transform item in rangliste.parents[i].GetChild(0))
            {
                RanglisteItemSetting s = item.GetComponent<RanglisteItemSetting>();
                // FindIndex gives -1 when no hardmode object is active, so the difficulty prints
                // as 0. If the second of the three is active, it prints 2.
                Console.WriteLine("  #" + s.idtext.text + " by " + s.creatorname.text + ", played " + s.TotalPlayText.text + ", best " + s.HighScoreText.text + " " + s.bestPlayername.text + ", difficulty " + (Array.FindIndex(s.hardmode, h => h.activeSelf) + 1));
            }
        }
        Console.WriteLine("Messages: " + UnityEngine.Object.FindObjectOfType<Message>().MESSAGELIST.Count);
        return 0;
    }
}
