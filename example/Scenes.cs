// The host's part of the game: the objects of the start scene and of the game scene, made and wired as the scenes would.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds both scenes by hand. Each scene's objects go under an inactive root, get their references
/// set, and then the root is activated so every Awake and Start sees a wired object.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer numbers used both as tile layers and as bit positions in PlayerController's masks.
    /// </summary>
    public const int Ground = 8, Ice = 9, Slope = 10, Speed = 11;

    // Gives every empty engine field (texts, images, buttons, panels, sounds) an object of its own under the component.
    public static T Fill<T>(T c) where T : Component
    {
        // GetFields() with no arguments visits only public fields.
        foreach (FieldInfo f in c.GetType().GetFields())
        {
            // For an array field, the element type decides whether it is filled.
            Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            // Fields that are already set are kept, so wiring done before Fill survives. Strings,
            // numbers and the game's own classes are skipped because their namespace does not
            // start with "UnityEngine"; UnityEngine.UI types do match.
            if (f.GetValue(c) != null || t.Namespace == null || !t.Namespace.StartsWith("UnityEngine"))
                continue;
            if (!f.FieldType.IsArray)
                f.SetValue(c, Make(t, f.Name, c.transform));
            else
            {
                // Every array field gets exactly three elements, named after the field plus its
                // index, such as "hardmode0".
                Array a = Array.CreateInstance(t, 3);
                for (int i = 0; i < 3; i++)
                    a.SetValue(Make(t, f.Name + i, c.transform), i);
                f.SetValue(c, a);
            }
        }
        return c;
    }

    static object Make(Type t, string name, Transform parent)
    {
        // Sprites and audio clips are built directly from the name and do not get an object in the
        // hierarchy.
        if (t == typeof(Sprite) || t == typeof(AudioClip))
            return Activator.CreateInstance(t, name);
        GameObject ob = Child(parent, name);
        if (t == typeof(GameObject))
        {
            // GameObject fields, such as panels, start inactive.
            ob.SetActive(false);
            return ob;
        }
        // A Transform field gets the new child's own transform. Any other type is added as a
        // component on the new child.
        return t == typeof(Transform) ? ob.transform : ob.AddComponent(t);
    }

    public static GameObject Child(Transform parent, string name, float x = 0, float y = 0)
    {
        GameObject ob = new GameObject(name);
        // Passing false keeps local values, so the localPosition set next is relative to the
        // parent.
        ob.transform.SetParent(parent, false);
        ob.transform.localPosition = new Vector3(x, y, 0);
        return ob;
    }

    /// <summary>
    /// The root of the scene being built. Add places objects under it, so Add only works after Root
    /// has been called for that scene.
    /// </summary>
    static Transform root;

    public static T Add<T>(string name) where T : Component
    {
        return Child(root, name).AddComponent<T>();
    }

    // Objects are made under an inactive root; activating it wakes them all, with their fields set.
    static Transform Root(string name)
    {
        root = new GameObject(name).transform;
        // Objects added under an inactive root do not wake until the root is activated.
        root.gameObject.SetActive(false);
        return root;
    }

    static BoxCollider2D Box(GameObject ob, bool trigger = false, float size = 1)
    {
        BoxCollider2D box = ob.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = trigger;
        return box;
    }

    // A tile prefab: tag, layer, sprite, box and its turn.
    static GameObject Tile(string tag, int layer = 0, bool trigger = false)
    {
        // Tiles are prefabs. ItemRot gets an empty settingbilder array, and Fill is never called
        // on tiles.
        GameObject ob = new GameObject(tag);
        Host.Prefab(ob);
        ob.tag = tag;
        ob.layer = layer;
        ob.AddComponent<SpriteRenderer>();
        Box(ob, trigger);
        ob.AddComponent<ItemRot>().settingbilder = new GameObject[0];
        return ob;
    }

    public static void StartScene()
    {
        Transform r = Root("Start");
        // Kept across scene loads, so it stands at the top and not under the scene's root.
        GameObject top = new GameObject("PLAYGOOGLE");
        top.SetActive(false);
        PLAYGOOGLE google = Fill(top.AddComponent<PLAYGOOGLE>());
        Register register = Fill(Add<Register>("Register"));
        LoadLevel loadlevel = Add<LoadLevel>("LoadLevel");
        google.register = register;
        google.loadlevel = loadlevel;
        // Fill made this button as an inactive GameObject. It is switched on here.
        google.playstorebutton.SetActive(true);
        register.google = google;
        // The scene root wakes before PLAYGOOGLE, so Register and LoadLevel are awake when
        // PLAYGOOGLE starts.
        r.gameObject.SetActive(true);
        top.SetActive(true);
    }

    public static void GameScene()
    {
        Transform r = Root("Game");

        Settings settings = Fill(Add<Settings>("Settings"));
        SoundManager sound = Fill(Add<SoundManager>("SoundManager"));
        sound.tag = "soundmanager";
        ShopManager shop = Add<ShopManager>("ShopManager");
        // Three shop items, each with its own sprite.
        shop.shopitems = new ShopManager.ShopItem[3];
        for (int i = 0; i < 3; i++)
            shop.shopitems[i] = new ShopManager.ShopItem { itemBild = new Sprite() };
        AchieveManager achieve = Add<AchieveManager>("AchieveManager");
        Menu menu = Add<Menu>("Menu");
        Share share = Add<Share>("Share");
        MainMenuLeft mainmenu = Add<MainMenuLeft>("MainMenuLeft");
        Request request = Add<Request>("Request");
        Add<FireTileTimer>("FireTileTimer");

        // The player with its feet, the ground checks and its life.
        GameObject player = Child(r, "Player");
        player.tag = "Player";
        player.layer = 2;
        player.transform.position = new Vector3(2, 1, 0);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        Box(player, false, 0.9f);
        PlayerController pc = player.AddComponent<PlayerController>();
        // The five foot points sit 0.5 below the player's centre: one in the middle and two each
        // at ±0.4. The player's box is 0.9 wide.
        pc.groundCheck = Child(player.transform, "groundCheck", 0, -0.5f).transform;
        pc.leftground = Child(player.transform, "leftground", -0.4f, -0.5f).transform;
        pc.rightground = Child(player.transform, "rightground", 0.4f, -0.5f).transform;
        pc.rotLeft = Child(player.transform, "rotLeft", -0.4f, -0.5f).transform;
        pc.rotRight = Child(player.transform, "rotRight", 0.4f, -0.5f).transform;
        pc.playertexture = Child(player.transform, "texture");
        // With Ground 8, Slope 10 and Speed 11 this mask is 256 + 1024 + 2048 = 3328. Ice (512) is
        // left out of it and is given as slippery instead.
        pc.whatIsGround = 1 << Ground | 1 << Slope | 1 << Speed;
        pc.slippery = 1 << Ice;
        pc.schraege = 1 << Slope;
        pc.speedTilLayer = 1 << Speed;
        pc.sounmanager = sound;
        LifeController life = player.AddComponent<LifeController>();

        // Panels: the main panel's animator calls outIn and hideoutpanel when its clips end.
        PanelHandler panels = Add<PanelHandler>("PanelHandler");
        panels.MainPanelAnimator = panels.gameObject.AddComponent<Animator>();
        panels.MainPanelAnimator.AddEvent("MainPanelOutIn", "outIn", 0.3f);
        panels.MainPanelAnimator.AddEvent("MainPanelOut", "hideoutpanel", 0.3f);
        // Sixteen panels, named "Panel0" to "Panel15". Each has an inactive object made by Make
        // and can be overwritten.
        panels.panels = new PanelHandler.Panels[16];
        for (int i = 0; i < 16; i++)
            panels.panels[i] = new PanelHandler.Panels { Panelname = "Panel" + i, Panel = (GameObject)Make(typeof(GameObject), "Panel" + i, panels.transform), titel = "PANEL " + i, canuberschreiben = true };
        panels.soundmanager = sound;

        // The grid on the main camera, with its objects.
        GameObject cam = Child(r, "Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        ErzeugeRaster raster = cam.AddComponent<ErzeugeRaster>();
        cam.AddComponent<CameraScroll>().erzeugeraster = raster;
        // The clean tile is a trigger on layer 0. Its OnClickCleanTile is what lets
        // ErzeugeRaster.setTile tell it its cell.
        raster.cleanTile = Tile("CleanTile", 0, true);
        raster.cleanTile.AddComponent<OnClickCleanTile>();
        // This must come before the SkinManager setup, which sizes its sprite list from
        // objectarray.
        raster.objectarray = Objects();
        raster.controllers = Child(r, "Controllers");
        raster.MenuPanel = Child(r, "MenuPanel");
        raster.soundmanager = sound;
        raster.player = player;
        raster.panelhandler = panels;
        raster.request = request;
        // The panel handler and the grid refer to each other.
        panels.erzeugraster = raster;

        GameObject obsettings = Child(r, "OBSETTINGS");
        obsettings.tag = "OBSETTINGS";
        obsettings.AddComponent<_OneWay>();
        EndTileSetting end = obsettings.AddComponent<EndTileSetting>();
        end.panelhandler = panels;
        // EndTileSetting and LevelManager share the player's one Rigidbody2D.
        end.playerrig = player.GetComponent<Rigidbody2D>();

        LevelManager level = Add<LevelManager>("LevelManager");
        level.tag = "LevelManager";
        level.lifecontroller = life;
        level.playerrig = player.GetComponent<Rigidbody2D>();
        level.achievements = achieve;
        level.admob = menu;
        level.shopmanager = shop;
        level.panelhandler = panels;
        level.soundmanager = sound;
        level.request = request;
        level.erzeugraster = raster;
        level.share = share;
        level.TimerText = Child(level.transform, "Timer").AddComponent<Text>();
        level.TimerText.gameObject.AddComponent<Animator>();
        GameObject creatorbox = Child(level.transform, "CreatorBox");
        creatorbox.AddComponent<Animator>();
        // The creator text is nested as CreatorBox/CreatorPanel/Creator under the LevelManager.
        level.Levelcreatortext = Child(Child(creatorbox.transform, "CreatorPanel").transform, "Creator").AddComponent<Text>();
        raster.levelmanager = level;

        life.panelhandler = panels;
        life.soundmanager = sound;
        life.erzeuger = raster;
        life.levelmanager = level;
        life.werbung = menu;
        life.shopmanager = shop;

        // The main menu: rankings, inbox, own levels, rename, report, random box and the item list.
        Rangliste rangliste = Add<Rangliste>("Rangliste");
        rangliste.request = request;
        rangliste.mainmenu = mainmenu;
        rangliste.erzeugraster = raster;
        rangliste.soundmanager = sound;
        // Three tabs and three lists, matching the three titles Program prints.
        rangliste.menuButton = new MenuButton[3];
        rangliste.parents = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            rangliste.menuButton[i] = Fill(Child(rangliste.transform, "Tab" + i).AddComponent<MenuButton>());
            rangliste.parents[i] = Child(rangliste.transform, "List" + i).transform;
            // The lists start hidden: the first shows once loaded, the others by their tabs.
            rangliste.parents[i].gameObject.SetActive(false);
            // "Content" is each list's child 0, where Program reads the ranking items.
            Child(rangliste.parents[i], "Content");
        }
        rangliste.rangimages = new Sprite[10];
        for (int i = 0; i < 10; i++)
            rangliste.rangimages[i] = new Sprite();
        GameObject place = new GameObject("PlaceItem");
        Host.Prefab(place);
        place.AddComponent<Button>();
        // Fill gives the item its texts and a hardmode array of three inactive objects, so the
        // printed difficulty is in the range 0 to 3.
        Fill(place.AddComponent<RanglisteItemSetting>());
        rangliste.PlaceItem = place;

        Message message = Add<Message>("Message");
        message.request = request;
        message.soundmanager = sound;
        message.shopmanager = shop;
        // The children are in order: Image 0, Text 1 to 3, Button 4 and 5. Item starts both
        // buttons hidden.
        message.messageprefab = Item("Message", typeof(Image), typeof(Text), typeof(Text), typeof(Text), typeof(Button), typeof(Button));

        MyLevelController mylevel = Add<MyLevelController>("MyLevel");
        mylevel.request = request;
        mylevel.share = share;
        mylevel.levelprefab = Item("Level", typeof(Image), typeof(Text), typeof(Text), typeof(Button), typeof(Button));
        // Its share and web-page buttons show on every level; only the inbox shows one of its two.
        mylevel.levelprefab.transform.GetChild(3).gameObject.SetActive(true);
        mylevel.levelprefab.transform.GetChild(4).gameObject.SetActive(true);

        Rename rename = Add<Rename>("Rename");
        rename.shopmanager = shop;
        rename.request = request;
        rename.settings = settings;

        Report report = Add<Report>("Report");
        report.levelmanager = level;
        report.request = request;
        report.panelhandler = panels;
        report.raster = raster;

        RandomBoxController box = Add<RandomBoxController>("RandomBox");
        box.shopmanager = shop;
        box.mainmenu = mainmenu;
        box.soundmanager = sound;
        box.achievment = achieve;
        box.allbox = box.gameObject.AddComponent<Animator>();
        box.box = box.gameObject.AddComponent<Animator>();
        // The dice animation fires its three steps at 1, 1.5 and 2 seconds. The box closes 0.5
        // seconds into "RandomOut".
        box.box.AddEvent("Wurfel", "SetRealGewinn", 1);
        box.box.AddEvent("Wurfel", "SmokeEnd", 1.5f);
        box.box.AddEvent("Wurfel", "showendButton", 2);
        box.allbox.AddEvent("RandomOut", "closeRandom", 0.5f);
        box.Smoke = Child(box.transform, "Smoke");
        box.Smoke.AddComponent<Image>();
        // Two extra prizes, worth 100 and 500.
        box.zusatzGewinne = new[] { new anderegewinne { gewinnbild = new Sprite(), gewinn = 100 }, new anderegewinne { gewinnbild = new Sprite(), gewinn = 500 } };

        SkinManager skin = Add<SkinManager>("SkinManager");
        // One skin with one sprite per placeable object, tagged with the object's item tag, such
        // as "ItemFireTile".
        skin.skins = new[] { new SkinManager.Skin { sprites = new SkinManager.SkinSprite[raster.objectarray.Length] } };
        for (int i = 0; i < raster.objectarray.Length; i++)
            skin.skins[0].sprites[i] = new SkinManager.SkinSprite { tag = raster.objectarray[i].tag, sprite = new Sprite() };
        ItemListManager items = Add<ItemListManager>("ItemList");
        items.erzeugeraster = raster;
        items.soundmanager = sound;
        items.skin = skin;
        items.startmovie = Add<StartMovie>("StartMovie");
        items.listClone = Item("ListItem", typeof(Image));
        items.listClone.AddComponent<Button>();

        PlaySettingManager playsettings = Add<PlaySettingManager>("PlaySettings");
        playsettings.panelhandler = panels;
        playsettings.erzeugraster = raster;

        // The request's links are set last, once every component it answers to exists.
        request.message = message;
        request.mylevel = mylevel;
        request.rangliste = rangliste;
        request.renamer = rename;
        request.report = report;
        request.levelmanager = level;
        request.raster = raster;

        // Fill runs after the explicit wiring, so it only fills fields still null on these ten
        // components. The others were filled when they were made, or not at all.
        foreach (Component c in new Component[] { panels, level, life, rangliste, message, mylevel, rename, report, box, items })
            Fill(c);
        // Activating the root wakes the whole game scene at once.
        r.gameObject.SetActive(true);
    }

    // A list item prefab whose children are the given UI parts, in order; buttons start hidden.
    static GameObject Item(string name, params Type[] teile)
    {
        GameObject ob = new GameObject(name);
        Host.Prefab(ob);
        foreach (Type t in teile)
        {
            GameObject teil = Child(ob.transform, t.Name);
            teil.AddComponent(t);
            // Only Button children start inactive.
            teil.SetActive(t != typeof(Button));
        }
        return ob;
    }

    // The placeable objects: goal, ground, deadly tile, fire tile, one-way tile, speed tile, checkpoint.
    // Their item list pictures are tagged apart from the objects, which the scripts find by tag.
    static ErzeugeRaster.Objekt[] Objects()
    {
        // Their position in the array is the object number used in level data: EndTile is 0 and
        // Checkpoint is 6.
        GameObject ziel = Tile("EndTile", 0, true);
        ziel.AddComponent<EndTile>();
        GameObject boden = Tile("BlackTile", Ground);
        GameObject tod = Tile("DieTile");
        tod.AddComponent<Die>();
        GameObject feuer = Tile("FireTile", Ground);
        FireTile fire = feuer.AddComponent<FireTile>();
        fire.fireclone = new GameObject("FireBall");
        Host.Prefab(fire.fireclone);
        fire.fireclone.AddComponent<SpriteRenderer>();
        fire.fireclone.AddComponent<FirePoint>();
        fire.fireclone.AddComponent<FireBallCollider>();
        fire.fireclone.AddComponent<Die>();
        Box(fire.fireclone, false, 0.5f);
        GameObject oneway = Tile("OneWay", Ground);
        oneway.AddComponent<OneWay>().MainCollider = oneway.GetComponent<BoxCollider2D>();
        // Two small trigger boxes of 0.2 sit 0.6 left and right of the one-way tile, marked "L"
        // and "R".
        Box(Child(oneway.transform, "L", -0.6f), true, 0.2f).gameObject.AddComponent<OneWaySeiten>().pos = "L";
        Box(Child(oneway.transform, "R", 0.6f), true, 0.2f).gameObject.AddComponent<OneWaySeiten>().pos = "R";
        GameObject speed = Tile("SpeedTile", Speed);
        // The speed tile gets a rotation step of 180.
        speed.GetComponent<ItemRot>().drehgrad = 180;
        speed.AddComponent<SpeedTileSetting>();
        GameObject check = Tile("Checkpoint", 0, true);
        check.AddComponent<Checkpoint>();
        // The checkpoint's flag starts hidden.
        Child(check.transform, "Flag").SetActive(false);
        GameObject[] prefabs = { ziel, boden, tod, feuer, oneway, speed, check };
        ErzeugeRaster.Objekt[] obs = new ErzeugeRaster.Objekt[prefabs.Length];
        // Only index 3, the fire tile, gets a tutorial clip. sortid runs in reverse: EndTile gets
        // 6 and Checkpoint gets 0.
        for (int i = 0; i < prefabs.Length; i++)
            obs[i] = new ErzeugeRaster.Objekt { prefab = prefabs[i], tag = "Item" + prefabs[i].tag, tutorial = i == 3 ? "firetile.mp4" : "0", setting = new ErzeugeRaster.ObjektSetting { sortid = prefabs.Length - 1 - i } };
        return obs;
    }
}
