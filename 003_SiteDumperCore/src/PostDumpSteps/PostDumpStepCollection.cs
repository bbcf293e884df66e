/*
 * Ordered list of steps run after a dump; ExecutePostDumpSteps hands the same page collection to
 * each step in insertion order.
 */
using System;
using System.Collections.Generic;

namespace SiteDumperCore.PostDumpSteps
{
    [Serializable()]
    public class PostDumpStepCollection
    {
        private List<PostDumpStep> postDumpSteps;

        public PostDumpStepCollection(PostDumpStep[] steps)
        {
            postDumpSteps = new List<PostDumpStep>();
            if(steps!=null)
                postDumpSteps.AddRange(steps);
        }
        public PostDumpStepCollection()
        {
            postDumpSteps = new List<PostDumpStep>();
        }
        /// <summary>
        /// Null steps are ignored here, while the array constructor adds its entries unfiltered.
        /// </summary>
        public void Add(PostDumpStep postDumpStep)
        {
            if (postDumpStep != null)
                postDumpSteps.Add(postDumpStep);
        }

        public PostDumpStep[] Steps()
        {
            return postDumpSteps.ToArray();
        }
        public void ExecutePostDumpSteps(PageCollection pages)
        {
            // An exception from a step propagates and the later steps do not run.
            foreach(PostDumpStep step in postDumpSteps)
            {
                step.Execute(pages);
            }
        }
    }
}
