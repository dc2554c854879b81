/*
 * Checks single filters run through a one-filter FilterGroup, the tracing filter's output, the
 * AXUtils tree helpers with their choice of technology manager, and the redirect that shows a
 * screen element under another technology. The helper test switches the manager that AXUtils walks
 * the tree through and ends by loading UIA again.
 */
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using AXExtension.Filters;
using Microsoft.VisualStudio.TestTools.UITest.Common;
using Microsoft.VisualStudio.TestTools.UITesting;
using StandIn;
using Xunit;

namespace AXExtension.Tests
{
    public class GroupAndHelperTests : Recording
    {
        [Fact]
        public void DropdownLookupIsTypedIntoTheField()
        {
            var window = Add(ScreenElement.Desktop, "", "Window");
            var field = Add(window, "Customer", "Edit");
            field.Value = "US-001";
            var lookupButton = Add(Add(field, "", "Pane"), "Customer lookup button", "Button");
            var cell = Add(Add(window, "Row 1", "DataItem"), "US-002", "Cell");
            Stack.Push(new MouseAction(lookupButton, MouseButtons.Left, MouseActionType.Click));
            Stack.Push(new MouseAction(cell, MouseButtons.Left, MouseActionType.Click));
            new FilterGroup(new DropdownLookupFilter()).Run(Stack);
            // The two clicks become two SendKeys: first the field's own value US-001 is retyped
            // into the field under MSAA, not the picked cell's US-002, then Shift+Tab.
            Assert.Equal(2, Stack.Count);
            var typing = (SendKeysAction)Stack.Peek(1);
            Assert.Equal("{Ctrl}{Left}{Shift}{Ctrl}{Right}US-001{Tab}", typing.Text);
            Assert.True(typing.UIElement.Equals(field));
            Assert.Equal("MSAA", typing.UIElement.TechnologyName);
            Assert.Equal("{Shift}{Tab}", ((SendKeysAction)Stack.Peek()).Text);
        }

        [Fact]
        public void TracerWritesTheTopActionAsHtmlLines()
        {
            var button = Add(Add(ScreenElement.Desktop, "", "Window"), "OK", "Button", "Uia.Button");
            button.Value = "on";
            Stack.Push(new MouseAction(button, MouseButtons.Left, MouseActionType.Click));
            var trace = new StringWriter();
            var listener = new TextWriterTraceListener(trace);
            // The listener is attached only around the run and flushed before reading, so the
            // writer holds only this run's lines.
            Trace.Listeners.Add(listener);
            new FilterGroup(new TracerFilter()).Run(Stack);
            Trace.Listeners.Remove(listener);
            listener.Flush();
            // Newlines become bars so the expected text fits one string; every traced line ends in
            // an HTML break.
            Assert.Equal("Action {<br/>|ActionName: Left Click<br/>|UI Name: OK<br/>|UI ControlType: Button<br/>|UI TechnologyName: UIA<br/>|UI Value: on<br/>|UI ClassName: Uia.Button<br/>|}<br/>|",
                trace.ToString().Replace(trace.NewLine, "|"));
        }

        [Fact]
        public void HelpersWalkTheTreeThroughTheLoadedManager()
        {
            var window = Add(ScreenElement.Desktop, "", "Window");
            var named = Add(window, "Main toolbar", "ToolBar");
            var unnamed = Add(window, " ", "ToolBar");
            var pane = Add(window, "Main", "Pane");
            Assert.Same(window, named.Parent());
            Assert.Same(ScreenElement.Desktop, AXUtils.Desktop);
            // Name matching accepts part of a name, as toolbar in Main toolbar, and the control
            // type must match too.
            Assert.Same(named, window.Child("toolbar", "ToolBar"));
            Assert.Same(pane, window.Child("Main", "Pane"));
            // With a type alone, only a child with a blank name matches: the toolbar named with a
            // space is picked over the named one before it, and the only pane, named Main, gives
            // null.
            Assert.Same(unnamed, window.Child("ToolBar"));
            Assert.Null(window.Child("Pane"));
            Assert.Same(unnamed, window.Child(1));
            Assert.Null(window.Child(3));
            Assert.Equal(new[] { named, unnamed, pane }, window.Children());
            AXUtils.LoadManager("MSAA");
            Assert.Same(Playback.GetCoreTechnologyManager("MSAA"), AXUtils.Manager);
            // Java has no manager loaded, so the helpers then give null or an empty list instead
            // of walking the tree.
            AXUtils.LoadManager("Java");
            Assert.Null(named.Parent());
            Assert.Null(window.Child(0));
            Assert.Empty(window.Children());
            AXUtils.LoadManager("UIA");
            Assert.Same(Playback.GetCoreTechnologyManager("UIA"), AXUtils.Manager);
        }

        [Fact]
        public void RedirectForwardsAllButItsOwnTechnologyAndTopLevel()
        {
            var window = Add(ScreenElement.Desktop, "Customers", "Window");
            var edit = Add(window, "Name", "Edit", "Uia.TextBox");
            var otherWindow = Add(ScreenElement.Desktop, "", "Window");
            var msaa = Playback.GetCoreTechnologyManager("MSAA");
            var redirect = new UITechnologyElementRedirect(edit, otherWindow, msaa, "MSAA");
            redirect.Value = "Contoso";
            redirect.SetFocus();
            redirect.SwitchingElement = window;
            // Name, type, class, query, native element, handle and property reads go to the
            // wrapped edit, and setting Value or SwitchingElement writes through to it.
            Assert.Equal(new object[] { "Name", "Edit", "Uia.TextBox", "Contoso", window, edit.QueryId, edit, edit.WindowHandle, "Contoso" },
                new object[] { redirect.Name, redirect.ControlTypeName, redirect.ClassName, edit.Value, edit.SwitchingElement, redirect.QueryId, redirect.NativeElement, redirect.WindowHandle, redirect.GetPropertyValue("Value") });
            Assert.Equal(AccessibleStates.Focused, redirect.GetRequestedState(AccessibleStates.Focused));
            Assert.True(redirect.Equals(edit));
            // Only the manager, technology name and top-level element belong to the redirect
            // itself, taken from its constructor.
            Assert.Equal(new object[] { msaa, "MSAA", otherWindow }, new object[] { redirect.TechnologyManager, redirect.TechnologyName, redirect.TopLevelElement });
            redirect.TopLevelElement = window;
            Assert.Same(window, redirect.TopLevelElement);
        }
    }
}
