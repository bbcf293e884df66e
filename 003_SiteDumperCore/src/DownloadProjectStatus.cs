namespace SiteDumperCore
{
    public enum DownloadProjectStatus
    {
        New,
        Initializing,
        Initialized,
        Downloading,
        Completed
    }
}
