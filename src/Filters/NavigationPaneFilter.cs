/*
 * Turns a click on a navigation-tree item into typing a path into the client's address toolbar.
 * Items that have MSAA children are dropped from the stack. For any other item, a left-button-down
 * on the toolbar at a fixed point and a SendKeys action that types a prefix, the item's path and
 * Enter replace the click. GetToolbar and PathRepresented depend on the shared AXUtils manager,
 * which this class switches between UIA and MSAA.
 */
using Microsoft.VisualStudio.TestTools.UITest.Common;
using Microsoft.VisualStudio.TestTools.UITest.Extension;
using Microsoft.VisualStudio.TestTools.UITesting;
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace AXExtension.Filters
{
    /// <summary>
    /// Represents a fix that redirects all navigation pane clicks to go to the top portion of the AX client.
    /// </summary>
    class NavigationPaneFilter : Filter
    {
        public NavigationPaneFilter() : base()
        {
            Require((stack) =>
                stack.Peek().UIElement.ControlTypeName == "TreeItem");
        }

        protected override void Run(IUITestActionStack stack)
        {
            // If the item has a treeitem child, then it can't be an actual item.
            // This is most likely the treeitem that has the actual accessible elements on it.
            if(Playback.GetCoreTechnologyManager("MSAA").GetChildren(stack.Peek().UIElement, null).MoveNext())
            {
                // The click is removed with nothing pushed in its place.
                stack.Pop();
                return;
            }

            var action = stack.Peek();
            var toolbar = GetToolbar(action);
            MouseAction moveToSplitButton = new MouseAction(toolbar, MouseButtons.Left, MouseActionType.ButtonDown);
            moveToSplitButton.Location = new Point(835, 5);
            SendKeysAction goToLink = new SendKeysAction();
            // GetToolbar just switched the manager to UIA; PathRepresented walks parents through
            // AXUtils.Parent, so MSAA must be loaded before it runs.
            AXUtils.LoadManager("MSAA");
            // For an item "Orders" whose parent "Sales" sits directly under the Tree,
            // PathRepresented gives "/Sales/Orders", so the text is the prefix followed by
            // "/Sales/Orders{Enter}".
            goToLink.Text = "USMF" + PathRepresented(action.UIElement) + "{Enter}";
            stack.Pop();
            // After the item click is popped, two more actions are removed when the one just below
            // the new top targets a SplitButton.
            if(stack.Count >= 2 && stack.Peek(1).UIElement.ControlTypeName == "SplitButton")
            {
                stack.Pop();
                stack.Pop();
            }
            // Pushed in this order so that the toolbar press comes before the typed path.
            stack.Push(moveToSplitButton);
            stack.Push(goToLink);
        }

        /// <summary>
        /// Finds the toolbar by walking named UIA children down from the desktop. It then rewrites
        /// the queries of the toolbar and its container, and returns the toolbar wrapped for MSAA
        /// under the item's top-level window.
        /// </summary>
        UITechnologyElement GetToolbar(UITestAction action)
        {
            AXUtils.LoadManager("UIA");
            var addressBarContainer = 
                AXUtils.Child(
                    AXUtils.Child(
                        AXUtils.Child(
                            AXUtils.Child(
                                AXUtils.Child(AXUtils.Desktop, "Dynamics", "Window"
                            ), "WindowHeaderFrame", "Pane"
                        ), "Pane"
                    ), "TopRow", "Pane"
                ), "AddressBarContainer", "Pane"
            );
            // This overload returns the first ToolBar child whose name is blank or whitespace.
            var toolBar = addressBarContainer.Child("ToolBar");
            // Makes the container the toolbar's search ancestor, through an MSAA redirect under
            // the item's top-level window.
            toolBar.QueryId.Ancestor = new UITechnologyElementRedirect(addressBarContainer, action.UIElement.TopLevelElement, Playback.GetCoreTechnologyManager("MSAA"), "MSAA");
            toolBar.QueryId.Condition = new AndCondition(
                new PropertyCondition("ControlType", "ToolBar")
                );
            // The container is found again by a class-name fragment, an instance number and a
            // control type, not by its name.
            addressBarContainer.QueryId.Condition = new AndCondition(
                new PropertyCondition("ClassName", "WindowsForms10.Window", PropertyConditionOperator.Contains),
                new PropertyCondition("Instance", "35"),
                new PropertyCondition("ControlType", "Window")
                );

            return new UITechnologyElementRedirect(toolBar, action.UIElement.TopLevelElement, Playback.GetCoreTechnologyManager("MSAA"), "MSAA");
        }

        string PathRepresented(IUITechnologyElement element)
        {
            // Recursion stops at the Tree, whose name is left out of the path, or at null if no
            // Tree ancestor is reached.
            if(element == null || element.ControlTypeName == "Tree")
            {
                return "";
            }
            else
            {
                return PathRepresented(AXUtils.Parent(element)) + "/" + element.Name;
            }
        }
    }
}
