using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UITest.Common;
using Microsoft.VisualStudio.TestTools.UITest.Extension;
using System.Windows.Forms;
using Microsoft.VisualStudio.TestTools.UITesting;

namespace AXExtension.Filters
{
    /// <summary>
    /// Represents a filter that applies a fix when the given conditions are met.
    /// </summary>
    abstract class Filter
    {

        /// <summary>
        /// A filter's Run fires only when every predicate here returns true.
        /// </summary>
        List<Func<IUITestActionStack, bool>> requirements = new List<Func<IUITestActionStack, bool>>();

        public Filter()
        {
            // These base checks go in first. Subclass predicates are added after them and may call
            // Peek().UIElement freely.
            Require((stack) => stack.Count > 0);
            Require((stack) => stack.Peek().UIElement != null);
        }

        protected void Require(Func<IUITestActionStack, bool> requirement)
        {
            this.requirements.Add(requirement);
        }

        /// <summary>
        /// Represents the filter that will run only if the conditions are met.
        /// </summary>
        protected abstract void Run(IUITestActionStack stack);

        /// <summary>
        /// Represents the filter that will always run, meant to act as a preface to every call to the the Run method.
        /// </summary>
        protected virtual void UnconditionalRun(IUITestActionStack stack)
        {
            // No-op
        }

        /// <summary>
        /// Runs a series of filters given a root action stack.
        /// </summary>
        /// <remarks>
        /// This function is run every time an action is created, so it should be lightweight.
        /// </remarks>
        public static void Run(IUITestActionStack stack, params Filter[] filters)
        {
            // UnconditionalRun always comes first, even on an empty stack, so overrides must check
            // the stack themselves.
            foreach(var filter in filters)
            {
                filter.UnconditionalRun(stack);
                bool run = true;
                foreach(var requirement in filter.requirements)
                {
                    // Short-circuits once a check fails, so a later predicate may rely on the ones
                    // before it having held.
                    run = run && requirement(stack);
                }
                if(run)
                {
                    filter.Run(stack);
                }
            }
        }
    }
}
