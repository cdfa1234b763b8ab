/*
 * Hooks the sound manager's button sound onto this object's Button click once at Start, then turns
 * the component off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ButtonSoundPlayer : MonoBehaviour
{
    Button button;
    UnityAction playSound;
	void Awake ()
    {
    }
	
	void Start ()
    {
        if (SoundsManager.instance != null)
        {
            playSound = SoundsManager.instance.PlayButtonSound;
            button = GetComponent<Button>();
            button.onClick.AddListener(playSound);
        }
        // Runs even when no sound manager exists, so the component never stays enabled after its
        // first frame.
        enabled = false;
	}
}
