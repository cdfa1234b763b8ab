using UnityEngine;
using UnityEngine.UI;

public class ShareSticker : MonoBehaviour
{
    public RawImage imagePlaceholder;
    public Camera screenshotCamera;
	// Use this for initialization
	public void Awake () {
		
	}
    void Start()
    {
       
    }

	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Shows the given texture in the sticker image.
    /// </summary>
    public void ReplacePlaceholder(Texture texture)
    {
        imagePlaceholder.texture = texture;
    }
}
