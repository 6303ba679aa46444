/*
 * Opens the settings panel for the play mode through PanelHandler: panel 5 for RANDOM, panel 6
 * otherwise. A separate call opens panel 14.
 */
using UnityEngine;

public class PlaySettingManager : MonoBehaviour
{
    public PanelHandler panelhandler;
    public ErzeugeRaster erzeugraster;

    public void showSettings()
    {
        if (Settings.playmode == "RANDOM")
        {
            panelhandler.showPanel(5);
        }
        else
            panelhandler.showPanel(6);
    }
    public void ShowInvi()
    {
        if (!Settings.isCreatemode)
        {
            erzeugraster.SetPause(true);
        }
        panelhandler.showPanel(14);
    }
}
