/*
 * When OnClick runs, opens the configured page URL with the platform's handler.
 */
using UnityEngine;

public class FacebookButton : MonoBehaviour
{
	public string facebookPageUrl;

	void Start ()
    {
	}
	
	void Update ()
    {
	}

	public void OnClick()
    {
		Application.OpenURL(facebookPageUrl);
	}
}
