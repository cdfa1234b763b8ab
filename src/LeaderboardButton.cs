/*
 * Provides a public OnClick method whose body is empty.
 */
using UnityEngine;

public class LeaderboardButton : MonoBehaviour
{
	public void OnClick()
    {
	}
}
