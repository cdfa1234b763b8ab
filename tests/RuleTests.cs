/*
 * Checks the rules the job tests depend on: how clears of two lines at once and clears on turns in
 * a row are scored, and how the tutorial refuses wrong drops. It also checks the parsers and
 * comparers in BuildInfo, VersionManager and UnityDateTime, including the exceptions they throw.
 * Only the first two tests launch a scene. The others call static members or build a bare
 * component, so they run no frames.
 */
using System;
using System.Linq;
using Xunit;
using ZenleRix;
using static Tests.Game;

namespace Tests
{
    /// <summary>The rules, branches and error paths that the jobs rest on.</summary>
    public class RuleTests
    {
        [Fact]
        public void OnlyExactlyTenClearsAndTwoLinesAtOnceAreACombo_ThenAStreak()
        {
            Launch();
            // Row 0 and column 4 reach 10 with a 4 at (0,4); row 2 holds 11 and stays.
            Grid.instance.Deserialize(Board((0, 0, 3), (0, 1, 3), (0, 2, 0), (0, 3, 0),
                (1, 4, 3), (2, 4, 0), (3, 4, 3), (4, 4, 0), (2, 0, 5), (2, 1, 6)));
            // Each dealt block is 4. Row 0 holds 3 + 3 + 0 + 0 = 6 and column 4 holds 3 + 0 + 3 +
            // 0 = 6, so one 4 at (0,4) brings both to 10. Row 2 holds 5 + 6 + 0 = 11.
            Deal(4, "Single", "Single", "Single");
            Assert.Equal("11", Text("Row 2 Total"));

            Drag(Piece(0), Cell(0, 4));
            Run(2);
            Assert.Contains("Sound: combo_", Log.ToString());
            Assert.Equal(2, StatisticsManager.instance.ClearedLines);
            Assert.Equal(1, StatisticsManager.instance.Combos);
            // The crossing block counts once: the row is emptied before the column is counted.
            Assert.Equal(9, StatisticsManager.instance.ClearedBlocks.Count);
            // One block placed gives 10, nine cleared blocks give 20 each, two lines give 100 each
            // and the combo gives 200: 10 + 180 + 200 + 200 = 590.
            Assert.Equal(10 + 9 * 20 + 2 * 100 + 200, ScoreHandler.instance.score);
            Assert.True(Cell(2, 0).IsFilled() && Cell(2, 1).IsFilled());
            // Of row 2, the column clear removed only (2,4), which held 0, so the row still totals
            // 11.
            Assert.Equal("11", Text("Row 2 Total"));

            // The next turn clears column 1 (6 + 4): a streak.
            Drag(Piece(1), Cell(1, 1));
            Run(2);
            Assert.Equal(1, StatisticsManager.instance.Streaks);
            // 590 plus 10 for the placement, 20 for each of the two cleared blocks, 100 for the
            // line and 150 for the streak gives 890.
            Assert.Equal(590 + 10 + 2 * 20 + 100 + 150, ScoreHandler.instance.score);

            // A turn without a clear ends the streak.
            Drag(Piece(2), Cell(4, 0));
            Assert.False(BramerexGameManager.instance.WasLastTurnClearLine);
        }

        [Fact]
        public void TutorialRefusesADropOutsideItsCells()
        {
            Launch(tutorialSeen: false);
            TetrimoDragStep step = TutorialManager.instance.currentTetrimoDragStep;
            Tetrimo piece = step.clickableTetrimoSpawnPoint.assignedTetrimo;
            // While the piece is held over a cell the step does not accept, that cell's shadow
            // turns red at alpha 0.2.
            Drag(piece, Cell(0, 0), () => Assert.Equal(new UnityEngine.Color(1, 0, 0, 0.2f), Cell(0, 0).shadowSpriteRenderer.color));
            Assert.False(step.hasBeenCorrectlyDragged);
            Assert.Equal(0, Grid.instance.gridPieces.Count(cell => cell.IsFilled()));
            Assert.Equal(piece.assignedSpawnPoint.transform.position, piece.transform.position);

            // Another piece than the step's cannot be picked up.
            Tetrimo other = TutorialManager.instance.tetrimoDragSteps[1].clickableTetrimoSpawnPoint.assignedTetrimo;
            // The piece of the next step cannot be picked up yet, so the drag leaves the cell
            // empty.
            Drag(other, Cell(2, 3));
            Assert.False(Cell(2, 3).IsFilled());

            JobTests.DragTutorialStep();
            Assert.True(step.hasBeenCorrectlyDragged);
        }

        [Fact]
        public void BuildInfoReadsPlatformsAndStagesFromShortStrings()
        {
            Assert.Equal(ReleasePlatform.Android_NaranyaMarket, BuildInfo.PlatformFromShortString("NaranyaMarket"));
            Assert.Equal(ReleasePlatform.WebPlayer_SpilGames, BuildInfo.PlatformFromShortString("sg"));
            Assert.Equal(ReleasePlatform.Standalone_Facebook, BuildInfo.PlatformFromShortString("facebook_gameroom"));
            Assert.Equal(ReleasePlatform.Unknown, BuildInfo.PlatformFromShortString("dreamcast"));
            // A null string throws instead of giving Unknown.
            Assert.Throws<NullReferenceException>(() => BuildInfo.PlatformFromShortString(null));

            Assert.Equal(Stage.PRODUCTION, BuildInfo.StageFromShortString("Prod"));
            Assert.Equal(Stage.STABLE, BuildInfo.StageFromShortString("stable"));
            // An unmatched stage text such as "beta" gives DEV.
            Assert.Equal(Stage.DEV, BuildInfo.StageFromShortString("beta"));
            Assert.Equal("STAB", BuildInfo.StageToShortString(Stage.STABLE));
            // A Stage value outside the defined ones throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => BuildInfo.StageToShortString((Stage)7));

            var info = new UnityEngine.GameObject().AddComponent<BuildInfo>();
            // A component built without platform data reports Android.
            Assert.Equal("Android", info.ReleasePlatformString);
            info.SetBuilder("JENKINS");
            Assert.Equal("Builder: JENKINS", info.FullBuilder);
            // The builder name is checked case by case: the lower-case form throws.
            Assert.Throws<ArgumentException>(() => info.SetBuilder("jenkins"));
        }

        [Fact]
        public void VersionsCompareNumericallyPartByPart()
        {
            // Parts are compared as numbers, so 10 beats 9 even though "1.9.2" sorts after
            // "1.10.0" as text.
            Assert.Equal(1, VersionManager.CompareVersion("1.10.0", "1.9.2"));
            Assert.Equal(-1, VersionManager.CompareVersion("1.2.3", "1.2.4"));
            Assert.Equal(0, VersionManager.CompareVersion("2.0.1", "2.0.1"));
            Assert.Equal(0, VersionManager.CompareVersion("2.0", "1.0.0"));
            // A part that is not a number throws FormatException.
            Assert.Throws<FormatException>(() => VersionManager.CompareVersion("1.a.0", "1.0.0"));
        }

        [Fact]
        public void UnityDateTimeParsesItsOwnFormatAndFallsBack()
        {
            var when = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            // The implicit conversion from DateTime keeps a UTC time unchanged.
            UnityDateTime saved = when;
            // The "u" format, with a trailing Z, is read as a UTC time.
            Assert.True(UnityDateTime.TryParse("2024-05-06 07:08:09Z", out UnityDateTime parsed));
            Assert.Equal(when, parsed.DateTime);
            Assert.Equal(when, saved.DateTime);

            // Another format goes through the culture's parse, as a local time.
            Assert.True(UnityDateTime.TryParse("2024-05-06T07:08:09", out parsed));
            // The time has no zone, so it is read as local and converted to UTC.
            Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9).ToUniversalTime(), parsed.DateTime);

            // A local time is kept as the same moment in UTC.
            string zone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
            // ClearCachedData makes TimeZoneInfo.Local read the changed TZ variable; the finally
            // block restores the old value and clears the cache again.
            TimeZoneInfo.ClearCachedData();
            try
            {
                var local = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Local);
                saved = local;
                Assert.Equal(local.ToUniversalTime(), saved.DateTime);
                // Its own "u" text is read there as the moment it names.
                Assert.True(UnityDateTime.TryParse("2024-05-06 07:08:09Z", out parsed));
                // Text in the "u" format gives the same UTC moment whatever the local zone is.
                Assert.Equal(when, parsed.DateTime);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }

            // Unparseable text and an unset value read as now; Parse logs and gives now.
            Assert.False(UnityDateTime.TryParse("not a date", out parsed));
            // A failed TryParse and a default value both fall back to the current local time,
            // checked within a minute.
            Assert.InRange(parsed.DateTime, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            Assert.InRange(new UnityDateTime().DateTime, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            // A fresh log is installed so that only the error from Parse is searched.
            Log = new System.IO.StringWriter();
            Console.SetError(Log);
            // Parse falls back to the current UTC time instead, after logging the error.
            Assert.InRange(UnityDateTime.Parse("not a date").DateTime, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
            Assert.Contains("[Error] Can't parse DateTime not a date", Log.ToString());
        }
    }
}
