using System;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.VisualStudio.TestTools.UITest.Common;
using Microsoft.VisualStudio.TestTools.UITest.Extension;
using StandIn;

namespace Example
{
    /// <summary>
    /// Does the recorder's part: loads the plug-in, then records a few actions on the stand-in AX
    /// client and prints the stack as the plug-in's filters leave it.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            var registration = Assembly.Load("AXExtension").GetCustomAttribute<UITestExtensionPackageAttribute>();
            var package = (UITestExtensionPackage)Activator.CreateInstance(registration.PackageType);
            Console.WriteLine("{0} by {1}, version {2}", package.PackageName, package.PackageVendor, package.PackageVersion);
            var filter = (UITestActionFilter)package.GetService(typeof(UITestActionFilter));

            var client = new AXClient();
            var stack = new UITestActionStack();
            Record(filter, stack, new MouseAction(client.Window, MouseButtons.None, MouseActionType.WheelRotate));
            Record(filter, stack, new MouseAction(client.Leaf, MouseButtons.Left, MouseActionType.Click));
            Record(filter, stack, new MouseAction(client.Cell, MouseButtons.Left, MouseActionType.Click));
            Record(filter, stack, new MouseAction(client.DropdownItem, MouseButtons.Left, MouseActionType.Click));
            client.Close();
        }

        static void Record(UITestActionFilter filter, UITestActionStack stack, UITestAction action)
        {
            Console.WriteLine();
            Console.WriteLine("Recorded {0} on '{1}'; the stack is now:", action.ActionName, action.UIElement.Name);
            stack.Push(action);
            filter.ProcessRule(stack);
            // Index Count - 1 is the oldest action, because Peek counts down from the newest, so
            // the stack prints bottom first.
            for(int i = stack.Count - 1; i >= 0; i--)
            {
                var sendKeys = stack.Peek(i) as SendKeysAction;
                Console.WriteLine("  {0} on {1}{2}", stack.Peek(i).ActionName,
                    stack.Peek(i).UIElement == null ? "the focus" : "'" + stack.Peek(i).UIElement.Name + "'",
                    sendKeys == null ? "" : ": " + sendKeys.Text);
            }
        }
    }
}
