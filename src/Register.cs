/*
 * Checks whether the signed-in player already has an account and registers a name if not.
 * checkRegister and startregister each set AKTION, post an encrypted form with a Basic
 * Authorization header, and pass the reply to messageHandler. messageHandler reads the CALLBACK
 * MESSAGE field and, on "OK", branches on AKTION. A found or newly registered player gets its name
 * stored in Settings and google.StartGame is called. Request failures and error codes show a toast
 * and restore the reload button or the register panel depending on AKTION.
 */
using UnityEngine;
using System.Collections;
using System.Net;
using System.Text;
using System.Xml;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class Register : MonoBehaviour
{
    /// <summary>
    /// Holds the request in flight, "REGISTERCHECK" or "REGISTER"; error and messageHandler read it
    /// to choose their reaction, so it must be set before the request starts.
    /// </summary>
    private string AKTION;
    public string resultText;
    public GameObject registerPanel;
    public GameObject reloadbutton;
    public InputField nameinput;
    public PLAYGOOGLE google;
    public Text errortext;
    public static AES Aes;

    void Awake()
    {
        // Aes is static, so the component added here is the one every Register method and the
        // static ReadFromXml use; it must exist before checkRegister runs.
        Aes = gameObject.AddComponent<AES>();
    }

    public void checkRegister(string userid)
    {
        AKTION = "REGISTERCHECK";
        WWWForm form = new WWWForm();
        // The MD5 sum of Settings.hash is encrypted as well; the key and IV fields are sent as
        // given.
        form.AddField("HASH", Aes.Encrypt(Md5.Md5Sum(Settings.hash)));
        form.AddField("AESKey", Aes.KEY64Str);
        form.AddField("AESIv", Aes.IV64Str);
        form.AddField("userid", Aes.Encrypt(userid));
        StartCoroutine(check(form));
    }

    public IEnumerator check(WWWForm form)
    {
        WWW w = null;
        byte[] rawData = form.data;
        Dictionary<string, string> head = new Dictionary<string, string>();
        head.Add("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(Settings.adminaccess)));
        w = new WWW("http://www.games.example/Appsdata/CBuilding/Admin/checkForRegister.php", rawData, head);
        // Waits for the request to finish; a transport error goes to error(), otherwise the body
        // is handled as a reply.
        yield return w;
        if (w.error != null)
        {
            error();
        }
        else
        {
            resultText = w.text;
            messageHandler(resultText);
        }
    }

    public void Reload()
    {
        reloadbutton.SetActive(false);
        checkRegister(Social.localUser.id);
    }

    private void error()
    {
        Toast.show("ERROR PLEASE TRY AGAIN!");
        if (AKTION == "REGISTERCHECK")
        {
            reloadbutton.SetActive(true);
        }

        if (AKTION == "REGISTER")
        {
            registerPanel.SetActive(true);
        }

    }

    /// <summary>
    /// Live name check. Spaces are removed first, so "ab cd e" counts 5 letters and passes, while
    /// "a b c d" counts 4 and shows the message.
    /// </summary>
    public void checkword()
    {
        string w = nameinput.text;
        w = removeLeerzeichen(w);
        if (w.Length <= 4)
        {
            errortext.text = "NAME MUST BE LONGER THAN 4 LETTERS!";
        }
        else
        {
            errortext.text = string.Empty;
        }
    }

    public void startregister()
    {
        // The panel is hidden while the request runs. It is shown again for a short name, an error
        // during REGISTER, or a USED reply.
        registerPanel.SetActive(false);
        string w = nameinput.text;
        w = removeLeerzeichen(w);
        if (w.Length > 4)
        {
            AKTION = "REGISTER";
            WWWForm form = new WWWForm();
            form.AddField("HASH", Aes.Encrypt(Md5.Md5Sum(Settings.hash)));
            form.AddField("AESKey", Aes.KEY64Str);
            form.AddField("AESIv", Aes.IV64Str);
            form.AddField("userid", Aes.Encrypt(Social.localUser.id));
            form.AddField("name", Aes.Encrypt(w));
            StartCoroutine(callregister(form));

        }
        else
        {
            registerPanel.SetActive(true);
            errortext.text = "NAME MUST BE LONGER THAN 4 LETTERS!";
        }


    }

    public IEnumerator callregister(WWWForm form)
    {
        WWW w = null;
        byte[] rawData = form.data;
        Dictionary<string, string> head = new Dictionary<string, string>();
        head.Add("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(Settings.adminaccess)));
        w = new WWW("http://www.games.example/Appsdata/CBuilding/Admin/register.php", rawData, head);
        yield return w;
        if (w.error != null)
        {
            error();
        }
        else
        {
            resultText = w.text;
            Debug.Log(resultText);
            messageHandler(resultText);
        }
    }

    /// <summary>
    /// Drops only space characters and keeps tabs and other whitespace, so " Max Mu " becomes
    /// "MaxMu".
    /// </summary>
    private string removeLeerzeichen(string wort)
    {
        string w = string.Empty;
        for (int i = 0; i < wort.Length; i++)
        {

            if (!wort[i].Equals(' '))
            {
                w = w + wort[i];
            }
        }
        return w;
    }

    private void messageHandler(string result)
    {
        // A reply that fails to parse or has no MESSAGE yields "ERROR", which falls through to the
        // final else and calls error().
        string CALLBACKTEXT = ReadFromXml(result, "CALLBACK", "MESSAGE");
        Debug.Log(CALLBACKTEXT);
        if (CALLBACKTEXT == "DBERROR")
        {
            error();
        }
        else if (CALLBACKTEXT == "USED")
        {
            Toast.show("NAME CURRENTLY IN USE! PLEASE CHOOSE AN OTHER NAME.");
            registerPanel.SetActive(true);
        }
        else if (CALLBACKTEXT == "NOINTERNET")
        {
            error();
        }
        else if (CALLBACKTEXT == "CANTLOGIN")
        {
            Toast.show("CURRENTLY UNDER CONSTRUCTION, PLEASE TRY AGAIN LATER :)");
        }
        else if (CALLBACKTEXT == "ACCOUNTBANN")
        {
            Toast.show("WE HAVE DEACTIVATED YOUR ACCOUNT! YOU EITHER CHEATED OR UPLOADED UNFAIR LEVELS!");
        }
        else if (CALLBACKTEXT == "OK")
        {
            if (AKTION == "REGISTERCHECK")
            {
                // Reads from the resultText field, which holds the same reply that was passed in
                // as result.
                string playermessage = ReadFromXml(resultText, "CALLBACK", "PLAYERMESSAGE");
                if (playermessage == "NOPLAYER")
                {
                    Settings.newPlayer = true;
                    registerPanel.SetActive(true);
                }
                else if (playermessage == "PLAYERFOUND")
                {
                    Settings.newPlayer = false;
                    string name = ReadFromXml(resultText, "CALLBACK", "NAME");
                    Settings.currentplayername = name;
                    google.StartGame();
                }
            }
            else if (AKTION == "REGISTER")
            {
                // The name is taken again from the input field, not from the reply.
                Settings.currentplayername = removeLeerzeichen(nameinput.text);
                google.StartGame();
            }
        }
        else
        {
            error();
        }
    }

    /// <summary>
    /// Returns the decrypted text of the first VALUE child under any TAG element. Returns "ERROR"
    /// when nothing matches or when loading, parsing or decrypting throws.
    /// </summary>
    public static string ReadFromXml(string XMLTEXT, string TAG, string VALUE)
    {
        try
        {

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(XMLTEXT);

            XmlNodeList nodeList = xmldoc.GetElementsByTagName(TAG);

            foreach (XmlNode node in nodeList)
            {

                XmlNodeList itemList = node.ChildNodes;
                foreach (XmlNode item in itemList)
                {

                    if (item.Name == VALUE)
                    {
                        return Register.Aes.Decrypt(item.InnerText);
                    }
                }

            }
        }
        catch (Exception)
        {
        }
        return "ERROR";
    }
}
