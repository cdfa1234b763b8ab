/*
 * Builds shape objects from configurations. The constructor loads the piece prefab once. Each
 * generation creates an empty object with a Tetrimo component, instantiates a piece for each
 * enabled cell of the layout, parents it and gives it a value and sprite, then calls
 * Tetrimo.Initialize.
 */
using UnityEngine;

public class TetrimoGenerator
{
    /// <summary>
    /// The tetrimo piece prefab.
    /// </summary>
    private TetrimoPiece tetrimoPiece;

    public TetrimoGenerator()
    {
        this.tetrimoPiece = Resources.Load<TetrimoPiece>("tetrimo_piece");
    }

    /// <summary>
    /// Returns a Tetrimo generated from the given configuration.
    /// </summary>
    public Tetrimo GenerateTetrimoByConfiguration(TetrimoConfiguration configuration)
    {
        InspectorTetrimoPiece[] tetrimoPieces = configuration.tetrimoConfiguration.GetTetrimoPieces();
        Tetrimo tetrimo = GenerateTetrimoGameObject();
        for (int i = 0; i < tetrimoPieces.Length; i++)
        {
            var inspectorTetrimoPiece = tetrimoPieces[i];
            if (inspectorTetrimoPiece.enabled)
            {
                var newPiece = Object.Instantiate(this.tetrimoPiece);
                // Column maps to +x and row to −y, each scaled by the piece size; column 2, row 1
                // with 1-unit pieces lands at (2, −1). The position is set before parenting, so it
                // is in world space.
                newPiece.transform.position = new Vector3(newPiece.GetWidth() * inspectorTetrimoPiece.column, newPiece.GetHeight() * -inspectorTetrimoPiece.row, newPiece.transform.position.z);
                newPiece.transform.parent = tetrimo.transform;

                if (configuration.tetrimoConfiguration.useCustomPieceValues)
                {
                    newPiece.Initialize(inspectorTetrimoPiece.value, configuration.Sprite);
                }
                else
                {
                    // Without custom values, each piece gets a random face value from Range(0, 7).
                    int randomPieceValue = SkillzCrossPlatform.Random.Range(0, 7);
                    newPiece.Initialize(randomPieceValue, configuration.Sprite);
                }
            }
        }

        tetrimo.Initialize();
        return tetrimo;
    }

    Tetrimo GenerateTetrimoGameObject()
    {
        GameObject gameObject = new GameObject();
        gameObject.name = "New Generated Tetrimo (RENAME)";
        return gameObject.AddComponent<Tetrimo>();
    }
}
