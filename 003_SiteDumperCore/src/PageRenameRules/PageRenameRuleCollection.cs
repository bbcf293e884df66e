/*
 * Ordered chain of rename rules: PageRename feeds the name through each rule in insertion order,
 * each rule receiving the previous rule's output, and an empty chain returns the name unchanged.
 */
using System;
using System.Collections.Generic;

namespace SiteDumperCore.PageRenameRules
{
    [Serializable()]
    public class PageRenameRuleCollection
    {
        private List<PageRenameRule> renameRules;

        /// <summary>
        /// A null array yields an empty chain.
        /// </summary>
        public PageRenameRuleCollection(PageRenameRule[] pageRenameRules)
        {
            renameRules = new List<PageRenameRule>();
            if (pageRenameRules != null)
                renameRules.AddRange(pageRenameRules);
        }
        public PageRenameRuleCollection()
        {
            renameRules = new List<PageRenameRule>();
        }
        public void Add(PageRenameRule renameRule)
        {
            renameRules.Add(renameRule);
        }
        /// <summary>
        /// Returns a copy, so changes to the array do not alter the chain.
        /// </summary>
        public PageRenameRule[] Rules()
        {
            return renameRules.ToArray();
        }
        public string PageRename(string pageName)
        {
            string renamedPageName = pageName;

            foreach (PageRenameRule rule in renameRules)
            {
                renamedPageName = rule.PageRename(renamedPageName);
            }
            return renamedPageName;
        }
    }
}
