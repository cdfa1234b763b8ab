/*
 * Publishes the most recently awakened instance statically, holding references to the game-over
 * GUI and the front page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GUIManager : MonoBehaviour
{
	public static GUIManager instance;

	public GameOverGUI gameOverGUI;
	public GameObject frontPage;

	void Awake ()
    {
		instance = this;
	}
}
