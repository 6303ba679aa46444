/*
 * Holds the player's gold, a random-box count and one count per shop item, reads them from
 * PlayerPrefs in Start and writes every one of them back through speichern after each change made
 * by its methods. The bool methods only test counts; useWiederbeleben spends one of the item that
 * wiederbelebenitem indexes, and only when its count is above 0.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    [System.Serializable]
    public class ShopItem
    {
        public Sprite itemBild;
        public int anzahl;
    }

    [System.Serializable]
    public class RandomBox
    {
        public int anzahl;
    }

    public ShopItem[] shopitems;
    public RandomBox random = new RandomBox();
    public int wiederbelebenitem;
    public int gold;

    void Start()
    {
        gold = PlayerPrefs.GetInt("GOLD");
        random.anzahl = PlayerPrefs.GetInt("RANDOMBOX");
        // Counts are keyed ITEM0, ITEM1 and so on by array index, so reordering shopitems moves
        // the saved counts to other items; a key never saved reads as 0.
        for (int i = 0; i < shopitems.Length; i++)
            shopitems[i].anzahl = PlayerPrefs.GetInt("ITEM" + i);
    }

    void speichern()
    {
        PlayerPrefs.SetInt("GOLD", gold);
        PlayerPrefs.SetInt("RANDOMBOX", random.anzahl);
        for (int i = 0; i < shopitems.Length; i++)
            PlayerPrefs.SetInt("ITEM" + i, shopitems[i].anzahl);
    }

    public void getGold(int n)
    {
        gold += n;
        speichern();
    }

    public bool haveTheMoney(int n)
    {
        return gold >= n;
    }

    public void getItem(int item, int n)
    {
        shopitems[item].anzahl += n;
        speichern();
    }

    public void getRandomBox(int n)
    {
        random.anzahl += n;
        speichern();
    }

    public bool randomCanOpen()
    {
        return random.anzahl > 0;
    }

    public void removeRandomBox()
    {
        random.anzahl--;
        speichern();
    }

    public bool canUseWiederbeleben()
    {
        return shopitems[wiederbelebenitem].anzahl > 0;
    }

    public bool useWiederbeleben()
    {
        if (!canUseWiederbeleben())
            return false;
        getItem(wiederbelebenitem, -1);
        return true;
    }
}
