/*
 * Drives the level editor and play mode of the game scene through its real components, frame by
 * frame via Host, and asserts the positions, velocities, texts and active flags that result. Most
 * tests begin with Edit, which starts the scene and places objects in grid cells. Edit stores the
 * ErzeugeRaster and its player in fields that Cell, At, My, Put and Touch read afterwards, so it
 * must run before those helpers in any test that uses them. The other tests build one component on
 * a bare object with Fill. Tests also set static state such as Settings.playmode,
 * Settings.isCreatemode and Settings.isPlaying directly.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorPlayTests : Spiel
{
    /// <summary>
    /// Set only by Edit; tests that start with Game() or Fill never assign it and must not use
    /// Cell.
    /// </summary>
    ErzeugeRaster raster;
    GameObject player;

    // Objects clicked into the editor's cells (object, x, y, ...); a test run if asked.
    void Edit(bool play, params int[] obs)
    {
        Game();
        raster = Find<ErzeugeRaster>();
        player = raster.player;
        // CREATE mode has to be active before the clicks, because clicking a cell outside it
        // leaves the tile unchanged (see RasterShopTests).
        raster.startPlaymode("CREATE");
        // obs is read in whole triples. For example, Edit(true, 1, 2, 0, 1, 2, 4) places object 1
        // at (2,0) and at (2,4). A trailing partial triple would index past the end of the array.
        for (int i = 0; i < obs.Length; i += 3)
        {
            raster.setNewCurrentOb(obs[i]);
            Host.Click(Cell(obs[i + 1], obs[i + 2]));
        }
        if (play)
            raster.changePlayCreatemode();
        Host.Frame();
    }

    /// <summary>
    /// koords is indexed column first, then row. A tile's world position equals its cell numbers,
    /// so At and Put can use the same coordinates.
    /// </summary>
    GameObject Cell(int x, int y) => raster.koords[x].y[y].tile;

    /// <summary>
    /// Compares the printed forms of the two vectors, so differences below Vector3.ToString's
    /// rounding pass, and z must be 0. Without ob, the player is checked.
    /// </summary>
    void At(float x, float y, GameObject ob = null) => Assert.Equal(new Vector3(x, y).ToString(), (ob ?? player).transform.position.ToString());

    T My<T>() => player.GetComponent<T>();

    static T Fill<T>() where T : Component => Scenes.Fill(new GameObject().AddComponent<T>());

    /// <summary>
    /// Each frame counts as 0.02 s, so Put(12, 0.8f, 2) runs 0.04 s with the player teleported to
    /// (12, 0.8).
    /// </summary>
    void Put(float x, float y, int frames = 1)
    {
        player.transform.position = new Vector3(x, y);
        Host.Run(frames * 0.02f);
    }

    /// <summary>
    /// Starting from the spawn cell each time means the player always meets the tile at column x
    /// fresh, at row 1.
    /// </summary>
    void Touch(int x)
    {
        Put(2, 1);
        Put(x, 1);
    }

    [Fact]
    public void FireTileShootsByItsSetRate()
    {
        Edit(false, 3, 5, 3);
        var tile = Cell(5, 3);
        // The shot is expected at x 0 after one frame, on the far side of the spun tile.
        tile.GetComponent<ItemRot>().spin();
        var setting = Fill<FireTileSetting>();
        setting.setoob(tile);
        // The default rate, before the slider is changed.
        Assert.Equal("ONE SHOT EVERY 2 SECOND(S)", setting.firereatetext.text);
        setting.slider.value = 3;
        setting.changeFireRate();
        raster.changePlayCreatemode();
        // Waits for the tile to parent a new shot, up to the limit of 300, and returns null if
        // none appears.
        Func<GameObject> shot = () => Host.RunUntil(() => tile.transform.childCount > 0, 300) ? tile.transform.GetChild(0).gameObject : null;
        var first = shot();
        int count = FireTileTimer.count;
        Host.Frame();
        At(0, 3, first);
        Host.Run(1);
        // Unity's bool conversion is false for a destroyed object, so this shows the first shot is
        // gone within a second.
        Assert.False(first);
        var next = shot();
        // Three counts of FireTileTimer pass between the two shots, matching the slider value 3.
        Assert.Equal(count + 3, FireTileTimer.count);
        Put(5, 3);
        Assert.False(next);
        // Standing in the shots' path removes the pending shot and takes one of the three lives.
        Assert.Equal(2, My<LifeController>().momentlife);
    }

    [Fact]
    public void FireWheelSettingsAndTurn()
    {
        var wheel = Fill<FireRound>();
        var look = wheel.gameObject.AddComponent<SpriteRenderer>();
        // With the fire tile 2 units above the centre, a turn of angle θ moves its world x to
        // 2·sin θ.
        wheel.Firetile.localPosition = new Vector3(0, 2);
        var balls = new GameObject[8].Select(b => new GameObject()).ToArray();
        wheel.firereihe = new[] { new FireRound.fireballs { balls = balls } };
        var s = Fill<FirePeitscheSetting>();
        s.setoob(wheel.gameObject);
        Assert.Equal("SPEED :1 COUNT :1 LENGHT :8 SPIN : RIGHT", string.Join(" ", s.speedtext.text, s.balkentext.text, s.firetext.text, s.spintext.text));
        s.speedslider.value = 3;
        s.anzahlBalkenSlider.value = 2;
        s.anzahlFireSlider.value = 5;
        s.spinFireSlider.value = 1;
        s.changeSpeed();
        s.changeBalkenAnzahl();
        s.changeLenght();
        s.changeSpin();
        // Three bars followed by eight balls. Bar count 2 gives 1,1,0. Length 5 leaves the first
        // three balls off and the last five on.
        Assert.Equal("11000011111", string.Concat(wheel.FireBalken.Concat(balls).Select(b => b.activeSelf ? 1 : 0)));
        // 1.8 degrees clockwise in a frame; hidden, it stands.
        Host.Frame();
        look.enabled = false;
        Host.Run(1);
        // π/100 rad is 1.8°. The second second of running adds nothing, because the wheel is
        // hidden.
        Assert.Equal(2 * Math.Sin(Math.PI / 100), wheel.Firetile.position.x, 4);
    }

    [Fact]
    public void PlayerRunsJumpsAndIsFollowed()
    {
        // Object 1 goes under the spawn at (2,0) and at (2,4), three cells above it.
        Edit(true, 1, 2, 0, 1, 2, 4);
        var body = My<Rigidbody2D>();
        // Right, left, then no input, 0.06 s each. The player ends back at (2,1), facing left with
        // scale x −1.
        foreach (int x in new[] { 1, -1, 0 })
        {
            Input.SetAxis("Horizontal", x);
            Host.Run(0.06f);
        }
        At(2, 1);
        Assert.Equal(-1, player.transform.localScale.x);
        // Each press starts from zero velocity. On the ground the push is 3400. After Put(2,6)
        // leaves the player in the air, the next press gives 6800, and a third gives nothing.
        foreach (int y in new[] { 3400, 6800, 0 })
        {
            body.velocity = Vector2.zero;
            Input.PressButton("Jump");
            Host.Frame();
            Assert.Equal(y, body.velocity.y);
            Put(2, 6);
        }
        // With the block at (2,4) on the Ice layer, a direct jump() gives the first-jump value
        // 3400 again.
        Cell(2, 4).layer = Scenes.Ice;
        Host.Run(0.04f);
        My<PlayerController>().jump();
        Assert.Equal(3400, body.velocity.y);
        var cam = Fill<Camera>().gameObject.AddComponent<CameraController>();
        cam.Player = player.transform;
        cam.transform.position = new Vector3(0, -4);
        Put(12, 1);
        // In one 0.02 s step toward a player at x 12, the camera goes from (0,−4) to (1.2, 0).
        Assert.Equal((1.2f, 0f), (cam.transform.position.x, cam.transform.position.y));
        Put(-30, 8);
        // Far to the left, the camera's x does not drop below 0.
        Assert.Equal(0, cam.transform.position.x);
    }

    [Fact]
    public void SlopeAndSpeedTile()
    {
        // A speed tile (object 5) at (2,0) and a block at (12,0) that the next lines turn into a
        // slope.
        Edit(false, 5, 2, 0, 1, 12, 0);
        Cell(12, 0).tag = "HalfBlackTile";
        Cell(12, 0).layer = Scenes.Slope;
        raster.changePlayCreatemode();
        var body = My<Rigidbody2D>();
        // The first pass carries the player from x 2 to x 4. After the spin the next pass ends at
        // x 0. In both passes the velocity x reads 3.
        foreach (int x in new[] { 4, 0 })
        {
            Put(2, 0.8f);
            At(x, 0.8f);
            Assert.Equal(3, body.velocity.x);
            Cell(2, 0).GetComponent<ItemRot>().spin();
        }
        // Feet at the tile's top edge, where the empty cell above begins; then in the air beside it.
        Put(2, 1);
        At(4, 1);
        Put(2, 3);
        At(2, 3);
        Put(12, 0.8f, 2);
        // On the slope the sprite leans to 315° (−45°) and the horizontal velocity is 0.
        Assert.Equal(315, My<PlayerController>().playertexture.transform.eulerAngles.z, 1);
        Assert.Equal(0, body.velocity.x);
    }

    [Fact]
    public void DeadlyTileLivesGraceAndDeathPanels()
    {
        Edit(true, 2, 5, 1);
        var life = My<LifeController>();
        var panels = Find<PanelHandler>().panels;
        // The first touch costs a life and sends the player back to (2,1). The second comes within
        // the grace time, so the player stays on the tile at (5,1) and two lives remain.
        Touch(5);
        At(2, 1);
        Touch(5);
        At(5, 1);
        Assert.Equal(2, life.momentlife);
        // Each wait outlasts the grace time, so both touches hit, and the last life goes.
        for (int i = 0; i < 2; i++)
        {
            Host.Run(life.NoDMGTime);
            Touch(5);
        }
        // In CREATE, the death above has already shown panel 4. RANDOM (7) and SURVIVAL (8) need
        // an explicit die(). playAgain must restore three lives and the controls, and the panel
        // must be gone 0.4 s later.
        foreach ((string mode, int id) in new[] { ("CREATE", 4), ("RANDOM", 7), ("SURVIVAL", 8) })
        {
            Settings.isCreatemode = mode == "CREATE";
            Settings.playmode = mode;
            if (id > 4)
                life.die();
            Assert.True(panels[id].Panel.activeSelf);
            life.playAgain();
            Assert.True(life.momentlife == 3 && raster.controllers.activeSelf && !LifeController.playerdead);
            Host.Run(0.4f);
            Assert.False(panels[id].Panel.activeSelf);
        }
        // A hit for more than the life left kills too.
        life.getDamage(4);
        // playmode is still SURVIVAL from the loop, so panel 8 is expected.
        Assert.True(LifeController.playerdead && panels[8].Panel.activeSelf);
    }

    [Fact]
    public void CheckpointMovesRespawnOnce()
    {
        // Checkpoints (object 6) at (5,1) and (8,1), and a deadly tile at (12,1).
        Edit(true, 6, 5, 1, 6, 8, 1, 2, 12, 1);
        Input.SetAxis("Horizontal", 1);
        // Walking right passes (5,1) first, then activates the first child of (8,1), up to the
        // limit of 20.
        Assert.True(Host.RunUntil(() => Cell(8, 1).transform.GetChild(0).gameObject.activeSelf, 20));
        Input.SetAxis("Horizontal", 0);
        Touch(5);
        Touch(12);
        // Touching the earlier checkpoint again does not move the respawn back. After the death,
        // the player reappears three cells above (8,1).
        At(8, 4);
        My<LifeController>().playAgain();
        Touch(5);
        // After playAgain, the checkpoint at (5,1) can set the respawn again.
        Assert.Equal(new Vector3(5, 4), My<PlayerController>().respawnpoint);
        var look = Fill<SpriteRenderer>();
        BoxCollider2D build = look.gameObject.AddComponent<BoxCollider2D>(), play = look.gameObject.AddComponent<BoxCollider2D>();
        look.gameObject.AddComponent<CheckpointBoxColliderManager>();
        // The run starts in play mode. Visible while playing, the play collider is used. Visible
        // in CREATE, the build collider is used. Hidden while playing, the build collider is used
        // again. The mode flips after each pass.
        foreach (bool seen in new[] { true, true, false })
        {
            look.enabled = seen;
            Host.Frame();
            Assert.Equal(!seen || !Settings.isPlaying, build.enabled && !play.enabled);
            raster.changePlayCreatemode();
        }
    }

    [Fact]
    public void OnlyAHardHitBreaks()
    {
        foreach (float speed in new[] { 34f, 36f })
        {
            var block = Fill<BoxCollider2D>().gameObject.AddComponent<HitVelDetection>();
            var ball = Fill<BoxCollider2D>().gameObject.AddComponent<Rigidbody2D>();
            ball.velocity = new Vector2(0, -speed);
            // Each pass sits at its own x, so the second pair stays clear of the first pair's
            // objects.
            block.transform.position = ball.transform.position = new Vector3(speed, 0);
            Host.Frame();
            // At 34 the block survives. At 36 it is destroyed.
            Assert.Equal(speed < 35, (bool)block);
        }
    }

    [Fact]
    public void PanelsShowReplaceHideAndLoad()
    {
        Game();
        var p = Find<PanelHandler>();
        Func<string> shown = () => string.Concat(p.panels.Select((x, i) => x.Panel.activeSelf ? i + " " : "")) + p.titeltext.text;
        Settings.isPlaying = true;
        p.showPanel(2);
        // Showing a panel stops play.
        Assert.False(Settings.isPlaying);
        p.showPanel(3);
        // The previous panel stays up until the swap finishes, which takes up to 0.3 s.
        Assert.Equal("2 PANEL 2", shown());
        Host.Run(0.3f);
        Assert.Equal("3 PANEL 3", shown());
        foreach (string id in new[] { "3", "6", "5" })
        {
            // Panel 3 blocks the settings panel unless it may be overwritten. The settings panel
            // is 5 in RANDOM and 6 otherwise.
            p.panels[3].canuberschreiben = id != "3";
            Settings.playmode = id == "5" ? "RANDOM" : "MENU";
            Find<PlaySettingManager>().showSettings();
            Host.Run(0.3f);
            Assert.Equal(id + " PANEL " + id, shown());
        }
        p.hidePanel();
        Host.Run(0.3f);
        // Hiding clears every panel but keeps the last title.
        Assert.Equal("PANEL 5", shown());
        p.triggerLoadPanel(true, "x", 2);
        Assert.Equal("LOADING LEVEL ...", p.LoadPanelText.text);
        Host.Run(4.9f);
        // The cancel button appears between 4.9 s and 5.1 s after loading begins.
        Assert.False(p.cancalbutton.activeSelf);
        Host.Run(0.2f);
        Assert.True(p.cancalbutton.activeSelf);
        p.triggerLoadPanel(false, "", 3);
        Assert.True(p.LoadPanel.activeSelf);
        p.triggerLoadPanel(false, "", 2);
        Host.Frame();
        Assert.False(p.LoadPanel.activeSelf || p.cancalbutton.activeSelf);
        p.setLoadinPanelText("NO WORLD", true);
        Assert.True(p.cancalbutton.activeSelf && Printed("TOAST: NO WORLD"));
    }

    [Fact]
    public void LocalSavesSortNewestFirstAndCloudsGo()
    {
        var save = new LOCALSAVEOBJECT();
        Assert.Equal(save.timestamp, save.levelid);
        // A new save is stamped with the current time, and its level id equals that stamp.
        Assert.InRange((DateTime.Now - DateTime.Parse(save.UnixTimeStampToDateTime())).TotalSeconds, 0, 2);
        LOCALSAVEOBJECT[] saves = { new LOCALSAVEOBJECT { timestamp = 100 }, save, new LOCALSAVEOBJECT { timestamp = 200 } };
        Array.Sort(saves);
        // The sort is descending by timestamp, so the fresh save, which holds the largest stamp,
        // comes first.
        Assert.Equal(new[] { save.timestamp, 200, 100 }, saves.Select(s => s.timestamp));
        var cloud = Fill<PushNotificationsIOS>().gameObject;
        cloud.AddComponent<PushNotificationsWP8>();
        cloud.AddComponent<DestroyCloud>();
        Host.Run(0.78f);
        Assert.True(cloud);
        Host.Run(0.04f);
        // The object is destroyed between 0.78 s and 0.82 s after it starts.
        Assert.False(cloud);
    }

    [Fact]
    public void LifeScoreRatingAndStreakRules()
    {
        Game();
        var life = Find<LifeController>();
        var level = Find<LevelManager>();
        life.momentlife = -2;
        life.getLife();
        // From −2, a single getLife leaves exactly 1.
        Assert.Equal(1, life.momentlife);
        life.getLife(5);
        level.SetMaxPlayTime(1);
        level.setMaxStars(1);
        level.getStar();
        // The score range drops once lives are cut to 1 before the second result.
        foreach ((int min, int max) in new[] { (78150, 85988), (13150, 14495) })
        {
            level.showLevelResult();
            Assert.InRange(level.endpunkte, min, max);
            life.momentlife = 1;
        }
        level.okcolor = Color.white;
        level.setBewertungBilder(2);
        level.ChangeHardmode(2);
        Assert.Equal("True 1 1 0 0.3 1 0.3", level.SterneChange + " " + string.Join(" ", level.bewertungssterne.Concat(level.HardmodeButtons).Select(i => i.color.a)));
        level.setBewertungBilder(0);
        Assert.False(level.SterneChange);
        level.SetSurvival(true);
        foreach (string count in new[] { "0", "1", "-1", "0" })
        {
            if (count == "-1")
                level.survivalcount = 7;
            level.nextSurvivalLevel();
            Assert.Equal(count, level.Survivalcount.text);
        }
    }

    [Fact]
    public void EditorCameraDoubleTapAndBounds()
    {
        Edit(false, 0, 7, 3, 1, 4, 2);
        var scroll = Find<CameraScroll>();
        var cam = scroll.transform;
        scroll.setRight(true);
        Host.Frame();
        scroll.setRight(false);
        Host.Run(0.4f);
        scroll.setRight(true);
        // The earlier press was released 0.4 s before, so this press counts as a new single press,
        // not the second half of a double tap.
        Assert.Equal(5, cam.position.x);
        scroll.setRight(false);
        scroll.setRight(true);
        // A quick second press jumps to x 7, the rightmost placed object, which sits at (7,3).
        Assert.Equal(7, cam.position.x);
        scroll.setLeft(true);
        scroll.setLeft(false);
        scroll.setLeft(true);
        // A quick double press left goes back to x 0.
        Assert.Equal(0, cam.position.x);
        raster.changePlayCreatemode();
        foreach (float x in new[] { 3000, -5 })
        {
            cam.position = new Vector3(x, 0);
            Host.Frame();
            // In play mode the camera's x is clamped to 0…2347, so 3000 becomes 2347 and −5
            // becomes 0.
            Assert.Equal(Math.Clamp(x, 0, 2347), cam.position.x);
        }
    }
}
