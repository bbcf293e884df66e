using System;
using System.Linq;
using SiteDumperCore.SiteMap;

namespace SiteDumperCore.PostDumpSteps
{
    /// <summary>
    /// Defines a post processing step, as downloads from a <see cref="DownloadProjectManager"/> or a <see cref="SiteMapRequestPreparator"/> complete.
    /// The classes deriving from this will receive the list of <see cref="Page"/> downloaded, through the <see cref="Execute"/> method, and can
    /// perform operations on them to yield information as a result or to perform modifications on pages downloaded.
    /// </summary>
    [Serializable]
    public abstract class PostDumpStep
    {
        /// <summary>
        /// Executes this post dump step instance.
        /// </summary>
        /// <param name="pages">The collection of <see cref="Page"/>s downloaded.</param>
        public abstract void Execute(PageCollection pages);
    }
}
