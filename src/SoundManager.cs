/*
 * Plays one clip per game event as a one-shot on the shared effects source, so sounds may overlap,
 * and uses a coroutine to fade the background source down frame by frame.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour
{
    public AudioSource background;
    public AudioSource effects;
    public AudioClip checkpoint, star, finish, tick, highscore, punkte, gameover, damage, click, buy, jump, box, standard;
    public float fadespeed = 0.5f;

    void play(AudioClip clip)
    {
        effects.PlayOneShot(clip);
    }

    public void checkpointsound() { play(checkpoint); }
    public void collectStar() { play(star); }
    public void levelFinish() { play(finish); }
    public void uhrtick() { play(tick); }
    public void newHighscore() { play(highscore); }
    public void getPunkte() { play(punkte); }
    public void gameOver() { play(gameover); }
    public void getDamage() { play(damage); }
    public void buttonClick() { play(click); }
    public void buyitem() { play(buy); }
    public void playerjump() { play(jump); }
    public void openbox() { play(box); }
    public void defaults() { play(standard); }

    public void FadeBackgroundOUT()
    {
        StartCoroutine(fade(0.3f));
    }

    public void FadeBackgroundRealOUT()
    {
        StartCoroutine(fade(0));
    }

    /// <summary>
    /// Lowers volume by fadespeed per second until it reaches ziel, then sets it exactly. From 1 to
    /// 0.3 at 0.5 per second takes about 1.4 seconds, and a volume already below ziel is raised to
    /// it.
    /// </summary>
    IEnumerator fade(float ziel)
    {
        while (background.volume > ziel)
        {
            background.volume -= fadespeed * Time.deltaTime;
            yield return null;
        }
        background.volume = ziel;
    }
}
