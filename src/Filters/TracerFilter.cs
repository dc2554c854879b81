/*
 * Writes the top action's name and its element's name, control type, technology, value and class
 * name to the trace listeners. The lines are wrapped between "Action {" and "}".
 */
using Microsoft.VisualStudio.TestTools.UITest.Extension;
using System;

namespace AXExtension.Filters
{
    class TracerFilter : Filter
    {
        protected override void Run(Microsoft.VisualStudio.TestTools.UITest.Common.IUITestActionStack stack)
        {
            var action = stack.Peek();
            WriteLine("Action {");
            WriteLine("ActionName: " + action.ActionName);
            // Reads UIElement without its own check; the base requirements have already ensured it
            // is not null.
            WriteLine("UI Name: " + action.UIElement.Name);
            WriteLine("UI ControlType: " + action.UIElement.ControlTypeName);
            WriteLine("UI TechnologyName: " + action.UIElement.TechnologyName);
            WriteLine("UI Value: " + action.UIElement.Value);
            WriteLine("UI ClassName: " + action.UIElement.ClassName);
            WriteLine("}");
        }

        void WriteLine(string str)
        {
            // Every traced line, including the brace lines, ends with "<br/>".
            System.Diagnostics.Trace.WriteLine(str + "<br/>");
        }
    }
}
