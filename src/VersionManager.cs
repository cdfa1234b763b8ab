/*
 * Copies the version, branch and stage from the BuildInfo singleton when it wakes. If no BuildInfo
 * exists yet, it first instantiates the "BuildInfo" prefab from Resources. It also compares dotted
 * version strings.
 */
using UnityEngine;
using ZenleRix;

public class VersionManager : Singleton<VersionManager>
{
    private string workingBranch;
    public string WorkingBranch
    {
        get { return this.workingBranch; }
    }

    private string workingVersion;
    public string WorkingVersion
    {
        get { return this.workingVersion; }
    }

    private Stage workingStage;
    public Stage WorkingStage
    {
        get { return this.workingStage; }
    }

    public static void LoadBuildInfo() {
        // Lets code make sure a BuildInfo object exists before the VersionManager wakes. It loads
        // the prefab only when no instance is registered.
        if (BuildInfo.instance == null)
        {
            var buildInfoPrefab = Resources.Load("BuildInfo") as GameObject;
            GameObject.Instantiate(buildInfoPrefab);
        }
    }
    protected override void Awake()
    {
        // base.Awake must run first so this object registers as VersionManager.instance before the
        // fields are filled.
        base.Awake();
        if (BuildInfo.instance == null) {
            var buildInfoPrefab = Resources.Load("BuildInfo") as GameObject;
            // The values are read straight from the new copy's component instead of through
            // BuildInfo.instance.
            var buildInfo = GameObject.Instantiate(buildInfoPrefab);
            workingVersion = buildInfo.GetComponent<BuildInfo>().version;
			workingBranch = buildInfo.GetComponent<BuildInfo>().branch;
            workingStage = buildInfo.GetComponent<BuildInfo>().stage;
        } else {
			workingVersion = BuildInfo.instance.version;
			workingBranch = BuildInfo.instance.branch;
			workingStage = BuildInfo.instance.stage;
        }
    }

    /// <summary>
    /// Compares the three parts numerically, left to right, so "1.10.0" against "1.9.2" returns 1
    /// at the second part. Any string without exactly three parts makes the result 0. A part that
    /// is not a number makes int.Parse throw.
    /// </summary>
    public static int CompareVersion(string version1, string version2) {
        var splitted1 = version1.Split(new char[]{'.'});
        var splitted2 = version2.Split(new char[]{'.'});

        if (splitted1.Length != 3 || splitted2.Length != 3) {
            return 0;
        }

        for (var i = 0; i < splitted1.Length; i++) {
            if (int.Parse(splitted1[i]) < int.Parse(splitted2[i])) {
                return -1;
            }

            if (int.Parse(splitted1[i]) > int.Parse(splitted2[i])) {
                return 1;
            }
        }

        return 0;
    }
}
