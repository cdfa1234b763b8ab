/// <summary>
/// Release stage of a build, as BuildInfo holds it.
/// </summary>
public enum Stage
{
    DEV,
    STABLE,
    PRODUCTION
}
