/*
 * Builds a plain-text snapshot of the screen: a header with the active scene's name, the screen
 * size and the game time, then one line for each active scene object that shows something. Print
 * walks Engine.SceneObjects in order and skips inactive objects and those for which Shows finds
 * nothing. It turns world positions into screen pixels through the main camera and names each
 * object with Label. Label and PieceName number pieces by their slot in the spawner's
 * spawnedTetrimos and number blocks by their slot in their piece. Hex writes colours as RGB hex,
 * adding alpha only when it is not opaque.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The screen as text: a line for each active object that shows something, with its name, its
    /// screen position in pixels (origin bottom left) and what it shows.
    /// </summary>
    public static class ScreenPrinter
    {
        public static string Print()
        {
            var text = new StringBuilder();
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "== {0} {1}x{2} t={3:0.00}s ==",
                SceneManager.GetActiveScene().name, Screen.width, Screen.height, Time.time));
            Camera camera = Camera.main;
            foreach (GameObject go in Engine.SceneObjects)
            {
                if (!go.activeInHierarchy) continue;
                string shows = Shows(go);
                if (shows == null) continue;
                Vector3 p = go.transform.position;
                // UI objects already hold screen pixels, so only world objects go through the
                // camera; with no main camera, a world position is printed unconverted.
                if (!(go.transform is RectTransform) && camera != null) p = camera.WorldToScreenPoint(p);
                // The label is left-aligned in 28 characters and the rounded coordinates are
                // right-aligned in 4, so a UI object at 540, 1100 prints as ( 540, 1100).
                text.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0,-28} ({1,4}, {2,4})  {3}",
                    Label(go), Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y), shows));
            }
            return text.ToString();
        }

        /// <summary>The object's name; blocks are named after their piece or cell, the parts of a
        /// cell after the cell.</summary>
        static string Label(GameObject go)
        {
            Transform parent = go.transform.parent;
            // Pieces are checked first, so a piece's root is always labelled by its spawn slot
            // rather than by its object name.
            if (go.GetComponent<Tetrimo>() != null) return PieceName(go.GetComponent<Tetrimo>());
            if (go.GetComponent<TetrimoPiece>() != null && parent != null)
            {
                var tetrimo = parent.GetComponent<Tetrimo>();
                if (tetrimo != null)
                    return PieceName(tetrimo) + " block " + (Array.IndexOf(tetrimo.tetrimoPieces, go.GetComponent<TetrimoPiece>()) + 1);
                return parent.name + " block";
            }
            // Children of a grid cell take the cell's name as a prefix, so parts of different
            // cells with the same name can be told apart.
            if (parent != null && parent.GetComponent<GridPiece>() != null) return parent.name + " " + go.name;
            return go.name;
        }

        static string PieceName(Tetrimo tetrimo)
        {
            // This is -1 when there is no spawner or the piece is not among spawnedTetrimos, and
            // then the label is plain "Piece".
            int index = TetrimoSpawner.instance != null ? Array.IndexOf(TetrimoSpawner.instance.spawnedTetrimos, tetrimo) : -1;
            return index >= 0 ? "Piece " + (index + 1) : "Piece";
        }

        /// <summary>What the object shows, or null for nothing.</summary>
        static string Shows(GameObject go)
        {
            var parts = new List<string>();
            var tetrimo = go.GetComponent<Tetrimo>();
            if (tetrimo != null && tetrimo.tetrimoPieces != null)
                parts.Add("piece [" + string.Join(" ", tetrimo.tetrimoPieces.Where(p => p != null).Select(p => p.FaceValue)) + "]"
                    + (tetrimo.isBeingDragged ? " dragged" : ""));
            var sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.enabled && sprite.sprite != null)
                parts.Add("sprite " + sprite.sprite.name + " " + Hex(sprite.color));
            var tmp = go.GetComponent<TMP_Text>();
            if (tmp != null && !string.IsNullOrEmpty(tmp.text))
                parts.Add("\"" + tmp.text + "\"" + (tmp.color == Color.white ? "" : " " + Hex(tmp.color)));
            var uiText = go.GetComponent<Text>();
            if (uiText != null && !string.IsNullOrEmpty(uiText.text))
                parts.Add("\"" + uiText.text + "\"");
            var image = go.GetComponent<Image>();
            if (image != null && image.sprite != null)
                parts.Add("image " + image.sprite.name + (image.color == Color.white ? "" : " " + Hex(image.color))
                    + (image.fillAmount < 1 ? string.Format(CultureInfo.InvariantCulture, " fill {0:0.00}", image.fillAmount) : ""));
            var raw = go.GetComponent<RawImage>();
            if (raw != null && raw.texture != null) parts.Add("rawimage " + raw.texture.name);
            if (go.GetComponent<Button>() != null) parts.Add("button");
            // Returning here, before alpha and scale are checked, keeps an object that is only
            // faded or scaled from being printed.
            if (parts.Count == 0) return null;
            var canvasRenderer = go.GetComponent<CanvasRenderer>();
            if (canvasRenderer != null && canvasRenderer.GetAlpha() < 1)
                parts.Add(string.Format(CultureInfo.InvariantCulture, "alpha {0:0.00}", canvasRenderer.GetAlpha()));
            Vector3 scale = go.transform.lossyScale;
            // Scale comes from lossyScale, which includes the parents' scaling, and is never
            // reported for pieces.
            if (Mathf.Abs(scale.x - 1) > 0.01f && tetrimo == null)
                parts.Add(string.Format(CultureInfo.InvariantCulture, "scale {0:0.00}", scale.x));
            return string.Join(", ", parts);
        }

        static string Hex(Color c)
        {
            Color32 c32 = c;
            // Colour(1, 0, 0) prints as #FF0000; the same colour at alpha 0 prints as #FF000000.
            return "#" + c32.r.ToString("X2") + c32.g.ToString("X2") + c32.b.ToString("X2") + (c32.a == 255 ? "" : c32.a.ToString("X2"));
        }
    }
}
