/*
 * Extends GUIWindow with a sound toggle that flips the static SoundsManager.audioEnabled and swaps
 * the button sprite to match. Its other click handlers have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsWindow : GUIWindow
{
    public Sprite musicON;
    public Sprite musicOFF;

    public Button soundButton;

    void Start()
    {
    }
	
	void Update()
    {
    }

    /// <summary>
    /// The flag and the sprite are flipped together, so both stay in step from the first click
    /// onward.
    /// </summary>
    public void OnSoundButtonClick()
    {
        if (SoundsManager.audioEnabled)
        {
            SoundsManager.audioEnabled = false;
            soundButton.image.sprite = musicOFF;
        }
        else
        {
            SoundsManager.audioEnabled = true;
            soundButton.image.sprite = musicON;
        }
    }

    public void OnFacebookButtonClick()
    {
    }

    public void OnTwitterButtonClick()
    {
    }

    public void OnEmailButtonClick()
    {
    }
}
