using Microsoft.VisualStudio.TestTools.UITest.Common;
using Microsoft.VisualStudio.TestTools.UITest.Extension;

namespace AXExtension.Filters
{
    /// <summary>
    /// Represents a fix that regatherss dropdown information
    /// </summary>
    class DropdownUncachingFilter : Filter
    {
        /// <summary>
        /// Applies only when the clicked element sits directly inside a parent named "DropDown".
        /// </summary>
        public DropdownUncachingFilter() : base()
        {
            Require((stack) =>
            {
                return AXUtils.Parent(stack.Peek().UIElement) != null && AXUtils.Parent(stack.Peek().UIElement).Name == "DropDown";
            });
        }

        /// <summary>
        /// Copies the search configurations and appends "AlwaysSearch". For example, [a, b] becomes
        /// [a, b, AlwaysSearch]. Repeated runs append it again.
        /// </summary>
        protected override void Run(IUITestActionStack stack)
        {
            var dropdown = AXUtils.Parent(stack.Peek().UIElement);
            var nsc = dropdown.QueryId.SearchConfigurations;
            var sc = new string[nsc.Length + 1];
            for(int i = 0; i < nsc.Length; i++)
            {
                sc[i] = nsc[i];
            }
            sc[nsc.Length] = "AlwaysSearch";
            dropdown.QueryId.SearchConfigurations = sc;
        }
    }
}
