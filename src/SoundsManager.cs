/*
 * A singleton holds the game's sound-effect clips and plays them through the AudioSource that sits
 * on its own GameObject, fetched once in Awake. The static audioEnabled flag gates every play.
 * Each named Play method forwards one clip to Play.
 */
using UnityEngine;
using ZenleRix;

/// <summary>
/// Plays the game's sound effects through one AudioSource, only while audio is enabled.
/// </summary>
public class SoundsManager : Singleton<SoundsManager>
{
    /// <summary>
    /// The flag is static, so turning it off silences every call to Play at once.
    /// </summary>
    public static bool audioEnabled = true;

    public AudioClip lineCompleted;
    public AudioClip pop;
    public AudioClip gameOver;
    public AudioClip gameStart;
    public AudioClip tetrimoSpawn;
    public AudioClip tetrimoPlacement;
    public AudioClip newHighscore;
    public AudioClip countdown1;
    public AudioClip buttonSound;

    private AudioSource audioSource;

    protected override void Awake()
    {
        base.Awake();
        // Play depends on this lookup, so Awake must run before any sound is requested.
        audioSource = GetComponent<AudioSource>();
    }

    public void Play(AudioClip clip)
    {
        if (audioEnabled)
        {
            // PlayOneShot lets clips overlap on the single source instead of cutting each other
            // off.
            audioSource.PlayOneShot(clip);
        }
    }

    public void PlayLineCompleted() { Play(lineCompleted); }
    public void PlayPopSound() { Play(pop); }
    public void PlayGameOverSound() { Play(gameOver); }
    public void PlayGameStartSound() { Play(gameStart); }
    public void PlayTetrimoSpawn() { Play(tetrimoSpawn); }
    public void PlayTetrimoPlacement() { Play(tetrimoPlacement); }
    public void PlayNewHighscore() { Play(newHighscore); }
    public void PlayCountdown1() { Play(countdown1); }
    public void PlayButtonSound() { Play(buttonSound); }
}
