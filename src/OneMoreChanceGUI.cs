/*
 * Either button hides this panel. The game-over button also ends the game through
 * BramerexGameManager with the out-of-moves reason.
 */
using UnityEngine;
using UnityEngine.UI;

public class OneMoreChanceGUI : MonoBehaviour
{
    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    void Activate()
    {
        gameObject.SetActive(true);
    }

    void Deactivate()
    {
        gameObject.SetActive(false);
    }

    public void OnOneMoreChanceButtonClick ()
    {
        Deactivate();
    }
	
    public void OnGameOverButtonClick()
    {
        Deactivate();
        BramerexGameManager.instance.GameOver(BramerexGameManager.GameOverReason.Moves);
    }

}
