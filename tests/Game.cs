using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;

// The game keeps static singletons: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Builds the player's scenes with a temporary PlayerPrefs file, drives frames and the pointer,
    /// and keeps the log.
    /// </summary>
    static class Game
    {
        public static StringWriter Log;

        /// <summary>Starts the program: a fresh prefs file unless one is given; a later launch unless
        /// the tutorial has not been seen.</summary>
        public static string Launch(bool tutorialSeen = true, string prefs = null, string scene = Scenes.Gameplay)
        {
            Engine.Reset();
            // TrashManager never leaves InputHandler's static events; a new process would start
            // without the last scene's handlers.
            foreach (string name in new[] { "OnDragTetrimoStart", "OnDragTetrimoEnd" })
                typeof(InputHandler).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            SoundsManager.audioEnabled = true;
            Log = new StringWriter();
            Console.SetError(Log);
            prefs ??= Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs.txt");
            PlayerPrefs.Open(prefs);
            if (tutorialSeen)
                PlayerPrefs.SetInt("has_tutorial_ever_been_shown", 1);
            Scenes.Register();
            Engine.LoadScene(scene);
            // The dealt pieces slide in.
            Run(4);
            return prefs;
        }

        public static void Run(float seconds, float step = 1 / 60f)
        {
            for (float t = 0; t < seconds; t += step)
                Engine.Frame(step);
        }

        public static Vector2 Screen(Vector3 world) => Camera.main.WorldToScreenPoint(world);

        public static GridPiece Cell(int row, int column) => Grid.instance.rows[row].gridPieces[column];

        public static Tetrimo Piece(int index) => TetrimoSpawner.instance.spawnedTetrimos[index];

        /// <summary>Presses the piece, drags it until its first block is over the cell and lets
        /// go.</summary>
        public static void Drag(Tetrimo piece, GridPiece cell, Action held = null, float settle = 1.5f) =>
            Drag(piece, () => cell.transform.position, () => piece.tetrimoPieces[0].transform.position, held, settle);

        /// <summary>Presses the piece, drags it until the point that `at` gives is over the target
        /// (read once the press has begun), calls `held`, lets go and runs `settle` seconds.</summary>
        public static void Drag(Tetrimo piece, Func<Vector3> target, Func<Vector3> at, Action held = null, float settle = 1.5f)
        {
            Engine.PointerDown(Screen(piece.transform.position));
            Run(0.3f);
            Vector3 to = target();
            Engine.PointerMove(Screen(to));
            Run(0.3f);
            Engine.PointerMove(Screen(to + (to - at())));
            Run(0.2f);
            held?.Invoke();
            Engine.PointerUp();
            Run(settle);
        }

        /// <summary>Drags the piece onto the trash.</summary>
        public static void Trash(Tetrimo piece) =>
            Drag(piece, () => TrashManager.instance.TrashPosition, () => piece.transform.position);

        /// <summary>A board with the given cells filled, for Grid.Deserialize.</summary>
        public static GridData Board(params (int row, int column, int value)[] cells)
        {
            var data = new GridData { gridPiecesData = Enumerable.Range(0, 25).Select(i => new GridPieceData()).ToArray() };
            foreach (var (row, column, value) in cells)
                data.gridPiecesData[row * 5 + column] = new GridPieceData { isFilled = true, placedTetrimoPiece = new TetrimoPieceData { faceValue = value } };
            return data;
        }

        /// <summary>Deals the named shapes, each block with the given value.</summary>
        public static void Deal(int value, params string[] shapes)
        {
            TetrimoSpawner.instance.SetSpawnedTetrimosByConfiguration(shapes);
            foreach (Tetrimo tetrimo in TetrimoSpawner.instance.spawnedTetrimos)
                foreach (TetrimoPiece block in tetrimo.tetrimoPieces)
                    block.FaceValue = value;
        }

        public static void Tap(string name) => Commands.Run("tap " + name);

        public static GameObject Find(string name) => Engine.SceneObjects.First(go => go.name == name);

        public static string Text(string name) => Find(name).GetComponent<TMPro.TMP_Text>().text;
    }
}
