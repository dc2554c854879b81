/*
 * When the top action's element has a parent named "DropDown", this appends "AlwaysSearch" to that
 * parent's search configurations. Playback then searches for the dropdown again instead of relying
 * on a cached match.
 */
using Microsoft.VisualStudio.TestTools.UITest.Common;
using Microsoft.VisualStudio.TestTools.UITest.Extension;

namespace AXExtension.Filters
{
    /// <summary>
    /// Represents a fix that regatherss dropdown information
    /// </summary>
    class DropdownUncachingFilter : Filter
    {
        public DropdownUncachingFilter() : base()
        {
            Require((stack) =>
            {
                // Parent is called twice through whichever manager was loaded last, so the result
                // depends on filters that ran earlier.
                return AXUtils.Parent(stack.Peek().UIElement) != null && AXUtils.Parent(stack.Peek().UIElement).Name == "DropDown";
            });
        }

        protected override void Run(IUITestActionStack stack)
        {
            var dropdown = AXUtils.Parent(stack.Peek().UIElement);
            var oldConfigurations = dropdown.QueryId.SearchConfigurations;
            // Copies into an array one slot longer; for example, ["A", "B"] becomes ["A", "B",
            // "AlwaysSearch"].
            var newConfigurations = new string[oldConfigurations.Length + 1];
            for(int i = 0; i < oldConfigurations.Length; i++)
            {
                newConfigurations[i] = oldConfigurations[i];
            }
            newConfigurations[oldConfigurations.Length] = "AlwaysSearch";
            dropdown.QueryId.SearchConfigurations = newConfigurations;
        }
    }
}
