/*
 * Wraps a TextMeshPro on the same object and exposes its sort order and color. Awake fetches it
 * and applies the serialized initial order, so the properties work only after Awake.
 */
using TMPro;
using UnityEngine;

public class TetrimoPieceFace : MonoBehaviour
{
    [SerializeField]
    private int _initialSortingOrder;

    private TextMeshPro _text;

    public int SortingOrder
    {
        get => _text.sortingOrder;
        set => _text.sortingOrder = value;
    }

    public Color backgroundPieceColorWhenActive;

    public Color Color
    {
        get => _text.color;
        set => _text.color = value;
    }

    private void Awake()
    {
        _text = GetComponent<TextMeshPro>();
        _text.sortingOrder = _initialSortingOrder;
    }

    void SetActive(bool value)
    {
        this.gameObject.SetActive(value);
    }
}
