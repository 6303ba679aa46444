/*
 * Checks single parts of the game scene: start-up message reloads, Play Games reporting while
 * signed in and out, the item list and its tutorial, speed and one-way tiles, and the level result
 * with its ad and share text. Count tallies the lines Host has printed. Build starts CREATE mode,
 * picks one item from the list and clicks it into the given cells, then returns the grid for the
 * test to inspect.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests : Spiel
{
    /// <summary>
    /// Matches substrings, so any printed line that contains text is counted.
    /// </summary>
    static int Count(string text) => Host.Printed.Count(p => p.Contains(text));

    // CREATE mode, object ob picked in the item list and placed in the cells x, y, x, y, ...
    ErzeugeRaster Build(int ob, params int[] xy)
    {
        Game();
        ErzeugeRaster raster = Find<ErzeugeRaster>();
        raster.startPlaymode("CREATE");
        // The list holds items in reverse order, so child i is item 6−i, and 6−ob picks ob. For
        // example, Build(5, 2, 0) clicks child 1.
        Host.Click(Find<ItemListManager>().parent.GetChild(6 - ob).gameObject);
        for (int i = 0; i < xy.Length; i += 2)
            Host.Click(raster.koords[xy[i]].y[xy[i + 1]].tile);
        Host.Frame();
        return raster;
    }

    [Fact]
    public void StartGameLoadsGameSceneAndReloadsMessages()
    {
        Start();
        Assert.True(Find<PLAYGOOGLE>().ladebalken.activeSelf);
        Assert.Null(Find<Register>());
        Assert.Null(Find<LoadLevel>());
        Assert.Equal(1, PlayerPrefs.GetInt("LoadMessage"));
        Host.Run(1);
        Assert.Equal(1, Count("loadMessages: OK"));
        // 1 s plus 118.5 s in quarter-second steps still shows only the first load. A second load
        // then follows within the limit.
        Host.Run(118.5f, 0.25f);
        Assert.Equal(1, Count("loadMessages: OK"));
        Assert.True(Host.RunUntil(() => Count("loadMessages: OK") == 2, 500));
    }

    [Fact]
    public void AchievementsReachPlayGamesOrWaitForSignIn()
    {
        Game();
        PlayGamesPlatform games = PlayGamesPlatform.Instance;
        PLAYGOOGLE google = Find<PLAYGOOGLE>();
        LevelManager level = Find<LevelManager>();
        level.currentLevelID = "1";
        level.HardModeChange = level.SterneChange = true;
        level.VoteLevel(false);
        Assert.Equal(1, games.Steps["VOTE"]);
        // While signed in, the vote goes straight to Play Games and nothing waits in PlayerPrefs.
        Assert.Equal(0, PlayerPrefs.GetInt("VOTE"));
        google.getachievement("A");
        google.Incrementklicks("K");
        google.postbestenliste(500, "B");
        google.Showboard();
        google.ShowAchievment();
        Assert.Equal(100, games.Progress["A"]);
        Assert.Equal(1, games.Steps["K"]);
        Assert.Equal(500, games.Scores["B"]);
        Assert.True(Printed("leaderboards shown") && Printed("achievements shown"));
        Assert.Equal(1, google.checkangemeldet());

        // Signed out: nothing reaches Play Games, the counts wait in PlayerPrefs.
        google.logout();
        Assert.Equal(0, google.checkangemeldet());
        level.VoteLevel(false);
        Find<ShopManager>().getRandomBox(1);
        Find<RandomBoxController>().OpenBox();
        google.getachievement("C");
        google.Incrementklicks("K");
        google.postbestenliste(900, "B");
        Assert.Equal(1, PlayerPrefs.GetInt("VOTE"));
        Assert.Equal(1, PlayerPrefs.GetInt("PLAYBOX"));
        Assert.False(games.Steps.ContainsKey("PLAYBOX"));
        // The step count for K stays at 1 from before the logout.
        Assert.Equal(1, games.Steps["K"]);
        Assert.False(games.Progress.ContainsKey("C"));
        Assert.Equal(500, games.Scores["B"]);

        // Signed in again: the next report takes the waiting count along.
        Social.localUser.Authenticate(ok => { });
        level.VoteLevel(false);
        // The earlier 1, the waiting 1 and this vote's 1 make 3. The waiting count is then
        // cleared.
        Assert.Equal(3, games.Steps["VOTE"]);
        Assert.Equal(0, PlayerPrefs.GetInt("VOTE"));
        Host.Run(1);
    }

    [Fact]
    public void ItemListSortsPicturesAndPlaysTutorialOnce()
    {
        Game();
        ItemListManager items = Find<ItemListManager>();
        ErzeugeRaster raster = Find<ErzeugeRaster>();
        for (int i = 0; i < 7; i++)
        {
            Transform klon = items.parent.GetChild(i);
            Assert.Equal("LIST" + (6 - i), klon.name);
            Assert.Same(Find<SkinManager>().skins[0].sprites[6 - i].sprite, klon.GetChild(0).GetComponent<Image>().sprite);
        }
        // The content width must reach past the last entry, so every entry can be scrolled to.
        Assert.True(items.parent.GetComponent<RectTransform>().sizeDelta.x > items.parent.GetChild(6).GetComponent<RectTransform>().anchoredPosition.x);
        int Pick(int i)
        {
            Host.Click(items.parent.GetChild(i).gameObject);
            return raster.currentOb;
        }
        // Child 3 is item 3 and child 5 is item 1. Item 3 is picked twice, yet the single Movie
        // line shows its tutorial plays once.
        Assert.Equal(new[] { 3, 1, 3 }, new[] { Pick(3), Pick(5), Pick(3) });
        Assert.Equal("Movie: firetile.mp4", Host.Printed.Single(p => p.StartsWith("Movie")));

        // An item hidden from the list is left out when the list is drawn again.
        raster.objectarray[2].setting.showItemlist = false;
        items.drawNewItemList();
        Host.Frame();
        Assert.Equal(6, items.parent.childCount);
        Assert.DoesNotContain(items.parent.Cast<Transform>(), t => t.name == "LIST2");
    }

    [Fact]
    public void TurnedSpeedTilePushesTheOtherWay()
    {
        ErzeugeRaster raster = Build(5, 2, 0);
        GameObject tile = raster.koords[2].y[0].tile;
        SpeedTileSetting speed = tile.GetComponent<SpeedTileSetting>();
        Transform player = raster.player.transform;
        float Push()
        {
            // Each push toggles into play, places the player just above the tile at (2,0.9) for
            // one frame, then toggles back, so the next push starts from CREATE again.
            raster.changePlayCreatemode();
            player.position = new Vector3(2, 0.9f, 0);
            Host.Frame();
            float x = player.position.x;
            raster.changePlayCreatemode();
            return x;
        }
        Assert.Equal(1, speed.richtung);
        Assert.True(Push() > 2);
        tile.GetComponent<ItemRot>().spin();
        Assert.Equal(-1, speed.richtung);
        // After a spin, richtung flips to −1 and the push goes left of x 2.
        Assert.True(Push() < 2);
    }

    [Fact]
    public void OneWayTilesOpenFromTheSideTheirTurnLetsThrough()
    {
        ErzeugeRaster raster = Build(4, 5, 0, 5, 1, 5, 2, 8, 1);
        raster.changePlayCreatemode();
        // Two-digit codes give column and row, so 81 is cell (8,1).
        OneWay[] tiles = new[] { 50, 51, 52, 81 }.Select(c => raster.koords[c / 10].y[c % 10].tile.GetComponent<OneWay>()).ToArray();
        bool[] open = { false, false, false, true }, shut = { true, true, true, true };
        bool[] Touch(float x)
        {
            raster.player.transform.position = new Vector3(x, 1, 0);
            Host.Frame();
            return tiles.Select(t => t.MainCollider.enabled).ToArray();
        }
        // From the left at x 3.9, the three tiles at column 5 turn their main collider off. The
        // tile at (8,1) keeps its collider on.
        Assert.Equal(open, Touch(3.9f));
        Assert.Equal(shut, Touch(6.1f));
        Assert.Equal(open, Touch(3.9f));
        // A lost life closes them again.
        raster.player.GetComponent<LifeController>().getDamage(1);
        Assert.Equal(shut, Touch(2));

        // Turned round, they open from the right.
        foreach (OneWay t in tiles)
        {
            // Two spins turn a tile round, so the open side swaps to the right.
            t.GetComponent<ItemRot>().spin();
            t.GetComponent<ItemRot>().spin();
        }
        Assert.Equal(open, Touch(6.1f));
        Assert.Equal(shut, Touch(3.9f));
    }

    [Fact]
    public void ResultShowsAdNowAndThenAndChallengeIsShared()
    {
        Game();
        Find<ErzeugeRaster>().startPlaymode("RANDOM");
        Host.Run(0.5f);
        LevelManager level = Find<LevelManager>();
        for (int i = 0; i < 12; i++)
        {
            level.showLevelResult();
            Host.Frame();
        }
        // Twelve results show the ad at least once but not every time.
        Assert.InRange(Count("Ad: full-screen ad shown"), 1, 11);
        Assert.True(level.endpunkte > 0);
        level.shareherrausforderung();
        // The shared text carries the current score and level id.
        Assert.True(Printed("Share: C-BUILD: Hey Guy can you beat my score(" + level.endpunkte + ")on this level -> http://games.example/CBUILD/" + level.currentLevelID));
    }
}
