/*
 * Plays whole jobs of the game through the scene: each test first calls Launch to load a scene
 * over a new or reused prefs file. It then moves pieces with Drag and Trash, taps named objects
 * and advances time with Run. Last, it checks scene objects, the managers' static instances and
 * the text written to the error log. The log is the test's record of sounds, analytics events,
 * match reports and opened links, so many asserts search or count its text. Tests run one at a
 * time, because the game keeps static singletons.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZenleRix;
using static Tests.Game;

namespace Tests
{
    /// <summary>One test a job of the design, through the scene as the player builds it.</summary>
    public class JobTests
    {
        /// <summary>
        /// Read from the static instance on every use rather than cached, so a test that calls
        /// Launch again checks the managers that are current after that launch.
        /// </summary>
        static BramerexGameManager Manager => BramerexGameManager.instance;
        static ScoreHandler Score => ScoreHandler.instance;

        /// <summary>
        /// Drags the current drag step's own piece so that its first block lands on the first grid
        /// cell, in the grid's order, that the step accepts; it is internal so RuleTests can finish
        /// a tutorial step the same way.
        /// </summary>
        internal static void DragTutorialStep()
        {
            TetrimoDragStep step = TutorialManager.instance.currentTetrimoDragStep;
            // The method group binds GetFillableGridPieces() once, so the fillable cells are
            // fetched a single time and not once per cell; First throws if no grid cell is among
            // them.
            GridPiece cell = Grid.instance.gridPieces.First(step.GetFillableGridPieces().Contains);
            Drag(step.clickableTetrimoSpawnPoint.assignedTetrimo, cell);
        }

        /// <summary>
        /// Taps the button whose object is named after the current message plus " Button", with
        /// frames run before and after the tap.
        /// </summary>
        static void ClickTutorialMessage()
        {
            Run(0.2f);
            Tap(TutorialManager.instance.currentTutorialMessage.name + " Button");
            Run(0.5f);
        }

        [Fact]
        public void FirstLaunchLoadsTheGameFromTheSplashAndPlaysTheTutorialToItsEnd()
        {
            // tutorialSeen false leaves the seen flag unset in the new prefs, and starting from
            // the splash scene checks that Launch's four seconds of frames end in the gameplay
            // scene.
            Launch(tutorialSeen: false, scene: Scenes.Splash);
            Assert.Equal(Scenes.Gameplay, SceneManager.GetActiveScene().name);
            TutorialManager tutorial = TutorialManager.instance;
            Assert.True(tutorial.isTutorialBeingShown);

            DragTutorialStep();
            ClickTutorialMessage();
            DragTutorialStep();
            // After the first two drag steps, the two pieces' blocks in row 2 add up to 10.
            Assert.Equal("10", Text("Row 2 Total"));
            ClickTutorialMessage();
            Run(2);
            // Two seconds after the message, every cell of row 2 is empty, so the total of 10
            // cleared the row.
            Assert.All(Grid.instance.rows[2].gridPieces, cell => Assert.False(cell.IsFilled()));
            ClickTutorialMessage();
            Run(1);
            Trash(tutorial.currentTetrimoDragStep.clickableTetrimoSpawnPoint.assignedTetrimo);
            Assert.Equal(1, TrashManager.instance.RemovedTetrimos);
            ClickTutorialMessage();
            Run(1);

            Assert.False(tutorial.isTutorialBeingShown);
            Assert.True(tutorial.HasTutorialEverBeenShown);
            Assert.True(Manager.IsPlaying);
            Assert.Equal(0, Score.score);
            // The check uses the piece type's != operator, which Assert.NotNull would skip; a
            // dealt slot that compares equal to null would fail here.
            Assert.All(TetrimoSpawner.instance.spawnedTetrimos, piece => Assert.True(piece != null));
            string log = Log.ToString();
            // The log must hold the start, three of the step events and the end event, so a
            // missing step event fails the test.
            foreach (string step in new[] { "TutorialStart", "TutorialStep0", "TutorialStep3", "TutorialStep6", "TutorialEnd" })
                Assert.Contains("Firebase event: " + step, log);
        }

        [Fact]
        public void LaterLaunchGoesThroughTheFrontPageToASkillzMatch()
        {
            Launch();
            Assert.Contains("Skillz: match", Log.ToString());
            Assert.True(SkillzCrossPlatform.IsMatchInProgress());
            Assert.True(Manager.IsPlaying);
            Assert.False(TutorialManager.instance.isTutorialBeingShown);
            Assert.False(GUIManager.instance.frontPage.activeSelf);
            // Every dealt piece must sit exactly on its spawn point, which needs the slide-in
            // frames that Launch runs.
            Assert.All(TetrimoSpawner.instance.spawnedTetrimos,
                piece => Assert.Equal(piece.assignedSpawnPoint.transform.position, piece.transform.position));
        }

        [Fact]
        public void DraggedPieceFillsFreeCellsOrReturnsToItsSpawnPoint()
        {
            Launch();
            // Deal sets every block of all three pieces to 2, so values holds one 2 for each block
            // of the TrioH.
            Deal(2, "TrioH", "DuoV", "Single");
            Tetrimo piece = Piece(0);
            int[] values = piece.tetrimoPieces.Select(block => block.FaceValue).ToArray();
            // The checks in held run while the pointer is still down: the piece follows the
            // pointer's x within three decimals, and the target cell shows a green shadow at alpha
            // 0.2.
            Drag(piece, Cell(0, 2), () =>
            {
                Assert.Equal(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, piece.transform.position.x, 3);
                Assert.True(Cell(0, 2).shadowSpriteRenderer.gameObject.activeSelf);
                Assert.Equal(new Color(0, 1, 0, 0.2f), Cell(0, 2).shadowSpriteRenderer.color);
            });

            // Exactly one cell is filled per block, so the drop placed the whole piece and nothing
            // else.
            Assert.Equal(values.Length, Grid.instance.gridPieces.Count(cell => cell.IsFilled()));
            Assert.Equal(values[0], Cell(0, 2).FaceValue());
            // Placement scores place_bonus per block; with three blocks this is three times that
            // parameter.
            Assert.Equal(Manager.parameters["place_bonus"] * values.Length, Score.score);

            Tetrimo other = Piece(1);
            // A drop at this fixed world point must not place: the piece ends on its spawn point
            // and the count of filled cells stays as it was.
            Drag(other, () => new Vector3(-3.9f, -3.2f, 0), () => other.transform.position);
            Assert.Equal(other.assignedSpawnPoint.transform.position, other.transform.position);
            Assert.Equal(values.Length, Grid.instance.gridPieces.Count(cell => cell.IsFilled()));

            // A piece held from the moment a new game deals it, before it has slid in, still
            // returns when let go, and the pieces take input again.
            Tap("SettingsButton");
            Run(0.5f);
            Tap("RestartButton");
            // Re-read after the restart, because the new game has dealt its own pieces.
            piece = Piece(0);
            // The press is held for a full second and then released with no pointer move.
            Engine.PointerDown(Screen(piece.transform.position));
            Run(1);
            Engine.PointerUp();
            Run(1);
            Assert.Equal(piece.assignedSpawnPoint.transform.position, piece.transform.position);
            // With no piece still marked as moving, the pieces take input again.
            Assert.False(Manager.IsAnyTetrimoMoving);
        }

        [Fact]
        public void LineTotallingTenClearsWithBlockAndLinePoints()
        {
            Launch();
            // Row 0 holds 1, 2, 3 and 0, with cell (0,4) empty: 6 now, and 10 once the dealt 4
            // goes there.
            Grid.instance.Deserialize(Board((0, 0, 1), (0, 1, 2), (0, 2, 3), (0, 3, 0)));
            Deal(4, "Single", "Single", "Single");
            Assert.Equal("6", Text("Row 0 Total"));

            // A second touch while the line clears does not place the piece again.
            Drag(Piece(0), Cell(0, 4), settle: 0.3f);
            // Settle is only 0.3 s, so this press and release of a single frame come while row 0
            // is still clearing.
            Engine.PointerDown(Screen(Cell(2, 2).transform.position));
            Run(1 / 60f);
            Engine.PointerUp();
            Run(2);

            Assert.All(Grid.instance.rows[0].gridPieces, cell => Assert.False(cell.IsFilled()));
            Assert.Equal("0", Text("Row 0 Total"));
            Assert.Equal("0", Text("Column 4 Total"));
            // One block placed gives 10, five cleared blocks give 20 each and the cleared line
            // gives 100: 10 + 100 + 100 = 210.
            Assert.Equal(10 + 5 * 20 + 100, Score.score);
            Assert.Equal(1, StatisticsManager.instance.ClearedLines);
            // The clean animation pops each block.
            Assert.Equal(5, Regex.Matches(Log.ToString(), "Sound: pop").Count);
            // The cleared blocks are recorded in the row's order, including the 0 and the placed
            // 4.
            Assert.Equal(new[] { 1, 2, 3, 0, 4 }, StatisticsManager.instance.ClearedBlocks.Select(block => block.Value));
        }

        [Fact]
        public void NewSetIsDealtWhenAllAreUsedAndTheGameEndsWhenNoPieceFits()
        {
            Launch();
            // The blocks are 0, so the three singles dropped in row 4 never total 10 and clear
            // nothing.
            Deal(0, "Single", "Single", "Single");
            Tetrimo[] first = TetrimoSpawner.instance.GetCurrentSpawnedTetrimos();
            for (int i = 0; i < 3; i++)
                Drag(first[i], Cell(4, i));
            // Using up all three pieces deals a full new set: every slot is filled and none holds
            // one of the first pieces.
            Assert.All(TetrimoSpawner.instance.spawnedTetrimos, piece => Assert.True(piece != null && !first.Contains(piece)));

            // Only (0,0) and (0,1) are free, and no line totals 10.
            Grid.instance.Deserialize(Board(Enumerable.Range(2, 23).Select(i => (i / 5, i % 5, 0)).ToArray()));
            Deal(1, "TrioH", "Single", "TrioV");
            Tetrimo trio = Piece(0);
            // With only (0,0) and (0,1) free, a three-block piece cannot fit and shows its grayed
            // sprite, while the single keeps its normal sprite.
            Assert.Equal(trio.tetrimoPieces[0].GrayedOutSprite, trio.tetrimoPieces[0].pieceSprite.sprite);
            Assert.Equal(Piece(1).tetrimoPieces[0].NormalSprite, Piece(1).tetrimoPieces[0].pieceSprite.sprite);
            Assert.True(Manager.IsPlaying);

            // Filling (0,0) leaves one free cell and row 0 totals only 1, so neither trio fits and
            // the game ends as out of moves.
            Drag(Piece(1), Cell(0, 0));
            Assert.Equal(BramerexGameManager.GameState.gameover, Manager.gameState);
            Assert.True(Find("OutOfMoves").activeSelf);
            Assert.False(Find("OutOfTime").activeSelf);
        }

        [Fact]
        public void TrashRemovesUpToItsLimitAndThenRefuses()
        {
            Launch();
            Deal(1, "Single", "DuoH", "TrioV");
            // The label counts removed pieces against the limit of 3.
            Assert.Equal("0/3", Text("Trash Label"));
            Trash(Piece(0));
            Assert.Equal("1/3", Text("Trash Label"));
            // The trashed piece's slot now compares equal to null.
            Assert.False(Piece(0) != null);
            Trash(Piece(1));
            Trash(Piece(2));
            Assert.Equal("Full", Text("Trash Label"));
            // Trashing places nothing on the board.
            Assert.Equal(0, Grid.instance.gridPieces.Count(cell => cell.IsFilled()));

            // A new set came; the full trash sends the next piece back.
            Tetrimo piece = Piece(0);
            // The trash is full, so this piece is refused: it still exists, it goes back to its
            // spawn point and the count stays at 3.
            Trash(piece);
            Assert.True(piece != null);
            Assert.Equal(piece.assignedSpawnPoint.transform.position, piece.transform.position);
            Assert.Equal(3, TrashManager.instance.RemovedTetrimos);
        }

        [Fact]
        public void MatchTimerCountsDownAndEndsTheGameOutOfTime()
        {
            Launch();
            // After Launch's four seconds, the timer reads somewhere from 01:20 to 01:29.
            Assert.StartsWith("01:2", Text("TimeText"));
            // Thirty seconds in quarter-second frames bring it into the 00:5x range; about 57 more
            // reach 00:00.
            Run(30, 0.25f);
            Assert.StartsWith("00:5", Text("TimeText"));
            Assert.True(Manager.IsPlaying);

            Run(57, 0.25f);
            Assert.Equal("00:00", Text("TimeText"));
            Assert.Equal(BramerexGameManager.GameState.gameover, Manager.gameState);
            Assert.True(Find("OutOfTime").activeSelf);
            // The countdown sound plays 13 times over the last part of the match.
            Assert.Equal(13, Regex.Matches(Log.ToString(), "Sound: countdown1").Count);

            // The next match of the launch beeps as the first did, and a piece let go as the time
            // runs out is placed once, while it slides into its cell.
            Tap("SubmitButton");
            Run(2);
            Tap("PlayButton");
            Run(4);
            Deal(1, "Single", "Single", "Single");
            Tetrimo piece = Piece(0);
            // The drop point is offset from the cell's centre, so the piece has to slide into the
            // cell. held runs the clock until 0.03 s are left, so time runs out during the release
            // and settle.
            Drag(piece, () => Cell(0, 0).transform.position + new Vector3(0.4f, 0.3f, 0), () => piece.tetrimoPieces[0].transform.position,
                () => Run((float)MatchTimer.Instance.TimeLeft.TotalSeconds - 0.03f));
            Assert.Equal(BramerexGameManager.GameState.gameover, Manager.gameState);
            // The block is placed once during the slide, scoring 10 with no second placement.
            Assert.Equal(10, Score.score);
            Assert.True(Cell(0, 0).IsFilled());
            // The second match adds the same 13 beeps: 2 × 13 = 26.
            Assert.Equal(26, Regex.Matches(Log.ToString(), "Sound: countdown1").Count);
        }

        [Fact]
        public void GameOverScreenShowsTheGameAndSubmitsTheScoreToSkillz()
        {
            Launch();
            Deal(1, "DuoH", "Single", "Single");
            Tetrimo piece = Piece(0);
            int blocks = piece.tetrimoPieces.Length;
            Drag(piece, Cell(0, 2));
            // Ending the game directly, with the reason Moves, skips waiting for the board to
            // fill.
            Manager.GameOver(BramerexGameManager.GameOverReason.Moves);
            Run(1);

            Assert.True(Find("GameOverGUI").activeSelf);
            Assert.Equal("Placed blocks x" + blocks, Text("PlacedBlocksLabel"));
            // "N0" adds group separators and drops decimals; each placed block is worth 10.
            Assert.Equal((10 * blocks).ToString("N0"), Text("PlacedBlocks"));
            Assert.Equal((10 * blocks).ToString("N0"), Text("CurrentScore"));
            // The prefs file is fresh, so the all-time best equals this match's score and the
            // best-score icon is shown.
            Assert.Equal((10 * blocks).ToString("N0"), Text("BestAllTime"));
            Assert.True(Find("BestScoreIcon").activeSelf);

            // After eight seconds the final score has been reported, and the game-over screen has
            // given way to the front page.
            Run(8);
            Assert.Contains("Skillz: final score " + 10 * blocks + " reported", Log.ToString());
            Assert.False(Find("GameOverGUI").activeSelf);
            Assert.True(GUIManager.instance.frontPage.activeSelf);

            // With no match on, submitting opens Skillz, which begins the next match.
            Tap("PlayButton");
            // Two "match N begins" lines appear: one from the launch and one from this tap.
            Assert.Equal(2, Regex.Matches(Log.ToString(), "Skillz: match \\d+ begins").Count);
            Assert.True(Manager.IsPlaying);

            // Quitting mid-match reports the score too.
            Engine.Quit();
            // The match that PlayButton began has score 0, and quitting reports that score.
            Assert.Contains("Skillz: final score 0 reported", Log.ToString());
        }

        [Fact]
        public void BestScoresLastAcrossLaunchesAndTodaysBestOnlyForTheDay()
        {
            // The prefs path is kept so that the next launches read the scores this one saves.
            string prefs = Launch();
            Deal(1, "Single", "Single", "Single");
            Drag(Piece(0), Cell(0, 2));
            int first = Score.score;
            Assert.Equal(first.ToString(), Text("ScoreText"));
            // HighscoreText is read through the UI Text component, not TMP_Text like the other
            // labels.
            Assert.Equal("BEST: " + first, Find("HighscoreText").GetComponent<Text>().text);

            Launch(prefs: prefs);
            Assert.Equal(first, Score.highScore);
            Assert.Equal(first, Score.todayHighScore);
            Manager.GameOver(BramerexGameManager.GameOverReason.Moves);
            Run(0.1f);
            Assert.Equal(first.ToString("N0"), Text("BestToday"));
            // This match scored nothing new, so the new-best icon stays hidden.
            Assert.False(Find("BestScoreIcon").activeSelf);

            Launch(prefs: prefs);
            Score.IncreaseScore(first + 500);
            Run(1 / 60f);
            // One frame after the increase, the shown score is partway there: above 0 and below
            // the target. After three seconds it shows the full value.
            Assert.InRange(int.Parse(Text("ScoreText")), 1, first + 499);
            Run(3);
            Assert.Equal((first + 500).ToString(), Text("ScoreText"));
            Assert.True(Score.highscoreScoredInThisSession && Score.todayHighscoreScoredInThisSession);
            Assert.True(Find("HighscorePopup").activeSelf);
            Assert.Contains("Sound: newHighscore", Log.ToString());

            // The next day, the best ever stays and today's best starts again.
            PlayerPrefs.SetString("today_high_score_date", "2000-01-01");
            // The stored date is set in the past before relaunch, so today's best is reset while
            // the all-time best stays.
            Launch(prefs: prefs);
            Assert.Equal(first + 500, Score.highScore);
            Assert.Equal(0, Score.todayHighScore);
        }

        [Fact]
        public void SoundButtonsTurnTheSoundsOffAndOn()
        {
            Launch();
            Deal(1, "Single", "Single", "Single");
            Assert.Contains("Sound: background_music", Log.ToString());
            Tap("SoundButton");
            Assert.False(SoundsManager.audioEnabled);
            Assert.Equal("sound_off", Find("SoundButton").GetComponent<Image>().sprite.name);
            // Only log text written after this mark is checked, so sounds logged earlier do not
            // count.
            int mark = Log.ToString().Length;
            Drag(Piece(0), Cell(0, 2));
            // While muted, a full drag and placement log no sound at all.
            Assert.DoesNotContain("Sound:", Log.ToString().Substring(mark));

            Tap("SoundButton");
            Assert.True(SoundsManager.audioEnabled);
            Assert.Equal("sound_on", Find("SoundButton").GetComponent<Image>().sprite.name);
            // Turning the sound back on plays the button sound itself.
            Assert.Contains("Sound: buttonSound", Log.ToString().Substring(mark));

            Tap("SettingsButton");
            Run(0.5f);
            // The settings window's button toggles the same audioEnabled flag and shows its own
            // sprite.
            Tap("SettingsSoundButton");
            Assert.False(SoundsManager.audioEnabled);
            Assert.Equal("sound_off", Find("SettingsSoundButton").GetComponent<Image>().sprite.name);
            Tap("SettingsSoundButton");
            Assert.True(SoundsManager.audioEnabled);
            mark = Log.ToString().Length;
            Drag(Piece(1), Cell(3, 2));
            Assert.Contains("Sound: tetrimoPlacement", Log.ToString().Substring(mark));
        }

        [Fact]
        public void BoardAndDealtPiecesAreSavedAndRestoredAndShapesDealtByName()
        {
            Launch();
            TetrimoSpawner.instance.SetSpawnedTetrimosByConfiguration(new[] { "TrioH", "CornerA", "Single" });
            // Dealing by name gives 3, 3 and 1 blocks for TrioH, CornerA and Single.
            Assert.Equal(new[] { 3, 3, 1 }, TetrimoSpawner.instance.spawnedTetrimos.Select(piece => piece.tetrimoPieces.Length));
            Assert.Equal(new[] { 1, 2, 3 }, Piece(0).tetrimoPieces.Select(block => block.FaceValue));
            Assert.All(TetrimoSpawner.instance.spawnedTetrimos, piece =>
            {
                Assert.Equal(piece.assignedSpawnPoint.transform.position, piece.transform.position);
                // Each piece sits on its spawn point at the spawner's scale, compared to three
                // decimals.
                Assert.Equal(TetrimoSpawner.instance.scaleFactorOnSpawnPoint, piece.transform.localScale.x, 3);
            });
            Drag(Piece(0), Cell(0, 2));
            // The TrioH's blocks fill columns 2 to 4 of row 0 with 1, 2 and 3.
            Assert.Equal(new[] { 1, 2, 3 }, Grid.instance.rows[0].gridPieces.Skip(2).Select(cell => cell.FaceValue()));

            // The snapshot is taken after the TrioH is placed, so it holds that row and an empty
            // slot 0.
            GridData board = Grid.instance.Serialize();
            TetrimoSpawnerData dealt = TetrimoSpawner.instance.Serialize();
            // This drop is made after the snapshot, so restoring must undo it.
            Drag(Piece(1), Cell(2, 2));
            Grid.instance.Deserialize(board);
            TetrimoSpawner.instance.Deserialize(dealt);
            Run(0.5f);

            Assert.Equal(new[] { 0, 0, 1, 2, 3 }, Grid.instance.rows[0].gridPieces.Select(cell => cell.FaceValue()));
            // Only the TrioH's three cells are filled, so the CornerA placed after the snapshot is
            // gone.
            Assert.Equal(3, Grid.instance.gridPieces.Count(cell => cell.IsFilled()));
            Assert.True(Piece(0) == null);
            // The CornerA comes back in slot 1, with faces 1, 2 and 3, on its spawn point.
            Assert.Equal(new[] { 1, 2, 3 }, Piece(1).tetrimoPieces.Select(block => block.FaceValue));
            Assert.Equal(Piece(1).assignedSpawnPoint.transform.position, Piece(1).transform.position);
            Drag(Piece(1), Cell(2, 2));
            // Placing the restored CornerA again gives 3 + 3 = 6 filled cells.
            Assert.Equal(6, Grid.instance.gridPieces.Count(cell => cell.IsFilled()));

            // Placed pieces leave empty slots; dealing by name fills every slot again.
            TetrimoSpawner.instance.SetSpawnedTetrimosByConfiguration(new[] { "Single", "DuoH", "Single" });
            // After two placements, dealing by name fills all three slots, with 1, 2 and 1 blocks.
            Assert.Equal(new[] { 1, 2, 1 }, TetrimoSpawner.instance.spawnedTetrimos.Select(piece => piece.tetrimoPieces.Length));
        }

        [Fact]
        public void BuildAndVersionInfoComeFromTheBuildInfoResource()
        {
            Launch();
            // Version, branch and stage are read from the build info resource that the launch
            // loads.
            Assert.Equal("1.0.0", VersionManager.instance.WorkingVersion);
            Assert.Equal("main", VersionManager.instance.WorkingBranch);
            Assert.Equal(Stage.DEV, VersionManager.instance.WorkingStage);
            Assert.Equal("1.0.0@main DEV", BuildInfo.instance.FullVersion);

            // Setting the platform data changes the release fields but keeps the working version
            // in the Rev line.
            BuildInfo.instance.SetPlatformData("2.1.0", "release", ReleasePlatform.iOS, true);
            string info = BuildInfo.instance.GetReleaseInfoString();
            Assert.Contains("Platform: iOS", info);
            Assert.Contains("Release Version: 2.1.0", info);
            Assert.Contains("Release Type: Production", info);
            Assert.Contains("Rev: 1.0.0@release", info);
            // The release date is compared by UTC calendar day only.
            Assert.Equal(BuildInfo.instance.ReleaseDate.DateTime.Date, DateTime.UtcNow.Date);

            // WatchVar is checked only as a value holder: subtracting one from 3 reads back 2.
            var lives = new WatchVar<int>("lives", 3);
            lives.Value -= 1;
            Assert.Equal(2, lives.Value);
        }

        [Fact]
        public void AnalyticsLogAppOpenAndTheMatchStartAndEnd()
        {
            Launch();
            Run(1);
            Manager.GameOver(BramerexGameManager.GameOverReason.Time);
            string log = Log.ToString();
            Assert.Contains("Firebase event: app_open", log);
            // A non-cash match reports 0 for cash and entry values; the ID is matched as any
            // number.
            Assert.Matches("Firebase event: MatchStart ID=\\d+ IsCash=0 EntryCash=0 EntryPoints=0", log);
            // Ending on time at score 0 logs the match length as a decimal number.
            Assert.Matches("Firebase event: MatchEnd ID=\\d+ GameTime=[\\d.]+ Score=0", log);
            Assert.Contains("Firebase user id: 1", log);
        }

        [Fact]
        public void OtherScreensAndButtonsDoTheirPart()
        {
            Launch();
            // The camera's orthographic size must be at least 5.
            Assert.True(Camera.main.orthographicSize >= 5);
            Drag(Piece(0), Cell(0, 2));

            Tap("SettingsButton");
            Run(0.5f);
            Assert.True(Find("SettingsWindow").activeSelf);
            // Each link button writes its target to the log with "OpenURL: ".
            foreach (string link in new[] { "FacebookButton", "TwitterButton", "EmailButton" })
                Tap(link);
            Assert.Contains("OpenURL: https://facebook.example.invalid", Log.ToString());
            Assert.Contains("OpenURL: https://twitter.example.invalid", Log.ToString());
            Assert.Contains("OpenURL: mailto:support@example.invalid", Log.ToString());
            // Restarting from settings empties the board and resets the score to 0.
            Tap("RestartButton");
            Run(1);
            Assert.Equal(0, Score.score);
            Assert.Equal(0, Grid.instance.gridPieces.Count(cell => cell.IsFilled()));
            Tap("SettingsExitButton");
            Run(0.5f);
            Assert.False(Find("SettingsWindow").activeSelf);

            Tap("TutorialButton");
            Assert.True(TutorialManager.instance.isTutorialBeingShown);

            // The popup's coroutine is started by hand, so its animation runs without the board
            // being full.
            InGameGUI.instance.StartCoroutine(InGameGUI.instance.noMoreMovesPopup.Show());
            Run(3);
            // After three seconds the text has moved to (-250, 0) and the overlay is nearly
            // opaque.
            Assert.Equal(new Vector2(-250, 0), InGameGUI.instance.noMoreMovesPopup.noMoreMovesTextRect.anchoredPosition);
            Assert.InRange(InGameGUI.instance.noMoreMovesPopup.backgroundOverlay.GetAlpha(), 0.9f, 1f);

            GameObject oneMoreChance = Find("OneMoreChanceGUI");
            // The panel is activated by hand before each of its two buttons is tapped, and each
            // tap hides it.
            oneMoreChance.SetActive(true);
            Tap("OneMoreChanceButton");
            Assert.False(oneMoreChance.activeSelf);
            TutorialManager.instance.EndTutorial();
            oneMoreChance.SetActive(true);
            Tap("GameOverButton");
            Assert.False(oneMoreChance.activeSelf);
            // The game-over button sets the game to gameover.
            Assert.Equal(BramerexGameManager.GameState.gameover, Manager.gameState);

            // Holding the review button hides the game-over panel, and releasing it shows the
            // panel again.
            Commands.Run("press ReviewButton");
            Assert.False(Find("GameOverPanel").activeSelf);
            Commands.Run("release ReviewButton");
            Assert.True(Find("GameOverPanel").activeSelf);

            var texture = new Texture2D(4, 4);
            Find("ShareSticker").GetComponent<ShareSticker>().ReplacePlaceholder(texture);
            // ReplacePlaceholder puts this exact texture on the sticker's RawImage.
            Assert.Same(texture, Find("ShareSticker").GetComponent<RawImage>().texture);
        }
    }
}
