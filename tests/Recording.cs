/*
 * Base class for recorder tests. It creates the extension package whose type is named by an
 * attribute on AXActionFilter's assembly, and gets that package's action filter. Each test pushes
 * left-button mouse actions onto its own stack and runs the filter's rule over the stack. Dispose
 * removes desktop windows that were not there when the instance was built, then reloads the "UIA"
 * manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.VisualStudio.TestTools.UITest.Common;
using Microsoft.VisualStudio.TestTools.UITest.Extension;
using StandIn;

namespace AXExtension.Tests
{
    /// <summary>
    /// Plays the recorder: the package found through its attribute, a stack, and the windows a test
    /// puts on the stand-in desktop, taken off again afterwards.
    /// </summary>
    public abstract class Recording : IDisposable
    {
        /// <summary>
        /// A NullReferenceException is thrown during type initialization if the assembly has no
        /// such attribute.
        /// </summary>
        protected static readonly UITestExtensionPackage Package = (UITestExtensionPackage)Activator.CreateInstance(
            typeof(AXActionFilter).Assembly.GetCustomAttribute<UITestExtensionPackageAttribute>().PackageType);
        protected static readonly UITestActionFilter ActionFilter = (UITestActionFilter)Package.GetService(typeof(UITestActionFilter));
        protected readonly UITestActionStack Stack = new UITestActionStack();
        List<ScreenElement> windows = ScreenElement.Desktop.Children.ToList();

        protected void Record(IUITechnologyElement element, MouseActionType type = MouseActionType.Click)
        {
            Stack.Push(new MouseAction(element, MouseButtons.Left, type));
            // The stack persists between calls, so the filter sees every action recorded earlier
            // in the same test.
            ActionFilter.ProcessRule(Stack);
        }

        protected static ScreenElement Add(ScreenElement parent, string name, string controlType, string className = "")
        {
            return new ScreenElement(parent, name, controlType, className);
        }

        protected static PropertyCondition[] Conditions(IUITechnologyElement element)
        {
            // An InvalidCastException is thrown if the condition is not an AndCondition or if it
            // holds any non-property condition.
            return ((AndCondition)element.QueryId.Condition).Conditions.Cast<PropertyCondition>().ToArray();
        }

        public void Dispose()
        {
            ScreenElement.Desktop.Children.RemoveAll(window => !windows.Contains(window));
            AXUtils.LoadManager("UIA");
        }
    }
}
