namespace SiteDumperCore
{
    /// <summary>
    /// Which hosts count as the same site; see UrlComparisonTypeHelper.
    /// </summary>
    public enum UrlComparisonType
    {
        ExactDomain,
        AnySubdomain,
        Any
    }
}
