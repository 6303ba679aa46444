/*
 * Tracks the player's lives and hearts, gives a short invulnerability window after each hit, and
 * runs the death flow. getDamage lowers the life count and either respawns the player or calls
 * dieAbfrage, which offers a revive panel when the shop allows one and otherwise calls die. die
 * picks the end panel by play mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeController : MonoBehaviour {
	  //derDuHerzImages
	public Color okColor;
	public Color dmgColor;
	public Image[] Herzimages;

    public PanelHandler panelhandler;
    public SoundManager soundmanager;
    public ErzeugeRaster erzeuger;

    public float momenttimer;
    public bool timerstart;
    public LevelManager levelmanager;
    public Menu werbung;
    public ShopManager shopmanager;
    public static bool playerdead = false;

    /// <summary>
    /// Life cap used by getLife, setNull and wiederbeleben; momentlife starts at the same value.
    /// </summary>
    private int maxlife = 3;
	public int momentlife = 3;
    /// <summary>
    /// Seconds after a hit during which further damage is ignored.
    /// </summary>
    public float NoDMGTime = 0.8f;
    public bool candmg = true;

	void Update () {
        // After a hit, counts up to NoDMGTime and then allows damage again.
        if (timerstart == true)
        {
            momenttimer += Time.deltaTime;
            if (momenttimer >= NoDMGTime)
            {
                timerstart = false;
                candmg = true;
                momenttimer = 0;
            }
        }
	}

    public void getDamage(int dmg = 1)
    {
        
        // Hits arriving while candmg is false are dropped, not queued.
        if (candmg == true)
        {
            soundmanager.getDamage();
            candmg = false;
            timerstart = true;
            momentlife -= dmg;
            drawHerzImages();
           
            // A drop to 0 or below starts the death check; otherwise the player respawns with zero
            // velocity.
            if (momentlife <= 0)
            {
                dieAbfrage();
                //Todesroutine
            } else
            {
                gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                gameObject.GetComponent<PlayerController>().respawn();
                erzeuger.restAfterDead();
                
            }
            
        }
        
    }


    public void getLife(int life = 1)
    {
        // Clamps a negative count to 0 before adding, then caps at maxlife, e.g. -1 plus 3 gives 3
        // and 2 plus 3 also gives 3.
        if (momentlife < 0)
            momentlife = 0;
        momentlife += life;

        if(momentlife > maxlife)
        momentlife = maxlife;
        drawHerzImages();


    }

    /// <summary>
    /// leben refills lives and clears playerdead; either way the respawn point returns to the start
    /// position and every Checkpoint-tagged object is reset.
    /// </summary>
    public void setNull(bool leben)
    {
        if(leben)
        {
            momentlife = maxlife;
            drawHerzImages();
            playerdead = false;
        }
        gameObject.GetComponent<PlayerController>().respawnpoint 
            = gameObject.GetComponent<PlayerController>().playeranfangpos;

        GameObject[] checkpoints = GameObject.FindGameObjectsWithTag("Checkpoint");
        for (int i = 0; i < checkpoints.Length; i++)
        {
            checkpoints[i].GetComponent<Checkpoint>().reset();
        }
        
    }

    public void playAgain()
    {
        setNull(true);
        erzeuger.controllers.SetActive(true);
		gameObject.GetComponent<PlayerController>().respawn();
        panelhandler.hidePanel();
    }

    public void goToBuild()
    {
        erzeuger.changePlayCreatemode();
        panelhandler.hidePanel();
    }

    void drawHerzImages()
    {
       
        // Starts at index 1, so Herzimages[0] is never recolored; image i is lit when i is at most
        // momentlife, e.g. momentlife 2 lights images 1 and 2.
        for (int i = 1; i <= Herzimages.Length-1; i++)
        {
            if (i <= momentlife)
                Herzimages[i].color = okColor;
            else
                Herzimages[i].color = dmgColor;
        }
    }

    public void wiederbeleben()
    {
        // A successful revive restores controls, respawns, refills lives and unpauses; otherwise
        // it falls through to die.
        if (shopmanager.useWiederbeleben())
        {
            playerdead = false;
            erzeuger.controllers.SetActive(true);
            gameObject.GetComponent<PlayerController>().respawn();
            this.getLife(maxlife);
            panelhandler.hidePanel();
            erzeuger.SetPause(false);
        }
        else
        {
            die();
        }
    }

	private void dieAbfrage()
	{
		// The player is moved to the start before the choice, so both outcomes begin there.
		gameObject.transform.position = gameObject.GetComponent<PlayerController> ().playeranfangpos;
		

		if (shopmanager.canUseWiederbeleben())
        {
            panelhandler.showPanel(15);
        }
		else
		{
			die();
		}
		
	}

    public void die()
    {
        playerdead = true;
        erzeuger.controllers.SetActive(false);
        gameObject.GetComponent<PlayerController>().hor = 0;
        gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        // Create mode shows panel 4 and random mode panel 7; any other mode records the survival
        // result first and shows panel 8.
        if (Settings.isCreatemode)
            panelhandler.showPanel(4);
        else
            if(Settings.playmode == "RANDOM") {
            panelhandler.showPanel(7);}
        else
        {
            levelmanager.setSurvivalDie();
            panelhandler.showPanel(8);
        }

        erzeuger.soundmanager.gameOver();
        werbung.banner();
        


    }




}
