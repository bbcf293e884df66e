namespace SiteDumperCore
{
    public enum DumpStatus
    {
        Running,
        Stopped,
        Paused,
        Completed
    }
}
