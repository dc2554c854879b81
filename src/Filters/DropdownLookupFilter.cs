/*
 * Replaces a click on a grid cell that follows a click on a lookup button with keyboard input. Run
 * pops both actions. It pushes a SendKeysAction aimed, through MSAA, at the button's grandparent,
 * which retypes that element's current value and then presses Tab. It then pushes a plain
 * Shift+Tab.
 */
using System;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UITest.Common;
using Microsoft.VisualStudio.TestTools.UITest.Extension;
using Microsoft.VisualStudio.TestTools.UITesting;
using System.Windows.Forms;

namespace AXExtension.Filters
{
    /// <summary>
    /// Represents a filter that fixes issues with dropdowns being names in the UIA manager.
    /// </summary>
    class DropdownLookupFilter : Filter
    {
        public DropdownLookupFilter()
        {
            Require((stack) =>
            {
                // Sets the shared AXUtils manager to MSAA while the condition is evaluated, even
                // if the condition fails, so the Parent calls in Run walk the MSAA tree.
                AXUtils.LoadManager("MSAA");
                // Peek().UIElement can be read directly because the base requirements run first,
                // and Filter.Run skips later requirements once one is false.
                return stack.Peek().UIElement.ControlTypeName == "Cell" &&
                    stack.Count >= 2 &&
                    stack.Peek(1).UIElement != null &&
                    stack.Peek(1).UIElement.Name != null &&
                    stack.Peek(1).UIElement.Name.Contains("lookup button");
            });
        }

        protected override void Run(IUITestActionStack stack)
        {
            var toplevel = stack.Peek(1).UIElement.TopLevelElement;
            // Two Parent steps up from the lookup button; its Value supplies the text that gets
            // retyped.
            IUITechnologyElement element = AXUtils.Parent(AXUtils.Parent(stack.Peek(1).UIElement));
            // Both the cell action and the lookup-button action are removed before the
            // replacements are pushed.
            stack.Pop();
            stack.Pop();

            var action = new SendKeysAction(new UITechnologyElementRedirect(element, toplevel, Playback.GetCoreTechnologyManager("MSAA"), "MSAA"));
            action.Text = "{Ctrl}{Left}{Shift}{Ctrl}{Right}" + element.Value + "{Tab}";
            stack.Push(action);
            action = new SendKeysAction();
            action.Text = "{Shift}{Tab}";
            stack.Push(action);
        }
    }
}
