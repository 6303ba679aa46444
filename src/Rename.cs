/*
 * Renames the player for a charge of 10000. startrename validates the name, checks the balance and
 * starts the request, keeping the buttons hidden until showResult handles the reply. Only an "OK"
 * reply deducts the money and applies the name, using the newname stored at the start.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Rename : MonoBehaviour
{
    public InputField nameinput;
    public GameObject button;
    public GameObject Closebutton;
    public ShopManager shopmanager;
    public Request request;
    public Text errorText;
    public Settings settings;
    private string newname;

    public void startrename()
    {
        // Buttons stay hidden while the request runs so a second rename cannot start; every exit
        // path turns them back on.
        button.SetActive(false);
        Closebutton.SetActive(false);
        string w = nameinput.text;
        w = removeLeerzeichen(w);
        if (w.Length > 4)
        {
            // The balance is only checked here; the 10000 is taken in showResult after the server
            // accepts the name.
            if(shopmanager.haveTheMoney(10000)){
                newname = w;
                StartCoroutine(request.rename(w));
            }else{
                button.SetActive(true);
                Closebutton.SetActive(true);
                Toast.show("YOU NEED MORE STARS!");
            }
            
        }
        else
        {
            button.SetActive(true);
            Closebutton.SetActive(true);
            errorText.text = "NAME MUST BE LONGER THAN 4 LETTERS!";
        }
    }

    public void showResult(string res)
    {
        Debug.Log(res);
        if (res == "OK")
        {
            shopmanager.getGold(-10000);
            string w = newname;
            // Spaces were already removed in startrename, so this pass leaves the name unchanged.
            w = removeLeerzeichen(w);
            settings.SetPlayernameText(w);
            nameinput.text = string.Empty;
        }
        else if (res == "USED")
        {
            Toast.show("NAME CURRENTLY IN USE! PLEASE CHOOSE AN OTHER NAME.");
        }
        else if (res == "NOINTERNET")
        {
            Toast.show("YOU NEED AN INTERNET CONNECTION!");
        }
        // Reached for every reply, including codes not listed above, so the buttons always come
        // back.
        button.SetActive(true);
        Closebutton.SetActive(true);
    }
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
}
