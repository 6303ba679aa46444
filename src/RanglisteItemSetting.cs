/*
 * Fills one ranking entry's texts and images from the values Rangliste passes in, with one setter
 * per field. The rating becomes a fill fraction, and the hard-mode value turns on at most one of
 * three marker objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class RanglisteItemSetting : MonoBehaviour
{
    public Image rangimage;//Bild auf der Schachtel
    public Text HighScoreText;//HighScore auf der Schachtel
    public Text TotalPlayText;//TotalPlay auf der Schachtel
    public Text bestPlayername;//Name
    public Text creatorname;
    public Image bewertung;//Bewertungs Bild auf der Schachtel
    public GameObject[] hardmode;
    public Text idtext;

    public void setID(int t)
    {
        idtext.text = t.ToString();
    }

    public void SetBewertung(double wert)
    {
        // Maps a rating out of 5 to the image fill amount, e.g. 3.5 gives 0.7.
        bewertung.fillAmount = (float)wert / 5f;
    }

    public void SetImage(Sprite im)
    {
        rangimage.sprite = im;
    }

    public void SetBestPlayername(string m)
    {
        bestPlayername.text = m;
    }

    public void SetHighScore(int score)
    {
        HighScoreText.text = score.ToString();
    }

    public void SetTotalPlay(int total)
    {
        TotalPlayText.text = total.ToString();
    }

    public void SetCreator(string c)
    {
        creatorname.text = c;
    }

    /// <summary>
    /// All markers are hidden first. Then 1 to under 1.7 shows the first, 1.7 to under 2.5 the
    /// second, and 2.5 to 3 the third; e.g. 2.0 shows hardmode[1]. Values outside 1 to 3 show none.
    /// At least three entries are needed.
    /// </summary>
    public void SetHardMode(double wert)
    {
        for (int i = 0; i < hardmode.Length; i++)
        {
            hardmode[i].SetActive(false);
        }

        if (wert >= 1f && wert < 1.7)
        {
            hardmode[0].SetActive(true);
        }
        else if (wert >= 1.7 && wert < 2.5f)
        {
            hardmode[1].SetActive(true);
        }
        else if (wert >= 2.5f && wert <= 3f)
        {
            hardmode[2].SetActive(true);
        }
    }
}
