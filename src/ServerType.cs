/// <summary>
/// Server a build talks to, as BuildInfo holds it.
/// </summary>
public enum ServerType
{
    DEV,
    STABLE,
    PRODUCTION
}
