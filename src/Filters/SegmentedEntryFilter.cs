using Microsoft.VisualStudio.TestTools.UITest.Common;
using Microsoft.VisualStudio.TestTools.UITest.Extension;
using Microsoft.VisualStudio.TestTools.UITesting;

namespace AXExtension.Filters
{
    /// <summary>
    /// Represents a filter that fixes issues with segmented entry.
    /// </summary>
    /// <remarks>
    /// For reasons unknown, segmented fields are named "Blank" in the UIA.
    /// This get passed on the action stack and because of that,
    /// just faking keyboard input to it works perfectly fine.
    /// </remarks>
    class SegmentedEntryFilter : Filter
    {
        /// <summary>
        /// The focused sibling found after an unnamed button click. It stays set across actions
        /// until a typed action is pushed.
        /// </summary>
        IUITechnologyElement target;

        public SegmentedEntryFilter()
        {
            Require((stack) =>
                {
                    return
                        stack.Peek().ActionName == "Left Click" &&
                        stack.Peek().UIElement.ClassName == "Uia.TextBlock" &&
                        stack.Peek().UIElement.QueryId.Ancestor.ClassName == "Uia.ContentPresenter";
                });
        }

        protected override void UnconditionalRun(IUITestActionStack stack)
        {
            // Switches the shared manager to UIA on every action, whether or not this filter
            // applies.
            AXUtils.LoadManager("UIA");
            
            if(this.target == null && stack.Count > 0 && stack.Peek().UIElement != null &&
                stack.Peek().ActionName == "Left Click" &&
                stack.Peek().UIElement.ClassName == "Uia.Button" &&
                stack.Peek().UIElement.Name == "")
            {
                var children = AXUtils.Children(AXUtils.Parent(stack.Peek().UIElement));
                foreach(var child in children)
                {
                    // The first child reporting any state beyond Default for the Focused query
                    // becomes the target.
                    if(child.GetRequestedState(System.Windows.Forms.AccessibleStates.Focused) != System.Windows.Forms.AccessibleStates.Default)
                    {
                        this.target = child;
                        break;
                    }
                }
            }
        }

        protected override void Run(IUITestActionStack stack)
        {
            var element = stack.Peek().UIElement;
            AXUtils.LoadManager("UIA");
            if(element.ControlTypeName == "DataItem")
            {
                // DataItem clicks take their text from the first child of the first child. Other
                // elements climb two parents before descending the same way.
                RecreateAsTyping(stack, AXUtils.Child(AXUtils.Child(element, 0), 0).Name);
            }
            else
            {
                element = AXUtils.Child(AXUtils.Child(AXUtils.Parent(AXUtils.Parent(element)), 0), 0);
                RecreateAsTyping(stack, element.Name);
            }   
        }

        /// <summary>
        /// Represents a fix that redirects the name of the control being clicked on and recreates the action as a send keys action
        /// that types in place as expected when performing normal segmented entry field actions.
        /// </summary>
        /// <param name="stack"></param>
        /// <param name="value"></param>
        void RecreateAsTyping(IUITestActionStack stack, string value)
        {
            // Drops the click, then any run of unnamed button clicks under it, always leaving at
            // least one action on the stack.
            stack.Pop();
            while(stack.Count >= 2 && stack.Peek().UIElement != null &&
                stack.Peek().UIElement.ClassName == "Uia.Button" &&
                stack.Peek().UIElement.Name == "")
            {
                stack.Pop();
            }
            // With no recorded target, the clicks are removed and nothing replaces them.
            if(this.target != null)
            {
                SendKeysAction action = new SendKeysAction();
                // Selects the current segment, types the value over it, then tabs to the next
                // field.
                action.Text = "{Ctrl}{Left}{Shift}{Ctrl}{Right}" + value + "{Tab}";
                stack.Push(action);
                this.target = null;
            }
        }
    }
}
