using System.Globalization;
using System.Net;
using System.Net.Http;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServerTests : Spiel
{
    // The register panel's name typed and sent.
    static void Name(string name)
    {
        Register register = Find<Register>();
        register.nameinput.text = name;
        register.startregister();
        // The 0.2 seconds of frames let the register answer arrive before the caller asserts.
        Host.Run(0.2f);
    }

    /// <summary>
    /// Joins the id texts of each row under the first child of parents[list] in child order, so
    /// rows showing 1, 4, 2 and 3 give "1423". An empty list gives "".
    /// </summary>
    static string Ids(Rangliste r, int list)
    {
        string s = "";
        foreach (Transform t in r.parents[list].GetChild(0))
            s += t.GetComponent<RanglisteItemSetting>().idtext.text;
        return s;
    }

    static void Play(int world)
    {
        // Needs the game scene, since Find returns null without a Rangliste and the call then
        // throws.
        Find<Rangliste>().loadLevel(world);
        Host.Run(0.2f);
    }

    [Fact]
    public void SignInThenReloadAfterNetworkError()
    {
        // With no Play Games id the sign-in fails, leaving the Play Store button shown and check
        // unset.
        Start(null);
        PLAYGOOGLE google = Find<PLAYGOOGLE>();
        Assert.True(Printed("sign-in failed") && google.playstorebutton.activeSelf && !google.check);
        IWebProxy proxy = HttpClient.DefaultProxy;
        // Requests now go to port 1 on the loopback and fail, so the login shows the error toast
        // and the reload button.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1");
        PlayGamesPlatform.PlayerId = "g100";
        google.startlogin();
        Host.Run(0.2f);
        Register register = Find<Register>();
        Assert.True(Printed("TOAST: ERROR PLEASE TRY AGAIN!") && register.reloadbutton.activeSelf && !google.playstorebutton.activeSelf);
        Assert.Null(Find<LevelManager>());
        // With the proxy restored, Reload reaches the server, which knows g100 as Builder, and the
        // game scene loads.
        HttpClient.DefaultProxy = proxy;
        register.Reload();
        Host.Run(0.2f);
        Assert.NotNull(Find<LevelManager>());
        Assert.Equal("Builder", Settings.currentplayername);
        Assert.Equal(1, PlayerPrefs.GetInt("LoadMessage"));
    }

    [Fact]
    public void RegisterName()
    {
        Start("g200");
        Register register = Find<Register>();
        // g200 is unknown to the server, so the register panel stays and no game scene loads.
        Assert.True(register.registerPanel.activeSelf && Settings.newPlayer && Find<LevelManager>() == null);
        register.nameinput.text = "ab c";
        register.checkword();
        Assert.Equal("NAME MUST BE LONGER THAN 4 LETTERS!", register.errortext.text);
        // An unchanged printed count shows that the rejected name sent no request and raised no
        // toast.
        int printed = Host.Printed.Count;
        register.startregister();
        Host.Run(0.2f);
        Assert.Equal(printed, Host.Printed.Count);
        Assert.True(register.registerPanel.activeSelf);
        // Spaces are dropped, as the NewPlayer check below shows, so this asks for Jumper, a name
        // the server already holds.
        Name("Jum per");
        Assert.True(Printed("TOAST: NAME CURRENTLY IN USE!") && Find<LevelManager>() == null && register.registerPanel.activeSelf);
        Name("New Player");
        Assert.NotNull(Find<LevelManager>());
        Assert.Equal("NewPlayer", Find<Settings>().playernametext.text);
    }

    [Fact]
    public void RankingsLoadSwitchReloadAndPlay()
    {
        // Replaces the invariant culture set by the base class, so the same rankings are checked
        // under a comma decimal separator.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Game();
        Rangliste r = Find<Rangliste>();
        Assert.True(r.loaded && r.parents[0].gameObject.activeSelf && !r.parents[1].gameObject.activeSelf);
        // Each of the three lists orders the same four worlds differently.
        Assert.Equal("1423", Ids(r, 0));
        Assert.Equal("3241", Ids(r, 1));
        Assert.Equal("4213", Ids(r, 2));
        foreach (Transform t in r.parents[1].GetChild(0))
            Assert.Single(t.GetComponent<RanglisteItemSetting>().hardmode, h => h.activeSelf);
        RanglisteItemSetting top = r.parents[2].GetChild(0).GetChild(0).GetComponent<RanglisteItemSetting>();
        Assert.Equal("55 80500 Builder Runner", top.TotalPlayText.text + " " + top.HighScoreText.text + " " + top.bestPlayername.text + " " + top.creatorname.text);
        // SetMenuButton paints the chosen button with activecolorImage, so setting red first gives
        // the colour check a known value.
        r.activecolorImage = Color.red;
        r.SetMenuButton(1);
        Assert.True(r.parents[1].gameObject.activeSelf && !r.parents[0].gameObject.activeSelf);
        Assert.Equal(Color.red, r.menuButton[1].background.color);
        // reload goes back to the first list, as the check after it shows.
        r.reload();
        Host.Run(0.1f);
        Assert.True(r.loaded && r.parents[0].gameObject.activeSelf);
        Assert.Equal("1423", Ids(r, 0));
        // The second row of the first list is world 4 in the order 1423, and clicking it plays
        // that world in RANDOM mode.
        Host.Click(r.parents[0].GetChild(0).GetChild(1).gameObject);
        Host.Run(0.2f);
        LevelManager lm = Find<LevelManager>();
        Assert.True(Settings.isPlaying && Settings.playmode == "RANDOM");
        Assert.Equal("4", lm.currentLevelID);
        Assert.Equal("CREATOR: Runner", lm.Levelcreatortext.text);
    }

    [Fact]
    public void InboxDeleteClaimsRewardOnce()
    {
        Start("g200");
        Name("New Player");
        Message m = Find<Message>();
        ShopManager shop = Find<ShopManager>();
        Assert.Equal("2x", m.anzahltext.text);
        // Child 4 of a message entry deletes it and claims its reward, raising the first shop
        // item's count to 3.
        Host.Click(m.MESSAGELIST[0].OB.transform.GetChild(4).gameObject);
        Host.Run(0.1f);
        Assert.Equal("1x", m.anzahltext.text);
        Assert.Equal(1, m.content.childCount);
        Assert.Equal(3, shop.shopitems[0].anzahl);
        // A second tap before the answer: the server has it no more, the boxes come once.
        Button b = m.MESSAGELIST[0].OB.transform.GetChild(4).GetComponent<Button>();
        b.onClick.Invoke();
        b.onClick.Invoke();
        Host.Run(0.1f);
        Assert.True(Printed("TOAST: MESSAGE NOT EXIST!"));
        Assert.Equal(2, shop.random.anzahl);
        Assert.Equal("0x", m.anzahltext.text);
    }

    [Fact]
    public void MyLevelsListedAndShared()
    {
        Game();
        MyLevelController my = Find<MyLevelController>();
        // The second load still leaves two entries, so loading again replaces the list instead of
        // appending.
        my.loadMyLevel();
        Host.Run(0.1f);
        my.loadMyLevel();
        Host.Run(0.1f);
        Assert.Equal(2, my.content.childCount);
        Transform level = my.content.GetChild(1);
        Assert.Equal("2 Fire Walk", level.GetChild(1).GetComponent<Text>().text + " " + level.GetChild(2).GetComponent<Text>().text);
        // Children 3 and 4 share and open the level link, and the Host records both as printed
        // lines.
        Host.Click(level.GetChild(3).gameObject);
        Host.Click(level.GetChild(4).gameObject);
        Assert.True(Printed("Share: LEVEL 2 http://games.example/CBUILD/2"));
        Assert.True(Printed("OpenURL: http://games.example/CBUILD/2"));
    }

    [Fact]
    public void RenameForStars()
    {
        Game();
        Rename rename = Find<Rename>();
        ShopManager shop = Find<ShopManager>();
        // 10000 gold pays for the rename. A refused name leaves it untouched, and a successful one
        // spends all of it.
        shop.getGold(10000);
        rename.nameinput.text = "Jumper";
        rename.startrename();
        Host.Run(0.1f);
        Assert.True(Printed("TOAST: NAME CURRENTLY IN USE!"));
        Assert.Equal(10000, shop.gold);
        rename.nameinput.text = "Super Star";
        rename.startrename();
        Host.Run(0.1f);
        Assert.Equal("SuperStar SuperStar", rename.settings.playernametext.text + " " + Settings.currentplayername);
        Assert.True(shop.gold == 0 && rename.button.activeSelf);
        Rangliste r = Find<Rangliste>();
        r.reload();
        Host.Run(0.1f);
        // After reload the first world's creator shows the new name, so the server's rankings
        // carry it too.
        Assert.Equal("SuperStar", r.parents[0].GetChild(0).GetChild(0).GetComponent<RanglisteItemSetting>().creatorname.text);
    }

    [Fact]
    public void ReportLevel()
    {
        Game();
        Play(2);
        Report report = Find<Report>();
        report.reportinput.text = "unfair";
        // Version 9 gets the update toast and 10 is accepted.
        Settings.appversion = 9;
        report.ReportLevel();
        Host.Run(0.1f);
        Assert.True(Printed("TOAST: DOWNLOAD THE LATEST VERSION IN THE PLAYSTORE"));
        Settings.appversion = 10;
        // An id the server lacks gets the not-found toast, and the level keeps playing.
        report.levelmanager.setLevelID("99");
        report.ReportLevel();
        Host.Run(0.1f);
        Assert.True(Printed("TOAST: WE CAN'T FIND A WORLD :("));
        Assert.True(Settings.isPlaying);
        report.levelmanager.setLevelID("2");
        report.ReportLevel();
        Host.Run(0.1f);
        Assert.True(Printed("TOAST: WE RECEIVED YOUR REPORT"));
        // An accepted report ends play, returns to the menu panel and clears the input.
        Assert.True(Settings.playmode == "MENU" && !Settings.isPlaying && report.raster.MenuPanel.activeSelf);
        Assert.Equal("", report.reportinput.text);
    }

    [Fact]
    public void VoteChangesRankings()
    {
        Game();
        LevelManager lm = Find<LevelManager>();
        Rangliste r = Find<Rangliste>();
        // A rating without a difficulty is no vote.
        Play(4);
        lm.showLevelResult();
        lm.setBewertungBilder(1);
        lm.VoteLevel();
        Host.Run(0.2f);
        Play(4);
        lm.showLevelResult();
        lm.setBewertungBilder(1);
        // Rating 1 with difficulty 3 counts as a vote, so world 4 moves from last to third (1423
        // to 1243), its plays reach 57 and its rating fill reads 0.65.
        lm.ChangeHardmode(3);
        lm.VoteLevel();
        Host.Run(0.2f);
        Assert.True(Settings.isPlaying);
        r.reload();
        Host.Run(0.1f);
        Assert.Equal("1243", Ids(r, 0));
        RanglisteItemSetting w4 = r.parents[0].GetChild(0).GetChild(2).GetComponent<RanglisteItemSetting>();
        Assert.Equal("57 0.65", w4.TotalPlayText.text + " " + w4.bewertung.fillAmount);
    }

    [Fact]
    public void CheatsStrikeThenBan()
    {
        Game();
        LevelManager lm = Find<LevelManager>();
        // Each round adds five stars to the collected count, each result scores 0 points, and the
        // third strike prints the deactivation warning.
        for (int i = 0; i < 3; i++)
        {
            Play(1);
            lm.gesammelteSterne += 5;
            lm.showLevelResult();
            Host.Run(0.1f);
            Assert.Equal(0, lm.endpunkte);
        }
        Assert.True(Printed("3 STRIKES IT WILL BE DEACTIVATED! ERRORCODE: 3"));
        // The game starts again: the registration check finds the account banned.
        Object.Destroy(Find<PLAYGOOGLE>().gameObject);
        Start("g100");
        Assert.True(Printed("TOAST: WE HAVE DEACTIVATED YOUR ACCOUNT!"));
        Assert.False(Find<Register>().registerPanel.activeSelf);
    }

    [Fact]
    public void SurvivalDeathShowsPlace()
    {
        Game();
        ErzeugeRaster raster = Find<ErzeugeRaster>();
        LevelManager lm = Find<LevelManager>();
        raster.startPlaymode("SURVIVAL");
        Host.Run(0.2f);
        raster.nextRandomLevel();
        Host.Run(0.2f);
        raster.nextRandomLevel();
        Host.Run(0.2f);
        // Three damage ends the run after two further levels, so the count is 2 and this player
        // places first.
        lm.lifecontroller.getDamage(3);
        Host.Run(1);
        Assert.Equal("2 1", lm.Survivalendcount.text + " " + lm.rankingposition.text);
        // Another player with a shorter streak comes second.
        PlayGamesPlatform.PlayerId = "g101";
        // Authenticating again switches the signed-in player without leaving the scene.
        PlayGamesPlatform.Instance.Authenticate(null);
        raster.startPlaymode("SURVIVAL");
        Host.Run(0.2f);
        lm.lifecontroller.getDamage(3);
        Host.Run(0.1f);
        Assert.Equal("0 2", lm.Survivalendcount.text + " " + lm.rankingposition.text);
        // Setting the count straight to 50 before dying makes setSurvivalDie show the cheat text
        // instead of a place.
        lm.survivalcount = 50;
        lm.setSurvivalDie();
        Assert.Equal("YOU HAVE CHEAT!", lm.rankingposition.text);
    }
}
