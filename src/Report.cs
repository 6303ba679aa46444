/*
 * Sends a player's report on the current level and reacts to the server's reply code. ReportLevel
 * posts the level id and the report text through Request. reportcallback shows one toast per known
 * code. Only "OK" clears the text, hides the panel and returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class Report : MonoBehaviour
{
    public InputField reportinput;
    public LevelManager levelmanager;
    public Request request;
    public PanelHandler panelhandler;
    public ErzeugeRaster raster;
    public void ReportLevel()
    {
        Toast.show("SEND REPORT FOR LEVEL : " + levelmanager.currentLevelID);


        StartCoroutine(request.reportlevel(levelmanager.currentLevelID, reportinput.text));
    }

    /// <summary>
    /// Unknown codes are logged but show nothing, and the panel stays open.
    /// </summary>
    public void reportcallback(string data)
    {
        Debug.Log(data);
        if (data == "DBERROR")
        {
            Toast.show("ERROR PLEASE TRY AGAIN");
        }
        else if (data == "NOINTERNET")
        {
            Toast.show("YOU NEED AN INTERNET CONNECTION TO DO THIS");
        }
        else if (data == "AKKAPP")
        {
            Toast.show("DOWNLOAD THE LATEST VERSION IN THE PLAYSTORE");
        }
        else if (data == "NOWORLD")
        {
            Toast.show("WE CAN'T FIND A WORLD :(");
        }
        else if (data == "OK")
        {
            Toast.show("WE RECEIVED YOUR REPORT AND WILL REVIEW IT NOW! THANK YOU!");
            reportinput.text = string.Empty;
            panelhandler.hidePanel();
            raster.GoMainMenu();
        }
    }
}
