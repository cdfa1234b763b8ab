// Stand-in for the Skillz SDK: LaunchSkillz stands for the player picking a tournament in Skillz's
// lobby and begins a match at once; the final score is written to the log instead of being sent.
public interface SkillzMatchDelegate
{
    void OnMatchWillBegin(SkillzSDK.Match matchInfo);
    void OnSkillzWillExit();
}

public static class SkillzCrossPlatform
{
    private static int lastMatchId;
    private static bool matchInProgress;

    public static void LaunchSkillz(SkillzMatchDelegate matchDelegate)
    {
        lastMatchId++;
        matchInProgress = true;
        // Each match gets its own seed, so a match's pieces follow that match's sequence.
        Random.Seed(lastMatchId);
        UnityEngine.Debug.Log("Skillz: match " + lastMatchId + " begins");
        matchDelegate.OnMatchWillBegin(new SkillzSDK.Match { ID = lastMatchId, IsCash = false, EntryCash = 0, EntryPoints = 0 });
    }

    public static bool IsMatchInProgress()
    {
        return matchInProgress;
    }

    public static void ReportFinalScore(int score)
    {
        matchInProgress = false;
        UnityEngine.Debug.Log("Skillz: final score " + score + " reported for match " + lastMatchId);
    }

    public static SkillzSDK.Player GetPlayer()
    {
        return new SkillzSDK.Player { ID = 1, DisplayName = "Player" };
    }

    public static class Random
    {
        private static System.Random generator = new System.Random(0);

        internal static void Seed(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>An integer from min up to, not including, max.</summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }
}

namespace SkillzSDK
{
    public class Match
    {
        public int? ID;
        public bool? IsCash;
        public float? EntryCash;
        public int? EntryPoints;
    }

    public class Player
    {
        public long? ID;
        public string DisplayName;
    }
}
