/*
 * Builds the gameplay scene in code, under a root that stays inactive until every component has
 * its references, so their Awake and Start calls find them filled in. Private serialized fields
 * are set by name through Set, as the inspector would. The builders share the root, and order
 * matters: BuildGui needs the camera and ScoreHandler made before it, BuildTutorial needs the
 * spawn points and the canvas, and the game manager is added last. After activation each grid cell
 * gets a name from its row and column, so the typed commands can find it.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Player.Kit;

namespace Player
{
    /// <summary>
    /// The gameplay scene. World units: an orthographic camera of size 8 on 1080×1920 pixels, so a
    /// unit is 120 pixels and the origin is the screen's centre. The grid's cells sit 1.1 apart
    /// around (0, 1); the spawn points at y = -5; the trash slides in from the top (y 5.9 shown,
    /// 8.4 hidden). UI objects sit under a canvas at the origin, so their positions are pixels.
    /// </summary>
    static class GameplayScene
    {
        const int Size = 5;
        /// <summary>
        /// Equal to the block size, so a shape's blocks and the grid's cells share one 1.1 step.
        /// </summary>
        const float Step = Prefabs.BlockSize;
        const float GridY = 1f;
        const float SpawnY = -5f;
        /// <summary>
        /// The trash's parent height; the trash's own local y is added to it, so 2.4 + 6 hides it
        /// and 2.4 + 3.5 shows it.
        /// </summary>
        const float TrashHolderY = 2.4f;

        public static void Build()
        {
            var root = new GameObject("GameplayScene");
            // Components added to an inactive object don't wake until it is activated, which
            // leaves time for every Set below.
            root.SetActive(false);
            Transform r = root.transform;

            // 9 by 16 units matches the 1080×1920 screen at 120 pixels a unit; order -10 keeps it
            // behind every other sprite.
            SpriteRenderer background = Sr(Obj("Background", r), "background", -10, 9, 16);
            background.color = Rgb(0x1E2433);
            Camera camera = MainCamera(r);
            var scaler = camera.gameObject.AddComponent<CameraScaler>();
            // CameraScaler's camera and sprite are private, so they go through Set by field name.
            Set(scaler, "_camera", camera);
            Set(scaler, "_sprite", background);

            GameObject sounds = Obj("SoundsManager", r);
            sounds.AddComponent<AudioSource>();
            var soundsManager = sounds.AddComponent<SoundsManager>();
            // Each public AudioClip field of SoundsManager is loaded from the clip of the same
            // name, so a new clip field needs an asset named like it.
            foreach (var field in typeof(SoundsManager).GetFields())
                if (field.FieldType == typeof(AudioClip)) field.SetValue(soundsManager, Clip(field.Name));

            // Kept because BuildGui hands it the high-score popup.
            var scoreHandler = Obj("ScoreHandler", r).AddComponent<ScoreHandler>();
            Obj("StatisticsManager", r).AddComponent<StatisticsManager>();
            Obj("AnalyticsManager", r).AddComponent<AnalyticsManager>();
            Obj("MatchTimer", r).AddComponent<MatchTimer>();
            Obj("VersionManager", r).AddComponent<VersionManager>();
            Obj("InputHandler", r).AddComponent<InputHandler>();

            // Grid, spawner and trash come first; the GUI needs the camera and score handler, and
            // the tutorial needs the spawn points and the canvas that BuildGui returns.
            BuildGrid(r);
            TetrimoSpawnPoint[] spawnPoints = BuildSpawner(r);
            BuildTrash(r);
            Transform canvas = BuildGui(r, camera, scoreHandler);
            BuildTutorial(r, canvas, spawnPoints);

            var comboSpawner = UI("ComboTextSpawner", canvas, 540, 1100).gameObject.AddComponent<ComboTextSpawner>();
            Set(comboSpawner, "_prefab", Prefabs.ComboText);
            Set(comboSpawner, "_textGraphics", new List<Sprite> { Spr("combo_great"), Spr("combo_awesome"), Spr("combo_amazing") });
            Set(comboSpawner, "_sfx", new List<AudioClip> { Clip("combo_1"), Clip("combo_2") });

            // A root of its own: it keeps itself across scene loads.
            var music = new GameObject("BackgroundMusic");
            // Inactive until its AudioSource is assigned, like the root, and switched on after it.
            music.SetActive(false);
            var musicSource = music.AddComponent<AudioSource>();
            musicSource.clip = Clip("background_music");
            music.AddComponent<BackgroundMusic>().audio = musicSource;

            // Last, so its Start runs after every other one (a script execution order).
            Obj("BramerexGameManager", r).AddComponent<BramerexGameManager>();

            // Activation runs the wake-up calls of everything under the root at once, now that all
            // fields are set.
            root.SetActive(true);
            music.SetActive(true);

            // Runs after activation; index i is row i / Size and column i % Size, so i = 7 is
            // named "Cell r1c2", a name that tap can then find.
            for (int i = 0; i < Grid.instance.gridPieces.Count; i++)
                Grid.instance.gridPieces[i].name = "Cell r" + i / Size + "c" + i % Size;
        }

        /// <summary>The world position of a cell once the grid has centred its cells.</summary>
        public static Vector2 Cell(int row, int column) =>
            new Vector2((column - 2) * Step, GridY + (2 - row) * Step);

        static void BuildGrid(Transform r)
        {
            GameObject grid = Obj("Grid", r, 0, GridY);
            var area = grid.AddComponent<BoxCollider2D>();
            area.isTrigger = true;
            // 5 × 1.1 = 5.5 units square, so the trigger covers all 25 cells around the grid's
            // centre.
            area.size = new Vector2(Size * Step, Size * Step);
            Obj("GridPiecesContainer", grid.transform).AddComponent<GridPiecesContainer>();
            for (int i = 0; i < Size; i++)
            {
                // Row counters sit right of the grid at local x 2.2 + 1.05 = 3.25, one per row
                // height; column counters sit above it at local y 3.15, one per column.
                Counter(grid.transform, GridPiecesSet.Type.row, i, 2 * Step + 1.05f, (2 - i) * Step);
                Counter(grid.transform, GridPiecesSet.Type.column, i, (i - 2) * Step, 2 * Step + 0.95f);
            }
            var animator = grid.AddComponent<GridAnimator>();
            Set(animator, "_scoreIndicatorPrefab", Prefabs.ScoreIndicator);
            animator.tetrimoPieceColorOnClean = Color.white;
            animator.tetrimoPieceDotsColorOnClean = Color.white;
            var component = grid.AddComponent<Grid>();
            component.rowsCount = Size;
            component.columnsCount = Size;
            // A 1-unit cell plus 0.1 spacing gives the same 1.1 step that Cell and the counters
            // assume.
            component.distanceBetweenGroundPieces = 0.1f;
            component.gridPiece = Prefabs.GridCell;
        }

        static void Counter(Transform grid, GridPiecesSet.Type type, int index, float x, float y)
        {
            // Gives names such as "Row 3 Counter", "Row 3 Highlight" and "Row 3 Total".
            string name = (type == GridPiecesSet.Type.row ? "Row " : "Column ") + index;
            GameObject go = Obj(name + " Counter", grid, x, y);
            SpriteRenderer highlight = Sr(Obj(name + " Highlight", go.transform), "counter_highlight", 1);
            highlight.color = Rgb(0xFFE066);
            // The highlight starts hidden; GridCounter holds it as highlightedGraphic.
            highlight.gameObject.SetActive(false);
            var text = Obj(name + " Total", go.transform).AddComponent<TextMeshPro>();
            text.text = "0";
            text.sortingOrder = 2;
            var counter = go.AddComponent<GridCounter>();
            Set(counter, "_gridSetType", type);
            Set(counter, "_gridSetIndex", index);
            counter.highlightedGraphic = highlight;
            // Totals under 10 white, exactly 10 green, over 10 red.
            var ranges = (IList)typeof(GridCounter).GetField("_colorRanges", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(counter);
            var rangeType = typeof(GridCounter).GetNestedType("ColorRange", System.Reflection.BindingFlags.NonPublic);
            // A total above 99 matches none of the three ranges.
            foreach (var (min, max, color) in new[] { (0, 9, Color.white), (10, 10, Color.green), (11, 99, Color.red) })
            {
                // ColorRange is a private nested type, so each entry is made by reflection and
                // filled by field name.
                object range = System.Activator.CreateInstance(rangeType);
                Set(range, "_range", new Vector2Int(min, max));
                Set(range, "_color", color);
                ranges.Add(range);
            }
        }

        static TetrimoSpawnPoint[] BuildSpawner(Transform r)
        {
            GameObject spawner = Obj("TetrimoSpawner", r, 0, SpawnY);
            var points = new TetrimoSpawnPoint[3];
            for (int i = 0; i < 3; i++)
            {
                // Three points at local x -3, 0 and 3 under a spawner at y -5, so the first one
                // sits at world (-3, -5).
                GameObject point = Obj("SpawnPoint " + (i + 1), spawner.transform, (i - 1) * 3f, 0);
                Sr(point, "spawn_point", 0, 2.6f, 2.6f).color = Rgb(0x2A3246);
                // The collider, 2.8 square, is slightly larger than the 2.6 sprite.
                point.AddComponent<BoxCollider2D>().size = new Vector2(2.8f, 2.8f);
                points[i] = point.AddComponent<TetrimoSpawnPoint>();
            }
            var component = spawner.AddComponent<TetrimoSpawner>();
            component.scaleFactorOnSpawnPoint = 0.6f;
            // Shapes builds a new array on each call, so the spawner doesn't share its
            // configurations with the registered prefabs.
            component.tetrimoConfigurations = Prefabs.Shapes();
            return points;
        }

        static void BuildTrash(Transform r)
        {
            // TrashManager moves the trash's local y: 3.5 shown, 6 hidden (above the screen's top).
            GameObject holder = Obj("TrashHolder", r, 0, TrashHolderY);
            // Starts at the hidden height, above the screen, until TrashManager shows it.
            GameObject trashObject = Obj("Trash", holder.transform, 0, 6f);
            SpriteRenderer background = Sr(trashObject, "trash_background", 8, 2.4f, 1.4f);
            SpriteRenderer icon = Sr(Obj("Trash Icon", trashObject.transform, -0.5f, 0), "trash_icon", 9);
            var label = Obj("Trash Label", trashObject.transform, 0.5f, 0).AddComponent<TextMeshPro>();
            label.sortingOrder = 10;
            var area = trashObject.AddComponent<BoxCollider2D>();
            area.isTrigger = true;
            area.size = new Vector2(2.4f, 1.4f);
            // Trash gets its renderers, its label and three colour pairs: enabled, disabled and
            // highlighted.
            var trash = trashObject.AddComponent<Trash>();
            Set(trash, "_backgroundSpriteRenderer", background);
            Set(trash, "_iconSpriteRenderer", icon);
            Set(trash, "_trashInfo", label);
            Set(trash, "_enabledBackgroundColor", Rgb(0x2E7D32));
            Set(trash, "_enabledIconColor", Color.white);
            Set(trash, "_disabledBackgroundColor", Rgb(0x555555));
            Set(trash, "_disabledIconColor", Rgb(0x999999));
            Set(trash, "_highlightedBackgroundColor", Rgb(0xC62828));
            Set(trash, "_highlightedIconColor", Rgb(0xFFE066));
            // The manager sits on the root, not on the trash, and moves the trash object it is
            // given.
            Set(Obj("TrashManager", r).AddComponent<TrashManager>(), "_trashObject", trashObject);
        }

        static Transform BuildGui(Transform r, Camera camera, ScoreHandler scoreHandler)
        {
            Transform canvas = UI("Canvas", r, 0, 0);

            // In-game GUI: the top bar and its popups.
            var inGame = UI("InGameGUI", canvas, 540, 960).gameObject.AddComponent<InGameGUI>();
            Transform bar = inGame.transform;
            // The top bar runs along y 1840: settings at x 80, tutorial 200, score 540, time 880,
            // sound 1000.
            Btn("TutorialButton", bar, 200, 1840, "btn_tutorial").onClick.AddListener(inGame.OnTutorialButtonClick);
            Txt("ScoreText", bar, 540, 1840, "0").gameObject.AddComponent<ScoreText>();
            var best = UI("HighscoreText", bar, 540, 1770).gameObject.AddComponent<Text>();
            best.text = "BEST: ";
            best.gameObject.AddComponent<HighscoreText>();
            RectTransform time = UI("TimeDisplayer", bar, 880, 1840);
            time.gameObject.AddComponent<Animator>();
            var timeDisplayer = time.gameObject.AddComponent<TimeDisplayer>();
            // TimeText repeats its parent's 880, 1840 so that it sits on it.
            Set(timeDisplayer, "_timeText", Txt("TimeText", time, 880, 1840, "00:00"));
            Button soundButton = Btn("SoundButton", bar, 1000, 1840, "sound_on");
            var sound = soundButton.gameObject.AddComponent<SoundButton>();
            sound.musicON = Spr("sound_on");
            sound.musicOFF = Spr("sound_off");
            soundButton.onClick.AddListener(sound.OnClick);

            var popup = Txt("HighscorePopup", bar, 540, 1500, "NEW HIGH SCORE!").gameObject.AddComponent<HighscorePopup>();
            // Hidden at start; ScoreHandler holds it as its high-score popup.
            popup.gameObject.SetActive(false);
            scoreHandler.highscorePopup = popup;

            RectTransform noMoves = UI("NoMoreMovesPopUp", bar, 540, 960);
            Image noMovesOverlay = noMoves.gameObject.AddComponent<Image>();
            noMovesOverlay.sprite = Spr("overlay");
            noMovesOverlay.color = new Color(0, 0, 0, 0.6f);
            var noMovesPopup = noMoves.gameObject.AddComponent<NoMoreMovesPopUp>();
            noMovesPopup.backgroundOverlay = noMoves.gameObject.AddComponent<CanvasRenderer>();
            noMovesPopup.noMoreMovesTextRect = (RectTransform)Txt("NoMoreMovesText", noMoves, 540, 960, "NO MORE MOVES").transform;
            noMovesPopup.fadeInDuration = 0.3f;
            // The no-moves overlay starts hidden, with its text inside it.
            noMoves.gameObject.SetActive(false);

            // Settings window, opened from the top bar.
            RectTransform settings = UI("SettingsWindow", canvas, 540, 960);
            Image overlay = Img("SettingsOverlay", settings, 540, 960, "overlay");
            overlay.color = new Color(0, 0, 0, 0.6f);
            var overlayRenderer = overlay.gameObject.AddComponent<CanvasRenderer>();
            // The overlay's 0.6 alpha is set both in the Image colour and on its CanvasRenderer,
            // which SettingsWindow fades as backgroundOverlay.
            overlayRenderer.SetAlpha(0.6f);
            RectTransform panel = (RectTransform)Img("SettingsPanel", settings, 540, 960, "panel").transform;
            var window = settings.gameObject.AddComponent<SettingsWindow>();
            window.window = panel;
            window.backgroundOverlay = overlayRenderer;
            window.musicON = Spr("sound_on");
            window.musicOFF = Spr("sound_off");
            window.soundButton = Btn("SettingsSoundButton", panel, 540, 1250, "sound_on");
            window.soundButton.onClick.AddListener(window.OnSoundButtonClick);
            Button restart = Btn("RestartButton", panel, 540, 1100, "btn_restart");
            restart.onClick.AddListener(restart.gameObject.AddComponent<RestartButton>().OnClick);
            Button facebook = Btn("FacebookButton", panel, 340, 950, "btn_facebook");
            var facebookLink = facebook.gameObject.AddComponent<FacebookButton>();
            facebookLink.facebookPageUrl = "https://facebook.example.invalid/deqforken";
            facebook.onClick.AddListener(facebookLink.OnClick);
            Button twitter = Btn("TwitterButton", panel, 540, 950, "btn_twitter");
            var twitterLink = twitter.gameObject.AddComponent<TwitterButton>();
            twitterLink.twitterURL = "https://twitter.example.invalid/deqforken";
            twitter.onClick.AddListener(twitterLink.OnClick);
            Button email = Btn("EmailButton", panel, 740, 950, "btn_email");
            var emailLink = email.gameObject.AddComponent<EmailButton>();
            emailLink.emailAddress = "support@example.invalid";
            email.onClick.AddListener(emailLink.OnClick);
            Btn("SettingsExitButton", panel, 860, 1380, "btn_close").onClick.AddListener(window.OnExitButtonClick);
            settings.gameObject.SetActive(false);
            // The settings window is inactive and can't start a coroutine itself, so Show runs on
            // the active InGameGUI.
            Btn("SettingsButton", bar, 80, 1840, "btn_settings").onClick.AddListener(() => inGame.StartCoroutine(window.Show()));

            // Game-over screen: active in the scene so its Start reads the label templates; the
            // game hides it when the first game starts.
            RectTransform gameOver = UI("GameOverGUI", canvas, 540, 960);
            gameOver.gameObject.AddComponent<Animator>();
            Transform sheet = Img("GameOverPanel", gameOver, 540, 960, "panel").transform;
            var gameOverGui = gameOver.gameObject.AddComponent<GameOverGUI>();
            // Both reasons share one spot at y 1450.
            Set(gameOverGui, "_outOfMoves", Txt("OutOfMoves", sheet, 540, 1450, "NO MORE MOVES!").gameObject);
            Set(gameOverGui, "_outOfTime", Txt("OutOfTime", sheet, 540, 1450, "TIME'S UP!").gameObject);
            // Pairs of object name and label template, in the same order as fields: index i uses
            // stats[2i] and stats[2i + 1].
            string[] stats = { "PlacedBlocks", "Placed blocks x{0}", "ClearedBlocks", "Cleared blocks x{0}",
                "ClearedLines", "Lines x{0}", "Combos", "Combos x{0}", "Streaks", "Streaks x{0}" };
            string[] fields = { "_placedBlocks", "_clearedBlocksBonus", "_clearedLines", "_combos", "_streaks" };
            for (int i = 0; i < fields.Length; i++)
            {
                // Rows fall 70 pixels each: 1320, 1250, 1180, 1110, 1040. For i = 2 the label
                // "_clearedLinesLabel" gets "Lines x{0}" at x 360 and "_clearedLines" gets "0" at
                // x 780.
                float y = 1320 - 70 * i;
                Set(gameOverGui, fields[i] + "Label", Txt(stats[2 * i] + "Label", sheet, 360, y, stats[2 * i + 1]));
                Set(gameOverGui, fields[i], Txt(stats[2 * i], sheet, 780, y, "0"));
            }
            Txt("ScoreTitle", sheet, 540, 940, "SCORE");
            Set(gameOverGui, "_currentScore", Txt("CurrentScore", sheet, 540, 880, "0"));
            Txt("BestTodayTitle", sheet, 340, 780, "BEST TODAY");
            Set(gameOverGui, "_bestToday", Txt("BestToday", sheet, 340, 720, "0"));
            Set(gameOverGui, "_bestScoreTodayIcon", Img("BestTodayIcon", sheet, 200, 720, "star").gameObject);
            Txt("BestAllTimeTitle", sheet, 740, 780, "BEST EVER");
            Set(gameOverGui, "_bestAllTime", Txt("BestAllTime", sheet, 740, 720, "0"));
            Set(gameOverGui, "_bestScoreIcon", Img("BestScoreIcon", sheet, 600, 720, "star").gameObject);
            var sticker = UI("ShareSticker", sheet, 540, 590).gameObject.AddComponent<ShareSticker>();
            sticker.imagePlaceholder = sticker.gameObject.AddComponent<RawImage>();
            sticker.imagePlaceholder.texture = Spr("share_sticker").texture;
            sticker.screenshotCamera = camera;
            Button submit = Btn("SubmitButton", sheet, 540, 430, "btn_submit");
            submit.onClick.AddListener(gameOverGui.OnSubmit);
            Image fill = Img("SubmitButtonFill", submit.transform, 540, 430, "btn_submit_fill");
            // The submit fill starts full.
            fill.fillAmount = 1;
            Set(gameOverGui, "_submitButtonFill", fill);
            Button review = Btn("ReviewButton", gameOver, 900, 430, "btn_review");
            // The review button sits outside the panel, so it stays on screen when the panel it
            // hides is gone.
            review.gameObject.AddComponent<ReviewButton>().objectToHide = sheet.gameObject;

            // Front page: shown on later launches while Skillz is entered, and after a submit.
            RectTransform front = (RectTransform)Img("FrontPage", canvas, 540, 960, "front_page").transform;
            Txt("Title", front, 540, 1300, "DEQFORKEN");
            // Opens Skillz (no match is on when the front page shows).
            Btn("PlayButton", front, 540, 900, "btn_play").onClick.AddListener(gameOverGui.OnSubmit);
            Button leaderboard = Btn("LeaderboardButton", front, 340, 700, "btn_leaderboard");
            leaderboard.onClick.AddListener(leaderboard.gameObject.AddComponent<LeaderboardButton>().OnClick);
            Button rate = Btn("RateButton", front, 740, 700, "btn_rate");
            rate.onClick.AddListener(rate.gameObject.AddComponent<RateButton>().OnClick);
            // The front page starts hidden; GUIManager holds it as frontPage.
            front.gameObject.SetActive(false);

            RectTransform oneMore = (RectTransform)Img("OneMoreChanceGUI", canvas, 540, 960, "panel").transform;
            var oneMoreChance = oneMore.gameObject.AddComponent<OneMoreChanceGUI>();
            Btn("OneMoreChanceButton", oneMore, 540, 1000, "btn_one_more_chance").onClick.AddListener(oneMoreChance.OnOneMoreChanceButtonClick);
            Btn("GameOverButton", oneMore, 540, 850, "btn_game_over").onClick.AddListener(oneMoreChance.OnGameOverButtonClick);
            // The one-more-chance panel starts hidden, with both of its buttons.
            oneMore.gameObject.SetActive(false);

            var gui = Obj("GUIManager", canvas).AddComponent<GUIManager>();
            gui.gameOverGUI = gameOverGui;
            gui.frontPage = front.gameObject;
            // Returned so that the combo spawner and the tutorial go under the same canvas.
            return canvas;
        }

        /// <summary>
        /// The tutorial: pieces 1 (2 3 1) and 2 (1 3) fill row 2 to exactly 10 (steps 0 and 2),
        /// steps 3 and 4 clear it, piece 3 (6) goes to the trash at step 5.
        /// </summary>
        static void BuildTutorial(Transform r, Transform canvas, TetrimoSpawnPoint[] spawnPoints)
        {
            GameObject manager = Obj("TutorialManager", r);
            GameObject hand = Obj("TutorialHand", manager.transform);
            Sr(hand, "hand", 30);
            // The hand starts hidden, moving at velocity 1.
            hand.AddComponent<TutorialHand>().velocity = 1;
            hand.SetActive(false);

            RectTransform objects = UI("TutorialObjects", canvas, 540, 960);
            string[] texts =
            {
                "Drag the piece onto the highlighted cells",
                "Each row and column shows its total",
                "Now complete the row: make it total exactly 10",
                "A line that totals 10 is cleared",
                "Clearing lines scores points; several at once make a combo",
                "The trash takes a few pieces you can't use. Good luck!",
            };
            var messages = new TutorialMessage[texts.Length];
            for (int i = 0; i < texts.Length; i++)
            {
                string name = "TutorialMessage " + i;
                // Every message sits at y 1580, with its OK button at y 1500 under the content, so
                // hiding the content hides the button too.
                messages[i] = UI(name, objects, 540, 1580).gameObject.AddComponent<TutorialMessage>();
                TextMeshProUGUI content = Txt(name + " Content", messages[i].transform, 540, 1580, texts[i]);
                Button button = Btn(name + " Button", content.transform, 540, 1500, "btn_ok");
                button.onClick.AddListener(messages[i].OnClick);
                // The content starts inactive while the message object stays active; the whole
                // container is then hidden as well.
                content.gameObject.SetActive(false);
                Set(messages[i], "_content", content.transform);
            }
            objects.gameObject.SetActive(false);

            var tutorial = manager.AddComponent<TutorialManager>();
            tutorial.tutorialGameObjects = objects.gameObject;
            tutorial.tutorialMessages = messages;
            // Values fill the blocks in row-major order: Tutorial 1's "XXX" holds 2, 3, 1 from
            // left to right.
            tutorial.tetrimoToSpawnConfigurations = new[]
            {
                Prefabs.Shape("Tutorial 1", "XXX", "block_blue", 2, 3, 1),
                Prefabs.Shape("Tutorial 2", "XX", "block_orange", 1, 3),
                Prefabs.Shape("Tutorial 3", "X", "block_red", 6),
            };
            // Step 0 puts 2 + 3 + 1 = 6 on row 2's columns 0 to 2, and step 1 adds 1 + 3 = 4 on
            // columns 3 and 4, making 10. The third step opens no cell, so that piece can only go
            // to the trash.
            tutorial.tetrimoDragSteps = new[]
            {
                DragStep(spawnPoints[0], 0, 1, 2),
                DragStep(spawnPoints[1], 3, 4),
                DragStep(spawnPoints[2]),
            };
            // Hand paths (TutorialManager sits at the origin): from a spawn point to where the
            // finger drops the piece, which floats 1.15 above it. The third end is subtracted from
            // the trash's position, hidden then: the finger goes 1.1 below the shown trash.
            Vector2 trashHidden = new Vector2(0, TrashHolderY + 6f);
            Vector2 trashFinger = new Vector2(0, TrashHolderY + 3.5f - 1.1f);
            tutorial.handMovements = new[]
            {
                new TutorialHandMovement { start = new Vector2(-3, SpawnY), end = Cell(2, 1) - new Vector2(0, 1.15f) },
                new TutorialHandMovement { start = new Vector2(0, SpawnY), end = (Cell(2, 3) + Cell(2, 4)) / 2 - new Vector2(0, 1.15f) },
                new TutorialHandMovement { start = new Vector2(3, SpawnY), end = trashHidden - trashFinger },
            };
        }

        /// <summary>A drag step for the piece on that spawn point, allowed onto row 2's given
        /// columns (which are highlighted).</summary>
        static TetrimoDragStep DragStep(TetrimoSpawnPoint spawnPoint, params int[] columns)
        {
            // Each of the 25 cells gets only its row and column here; the loop below enables the
            // allowed ones.
            var cells = new InspectorTetrimoPiece[Size * Size];
            for (int i = 0; i < cells.Length; i++)
                cells[i] = new InspectorTetrimoPiece { row = i / Size, column = i % Size };
            var step = new TetrimoDragStep
            {
                clickableTetrimoSpawnPoint = spawnPoint,
                clickableGridPieces = new InspectorGrid { rows = Size, columns = Size, gridPieces = cells },
            };
            foreach (int column in columns)
            {
                // Row 2 begins at index 2 × 5 = 10, so column 3 is index 13.
                cells[2 * Size + column].enabled = true;
                // The highlight vector is (column, row): x is the column and y is row 2.
                step.gridsToHighlight.Add(new Vector2Int(column, 2));
            }
            return step;
        }
    }
}
