/*
 * Holds an ordered list of dump cleanup rules and runs them on a dump folder. Rules run one after
 * another in the order they were added, each on the same folder.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SiteDumperCore.DumpCleanupRules
{
    [Serializable]
    public class DumpCleanupRuleCollection
    {
        List<DumpCleanupRule> cleanupRules;

        public DumpCleanupRuleCollection(DumpCleanupRule[] dumpCleanupRules)
        {
            this.cleanupRules = new List<DumpCleanupRule>();

            // A null array gives an empty collection rather than an error.
            if (dumpCleanupRules != null)
            {
                this.cleanupRules.AddRange(dumpCleanupRules);
            }
        }

        public DumpCleanupRuleCollection()
        {
            this.cleanupRules = new List<DumpCleanupRule>();
        }

        public void Add(DumpCleanupRule cleanupRule)
        {
            this.cleanupRules.Add(cleanupRule);
        }

        /// <summary>
        /// Returns a new array, so changes to the result do not alter the rules held here.
        /// </summary>
        public DumpCleanupRule[] Rules()
        {
            return this.cleanupRules.ToArray();
        }

        public void Cleanup(string dumpFolder)
        {
            foreach (DumpCleanupRule cleanupRule in this.cleanupRules)
            {
                cleanupRule.Cleanup(dumpFolder);
            }
        }
    }
}
