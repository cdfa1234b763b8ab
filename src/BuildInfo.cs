/*
 * Holds build and release metadata on a singleton component and turns it into display strings. The
 * version, branch and stage fields are read by other components, and SetPlatformData stamps the
 * release fields with the current UTC time. Static helpers map short platform and stage strings to
 * the ReleasePlatform and Stage enums, and map a stage back to a short string. FullVersion is
 * computed once and cached, so changes to version, branch or stage after its first read do not
 * show up in it.
 */
using System;
using ZenleRix;
using UnityEngine;

public class BuildInfo : Singleton<BuildInfo>
{
    /// <summary>
    /// Stays LOCAL until SetBuilder parses another value.
    /// </summary>
    public Builder     builder = Builder.LOCAL;
    public string      version = string.Empty;
    public string      branch  = string.Empty;
    public Stage       stage;
    /// <summary>
    /// Filled on the first read of FullVersion and never reset.
    /// </summary>
    private string     fullVersionCached;
    public ServerType  ServerType;
    public string      ReleaseVersion;
    public UnityDateTime ReleaseDate;
    public bool        ReleaseProduction;
    public string      ServerAPIVersion = "1.1.0";

    [SerializeField]
    private ReleasePlatform preferredPlatform;

    public BuildInfo()
    {
    }

    public enum Builder
    {
        JENKINS,
        LOCAL
    }

    public void SetBuilder(string builderString)
    {
        // Matching is case-sensitive, so only the exact names "JENKINS" or "LOCAL" parse. Any
        // other string makes Enum.Parse throw an ArgumentException.
        builder = (Builder)Enum.Parse(typeof(Builder), builderString, false);
    }

    public string FullBuilder
    {
        get
        {
            return "Builder: " + builder;
        }
    }

    public string FullVersion
    {
        get
        {
            // For example, version "1.2.3", branch "main" and stage DEV give "1.2.3@main DEV".
            // Later reads return this same string.
            if (fullVersionCached == null) {
                var stageString = stage.ToString();
                fullVersionCached = FullRevision + " " + stageString; 
            }
                
            return fullVersionCached;
        }
    }

    public string FullRevision
    {
        get { return version + "@" + branch; }
    }

    public ReleasePlatform ReleasePlatform
    {
        get
        {
            // An unset or Unknown preferred platform reads as Android.
            return preferredPlatform != ReleasePlatform.Unknown ? preferredPlatform : ReleasePlatform.Android;
        }
    }

	public string ReleasePlatformString
	{
		get { return ReleasePlatform.ToString(); }
	}

    public static ReleasePlatform PlatformFromShortString(string p)
    {
        // Lowercasing first makes matching case-insensitive, so "SG", "Spil" and "spilgames" all
        // map to WebPlayer_SpilGames. A null string throws here. Anything not listed returns
        // Unknown.
        p = p.ToLower();
        switch (p) {
            case "ios":
                return ReleasePlatform.iOS;
            case "nazara":
                return ReleasePlatform.iOS_Nazara;
            case "nobollel_ios":
                return ReleasePlatform.iOS_Nobollel;
            case "nobollel_android":
                return ReleasePlatform.Android_Nobollel;
            case "android":
                return ReleasePlatform.Android;
            case "samsung":
                return ReleasePlatform.Android_SamsungApps;
            case "synapsy":
                return ReleasePlatform.Android_Synapsy;
            case "naranya":
            case "naranyamarket":
                return ReleasePlatform.Android_NaranyaMarket;
            case "claro":
            case "claroapps":
                return ReleasePlatform.Android_ClaroApps;
            case "tigo":
            case "tigoappmarket":
                return ReleasePlatform.Android_TigoAppMarket;
            case "alcatel":
                return ReleasePlatform.Android_Alcatel;
            case "amazon":
                return ReleasePlatform.Android_Amazon;
            case "onet":
                return ReleasePlatform.WebPlayer_ONET;
            case "sg":
            case "spil":
            case "spilgames":
                return ReleasePlatform.WebPlayer_SpilGames;
            case "nk":
            case "naszaklasa":
                return ReleasePlatform.WebPlayer_NK;
            case "fb":
            case "facebook":
                return ReleasePlatform.WebPlayer_FB;
            case "vk":
                return ReleasePlatform.WebPlayer_VK;
            case "draugiem":
                return ReleasePlatform.WebPlayer_Draugiem;
            case "ok":
                return ReleasePlatform.WebPlayer_OK;
            case "mobage":
                return ReleasePlatform.WebPlayer_Mobage;
            case "wsa":
            case "windowsstore":
                return ReleasePlatform.WindowsStore;
            case "g2a":
                return ReleasePlatform.Standalone_G2A;
            case "steam":
                return ReleasePlatform.Standalone_Steam;
            case "fb_gameroom":
            case "facebook_gameroom":
                return ReleasePlatform.Standalone_Facebook;
        }
        return ReleasePlatform.Unknown;
    }

    public static Stage StageFromShortString(string s) {
        // Any string that is not recognised falls back to DEV rather than throwing.
        s = s.ToLower();
        switch (s) {
            case "dev":
                return Stage.DEV;
            
            case "stable":
                return Stage.STABLE;
            
            case "production":
            case "prod":
                return Stage.PRODUCTION;
            
            default:
                return Stage.DEV;
        }
    }

    /// <summary>
    /// These short forms do not all map back through StageFromShortString. "STAB" lowercases to
    /// "stab", which is not a case there, so it returns DEV.
    /// </summary>
    public static string StageToShortString(Stage s) {
        switch (s)
        {
            case Stage.DEV:
                return "DEV";
            
            case Stage.STABLE:
                return "STAB";
            
            case Stage.PRODUCTION:
                return "PROD";
            
            default:
                // Thrown for any Stage value other than the three handled above.
                throw new ArgumentOutOfRangeException("s", s, null);
        }
    }

    /// <summary>
    /// The version argument goes to ReleaseVersion, not to the version field. The branch change
    /// does not reach an already cached FullVersion.
    /// </summary>
    public void SetPlatformData(string version, string _branch, ReleasePlatform platform, bool production) {
        ReleaseVersion    = version;
        ReleaseDate       = new UnityDateTime(DateTime.UtcNow);
        ReleaseProduction = production;
        preferredPlatform = platform;
        branch            = _branch;
    }

    public void SetDebug(bool debug) {}

    public string GetReleaseInfoString() {
        // If ReleaseDate was never set, its DateTime reads as the current time, so the year and
        // date show now. The "u" format prints the universal sortable pattern yyyy-MM-dd
        // HH:mm:ssZ.
        return "© GalmetecGames 2013-" + ReleaseDate.DateTime.ToString("yyyy") + 
            "\nPlatform: " + ReleasePlatformString + 
            "\nRelease Version: " + ReleaseVersion + ", Server: " + ServerAPIVersion + 
            "\nRelease Date: " + ReleaseDate.DateTime.ToString("u") + 
            "\nRelease Type: " + (ReleaseProduction ? "Production" : "Development") +
            "\nRev: " + FullRevision;
    }

    public void LogReleaseInfo() {
        Debug.Log(GetReleaseInfoString());
    }
}
