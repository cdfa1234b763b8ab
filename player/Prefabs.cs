using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Player.Kit;

namespace Player
{
    /// <summary>
    /// The prefabs (grid cell, block, tetrimos, build info, score indicator, combo text) and the
    /// shapes the spawner deals, as the prefab files and the inspector would hold them.
    /// </summary>
    static class Prefabs
    {
        /// <summary>A block's size; the grid steps 1.1 too (cell 1 plus spacing 0.1), so a shape's
        /// blocks line up with the cells.</summary>
        public const float BlockSize = 1.1f;

        public static GridPiece GridCell;
        public static TetrimoPieceScoreIndicator ScoreIndicator;
        public static ComboText ComboText;

        public static void Register()
        {
            Resources.Register("tetrimo_piece", Block(Engine.NewPrefab("tetrimo_piece")).gameObject);

            var buildInfo = Engine.NewPrefab("BuildInfo").AddComponent<BuildInfo>();
            buildInfo.version = "1.0.0";
            buildInfo.branch = "main";
            buildInfo.stage = Stage.DEV;
            Resources.Register("BuildInfo", buildInfo.gameObject);

            foreach (TetrimoConfiguration shape in Shapes())
                Resources.Register("Tetrimos/" + shape.name, TetrimoPrefab(shape));

            GridCell = MakeGridCell();

            GameObject indicator = Engine.NewPrefab("ScoreIndicator");
            var label = indicator.AddComponent<TextMeshPro>();
            label.sortingOrder = 40;
            label.color = Rgb(0xFFE066);
            indicator.AddComponent<Animator>();
            ScoreIndicator = indicator.AddComponent<TetrimoPieceScoreIndicator>();
            Set(ScoreIndicator, "_label", label);
            indicator.AddComponent<AnimationEventClip>().length = 0.8f;

            GameObject combo = Engine.NewPrefab("ComboText");
            combo.AddComponent<RectTransform>();
            var comboImage = combo.AddComponent<Image>();
            ComboText = combo.AddComponent<ComboText>();
            Set(ComboText, "_textImg", comboImage);
            combo.AddComponent<AnimationEventClip>().length = 1.2f;
        }

        /// <summary>The shapes the spawner deals (random values 0–6), one prefab each.</summary>
        public static TetrimoConfiguration[] Shapes() => new[]
        {
            Shape("Single", "X", "block_red"),
            Shape("DuoH", "XX", "block_orange"),
            Shape("DuoV", "X/X", "block_orange"),
            Shape("TrioH", "XXX", "block_blue"),
            Shape("TrioV", "X/X/X", "block_blue"),
            Shape("CornerA", "XX/X.", "block_green"),
            Shape("CornerB", "XX/.X", "block_green"),
            Shape("CornerC", "X./XX", "block_purple"),
            Shape("CornerD", ".X/XX", "block_purple"),
        };

        /// <summary>A shape from a pattern such as "XX/X." (rows split by '/'); values given in
        /// row-major order make it a scripted piece with those face values.</summary>
        public static TetrimoConfiguration Shape(string name, string pattern, string sprite, params int[] values)
        {
            string[] rows = pattern.Split('/');
            var cells = new List<InspectorTetrimoPiece>();
            int next = 0;
            for (int r = 0; r < rows.Length; r++)
                for (int c = 0; c < rows[r].Length; c++)
                {
                    bool on = rows[r][c] == 'X';
                    int value = on && values.Length > 0 ? values[next++] : 0;
                    cells.Add(new InspectorTetrimoPiece { row = r, column = c, enabled = on, value = value });
                }
            var layout = new InspectorTetrimo { rows = rows.Length, columns = rows[0].Length, useCustomPieceValues = values.Length > 0 };
            Set(layout, "tetrimoPieces", cells.ToArray());
            var config = new TetrimoConfiguration { name = name, color = Color.white, tetrimoConfiguration = layout };
            Set(config, "_sprite", Spr(sprite));
            return config;
        }

        /// <summary>The block: sprite and number on the root, collider on a child.</summary>
        static TetrimoPiece Block(GameObject go)
        {
            var collider = Obj("Collider", go.transform).AddComponent<BoxCollider2D>();
            collider.size = new Vector2(BlockSize, BlockSize);
            SpriteRenderer sprite = Sr(go, "block_blue", 5);
            var text = go.AddComponent<TextMeshPro>();
            text.text = "0";
            text.sortingOrder = 6;
            Set(go.AddComponent<TetrimoPieceFace>(), "_initialSortingOrder", 6);
            var piece = go.AddComponent<TetrimoPiece>();
            piece.pieceSprite = sprite;
            piece._text = text;
            piece._coll = collider;
            Set(piece, "_grayedOutSprite", Spr("block_grey"));
            Set(piece, "_normalSprite", sprite.sprite);
            return piece;
        }

        /// <summary>A shape's tetrimo: blocks laid out as TetrimoGenerator does and centred. Who
        /// instantiates it calls Initialize, which adds the collider.</summary>
        static GameObject TetrimoPrefab(TetrimoConfiguration config)
        {
            GameObject go = Engine.NewPrefab(config.name);
            int value = 1;
            foreach (InspectorTetrimoPiece cell in config.tetrimoConfiguration.GetTetrimoPieces())
            {
                if (!cell.enabled) continue;
                var block = Block(Obj("Block", go.transform, BlockSize * cell.column, -BlockSize * cell.row));
                block.Initialize(value++, config.Sprite);
            }
            var tetrimo = go.AddComponent<Tetrimo>();
            tetrimo.tetrimoPieces = tetrimo.GetChildTetrimoPieces();
            tetrimo.originalScale = Vector3.one;
            tetrimo.MoveTetrimoPiecesToCenter();
            return go;
        }

        /// <summary>The grid cell: collider 1×1 and the cell, highlight and shadow sprites, the clean
        /// animation and the confetti.</summary>
        static GridPiece MakeGridCell()
        {
            GameObject cell = Engine.NewPrefab("GridCell");
            SpriteRenderer normal = Sr(Obj("Normal", cell.transform), "cell", 0);
            normal.color = Rgb(0x3A4660);
            SpriteRenderer highlighted = Sr(Obj("Highlighted", cell.transform), "cell_highlight", 1);
            highlighted.color = Rgb(0xFFE066);
            highlighted.gameObject.SetActive(false);
            SpriteRenderer shadow = Sr(Obj("Shadow", cell.transform), "cell_shadow", 1);
            shadow.gameObject.SetActive(false);
            GameObject clean = Obj("CleanRowAnimation", cell.transform);
            Sr(clean, "clean_row", 4);
            clean.SetActive(false);
            var confetti = Obj("Confetti", cell.transform).AddComponent<ParticleSystem>();
            ParticleSystem.MainModule confettiMain = confetti.main;
            confettiMain.duration = 1f;
            cell.AddComponent<BoxCollider2D>().size = Vector2.one;
            var piece = cell.AddComponent<GridPiece>();
            piece.normalSpriteRenderer = normal;
            piece.highlightedSpriteRenderer = highlighted;
            piece.shadowSpriteRenderer = shadow;
            piece.cleanRowAnimation = clean;
            piece.confettiAnimation = confetti;
            return piece;
        }
    }

    /// <summary>
    /// Plays the part of an animation clip whose last frame has an animation event: `length`
    /// seconds after the object is enabled it calls `method` (OnAnimationEnded) on its behaviours.
    /// </summary>
    public class AnimationEventClip : MonoBehaviour
    {
        public float length = 1f;
        public string method = "OnAnimationEnded";
        private float _endTime;

        void OnEnable()
        {
            _endTime = Time.time + length;
        }

        void Update()
        {
            if (Time.time < _endTime) return;
            _endTime = float.MaxValue;
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
                behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(behaviour, null);
        }
    }
}
