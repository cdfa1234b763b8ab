/*
 * When clicked, opens a mailto link built from the configured address.
 */
using UnityEngine;

public class EmailButton : MonoBehaviour {
	public string emailAddress;

	public void OnClick()
    {
		Application.OpenURL("mailto:"+emailAddress);
	}
}
