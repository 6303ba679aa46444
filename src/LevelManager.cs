/*
 * Runs one level's bookkeeping: a per-frame timer, collected stars, the end-of-level score, the
 * rating and hard-mode vote, and the survival level counter. The timer either counts elapsed
 * seconds in create mode or counts a time limit down and kills the player at zero. Stars, seconds,
 * the star maximum and time values are stored shifted by a random offset chosen in Start, and
 * private getters subtract it again. Several counters also carry an encrypted shadow string that
 * is compared before the value is trusted. showLevelResult computes the score, setPunkteCounter
 * animates it and then checks the high score, and VoteLevel later sends score and vote.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class LevelManager : MonoBehaviour
{
    public string highScoredefault = "-NEW HIGHSCORE-";
    /// <summary>
    /// Random offset between -100 and 99 set in Start; stars, seconds, star maximum, max time and
    /// rest time are stored with it added, so reads must go through the getters that subtract it.
    /// </summary>
    public int diffzahl;
    //MetaDaten
    public string currentLevelID;
    public int maxanzahlSterne;
    public int LevelHighScore;
    public string HighScorePlayername;
    public string LevelCreator;



	//Gesammelte Werte
	public int gesammelteSterne;
    /// <summary>
    /// Encrypted copy of gesammelteSterne, rebuilt after each change; getStar only increments while
    /// this still matches the current value.
    /// </summary>
    public string gesammelteSterneSecret;

    public int gebrauchteSekunden;

    private int meinePunktzahl;

    public Image[] herzimages;
    public Color okcolor;
	public Color dmgcolor;
    public Text hightscoreText;
    public Animator hightscoreTextAnimator;
    public LifeController lifecontroller;
    public int endpunkte;
    /// <summary>
    /// Encrypted copy of endpunkte written by showLevelResult; VoteLevel sends the real score only
    /// when it still matches, otherwise "0".
    /// </summary>
    public String endpunkteSSL = "";


    //Bewertung
	public Image[] bewertungssterne;
	public bool SterneChange;
	public int currentBewertung;
	public int hardMode;
	public bool HardModeChange;
    public GameObject Nextbutton;

    //Timer Zeugs
    public float timer;
    public int minute;
    public int sekunde;
    public Text TimerText;
    public bool timerstart;
    public AchieveManager achievements;
    public Rigidbody2D playerrig;
    public Text Levelcreatortext;
    private int maxTime;
    private int restTime;

	// End Infodaten
	public Image[] HardmodeButtons;
	public Text sternDataText;
	public Text TimeDataText;
	public Text endpunktzahl;
    public Menu admob;
    public ShopManager shopmanager;
    public PanelHandler panelhandler;

    public Text Survivalcount;
    public GameObject SurvivalPanel;
    private bool survivalactive;
    public Animator servivalcountanimator;
    /// <summary>
    /// Starts at -1 so the first nextSurvivalLevel call shows 0; survivalstring is its encrypted
    /// shadow.
    /// </summary>
    public int survivalcount = -1;
    public string survivalstring = "";
    private int punktecount;
    public SoundManager soundmanager;
    public Request request;
    public ErzeugeRaster erzeugraster;
    public Text Survivalendcount;
    public Text rankingposition;
    public Share share;

    void Update()
    {
        if (timerstart && Settings.isPlaying && Settings.playmode != "MENU")
        {
            timer += Time.deltaTime;
            if (timer >= 1)
            {
                // Resetting to 0 instead of subtracting 1 drops the frame's leftover fraction, so
                // each counted second runs slightly longer than a real one.
                timer = 0;
                setOneSekunde();
            }
        }

    }

    public void setTimer(bool status)
    {
        timerstart = status;
        if (status == false)
        {
            minute = 0;
            sekunde = 0;
        }
    }

    public void SetLevelCreator(string s)
    {
        LevelCreator = s;
        Levelcreatortext.text = "CREATOR: " + LevelCreator;
    }

    public void ShowLevelCreator()
    {
        Levelcreatortext.gameObject.transform.parent.gameObject.transform.parent.GetComponent<Animator>().Play("show");
    }

   
    /// <summary>
    /// Sets both the limit and the remaining time to time seconds, stored with the offset;
    /// resetRestTime reuses this to refill the clock.
    /// </summary>
    public void SetMaxPlayTime(int time)
    {
        maxTime = diffzahl+time;
        restTime = diffzahl+time;
        drawTimer();
    }

    public int getMaxTime()
    {
        return maxTime-diffzahl;
    }

    int getresttime()
    {
        return restTime-diffzahl;
    }

    /// <summary>
    /// Adds t seconds capped at the limit, e.g. max 60, rest 55 and t 10 give 65, clamped to 60.
    /// </summary>
    public void getExtraTime(int t)
    {
        int time = getresttime();

        time += t;
        if (time > getMaxTime())
            time = getMaxTime();
        restTime = time+diffzahl;
        drawTimer();
    }

    /// <summary>
    /// True only when more than 10 seconds are used: with max 60, rest 49 qualifies and rest 50
    /// does not.
    /// </summary>
    public bool canUseExtraTime()
    {
        if (getresttime() < (getMaxTime() - 10))
            return true;
        else
            return false;
    }


    void setOneSekunde()
    {
        // Create mode counts up and shows elapsed mm:ss; every other mode counts the limit down.
        if (Settings.playmode == "CREATE")
        {
            sekunde++;
            if (sekunde == 60)
            {
                sekunde = 0;
                minute++;
            }

            string m = minute.ToString();
            if (minute < 10)
            {
                m = "0" + minute;
            }

            string s = sekunde.ToString();
            if (sekunde < 10)
                s = "0" + sekunde;

            TimerText.text = m + ":" + s;
        

            gebrauchteSekunden++;
        }else
        {

            restTime -= 1;
            // From 10 seconds left down to 0, each second plays a tick and blinks the timer text.
            if(getresttime() <= 10)
            {
                soundmanager.uhrtick();
                TimerText.gameObject.GetComponent<Animator>().Play("blink");

            }

            drawTimer();
        }
    }

    public void drawTimer()
    {

        // Running out calls LifeController.die; the text is still drawn afterwards.
        if (getresttime() == 0)
        {
            lifecontroller.die();//Tod
        }


       // Example: 125 seconds left gives minuten 2 shown as "02" and sek 5 shown as "05", so
       // "02:05"; 10 minutes or more stay unpadded.
       int minuten = (int)Mathf.Floor(getresttime()/60);

            string m = minuten.ToString();
            if (minuten < 10 && minuten >= 1)
            {
                m = "0" + minuten;
            } else  if (minuten == 0)
            {
                m = "00";
            }
            int sek = getresttime() - minuten * 60;
            string s = sek.ToString();
            if (sek < 10)
                s = "0" + sek;

            TimerText.text = m + ":" + s;
    }

	/// <summary>
	/// s is 1-based: s = 2 dims every button to alpha 0.3 and lights index 1 fully, so s must lie
	/// between 1 and the button count.
	/// </summary>
	public void ChangeHardmode(int s)
	{
		int index = s-1;
        HardModeChange = true;
        hardMode = s;
		for (int i = 0; i < HardmodeButtons.Length; i++)
			HardmodeButtons[i].color = new Color(HardmodeButtons[i].color.r, HardmodeButtons[i].color.g, HardmodeButtons[i].color.b, 0.3f);
		HardmodeButtons[index].color = new Color(HardmodeButtons[index].color.r, HardmodeButtons[index].color.g, HardmodeButtons[index].color.b, 1);

	}

	/// <summary>
	/// Lights the first count stars, e.g. count 3 of 5 colors indices 0 to 2 okcolor; any count
	/// above zero marks the rating as chosen for VoteLevel.
	/// </summary>
	public void setBewertungBilder(int count)
	{
		currentBewertung = count;
		if (count > 0)
			SterneChange = true;
		else
			SterneChange = false;
		
		for (int i = 0; i < bewertungssterne.Length; i++)
		{
			if (i+1 <= count)
				bewertungssterne[i].color = okcolor;
			else
				bewertungssterne[i].color = dmgcolor;
		}
	}

    void Start()
    {
        diffzahl = UnityEngine.Random.Range(-100, 100);
        gesammelteSterne += diffzahl;
        gesammelteSterneSecret = Request.Aes.Encrypt(gesammelteSterne.ToString());
        gebrauchteSekunden += diffzahl;
        maxanzahlSterne += diffzahl;
        survivalstring =Request.Aes.Encrypt (survivalcount.ToString());
    }

    public void resetRestTime()
    {
        if (getMaxTime() > 0)
        {
            SetMaxPlayTime(getMaxTime());
        }
    }

   

    /// <summary>
    /// Sets the logical star and second counts to zero by storing the offset itself, re-syncs both
    /// shadows, clears rating and hard-mode choice, hides the high-score text, restarts the timer
    /// and frees the player body.
    /// </summary>
    public void reset()
    {
        minute = 0;
        sekunde = 0;
        gesammelteSterne = diffzahl;
        gebrauchteSekunden = diffzahl;
        gesammelteSterneSecret = Request.Aes.Encrypt(gesammelteSterne.ToString());
        survivalstring = Request.Aes.Encrypt(survivalcount.ToString());
        setBewertungBilder(0);
        HardModeChange = false;
        for (int i = 0; i < HardmodeButtons.Length; i++)
            HardmodeButtons[i].color = new Color(HardmodeButtons[i].color.r, HardmodeButtons[i].color.g, HardmodeButtons[i].color.b, 0.3f);
        
        punktecount = 0;
        endpunktzahl.text = "0";
        hightscoreText.enabled = false;
        hightscoreTextAnimator.SetBool("blink", false);
        timerstart = true;
        playerrig.isKinematic = false;
        
    }

    public void setMaxStars(int s)
    {
        maxanzahlSterne = s+diffzahl;
    }

    public void setLevelID(string id)
    {
		currentLevelID = id;
    }

    /// <summary>
    /// On a shadow mismatch the increment is skipped, but the shadow is then rebuilt from the
    /// current value, so the next star counts again.
    /// </summary>
    public void getStar()
    {
        if (gesammelteSterneSecret == Request.Aes.Encrypt(gesammelteSterne.ToString()))
        {
            gesammelteSterne += 1;
            if (!Settings.isCreatemode)
                achievements.SetUpAchievment("STAR", 1,false);
        }
        gesammelteSterneSecret = Request.Aes.Encrypt(gesammelteSterne.ToString());
    }

    int getGesammelteSterne()
    {
        return gesammelteSterne-diffzahl ;
    }

    int getMaxSterne()
    {
        return maxanzahlSterne-diffzahl;
    }

    public void resetgebrauchteSekunden()
    {
            gebrauchteSekunden = diffzahl;
    }

    /// <summary>
    /// Outside create mode the used time is the limit minus what is left, e.g. a 90 second limit
    /// with 35 left gives 55.
    /// </summary>
    int getgebrauchteSekunden()
    {
        if (Settings.playmode == "CREATE")
            return gebrauchteSekunden-diffzahl;
        else
            return getMaxTime() - getresttime();
    }

	public int getTimegebraucht()
	{
		return getgebrauchteSekunden();
	}

    /// <summary>
    /// Values above 3 are reported as 0, so such a life count earns no life points.
    /// </summary>
    int getLife()
    {
        if (lifecontroller.momentlife > 3)
            return 0;
        else
            return lifecontroller.momentlife;
    }

	/// <summary>
	/// Only a strictly higher score shows the new-high-score text with sound and blinking; a tie
	/// shows the stored best and player name.
	/// </summary>
	public void chechHighScore()
	{		
		if (endpunkte > LevelHighScore)
		{
			hightscoreText.text = highScoredefault;
			soundmanager.newHighscore ();
			hightscoreTextAnimator.SetBool ("blink", true);
		}else
		{
			hightscoreText.text = "BEST : " +LevelHighScore + " " + HighScorePlayername;
		}
		hightscoreText.enabled = true;
	}

    /// <summary>
    /// Zeige Panel  infP
    /// </summary>
    public void showLevelResult()
    {
        // Range(0, 11) yields 0 to 10, so findRandom starts on about one call in eleven.
        if (UnityEngine.Random.Range(0, 11) == 5)
            StartCoroutine ( request.findRandom());
                                    
        playerrig.isKinematic = true;
        panelhandler.outMusik(9);

          Nextbutton.SetActive(false);
          timerstart = false;



        // Each failed check overwrites errorcode, so the last failing one is reported, e.g. time
        // and stars both failing gives 3.
        bool legit = true;
        int errorcode = 0;
        if(getLife() > 3)
        {
            legit = false;
            errorcode = 1;
        }

        if (getgebrauchteSekunden() < 0 || getgebrauchteSekunden() > getMaxTime())
        {
            legit = false;
            errorcode = 2;                   
        }

        if(getGesammelteSterne() > getMaxSterne())
        {
            legit = false;
            errorcode = 3;          
        }

        if (legit)
        {
            for (int i = 0; i < herzimages.Length; i++)
            {
                if (i + 1 <= lifecontroller.momentlife)
                    herzimages[i].color = okcolor;
                else
                    herzimages[i].color = dmgcolor;
            }
            sternDataText.text = getGesammelteSterne() + "";
            TimeDataText.text = getgebrauchteSekunden() + "s";
        }else
        {
            for(int i = 0; i < herzimages.Length; i++)
            {
                herzimages[i].color = dmgcolor;

            }
            sternDataText.text = "0";
            TimeDataText.text = "0s";


            Toast.show("YOU CHEATED! YOU'VE RECEIVED ONE STRIKE. IF YOUR ACCOUNT HAS 3 STRIKES IT WILL BE DEACTIVATED! ERRORCODE: " + errorcode);

            StartCoroutine(request.cheatversuch());




        }

        // Each life is worth 10000 to 10999; with 3 lives the 1.5 bonus makes 2.5 times, e.g.
        // 30000 plus 45000 gives 75000.
        int lifepunkte = getLife() * UnityEngine.Random.Range(10000, 11000);
        if (getLife() == 3)
        {
            lifepunkte += (int)(lifepunkte *1.5);
        }

        // Each star earns 900 to 999, with the same bonus when all were collected, e.g. 4 of 4 at
        // 900 gives 3600 + 5400 = 9000.
        int sternenpunkte = getGesammelteSterne() * UnityEngine.Random.Range(900, 1000);
        if (getMaxSterne() == getGesammelteSterne())
        {
            sternenpunkte += (int)(sternenpunkte * 1.5);
        }
        

        // Remaining seconds earn 900 to 999 each, so equal play can score differently between
        // runs.
        int zeitpunkte = getresttime() * UnityEngine.Random.Range(900, 1000);
			endpunkte = 
                lifepunkte
                + sternenpunkte
                + zeitpunkte;
     

        if (!legit)
            endpunkte = 0;

        // Written after the zeroing, so a flagged run's shadow matches 0.
        endpunkteSSL = Request.Aes.Encrypt(endpunkte.ToString());
        if (legit)
        {
            // Only runs that passed the checks get one gold per star plus the level and total-time
            // achievements.
            shopmanager.getGold(getGesammelteSterne());
            achievements.SetUpAchievment("LEVEL",1,false);
            achievements.SetUpAchievment("TOTALTIME", (getMaxTime() - getresttime()),false);
        }




        StartCoroutine(setPunkteCounter());

          panelhandler.showPanel(9);

        // Range(0, 3) yields 0, 1 or 2, so the ad is initialised on about one result in three.
        int admobbanner = UnityEngine.Random.Range(0, 3);
        if (admobbanner == 1)
        {
            admob.AdmobIni();
        }

     


    }

    /// <summary>
    /// Every call resets the survival counter; the panel is shown or hidden only when the active
    /// state actually changes.
    /// </summary>
    public void SetSurvival(bool b)
    {
        if (b == true)
        {
            if (survivalactive == false)
            {
                resetSurvival();
                SurvivalPanel.SetActive(true);
                
            }
            else
            {
                resetSurvival();
            }
                
        }
        else
        {
            if (survivalactive == true)
            {
                resetSurvival();
                SurvivalPanel.SetActive(false);
            }
            else
            {
                resetSurvival();
            }
                
        }


        survivalactive = b;

    }

    public void resetSurvival()
    {
        survivalcount = -1;
        survivalstring = Request.Aes.Encrypt(survivalcount.ToString());
        Survivalcount.text = survivalcount.ToString();
    }

    /// <summary>
    /// Advances only if the shadow still matches; a mismatch drops the counter back to -1, and the
    /// shadow is rebuilt either way.
    /// </summary>
    public void nextSurvivalLevel()
    {
        if (Request.Aes.Encrypt(survivalcount.ToString()) == survivalstring)
        {
            survivalcount++;
        }
        else
        {
           //CheatDeteced
            survivalcount = -1;
           
        }

        Survivalcount.text = survivalcount.ToString();
        survivalstring = Request.Aes.Encrypt(survivalcount.ToString());
        servivalcountanimator.Play("Survivalcount");

    }

    /// <summary>
    /// After one second, steps punktecount toward endpunkte every 0.05 seconds with the largest
    /// step the gap allows: a gap of 1234 goes +1000, +100, +100, +25, then nine +1 steps. No step
    /// exceeds the gap, so the count lands exactly on endpunkte.
    /// </summary>
    public IEnumerator setPunkteCounter()
    {
        yield return new WaitForSeconds(1);
        int diff = 1;
        do
        {
            diff = endpunkte-punktecount;
            if(diff > 10000){
                 punktecount = punktecount + 10000;
            }else if (diff <= 10000 && diff > 1000)
            {
                    punktecount = punktecount + 1000;
            } else if (diff <= 1000 && diff > 500)
            {
                punktecount = punktecount + 500;
            }
            else if (diff <= 500 && diff > 250)
            {
                punktecount = punktecount + 250;
            }
            else if (diff <= 250 && diff > 100)
            {
                punktecount = punktecount + 100;
            }
            else if (diff <= 100 && diff > 50)
            {
                punktecount = punktecount + 50;
            }
            else if (diff <= 50 && diff > 25)
            {
                punktecount = punktecount + 25;
            }
            else if (diff <= 25 && diff > 10)
            {
                punktecount = punktecount + 10;
            }
            else if (diff <= 10 && diff >= 1)
            {
                punktecount = punktecount + 1;
            }



          


            endpunktzahl.text = punktecount+"";
            soundmanager.getPunkte();
            if (diff == 0)
                break;

            yield return new WaitForSeconds(0.05f);


        } while (diff != 0);


        // The next button and the high-score check both wait until the count has finished.
        Nextbutton.SetActive(true);
        chechHighScore();
        yield return null;
    }

    public void goMain()
    {
        // Sends the vote and score without loading another level before returning to the main
        // menu.
        VoteLevel(false);
        erzeugraster.GoMainMenu();
    }

    public void setSurvivalDie()
    {
        soundmanager.gameOver();
        Survivalendcount.text = survivalcount.ToString();
        achievements.SetUpAchievment("SURVIVAL", survivalcount, false);
        // The ranking request is only made while the survival counter still matches its shadow.
        if (Request.Aes.Encrypt(survivalcount.ToString()) == survivalstring)
            GetRankingposition();
        else
            rankingposition.text = "YOU HAVE CHEAT!";
    }

    public void GetRankingposition()
    {
        WWWForm POST2 = new WWWForm();
        POST2.AddField("userid", Request.Aes.Encrypt(Social.localUser.id));
        POST2.AddField("levelcount", Request.Aes.Encrypt(survivalcount.ToString()));
        StartCoroutine(request.getRankingPos(POST2));
    }

    /// <summary>
    /// Vote und Lade Nächstes Level. 
    /// </summary>
    /// <param name="nextLevel"></param>
    public void VoteLevel(bool nextLevel = true)
    {
        WWWForm POST = new WWWForm();
        POST.AddField("worldID", Request.Aes.Encrypt(currentLevelID.ToString()));
        POST.AddField("userid", Request.Aes.Encrypt(Social.localUser.id));
        // Vote fields carry real values only when both a hard-mode button and at least one rating
        // star were chosen; otherwise all three are sent as "0".
        if (HardModeChange && SterneChange)
        {
            achievements.SetUpAchievment("VOTE", 1,false);
            POST.AddField("votecount", Request.Aes.Encrypt ("1"));
            POST.AddField("hardmode", Request.Aes.Encrypt(hardMode.ToString()));
            POST.AddField("rate", Request.Aes.Encrypt (currentBewertung.ToString()));
        }
        else
        {
            POST.AddField("votecount", Request.Aes.Encrypt("0"));
            POST.AddField("hardmode", Request.Aes.Encrypt("0"));
            POST.AddField("rate", Request.Aes.Encrypt("0"));
        }


		if(endpunkteSSL == Request.Aes.Encrypt(endpunkte.ToString()))
		POST.AddField("score", Request.Aes.Encrypt(endpunkte.ToString()));
		else
		POST.AddField("score", Request.Aes.Encrypt("0"));
		
		StartCoroutine (request.voteLevel (POST));

		// Loads the next random level by default; goMain passes false.
		if(nextLevel)
		erzeugraster.nextRandomLevel ();

    }

    public void shareherrausforderung()
    {
        string s = "Hey Guy can you beat my score(" + endpunkte + ")on this level -> http://games.example/CBUILD/" + currentLevelID;
        string title = "C-BUILD:";
        share.shareTEXT(s,title);
    }

   
}
