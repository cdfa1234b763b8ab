/*
 * When clicked, opens the configured URL with the platform's handler.
 */
using UnityEngine;

public class TwitterButton : MonoBehaviour
{
	public string twitterURL;

    public void OnClick()
    {
		Application.OpenURL(twitterURL);
	}
}
