using Microsoft.VisualStudio.TestTools.UITest.Common;

namespace AXExtension.Filters
{
    /// <summary>
    /// Represents a category wherein all the fixes take place.
    /// </summary>
    class FilterGroup
    {
        /// <summary>
        /// Filters run in array order, and each sees the stack as the previous one left it.
        /// </summary>
        private Filter[] filters;
        public FilterGroup(params Filter[] filters)
        {
            this.filters = filters;
        }

        public void Run(IUITestActionStack stack)
        {
            Filter.Run(stack, filters);
        }
    }
}
