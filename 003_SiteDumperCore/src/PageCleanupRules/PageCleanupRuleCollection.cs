using System;
using System.Collections.Generic;
using System.Linq;

namespace SiteDumperCore.PageCleanupRules
{
    /// <summary>
    /// A collection of PageCleanupRule objects. The PageCleanupRule collections are used to sequentially modify
    /// a html document before saving to disk.
    /// </summary>
    [Serializable]
    public class PageCleanupRuleCollection
    {
        /// <summary>
        /// The list of cleanup rules.
        /// </summary>
        private List<PageCleanupRule> cleanupRules;

        /// <summary>
        /// Initializes a new instance of the <see cref="PageCleanupRuleCollection"/> class.
        /// </summary>
        public PageCleanupRuleCollection()
        {
            cleanupRules = new List<PageCleanupRule>();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="PageCleanupRuleCollection"/> class.
        /// </summary>
        /// <param name="pageCleanupRules">The page cleanup rules.</param>
        public PageCleanupRuleCollection(PageCleanupRule[] pageCleanupRules)
        {
            cleanupRules = new List<PageCleanupRule>();
            if (pageCleanupRules != null)
            {
                cleanupRules.AddRange(pageCleanupRules);
            }
        }

        /// <summary>
        /// Adds the specified cleanup rule to this <see cref="PageCleanupRuleCollection"/>.
        /// </summary>
        /// <param name="cleanupRule">The cleanup rule.</param>
        public void Add(PageCleanupRule cleanupRule)
        {
            cleanupRules.Add(cleanupRule);
        }
        /// <summary>
        /// Returns all the <see cref="PageCleanupRule"/> objects contained in this instance.
        /// </summary>
        /// <returns></returns>
        public PageCleanupRule[] Rules()
        {
            return cleanupRules.ToArray();
        }
        /// <summary>
        /// Performs the cleanup step on the given page.
        /// </summary>
        /// <param name="dirtyPage">The dirty page.</param>
        /// <returns></returns>
        public string PageCleanup(string dirtyPage) {
            var result = dirtyPage;
            foreach (var cleanupRule in cleanupRules)
            {
                result = cleanupRule.PageCleanup(result);
            }
            return result;
        }
    }
}
