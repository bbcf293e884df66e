using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SiteDumperCore.DumpCleanupRules
{
    [Serializable]
    public class DumpCleanupRuleCollection
    {
        List<DumpCleanupRule> cleanupRules;

        public DumpCleanupRuleCollection(DumpCleanupRule[] pageRenameRules)
        {
            this.cleanupRules = new List<DumpCleanupRule>();

            if (pageRenameRules != null)
            {
                this.cleanupRules.AddRange(pageRenameRules);
            }
        }

        public DumpCleanupRuleCollection()
        {
            this.cleanupRules = new List<DumpCleanupRule>();
        }

        public void Add(DumpCleanupRule renameRule)
        {
            this.cleanupRules.Add(renameRule);
        }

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
