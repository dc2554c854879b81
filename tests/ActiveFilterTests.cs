using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AXExtension.Filters;
using Microsoft.VisualStudio.TestTools.UITest.Common;
using Microsoft.VisualStudio.TestTools.UITest.Extension;
using StandIn;
using Xunit;

namespace AXExtension.Tests
{
    public class ActiveFilterTests : Recording
    {
        [Fact]
        public void PackageIsRegisteredAndHandsOutOnlyTheActionFilter()
        {
            Assert.Equal("AX Extension", Package.PackageName);
            Assert.Equal("Microsoft Corporation", Package.PackageVendor);
            Assert.StartsWith("Fixes a wide array", Package.PackageDescription);
            Assert.Equal(new Version(1, 0), Package.PackageVersion);
            Assert.Equal(new Version(13, 0), Package.VSVersion);
            Assert.IsType<AXActionFilter>(ActionFilter);
            // GetService gives back the same filter object the base class holds, and null when
            // asked for the package type.
            Assert.Same(ActionFilter, Package.GetService(typeof(UITestActionFilter)));
            Assert.Null(Package.GetService(typeof(UITestExtensionPackage)));
        }

        [Fact]
        public void ActionFilterRunsTheFiltersInOrderAndReportsNoMatch()
        {
            Assert.True(ActionFilter.Enabled && ActionFilter.ApplyTimeout);
            Assert.Equal(UITestActionFilterType.Unary, ActionFilter.FilterType);
            Assert.Equal("AXActionFilters", ActionFilter.Group);
            Assert.Equal("AXActionFilter", ActionFilter.Name);
            Assert.Equal(500, (int)ActionFilter.Category);
            var window = Add(ScreenElement.Desktop, "", "Window");
            var cell = Add(Add(window, "Row 1", "DataItem"), "Amount", "Cell");
            Stack.Push(new MouseAction(cell, MouseButtons.Left, MouseActionType.Click));
            Stack.Push(new MouseAction(window, MouseButtons.Left, MouseActionType.Drag));
            // The drag is dropped first, so the grid filter then rewrites the click beneath it.
            Assert.False(ActionFilter.ProcessRule(Stack));
            // With the drag removed the click is on top again, and the grid filter has cut the
            // cell's conditions down to one on its name.
            Assert.Equal("Left Click", Stack.Peek().ActionName);
            Assert.Equal("Name", Conditions(cell).Single().PropertyName);
        }

        [Fact]
        public void RedundantActionsAreDropped()
        {
            var window = Add(ScreenElement.Desktop, "", "Window");
            Stack.Push(new MouseAction(window, MouseButtons.None, MouseActionType.WheelRotate));
            // The wheel turn goes through the filter on its own; since the button-down and drag
            // recorded after it also leave nothing, each of the three is dropped.
            ActionFilter.ProcessRule(Stack);
            Record(window, MouseActionType.ButtonDown);
            Record(window, MouseActionType.Drag);
            Assert.Equal(0, Stack.Count);
            // A plain left click on the same window stays, so what is dropped depends on the
            // action type, not on the element.
            Record(window);
            Assert.Equal(1, Stack.Count);
        }

        /// <summary>
        /// A segment whose value "USMF" is shown beside the "Blank" text block that is clicked.
        /// </summary>
        ScreenElement Segment(out ScreenElement button)
        {
            var window = Add(ScreenElement.Desktop, "", "Window");
            var field = Add(window, "", "Pane");
            // The retype in the next test depends on this focused edit; the test after it clears
            // the focus and gets no keys typed.
            Add(field, "", "Edit").Focused = true;
            button = Add(field, "", "Button", "Uia.Button");
            var segment = Add(window, "", "Group");
            Add(Add(segment, "", "Pane"), "USMF", "Text");
            // The clicked block shows Blank, while the segment's value, USMF, sits in a sibling
            // pane of the same group.
            return Add(Add(segment, "", "Pane", "Uia.ContentPresenter"), "Blank", "Text", "Uia.TextBlock");
        }

        [Fact]
        public void SegmentedEntryIsRetypedIntoTheFocusedSegment()
        {
            ScreenElement button;
            var textBlock = Segment(out button);
            Record(textBlock.TopLevelElement);
            Record(button);
            Record(button);
            Record(textBlock);
            Assert.Equal(2, Stack.Count);
            // The keys select the word at the caret (Ctrl+Left, then Shift with Ctrl+Right) and
            // type USMF over it instead of the clicked Blank, then Tab on.
            Assert.Equal("{Ctrl}{Left}{Shift}{Ctrl}{Right}USMF{Tab}", ((SendKeysAction)Stack.Peek()).Text);
        }

        [Fact]
        public void SegmentedEntryWithNothingRememberedOnlyDropsTheClicks()
        {
            ScreenElement button;
            var textBlock = Segment(out button);
            button.Parent.Children.ForEach(child => child.Focused = false);
            Record(textBlock.TopLevelElement);
            Record(button);
            Record(textBlock);
            // The button and text-block clicks are gone and no keys were typed, so the window
            // click is on top again.
            Assert.Equal("Left Click", Stack.Peek().ActionName);
            Assert.Same(textBlock.TopLevelElement, Stack.Peek().UIElement);
        }

        [Fact]
        public void SegmentedDataItemTakesTheValueFromItsOwnChildren()
        {
            var window = Add(ScreenElement.Desktop, "", "Window");
            var field = Add(window, "", "Pane");
            Add(field, "", "Edit").Focused = true;
            var button = Add(field, "", "Button", "Uia.Button");
            var item = Add(Add(window, "", "Pane", "Uia.ContentPresenter"), "Blank", "DataItem", "Uia.TextBlock");
            // Here the value DAT lies in a pane under the clicked data item itself, not in a
            // sibling.
            Add(Add(item, "", "Pane"), "DAT", "Text");
            Record(window);
            Record(button);
            Record(item);
            Assert.Equal("{Ctrl}{Left}{Shift}{Ctrl}{Right}DAT{Tab}", ((SendKeysAction)Stack.Peek()).Text);
        }

        [Fact]
        public void NavigationPaneClickIsTypedIntoTheAddressBar()
        {
            var client = new AXClient();
            Record(client.Leaf);
            var moveToAddressBar = (MouseAction)Stack.Peek(1);
            Assert.Equal("Left ButtonDown", moveToAddressBar.ActionName);
            Assert.Equal(new Point(835, 5), moveToAddressBar.Location);
            var toolbar = moveToAddressBar.UIElement;
            Assert.True(toolbar.Equals(client.Toolbar));
            Assert.Equal("MSAA", toolbar.TechnologyName);
            Assert.Same(client.Window, toolbar.TopLevelElement);
            Assert.Equal("ToolBar", Conditions(toolbar).Single().Value);
            var container = toolbar.QueryId.Ancestor;
            Assert.Equal("AddressBarContainer", container.Name);
            Assert.Equal(new object[] { "WindowsForms10.Window", "35", "Window" }, Conditions(container).Select(c => c.Value));
            Assert.Equal("USMF/Accounts receivable/Customers/All customers{Enter}", ((SendKeysAction)Stack.Peek()).Text);
        }

        [Fact]
        public void NavigationPaneDropsModulesAndTheSplitButtonBeneath()
        {
            var client = new AXClient();
            Record(Add(client.Window, "Modules", "SplitButton"));
            Record(client.Module);
            // After the split-button and module clicks only one action remains.
            Assert.Equal(1, Stack.Count);
            Record(client.Window);
            Record(client.Leaf);
            Assert.Equal(new[] { "Left ButtonDown", "SendKeys" }, new[] { Stack.Peek(1).ActionName, Stack.Peek().ActionName });
            // The leaf click also clears what lies beneath it, the window click included, so only
            // the button-down and the typed path remain.
            Assert.Equal(2, Stack.Count);
        }

        [Fact]
        public void GridCellsAreSearchedByName()
        {
            var client = new AXClient();
            Record(client.Cell);
            var cell = Conditions(client.Cell).Single();
            // The cell is searched by an exact match on its name alone, Customer account; its
            // value US-001 plays no part.
            Assert.Equal(new object[] { "Name", "Customer account", PropertyConditionOperator.EqualTo }, new object[] { cell.PropertyName, cell.Value, cell.PropertyOperator });
            Assert.Equal("Row 1", Conditions(client.Cell.Parent).Single().Value);
        }

        [Fact]
        public void GridCellWithoutAncestorIsSearchedByNameAlone()
        {
            // A cell placed straight on the desktop has a null ancestor in its query, and the grid
            // filter, run alone in a one-filter group, still narrows the cell to its name.
            var cell = Add(ScreenElement.Desktop, "Total", "Cell");
            Stack.Push(new MouseAction(cell, MouseButtons.Left, MouseActionType.Click));
            new FilterGroup(new GridFilter()).Run(Stack);
            Assert.Equal("Total", Conditions(cell).Single().Value);
        }

        [Fact]
        public void DropdownIsAlwaysSearched()
        {
            var client = new AXClient();
            client.DropdownItem.Parent.QueryId.SearchConfigurations = new[] { "VisibleOnly" };
            Record(client.DropdownItem);
            // AlwaysSearch is appended after the configuration already set, not put in its place;
            // a later click on the window adds no second entry.
            Assert.Equal(new[] { "VisibleOnly", "AlwaysSearch" }, client.DropdownItem.Parent.QueryId.SearchConfigurations);
            Record(client.Window);
            Assert.Equal(2, client.DropdownItem.Parent.QueryId.SearchConfigurations.Length);
        }

        [Fact]
        public void WindowIsSearchedByTheLettersOfItsTitle()
        {
            var window = Add(ScreenElement.Desktop, "Sales order (1) CG12", "Window", "AxForm");
            Record(Add(window, "OK", "Button"));
            // The title Sales order (1) CG12 gives two parts, Sales order and CG with their
            // spaces, leaving out the bracketed and trailing digits; the second part matches by
            // Contains, and ControlType and ClassName follow.
            Assert.Equal(new object[] { "Sales order ", " CG", "Window", "AxForm" }, Conditions(window).Select(c => c.Value));
            Assert.Equal(PropertyConditionOperator.Contains, Conditions(window)[1].PropertyOperator);
            // With the conditions cut to a class name, a new click rebuilds the title parts from
            // the window's name and keeps that class name, so the rewrite works from the current
            // conditions.
            window.QueryId.Condition = new PropertyCondition("ClassName", "AxForm");
            Record(window.Children[0]);
            Assert.Equal(new object[] { "Sales order ", " CG", "AxForm" }, Conditions(window).Select(c => c.Value));
        }
    }
}
