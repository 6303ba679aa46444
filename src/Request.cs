/*
 * Sends each server call as a POST to an endpoint named after the call and passes the reply to the
 * component that asked. Each public method builds a form, mostly through userform, and returns
 * post's coroutine for the caller to start. post adds the encrypted hash and the AES key and IV,
 * waits for the reply, reduces it to one word, and hands the word and body to the callback. Aes is
 * set in Awake, so no form can be built before then.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Request : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every Request. The last Awake to run sets it.
    /// </summary>
    public static AES Aes;
    public Message message;
    public MyLevelController mylevel;
    public Rangliste rangliste;
    public Rename renamer;
    public Report report;
    public LevelManager levelmanager;
    public ErzeugeRaster raster;

    void Awake()
    {
        Aes = gameObject.AddComponent<AES>();
    }

    private WWWForm userform(bool version)
    {
        WWWForm form = new WWWForm();
        // The player id is encrypted. With version set, the app version is added as well.
        form.AddField("userid", Aes.Encrypt(Social.localUser.id));
        if (version)
        {
            form.AddField("appVersion", Aes.Encrypt(Settings.appversion.ToString()));
        }
        return form;
    }

    private IEnumerator post(string name, WWWForm form, Action<string, string> callback)
    {
        form.AddField("HASH", Aes.Encrypt(Md5.Md5Sum(Settings.hash)));
        form.AddField("AESKey", Aes.KEY64Str);
        form.AddField("AESIv", Aes.IV64Str);
        Dictionary<string, string> head = new Dictionary<string, string>();
        head.Add("Authorization", "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(Settings.adminaccess)));
        WWW w = new WWW("http://www.games.example/Appsdata/CBuilding/Admin/" + name + ".php", form.data, head);
        yield return w;
        // On a network error the word is "NOINTERNET" and the data passed on is empty. Otherwise
        // the word is CALLBACK/MESSAGE from the reply.
        string word = w.error != null ? "NOINTERNET" : Register.ReadFromXml(w.text, "CALLBACK", "MESSAGE");
        Debug.Log(name + ": " + word);
        if (callback != null)
        {
            callback(word, w.error != null ? string.Empty : w.text);
        }
    }

    public IEnumerator loadMessages()
    {
        // userform runs at once, but nothing is sent until the returned enumerator is started, as
        // ErzeugeRaster.RandomLevel does with StartCoroutine.
        return post("loadMessages", userform(false), (word, data) => message.messageHandlerload(word, data));
    }

    public IEnumerator deleteMessages(int id)
    {
        WWWForm form = userform(false);
        form.AddField("messageID", Aes.Encrypt(id.ToString()));
        // The id is captured, so the delete handler gets the id that was sent.
        return post("deleteMessage", form, (word, data) => message.messageHandlerdelete(word, id));
    }

    public IEnumerator loadMyLevel()
    {
        return post("myLevels", userform(false), (word, data) => mylevel.messageHandler(word, data));
    }

    public IEnumerator getRanglisten(WWWForm form)
    {
        return post("rankings", form, (word, data) =>
        {
            if (word == "OK")
            {
                rangliste.setRanglisten(data);
            }
            else
            {
                rangliste.loaderror();
            }
        });
    }

    public IEnumerator rename(string name)
    {
        WWWForm form = userform(false);
        form.AddField("name", Aes.Encrypt(name));
        return post("rename", form, (word, data) => renamer.showResult(word));
    }

    public IEnumerator reportlevel(string worldid, string text)
    {
        WWWForm form = userform(true);
        form.AddField("worldID", Aes.Encrypt(worldid));
        form.AddField("text", Aes.Encrypt(text));
        return post("report", form, (word, data) => report.reportcallback(word));
    }

    public IEnumerator voteLevel(WWWForm form)
    {
        // Votes and cheat reports are sent with no callback.
        return post("vote", form, null);
    }

    public IEnumerator getRankingPos(WWWForm form)
    {
        return post("survival", form, (word, data) =>
        {
            if (word == "OK")
            {
                levelmanager.rankingposition.text = Register.ReadFromXml(data, "CALLBACK", "POSITION");
            }
        });
    }

    public IEnumerator cheatversuch()
    {
        return post("cheat", userform(false), null);
    }

    public IEnumerator findRandom()
    {
        return post("findRandom", userform(false), (word, data) =>
        {
            if (word == "OK")
            {
                Toast.show("YOU FOUND A RANDOM BOX! LOOK IN YOUR MESSAGES!");
            }
        });
    }

    public IEnumerator loadWorld(bool byId, int id)
    {
        WWWForm form = userform(true);
        // Sends "0" as the world id when not loading by id.
        form.AddField("worldID", Aes.Encrypt(byId ? id.ToString() : "0"));
        return post("loadWorld", form, (word, data) => raster.setWorld(word, data));
    }
}
