/*
 * Inspector data for one shape: its name, color, piece layout and the sprite the generator gives
 * each piece.
 */
using UnityEngine;

[System.Serializable]
public class TetrimoConfiguration
{
    public string name;
    public Color color;
    public InspectorTetrimo tetrimoConfiguration;

    [SerializeField]
    private Sprite _sprite;

    public Sprite Sprite { get => _sprite; }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
