namespace SiteDumperCore.SiteMap
{
    /// <summary>
    /// A sitemap's changefreq values; written lower case, Undefined is not written.
    /// </summary>
    public enum SiteMapChangeFrequency
    {
        Undefined = 0,
        Always,
        Hourly,
        Daily,
        Weekly,
        Monthly,
        Yearly,
        Never
    }
}
