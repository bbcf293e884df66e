/*
 * States a sitemap request can be in; Unknown is the default zero value.
 */
namespace SiteDumperCore.SiteMap
{
    public enum SiteMapRequestStatus
    {
        Unknown,
        Queued,
        Running,
        Complete,
        Failed
    }
}
