/*
 * Lists the player's own levels. loadMyLevel clears the rows, hides the reload button and starts
 * request.loadMyLevel, and messageHandler passes an "OK" reply to ReadFromXml. drawLevels then
 * adds one row per parsed level, and any other reply shows the reload button and a toast.
 */
using UnityEngine;
using System;
using System.Xml;
using UnityEngine.UI;

public class MyLevelController : MonoBehaviour {
    public Transform content;
    public GameObject levelprefab;
    public Request request;
    public Share share;
    public GameObject Reloadbutton;

    public bool firstload = false;

    public void loadMyLevel() {
        firstload = true;
        Reloadbutton.SetActive(false);
        foreach (Transform child in content.gameObject.transform)
        {
            Destroy(child.gameObject);
        }

        StartCoroutine(request.loadMyLevel());
    }

    public void messageHandler(string message, string data)
    {
        if (message.Equals("OK"))
        {
            ReadFromXml(data, "MYLEVEL");
        }
        else {
            Reloadbutton.SetActive(true);
            Toast.show("PLEASE TRY AGAIN");
        }
    }

    /// <summary>
    /// Prefab children by index: 1 id text, 2 name text, 3 a button passing the id to
    /// share.shareworld, 4 a button opening a web page whose address ends with the id. Listeners
    /// are cleared first so each button keeps one handler.
    /// </summary>
    void drawLevels(mylevelitem data) {
        GameObject clone;
        clone = Instantiate(levelprefab, transform.position, Quaternion.identity);
        clone.transform.SetParent(content, false);
        Transform classTransform = clone.GetComponent<Transform>();
        classTransform.GetChild(1).GetComponent<Text>().text = data.id.ToString();
        classTransform.GetChild(2).GetComponent<Text>().text = data.name.ToString();
        classTransform.GetChild(3).GetComponent<Button>().onClick.RemoveAllListeners();
        classTransform.GetChild(3).GetComponent<Button>().onClick.AddListener(() =>
        {
            share.shareworld(data.id);
        });
        classTransform.GetChild(4).GetComponent<Button>().onClick.RemoveAllListeners();
        classTransform.GetChild(4).GetComponent<Button>().onClick.AddListener(() =>
        {
            Application.OpenURL("http://games.example/CBUILD/" + data.id);
        });
    }

    /// <summary>
    /// Logs the raw reply, then turns each child of every TAG element into an item with decrypted
    /// WORLDID and NAME. Errors are logged, and the reload button is shown again in every case.
    /// </summary>
    public void ReadFromXml(string XMLTEXT, string TAG)
    {

        Debug.Log(XMLTEXT);

        try
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(XMLTEXT);
            var nodes = xmlDoc.GetElementsByTagName(TAG);
            foreach (XmlNode node in nodes)
            {
                XmlNodeList data = node.ChildNodes;

                foreach (XmlNode x in data)
                {
                    mylevelitem item = new mylevelitem();

                    foreach (XmlNode y in x)
                    {


                        if (y.Name == "WORLDID")
                            item.id = Convert.ToInt32(Request.Aes.Decrypt(y.InnerText));
                        if (y.Name == "NAME")
                            item.name = Request.Aes.Decrypt(y.InnerText);

                    }



                    //create


                    drawLevels(item);
                }

            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
        Reloadbutton.SetActive(true);
    }

}
