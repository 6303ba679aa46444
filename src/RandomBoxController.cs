/*
 * Runs the random-box opening sequence. OpenBox spends one box from the shop, locks both opening
 * and menu switching, and starts the panel, box and smoke animations. SetRealGewinn picks and
 * grants a prize, and SmokeEnd, showendButton and GoInEnd step the panel through its later stages.
 * closeRandom resets the panel and releases both locks. The canOpen flag stops a second box from
 * opening until closeRandom runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class RandomBoxController : MonoBehaviour
{
    public Animator allbox;
    public Animator box;
    public Sprite randomboxsprite;
    public ShopManager shopmanager;
    public Sprite gewinnsprite;
    public Image Imagebox;
    public GameObject Smoke;
    public Sprite transparent;
    public int gewinn;
    public GameObject RandomPanel;
    public GameObject EndButton;
    public MainMenuLeft mainmenu;
    public Text randomboxanzahlstring;
    public SoundManager soundmanager;
    public AchieveManager achievment;
    public anderegewinne[] zusatzGewinne;
    public bool canOpen = true;
    private int randomarray = 1;

    public void OpenBox()
    {
        // Both checks must pass; otherwise only a default sound plays and no box is spent.
        if (canOpen && shopmanager.randomCanOpen())
        {
            shopmanager.removeRandomBox();
            achievment.SetUpAchievment("PLAYBOX", 1, false);
            soundmanager.openbox();
            // Cleared before the animations start so repeated taps cannot spend more boxes; only
            // closeRandom sets it back to true.
            canOpen = false;
			mainmenu.canswitch=false;
            RandomPanel.SetActive(true);
            allbox.Play("RandomIn");
            box.Play("Wurfel");
            Smoke.SetActive(true);
        }
        else
        {
            soundmanager.defaults();
        }
    }

    public void GoInEnd()
    {
        allbox.Play("RandomOut");
    }

    public void closeRandom()
    {
        RandomPanel.SetActive(false);
        // Restores the closed-box sprite and scale, because SetRealGewinn replaces the sprite with
        // the prize image.
        Imagebox.sprite = randomboxsprite;
        EndButton.SetActive(false);
        Imagebox.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
		mainmenu.canswitch=true;
        canOpen = true;
    }

    public void SetRealGewinn()
    {
        // Range(0,4) returns 0 to 3, so the shop-item branch (3) is taken one time in four and the
        // gold branch (0 to 2) three times in four.
        randomarray=UnityEngine.Random.Range(0,4);
        if (randomarray>2) {
            gewinn = UnityEngine.Random.Range(0, shopmanager.shopitems.Length);
            Imagebox.sprite = shopmanager.shopitems[gewinn].itemBild;
            shopmanager.getItem(gewinn,1);
        } else {
            gewinn = UnityEngine.Random.Range(0,zusatzGewinne.Length);
            Imagebox.sprite = zusatzGewinne[gewinn].gewinnbild;
            shopmanager.getGold(zusatzGewinne[gewinn].gewinn);
        }
        
    }

    public void SmokeEnd()
    {
        Smoke.SetActive(false);
        Smoke.GetComponent<Image>().sprite = transparent;
    }

    public void showendButton()
    {
        EndButton.SetActive(true);
    }

    IEnumerator Order()
    {

        int r = UnityEngine.Random.Range(1, 3);

        yield return new WaitForSeconds(r); 

    }

    public void setString()
    {
        // Shows the remaining box count with an x suffix, so 3 boxes read "3x".
        randomboxanzahlstring.text = (shopmanager.random.anzahl).ToString()+"x";
    }
}
