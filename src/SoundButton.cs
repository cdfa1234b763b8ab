/*
 * Keeps a Button's sprite in line with the static SoundsManager.audioEnabled flag. Start shows the
 * current state, and each click flips the flag and swaps the sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour
{
    public Sprite musicON;
    public Sprite musicOFF;

    private Button button;
    void Awake()
    {
        button = GetComponent<Button>();
    }

    void Start()
    {
        // Read at Start, so a change made elsewhere beforehand is reflected when this button first
        // appears.
        if (SoundsManager.audioEnabled)
        {
            button.image.sprite = musicON;
        }
        else
        {
            button.image.sprite = musicOFF;
        }
    }

    public void OnClick()
    {
        if (SoundsManager.audioEnabled)
        {
            SoundsManager.audioEnabled = false;
            button.image.sprite = musicOFF;
        }
        else
        {
            SoundsManager.audioEnabled = true;
            button.image.sprite = musicON;
        }
    }

    void Update()
    {

    }
}
