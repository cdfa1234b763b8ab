/*
 * Activates itself showing the given sprite in its image, and deactivates again when
 * OnAnimationEnded is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboText : MonoBehaviour
{
    [SerializeField] private Image _textImg;

    public void Show(Sprite _textGraphic)
    {
        _textImg.sprite = _textGraphic;
        gameObject.SetActive(true);
    }

    void OnAnimationEnded()
    {
        gameObject.SetActive(false);
    }
}
