/*
 * Loads three server rankings and builds a clickable list for each. callRequest posts an encrypted
 * app version and request id through the Request component. setRanglisten takes the reply text and
 * parses the BESTRATE, BESTHARDMODE and BESTTOTALGESPIELT sections into parents 0, 1 and 2, then
 * marks the lists loaded and shows the first one. SetMenuButton switches tabs only once loaded is
 * true, and reload clears the built entries and asks again with an incremented request id.
 * Clicking an entry starts that world in RANDOM play mode.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Rangliste : MonoBehaviour
{
    public Color normalcolorImage;
    public Color activecolorImage;
    public Color normalcolorSchrift;
    public Color activecolorSchrift;
    public MenuButton[] menuButton;
    public Request request;
    public GameObject reloadbutton;
    public GameObject loadingtext;
    public GameObject Loadpanel;
    public bool loaded;
    /// <summary>
    /// Sent with every request; reload increments it, so each retry carries a new id.
    /// </summary>
    private int requestid;
    public int requestidfromrequest;
    public GameObject reloadbuttongreen;
    public GameObject PlaceItem;
    public Transform[] parents;
    public Sprite[] rangimages;
    public MainMenuLeft mainmenu;
    public ErzeugeRaster erzeugraster;
    public SoundManager soundmanager;
    /// <summary>
    /// One parsed ranking row; bildid is the row's position in its list and selects the rank
    /// sprite.
    /// </summary>
    [Serializable]
    public class RanglistenItem
    {
        public int worldid;
        public int score;
        public string scorename;
        public double rate;
        public int totalgespielt;
        public double Hardmode;
        public int bildid;
        public string creator;
    }
    // Use this for initialization
    void Start()
    {
        callRequest();
    }

    void callRequest()
    {
        WWWForm form = new WWWForm();
        // Both fields are encrypted with the shared Request.Aes instance before posting.
        form.AddField("appVersion", Request.Aes.Encrypt(Settings.appversion.ToString()));
        form.AddField("RequestID",Request.Aes.Encrypt(requestid.ToString()));
        StartCoroutine(request.getRanglisten(form));
    }

    public void loaderror()
    {
        // On a failed load the retry button replaces the loading text.
        reloadbutton.SetActive(true);//Reload Button 
        loadingtext.SetActive(false);//LoadingText

    }

    /// <summary>
    /// Hides every list, destroys the entries built so far and requests fresh data. loaded is
    /// cleared, so tab buttons do nothing until setRanglisten runs again.
    /// </summary>
    public void reload()//from Button
    {
        reloadbuttongreen.SetActive(false);
        requestid++;
        // This call still sees loaded as true from the previous load, so tab 0 gets the active
        // colors; the list it shows is then hidden again by the loop below.
        SetMenuButton(0);
        soundmanager.buttonClick();
        loaded = false;
        Loadpanel.SetActive(true);
        reloadbutton.SetActive(false);
        loadingtext.SetActive(true);
        for (int i = 0; i < parents.Length; i++)
        {
            parents[i].gameObject.SetActive(false);
        }
        for (int r = 0; r < parents.Length; r++)
        {

            // Entries live under each list's first child, the same child drawData attaches them
            // to, so only that child's children are removed.
            foreach (Transform child in parents[r].GetChild(0).gameObject.transform)
            {
                Destroy(child.gameObject);
            }
        }

        callRequest();


    }

    /// <summary>
    /// Gives button id the active colors and shows parents[id], resetting every other button and
    /// list. The loop runs over menuButton but also indexes parents, so parents needs at least as
    /// many entries.
    /// </summary>
    public void SetMenuButton(int id)
    {
        if (loaded)
        {
            for (int i = 0; i < menuButton.Length; i++)
            {
                if (i != id)
                {
                    menuButton[i].background.color = normalcolorImage;
                    menuButton[i].text.color = normalcolorSchrift;
                    parents[i].gameObject.SetActive(false);

                }
                else
                {
                    menuButton[i].background.color = activecolorImage;
                    menuButton[i].text.color = activecolorSchrift;
                    parents[i].gameObject.SetActive(true);

                }
            }
        }
    }

    public void setRanglisten(string resultText)
    {
        //Read DATA BESTRATE
        ReadFromXml(resultText, "BESTRATE",parents[0]);
        //Red DATA BESTHARDMODE
        ReadFromXml(resultText, "BESTHARDMODE", parents[1]);
        //Read DATA BESTTOTALGESPIELT
        ReadFromXml(resultText, "BESTTOTALGESPIELT", parents[2]);
        loaded = true;
        Loadpanel.SetActive(false);
        // The BESTRATE list is shown by default; tab colors are not changed here.
        parents[0].gameObject.SetActive(true);

    }

    private void drawData(RanglistenItem item,Transform parent)
    {
       
        // Each entry is a copy of PlaceItem attached to the list's first child; SetParent with
        // false keeps the prefab's local layout instead of the world position.
        GameObject place = Instantiate(PlaceItem, transform.position, Quaternion.identity);
        place.transform.SetParent(parent.GetChild(0), false);
        RanglisteItemSetting setting = place.GetComponent<RanglisteItemSetting>();
        setting.SetHighScore(item.score);
        setting.SetTotalPlay(item.totalgespielt);
        setting.SetHardMode(item.Hardmode);
        setting.SetBewertung(item.rate);
        setting.SetBestPlayername(item.scorename);
        // bildid indexes rangimages, so rangimages needs at least as many sprites as there are
        // rows in one list.
        setting.SetImage(rangimages[item.bildid]);
        setting.SetCreator(item.creator);
        setting.setID(item.worldid);

        // Listeners are cleared before adding, so the entry carries only the handler for this
        // item's world id.
        place.GetComponent<Button>().onClick.RemoveAllListeners();
        // The lambda captures this item, so each entry loads its own worldid.
        place.GetComponent<Button>().onClick.AddListener(() => loadLevel(item.worldid));

    }

    /// <summary>
    /// Sets play mode to RANDOM, fades out the background music, hides the menu panel and hands the
    /// world id to RandomLevel.
    /// </summary>
    public void loadLevel(int id){
        Settings.playmode="RANDOM";
		soundmanager.buttonClick();
        soundmanager.FadeBackgroundOUT();
        erzeugraster.MenuPanel.SetActive(false);
        erzeugraster.RandomLevel(true,id);
    }

    /// <summary>
    /// Parses every TAG element; each child of it is one row and each grandchild one field, matched
    /// by name and decrypted before conversion. Unknown field names are ignored and missing ones
    /// keep default values. Rows are drawn in document order, with bildid counting 0, 1, 2 within
    /// each call.
    /// </summary>
    public void ReadFromXml(string XMLTEXT,string TAG,Transform parent)
    {
        int bildid = 0;
        try
        {

            System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(XMLTEXT);

            System.Xml.XmlNodeList nodeList = xmldoc.GetElementsByTagName(TAG);

            foreach (System.Xml.XmlNode node in nodeList)
            {

                System.Xml.XmlNodeList itemList = node.ChildNodes;
                foreach (System.Xml.XmlNode item in itemList)
                {
                    RanglistenItem Ranglistenitem = new RanglistenItem();
                    foreach (System.Xml.XmlNode items in item)
                    {

                        if (items.Name == "WORLDID")
                        {
                            Ranglistenitem.worldid = Convert.ToInt32(Request.Aes.Decrypt(items.InnerText));
                        } 
                        if (items.Name == "SCORE")
                        {
                            Ranglistenitem.score = Convert.ToInt32(Request.Aes.Decrypt(items.InnerText));
                        }
                        if (items.Name == "SCORENAME")
                        {
                            Ranglistenitem.scorename = Request.Aes.Decrypt(items.InnerText);
                        }
                        if (items.Name == "RATE")
                        {
                            // Rate and hard mode are parsed with the invariant culture so a
                            // decimal point reads the same on any device locale, e.g. "2.5" stays
                            // 2.5.
                            Ranglistenitem.rate = Double.Parse(Request.Aes.Decrypt(items.InnerText), System.Globalization.CultureInfo.InvariantCulture) ;
                        }
                        if (items.Name == "TOTALGESPIELT")
                        {
                            Ranglistenitem.totalgespielt = Convert.ToInt32(Request.Aes.Decrypt(items.InnerText));
                        }   
                        if (items.Name == "CREATOR")
                        {
                            Ranglistenitem.creator = Request.Aes.Decrypt(items.InnerText);
                        }
                        if (items.Name == "HARDMODE")
                        {
                            Ranglistenitem.Hardmode = Double.Parse(Request.Aes.Decrypt(items.InnerText), System.Globalization.CultureInfo.InvariantCulture);
                        }
                        // Reassigned on every field pass, but the value stays the same for the
                        // whole row.
                        Ranglistenitem.bildid = bildid;
                    }
                    drawData(Ranglistenitem,parent);
                    bildid++;
                }

            }
        }
        catch (Exception e)
        {
            // Any parse, decrypt, conversion or index failure is only logged. Rows drawn before it
            // remain, the rest of this tag is skipped, and setRanglisten still marks the lists
            // loaded.
            Debug.Log(e.Message);
        }
    }

}
