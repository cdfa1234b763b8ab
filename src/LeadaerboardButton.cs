using UnityEngine;

public class LeadaerboardButton : MonoBehaviour
{
	public void OnClick()
    {
	}
}
