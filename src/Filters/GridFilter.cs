/*
 * For actions on a Cell, rewrites the search condition of the cell and of its query ancestor so
 * that each is found by its Name alone. Any other properties in their conditions are dropped.
 */
using Microsoft.VisualStudio.TestTools.UITest.Common;
using Microsoft.VisualStudio.TestTools.UITest.Extension;

namespace AXExtension.Filters
{
    /// <summary>
    /// Represents a filter that fixes issues with grid elements.
    /// </summary>
    class GridFilter : Filter
    {
        public GridFilter()
        {
            Require((stack) => 
                stack.Peek().UIElement.ControlTypeName == "Cell");
        }

        protected override void Run(IUITestActionStack stack)
        {
            var action = stack.Peek();
            // For example, a cell named "Item number" is afterwards searched only by Name equal to
            // "Item number".
            action.UIElement.QueryId.Condition = new AndCondition(new PropertyCondition("Name", action.UIElement.Name));

            var ancestor = action.UIElement.QueryId.Ancestor;
            // A cell's query may have no ancestor, in which case only the cell is changed.
            if(ancestor != null)
            {
                ancestor.QueryId.Condition = new AndCondition(new PropertyCondition("Name", ancestor.Name));
            }
        }
    }
}
