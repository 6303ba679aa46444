/*
 * Runs whole level flows on the game scene: editing and test runs, server levels with their clock,
 * votes, survival, pausing, teleport, the random box, the revive item and stars. Menu must run
 * first, because it fills the raster, level, life and shop fields that the helpers and tests read.
 * With a world number, Menu loads that level through the rankings. Tag and Shown read a cell's tag
 * and a panel's active flag.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RasterShopTests : Spiel
{
    ErzeugeRaster raster;
    LevelManager level;
    LifeController life;
    ShopManager shop;

    // The game scene's menu; a level from the server is then played as a click in the rankings plays it.
    void Menu(int world = 0)
    {
        Game();
        raster = Find<ErzeugeRaster>();
        level = Find<LevelManager>();
        life = Find<LifeController>();
        shop = Find<ShopManager>();
        // Without a world, the scene stays in the menu.
        if (world > 0)
        {
            Find<Rangliste>().loadLevel(world);
            Host.Frame();
        }
    }

    string Tag(int x, int y)
    {
        return raster.koords[x].y[y].tile.tag;
    }

    bool Shown(int panel)
    {
        return Find<PanelHandler>().panels[panel].Panel.activeSelf;
    }

    // Loses all three lives, each hit after the grace time of the last.
    void LoseLives()
    {
        for (int i = 0; i < 3; i++)
        {
            // The one-second wait puts each hit past the grace time of the one before.
            life.getDamage();
            Host.Run(1);
        }
    }

    [Fact]
    public void EditorPlacesThePickedObjectAndSwitchesToATestRunAndBack()
    {
        Menu();
        GameObject clean = raster.koords[3].y[2].tile;
        // A fresh grid holds 200 CleanTile cells.
        Assert.Equal(200, raster.koords.Sum(s => s.y.Count(f => f.tile.tag == "CleanTile")));
        Assert.Equal(new Vector3(3, 2, 0), clean.transform.position);
        raster.setNewCurrentOb(1);
        Host.Click(clean);
        // Outside CREATE mode, a click leaves the cell unchanged.
        Assert.Equal("CleanTile", Tag(3, 2));
        raster.startPlaymode("CREATE");
        Host.Click(clean);
        Host.Frame();
        Assert.Equal("BlackTile", Tag(3, 2));
        // Placing swaps in a new tile object at the same position and destroys the old one.
        Assert.False(clean);
        Assert.Equal(new Vector3(3, 2, 0), raster.koords[3].y[2].tile.transform.position);

        GameObject player = life.gameObject;
        player.transform.position = new Vector3(9, 5, 0);
        life.momentlife = 1;
        raster.changePlayCreatemode();
        Assert.True(Settings.isPlaying && raster.controllers.activeSelf);
        // Starting the test run resets the player to (2,1) and restores three lives.
        Assert.Equal(new Vector3(2, 1, 0), player.transform.position);
        Assert.Equal(3, life.momentlife);
        Host.Run(1.01f);
        Assert.Equal("00:01", level.TimerText.text);

        player.transform.position = new Vector3(9, 5, 0);
        life.goToBuild();
        Assert.False(Settings.isPlaying || raster.controllers.activeSelf);
        Assert.Equal(new Vector3(2, 1, 0), player.transform.position);
        Host.Run(2);
        // Going back to build stops the clock, so it still reads 00:01 two seconds later.
        Assert.Equal("00:01", level.TimerText.text);
        Assert.False(level.timerstart);
    }

    [Fact]
    public void ServerLevelCountsDownGivesExtraTimeAndRunsOut()
    {
        Menu(2);
        Assert.True(Settings.isPlaying && raster.controllers.activeSelf);
        Assert.Equal("CREATOR: Builder", level.Levelcreatortext.text);
        Assert.Equal("2", level.currentLevelID);
        // Level 2 offers two stars.
        Assert.Equal(2, level.maxanzahlSterne - level.diffzahl);
        Assert.Equal("OneWay", Tag(5, 1));
        Assert.Equal("01:30", level.TimerText.text);
        // Quarter-second frames add up to whole seconds exactly.
        Host.Run(1, 0.25f);
        Assert.Equal("01:29", level.TimerText.text);
        Assert.False(level.canUseExtraTime());
        Host.Run(10, 0.25f);
        Assert.Equal("01:19", level.TimerText.text);
        // Extra time is refused after 1 s but allowed after 11 s.
        Assert.True(level.canUseExtraTime());
        level.getExtraTime(20);
        // 01:19 plus 20 s would be 01:39, yet the clock reads 01:30.
        Assert.Equal("01:30", level.TimerText.text);

        // The last ten seconds tick and blink; at zero the player dies.
        level.soundmanager.tick = new AudioClip("tick");
        Animator blink = level.TimerText.GetComponent<Animator>();
        Host.Run(79, 0.25f);
        Assert.Equal("00:11", level.TimerText.text);
        Assert.DoesNotContain("tick", Host.Sounds);
        Host.Run(1, 0.25f);
        Assert.Equal("00:10", level.TimerText.text);
        // The tick sounds first at 00:10, not at 00:11, and the timer text starts the blink state.
        Assert.Equal(new[] { "tick" }, Host.Sounds.Where(s => s == "tick"));
        Assert.Equal("blink", blink.state);
        Host.Run(10, 0.25f);
        Assert.Equal("00:00", level.TimerText.text);
        Assert.True(LifeController.playerdead && Shown(7));
        // Running out of time kills the player, shows panel 7 and stops play.
        Assert.False(Settings.isPlaying || raster.controllers.activeSelf);
        level.resetRestTime();
        Assert.Equal("01:30", level.TimerText.text);

        level.SetMaxPlayTime(65);
        // The limit is shown as minutes:seconds, so 65 becomes 01:05 and 125 becomes 02:05.
        Assert.Equal("01:05", level.TimerText.text);
        level.SetMaxPlayTime(125);
        Assert.Equal("02:05", level.TimerText.text);
        level.SetMaxPlayTime(5);
        Assert.Equal("00:05", level.TimerText.text);
    }

    [Fact]
    public void UnknownLevelShowsTheLoadErrorAndItsCancelButton()
    {
        // World 99 is not found, so the load panel stays up with the error text.
        Menu(99);
        PanelHandler panels = Find<PanelHandler>();
        Host.Frame();
        Assert.True(panels.LoadPanel.activeSelf && panels.cancalbutton.activeSelf);
        Assert.Equal("WE CAN'T FIND A WORLD :(", panels.LoadPanelText.text);
        Assert.True(Printed("TOAST: WE CAN'T FIND A WORLD :("));
        Assert.False(Settings.isPlaying);
    }

    [Fact]
    public void VoteLoadsTheNextLevel()
    {
        Menu(2);
        Host.Run(2);
        level.VoteLevel();
        Host.Frame();
        Assert.True(Printed("vote: OK"));
        // One load of the first world plus one after the vote.
        Assert.Equal(2, Host.Printed.Count(p => p == "loadWorld: OK"));
        Assert.True(Settings.isPlaying);
        // A cell and the time limit of each world.
        string[] mark = { "4,2,DieTile,01:00", "5,1,OneWay,01:30", "3,1,DieTile,02:00", "6,1,FireTile,00:45" };
        // The row is picked by level id minus one.
        string[] m = mark[int.Parse(level.currentLevelID) - 1].Split(',');
        Assert.Equal(m[2], Tag(int.Parse(m[0]), int.Parse(m[1])));
        Assert.Equal(m[3], level.TimerText.text);
        // Every world ends in an EndTile at (19,1).
        Assert.Equal("EndTile", Tag(19, 1));
    }

    [Fact]
    public void SurvivalCountsTheStreakAndEndsWithItsPlace()
    {
        Menu();
        raster.startPlaymode("SURVIVAL");
        Host.Frame();
        Assert.True(Settings.isPlaying && level.SurvivalPanel.activeSelf);
        Assert.Equal("0", level.Survivalcount.text);
        raster.nextRandomLevel();
        Host.Frame();
        Assert.Equal("1", level.Survivalcount.text);
        // Losing the last life ends survival with panel 8. The reached count of 1 and a ranking
        // place of 1 are shown.
        LoseLives();
        Assert.True(Shown(8));
        Assert.Equal("1", level.Survivalendcount.text);
        Assert.Equal("1", level.rankingposition.text);
    }

    [Fact]
    public void PanelPausesTheLevelClock()
    {
        Menu(2);
        Find<PlaySettingManager>().showSettings();
        Assert.True(Shown(5));
        Host.Run(3);
        Assert.Equal("01:30", level.TimerText.text);
        // Panel 5 froze the clock for three seconds. Unpausing lets it run again.
        raster.SetPause(false);
        Host.Run(1, 0.25f);
        Assert.Equal("01:29", level.TimerText.text);
    }

    [Fact]
    public void TeleportMovesThePlayerOnlyInPlayModes()
    {
        Menu(2);
        Transform player = life.transform;
        raster.nextClickTeleport = true;
        Host.Click(raster.koords[7].y[3].tile);
        Assert.Equal(new Vector3(7, 3, 0), player.position);
        // In a server level the click moves the player to the cell and clears the flag.
        Assert.False(raster.nextClickTeleport);

        raster.GoMainMenu();
        raster.startPlaymode("CREATE");
        raster.nextClickTeleport = true;
        Host.Click(raster.koords[4].y[4].tile);
        Assert.Equal(new Vector3(7, 3, 0), player.position);
        // In CREATE the player does not move and the flag stays set.
        Assert.True(raster.nextClickTeleport);
    }

    [Fact]
    public void RandomBoxOpensOnlyWhileOneIsOwned()
    {
        Menu();
        RandomBoxController box = Find<RandomBoxController>();
        shop.getRandomBox(1);
        box.setString();
        Assert.Equal("1x", box.randomboxanzahlstring.text);
        box.OpenBox();
        // Opening uses up the only box.
        Assert.Equal(0, PlayerPrefs.GetInt("RANDOMBOX"));
        Assert.True(box.RandomPanel.activeSelf);
        Assert.False(box.mainmenu.canswitch);
        Host.Run(2.1f);
        Assert.True(box.EndButton.activeSelf);
        Assert.False(box.Smoke.activeSelf);
        Sprite win = box.Imagebox.sprite;
        bool item = shop.shopitems.Any(i => i.itemBild == win && i.anzahl == 1);
        bool stars = box.zusatzGewinne.Any(z => z.gewinnbild == win && shop.gold == z.gewinn);
        // The prize is either an item, whose count becomes 1, or extra stars added to gold, and
        // never both.
        Assert.True(item ^ stars);

        box.GoInEnd();
        Host.Run(0.6f);
        Assert.False(box.RandomPanel.activeSelf || box.EndButton.activeSelf);
        // After closing, the main menu may switch again, the box image is reset, and opening is
        // allowed.
        Assert.True(box.mainmenu.canswitch && box.canOpen);
        Assert.Equal(box.randomboxsprite, box.Imagebox.sprite);
        box.setString();
        Assert.Equal("0x", box.randomboxanzahlstring.text);
        box.OpenBox();
        Assert.False(box.RandomPanel.activeSelf);
        // With no box left, OpenBox shows nothing.
        Assert.Equal(0, shop.random.anzahl);
    }

    [Fact]
    public void ReviveItemRevivesOnceThenTheModesDeathPanel()
    {
        Menu(2);
        shop.getItem(shop.wiederbelebenitem, 1);
        LoseLives();
        // Owning the revive item turns the death into panel 15, so the player is not marked dead
        // and play is paused.
        Assert.True(Shown(15));
        Assert.False(LifeController.playerdead || Settings.isPlaying);
        life.wiederbeleben();
        // Reviving uses up the item and restores three lives and play.
        Assert.Equal(0, PlayerPrefs.GetInt("ITEM" + shop.wiederbelebenitem));
        Assert.Equal(3, life.momentlife);
        Assert.True(Settings.isPlaying && raster.controllers.activeSelf);
        string clock = level.TimerText.text;
        Host.Run(1, 0.25f);
        Assert.False(Shown(15));
        Assert.NotEqual(clock, level.TimerText.text);
        LoseLives();
        // The second loss comes with no item left and ends with the death panel 7.
        Assert.True(LifeController.playerdead && Shown(7));
    }

    [Fact]
    public void StarsOfAFinishedLevelAreKeptButDoNotBuyARename()
    {
        Menu(2);
        level.getStar();
        level.getStar();
        life.transform.position = new Vector3(19, 1, 0);
        Host.Frame();
        // Reaching the EndTile at (19,1) finishes the level with panel 9. The two collected stars
        // go to gold and are saved in PlayerPrefs.
        Assert.True(Shown(9));
        Assert.Equal("2", level.sternDataText.text);
        Assert.Equal(2, shop.gold);
        Assert.Equal(2, PlayerPrefs.GetInt("GOLD"));

        Rename rename = Find<Rename>();
        rename.nameinput.text = "Master Builder";
        rename.startrename();
        Assert.True(Printed("TOAST: YOU NEED MORE STARS!"));
        // Two stars are too few for a rename, so only the toast is printed and no rename request
        // is made.
        Assert.False(Printed("rename:"));
        Assert.True(rename.button.activeSelf);
    }
}
