/*
 * Holds the level grid, a breite×hoehe array of cells in which each cell holds one tile placed at
 * (x*abstand, y*abstand). Start fills every cell with a clean tile. CreateBoden swaps in the
 * chosen object, and setWorld rebuilds the grid from the server's level data after
 * Request.loadWorld answers. Play state lives in the static Settings flags: RandomLevel clears
 * isPlaying, setWorld sets it once the level is built, and GoMainMenu resets all three flags.
 * restAfterDead and cleanRaster walk every cell and expect each one to hold a tile.
 */
using UnityEngine;

public class ErzeugeRaster : MonoBehaviour
{
    [System.Serializable]
    public class Feld
    {
        public GameObject tile;
    }

    [System.Serializable]
    public class Spalte
    {
        public Feld[] y;
    }

    [System.Serializable]
    public class ObjektSetting
    {
        public int sortid;
        public bool showItemlist = true;
    }

    [System.Serializable]
    public class Objekt
    {
        public GameObject prefab;
        public string tag;
        public string tutorial = "0";
        public ObjektSetting setting;
    }

    /// <summary>
    /// Indexed as koords[x].y[y] and built in Start.
    /// </summary>
    public Spalte[] koords;
    public Objekt[] objectarray;
    public GameObject cleanTile;
    public int breite = 20;
    public int hoehe = 10;
    public float abstand = 1;
    /// <summary>
    /// Must be a valid index into objectarray whenever CreateBoden runs.
    /// </summary>
    public int currentOb;
    public bool nextClickTeleport;

    public GameObject controllers;
    public GameObject MenuPanel;
    public SoundManager soundmanager;
    public GameObject player;
    public LevelManager levelmanager;
    public PanelHandler panelhandler;
    public Request request;

    void Start()
    {
        // Every cell starts with a clean tile that knows its cell.
        koords = new Spalte[breite];
        for (int x = 0; x < breite; x++)
        {
            koords[x] = new Spalte();
            koords[x].y = new Feld[hoehe];
            for (int y = 0; y < hoehe; y++)
            {
                koords[x].y[y] = new Feld();
                setTile(x, y, cleanTile);
            }
        }
        // The start position is taken after the grid is built.
        player.GetComponent<PlayerController>().setStartpos(player.transform.position);
    }

    GameObject setTile(int x, int y, GameObject prefab)
    {
        // The old tile is destroyed first, so each cell keeps only one instance.
        if (koords[x].y[y].tile != null)
            Destroy(koords[x].y[y].tile);
        // With abstand 1, cell (3,2) sits at (3,2,0).
        GameObject ob = Instantiate(prefab, new Vector3(x * abstand, y * abstand, 0), Quaternion.identity);
        // Only clean tiles carry OnClickCleanTile, so only they learn their cell.
        OnClickCleanTile click = ob.GetComponent<OnClickCleanTile>();
        if (click != null)
        {
            click.xpos = x;
            click.ypos = y;
        }
        koords[x].y[y].tile = ob;
        return ob;
    }

    public void setNewCurrentOb(int ob)
    {
        currentOb = ob;
    }

    public void CreateBoden(int x, int y)
    {
        setTile(x, y, objectarray[currentOb].prefab);
    }

    public void portplayer(int x, int y)
    {
        player.transform.position = koords[x].y[y].tile.transform.position;
        nextClickTeleport = false;
    }

    public void startPlaymode(string mode)
    {
        // From the main menu, in the form of Rangliste.loadLevel: set the mode, then load.
        Settings.playmode = mode;
        soundmanager.buttonClick();
        soundmanager.FadeBackgroundOUT();
        MenuPanel.SetActive(false);
        levelmanager.SetSurvival(mode == "SURVIVAL");
        Settings.isCreatemode = mode == "CREATE";
        if (!Settings.isCreatemode)
            nextRandomLevel();
    }

    public void changePlayCreatemode()
    {
        // Switches a CREATE session between building and a test run; both start at the start.
        Settings.isPlaying = !Settings.isPlaying;
        controllers.SetActive(Settings.isPlaying);
        player.GetComponent<PlayerController>().goStart();
        if (Settings.isPlaying)
        {
            // A test run resets the player's life, the one-way tiles, the goal and the level
            // state.
            player.GetComponent<LifeController>().setNull(true);
            restAfterDead();
            levelmanager.reset();
        }
        else
        {
            levelmanager.setTimer(false);
        }
    }

    public void SetPause(bool pause)
    {
        Settings.isPlaying = !pause;
    }

    public void restAfterDead()
    {
        // One-way tiles close again and the goal can fire again.
        foreach (Spalte s in koords)
        {
            foreach (Feld f in s.y)
            {
                if (f.tile.GetComponent<OneWay>() != null)
                    f.tile.GetComponent<OneWay>().reset();
                if (f.tile.GetComponent<EndTile>() != null)
                    f.tile.GetComponent<EndTile>().reset();
            }
        }
    }

    public void RandomLevel(bool byId, int id)
    {
        Settings.isCreatemode = false;
        Settings.isPlaying = false;
        // The loading panel shows before the request starts. setWorld hides it again on success.
        panelhandler.triggerLoadPanel(true, string.Empty, 1);
        StartCoroutine(request.loadWorld(byId, id));
    }

    public void setWorld(string message, string data)
    {
        if (message != "OK")
        {
            if (message == "NOWORLD")
                panelhandler.setLoadinPanelText("WE CAN'T FIND A WORLD :(", true);
            else if (message == "AKKAPP")
                panelhandler.setLoadinPanelText("DOWNLOAD THE LATEST VERSION IN THE PLAYSTORE", true);
            else
                panelhandler.setLoadinPanelText("YOU NEED AN INTERNET CONNECTION!", true);
            return;
        }
        cleanRaster();
        // Level data: "x,y,object,rot" for each placed object, joined by ';'.
        foreach (string zelle in Register.ReadFromXml(data, "WORLD", "LEVELDATA").Split(';'))
        {
            string[] w = zelle.Split(',');
            if (w.Length < 4)
                continue;
            // This leaves currentOb at the last loaded object.
            setNewCurrentOb(int.Parse(w[2]));
            CreateBoden(int.Parse(w[0]), int.Parse(w[1]));
            ItemRot rot = koords[int.Parse(w[0])].y[int.Parse(w[1])].tile.GetComponent<ItemRot>();
            if (rot != null)
                rot.spinnTo(int.Parse(w[3]));
        }
        levelmanager.setLevelID(Register.ReadFromXml(data, "WORLD", "WORLDID"));
        levelmanager.SetLevelCreator(Register.ReadFromXml(data, "WORLD", "CREATOR"));
        levelmanager.setMaxStars(int.Parse(Register.ReadFromXml(data, "WORLD", "STARS")));
        levelmanager.LevelHighScore = int.Parse(Register.ReadFromXml(data, "WORLD", "HIGHSCORE"));
        levelmanager.HighScorePlayername = Register.ReadFromXml(data, "WORLD", "SCORENAME");
        levelmanager.reset();
        levelmanager.SetMaxPlayTime(int.Parse(Register.ReadFromXml(data, "WORLD", "TIME")));
        levelmanager.ShowLevelCreator();
        player.GetComponent<LifeController>().setNull(true);
        player.GetComponent<PlayerController>().goStart();
        controllers.SetActive(true);
        panelhandler.triggerLoadPanel(false, string.Empty, 1);
        panelhandler.hidePanel();
        Settings.isPlaying = true;
    }

    public void nextRandomLevel()
    {
        // Survival moves on to its next level before the new world is requested.
        if (Settings.playmode == "SURVIVAL")
            levelmanager.nextSurvivalLevel();
        RandomLevel(false, 0);
    }

    public void GoMainMenu()
    {
        Settings.playmode = "MENU";
        Settings.isPlaying = false;
        Settings.isCreatemode = false;
        controllers.SetActive(false);
        cleanRaster();
        MenuPanel.SetActive(true);
    }

    void cleanRaster()
    {
        for (int x = 0; x < breite; x++)
            for (int y = 0; y < hoehe; y++)
                if (koords[x].y[y].tile.tag != "CleanTile")
                    setTile(x, y, cleanTile);
    }
}
