/*
 * Declares empty Start, Update and OnClick methods, so clicking it does nothing.
 */
using UnityEngine;

public class RateButton : MonoBehaviour
{
	void Start ()
    {
	}
	
	void Update ()
    {
	}

	public void OnClick()
    {
	}
}
