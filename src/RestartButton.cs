/*
 * On click, asks BramerexGameManager to start a game, passing true for both arguments.
 */
using UnityEngine;

public class RestartButton : MonoBehaviour
{
	void Start ()
    {	
	}
	
	void Update ()
    {
	}

	public void OnClick()
    {
        BramerexGameManager.instance.StartGame(true, true);
	}
}
