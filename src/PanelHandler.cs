/*
 * Shows one panel at a time inside an animated main panel and runs a loading overlay whose cancel
 * button appears after a timeout. showPanel opens a panel directly when none is open. Otherwise it
 * plays an out-in animation and records the old and new ids, and outIn then hides the old panel
 * and opens the new one. Update times the loading overlay while timerstatus is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PanelHandler : MonoBehaviour
{
    public GameObject LoadPanel;
    public Text LoadPanelText;
    private int startid = 0;
    public SoundManager soundmanager;
    public Animator MainPanelAnimator;

    public Panels[] panels;
    public Text titeltext;

    /// <summary>
    /// Index of the panel shown or about to be shown. outlast holds the one to hide during a swap.
    /// </summary>
    private int lastPanel;
    /// <summary>
    /// False both when closed and during a swap, which is what lets outIn proceed.
    /// </summary>
    private bool open = false;
    private int outlast;

    public ErzeugeRaster erzeugraster;

    public float moment;
    public bool timerstatus;
    public float maxtimer = 5;

    public GameObject cancalbutton;
    public int panelid;

    private bool zuruckgesetzt;
    

    private bool darfuberschreiben()
    {
        return panels[lastPanel].canuberschreiben;
    }

    public void showPanel(int id)
    {
        if (!Settings.isCreatemode)
        {
            erzeugraster.SetPause(true);
        }
        if (!open)
        {
            panels[lastPanel].Panel.SetActive(false);
            panels[id].Panel.SetActive(true);
            open = true;
            titeltext.text = panels[id].titel;
            MainPanelAnimator.Play("MainPanelIn");
            lastPanel = id;
        }
        else if (id == 5 || id == 6)
        {
            // Panels 5 and 6 replace an open panel only when that panel allows it. Otherwise the
            // open panel stays, though the music fade below still runs.
            if (darfuberschreiben())
            {
                open = false;
                MainPanelAnimator.Play("MainPanelOutIn");
                outlast = lastPanel;
                lastPanel = id;
            }
        }
        else
        {
            open = false;
            MainPanelAnimator.Play("MainPanelOutIn");
            outlast = lastPanel;
            lastPanel = id;
        }
        if (panels[id].soundleiser)
        {
            outMusik(id);
        }
    }

    public void outMusik(int id)
    {
        if (panels[id].soundleiser)
        {
            soundmanager.FadeBackgroundRealOUT();
        }
    }
    /// <summary>
    /// Example: panel 3 open, showPanel(7) sets outlast 3 and lastPanel 7. Here panel 3 is hidden
    /// and showPanel(7) takes the closed branch.
    /// </summary>
    public void outIn()
    {
        if (!open)
        {
            panels[outlast].Panel.SetActive(false);
            showPanel(lastPanel);
        }
    }
    public void hidePanel()
    {
        open = false;

        MainPanelAnimator.Play("MainPanelOut");
    }

    public void hideoutpanel()
    {
        panels[lastPanel].Panel.SetActive(false);
    }

    void Update()
    {
        if (timerstatus)
        {
            moment = moment + Time.deltaTime;
            if (moment >= maxtimer)
            {

                // Makes the cancel button activate once per loading period rather than every
                // frame.
                if (!zuruckgesetzt)
                {
                    zuruckgesetzt = true;
                    cancalbutton.SetActive(true);
                }
            }
        }
        else 
        {
            zuruckgesetzt = false;
            moment = 0;
            cancalbutton.SetActive(false);
        }
    }

    public void triggerLoadPanel(bool status, string text, int s)
    {
        LoadPanelText.text = text;
        if (status) 
        {
            setLoadinPanelText("LOADING LEVEL ...");

            startid = s;
            panelid = s;
            LoadPanel.SetActive(status);

        }

        // Only the id that opened the overlay closes it. Opened with 4, a close with 2 leaves it
        // visible, while the timer still stops.
        if (s == startid && !status) 
        {
            startid = 0;
            LoadPanel.SetActive(status);
        }

        timerstatus = status;
    }

    public void setLoadinPanelText(string s, bool error = false)
    {
        if (error)
        {
            // An error shows the cancel button at once instead of waiting for maxtimer.
            cancalbutton.SetActive(true);
            Toast.show(s);
        }
        LoadPanelText.text = s;
    }

    [System.Serializable]
    public class Panels
    {
        public string Panelname;
        public GameObject Panel;
        public string titel;
        public bool soundleiser;
        public bool canuberschreiben;
    }
}
