using Microsoft.VisualStudio.TestTools.UITest.Common;
using Microsoft.VisualStudio.TestTools.UITest.Extension;
using System.Linq;

namespace AXExtension.Filters
{
    /// <summary>
    /// Represents a filter that removes any redundant actions from the action stack.
    /// </summary>
    class RemoveRedundancyFilter : Filter
    {
        /// <summary>
        /// Discards wheel, plain button-down and drag actions. Only the top action is checked.
        /// </summary>
        protected override void Run(IUITestActionStack stack)
        {
            if(stack.Peek().ActionName == "WheelRotate" || stack.Peek().ActionName == "Left ButtonDown" || stack.Peek().ActionName == "Left Drag")
            {
                stack.Pop();
            }
            
        }
    }
}
