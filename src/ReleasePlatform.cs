/// <summary>
/// Store or portal a build is released to. Unknown is the unset value.
/// </summary>
public enum ReleasePlatform
{
    Unknown = 0,
    iOS,
    iOS_Nazara,
    iOS_Nobollel,
    Android,
    Android_Nobollel,
    Android_SamsungApps,
    Android_Synapsy,
    Android_NaranyaMarket,
    Android_ClaroApps,
    Android_TigoAppMarket,
    Android_Alcatel,
    Android_Amazon,
    WebPlayer_ONET,
    WebPlayer_SpilGames,
    WebPlayer_NK,
    WebPlayer_FB,
    WebPlayer_VK,
    WebPlayer_Draugiem,
    WebPlayer_OK,
    WebPlayer_Mobage,
    WindowsStore,
    Standalone_G2A,
    Standalone_Steam,
    Standalone_Facebook
}
