/*
 * Publishes itself as a static instance and finds its no-more-moves popup among its children,
 * including inactive ones. It opens the tutorial only when none is already showing.
 */
using UnityEngine;

public class InGameGUI : MonoBehaviour
{
	public static InGameGUI instance;
	public NoMoreMovesPopUp noMoreMovesPopup;
	
	void Awake ()
    {
		instance = this;
		noMoreMovesPopup = GetComponentInChildren<NoMoreMovesPopUp>(true);
	}

	public void OnTutorialButtonClick()
    {
		if (!TutorialManager.instance.isTutorialBeingShown)
        {
			TutorialManager.instance.ShowTutorial();
		}
	}
}
