/*
 * Hides the assigned object while a pointer is held down on this element, and shows it again when
 * the pointer is released.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ReviewButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public GameObject objectToHide;
    void Start()
    {    
    }
	
	void Update()
    {
    }

	public void OnPointerDown(PointerEventData eventData)
	{
	    objectToHide.gameObject.SetActive(false);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
        objectToHide.gameObject.SetActive(true);
	}
}
