/*
 * Shows the total face value of one row or column, picked by set type and index in the inspector,
 * and tints the number by the configured value ranges. Grid calls RefreshValues after the board
 * changes and toggles the highlight graphic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GridCounter : MonoBehaviour
{
    [SerializeField] private GridPiecesSet.Type _gridSetType;
    [SerializeField] private int _gridSetIndex;
    
    [Serializable]
    private class ColorRange
    {
        [SerializeField] private Vector2Int _range;
        [SerializeField] private Color _color;

        public Vector2Int Range => _range;
        public Color Color => _color;
    }

    [SerializeField] private List<ColorRange> _colorRanges = new List<ColorRange>();
    private TextMeshPro _text;
    private Color _defaultColor;
    
    public SpriteRenderer highlightedGraphic;

    public GridPiecesSet.Type GridSetType => _gridSetType;
    public int GridSetIndex => _gridSetIndex;

    void Awake()
    {
        _text = GetComponentInChildren<TextMeshPro>(true);
        _defaultColor = _text.color;
    }

    public void RefreshValues()
    {
        // Reads Grid.instance, so the grid must be generated first, and _gridSetIndex must fall
        // within the chosen set array.
        GridPiecesSet[] sets = _gridSetType == GridPiecesSet.Type.row ? Grid.instance.rows : Grid.instance.columns;

        int value = sets[_gridSetIndex].GetTotalValue();
        _text.text = value.ToString();
        
        // Bounds are inclusive and the first matching range wins: with ranges 0-9 and 10-10, a
        // total of 10 takes the second colour. A value in no range falls back to the text's
        // starting colour.
        ColorRange colorRange = _colorRanges.FirstOrDefault(cr => cr.Range.x <= value && value <= cr.Range.y);
        _text.color = colorRange != null ? colorRange.Color : _defaultColor;
    }

    public void Highlight(bool activeState)
    {
        if (highlightedGraphic != null)
            highlightedGraphic.gameObject.SetActive(activeState);
    }
}
