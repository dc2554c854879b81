using Microsoft.VisualStudio.TestTools.UITest.Extension;
using Microsoft.VisualStudio.TestTools.UITesting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace AXExtension
{
    /// <summary>
    /// This class provides more methods for UITesting shirking away many workarounds that are unnecessary.
    /// </summary>
    static class AXUtils
    {
        /// <summary>
        /// Shared by every filter. LoadManager swaps it process-wide, so whichever filter ran last
        /// decides whether later lookups go through UIA or MSAA.
        /// </summary>
        static UITechnologyManager _manager;

        /// <summary>
        /// Gets the manager that performs the querying on the AX UI elements.
        /// </summary>
        /// <remarks>
        /// Defaults to "UIA", but can be changed to "MSAA"
        /// </remarks>
        public static UITechnologyManager Manager
        {
            get { return _manager; }
            set { _manager = value; }
        }

        /// <summary>
        /// Starts on UIA. Filters that need MSAA switch it themselves and do not switch it back.
        /// </summary>
        static AXUtils()
        {
            AXUtils.Manager = Playback.GetCoreTechnologyManager("UIA");
        }

        /// <summary>
        /// Returns the parent to the current element.
        /// </summary>
        /// <param name="element">The element to find the parent of.</param>
        /// <returns></returns>
        public static IUITechnologyElement Parent(this IUITechnologyElement element)
        {
            if(AXUtils.Manager == null)
            {
                return null;
            }
            return AXUtils.Manager.GetParent(element);
        }

        /// <summary>
        /// Returns the child to the current element based on a name and the specified control type.
        /// </summary>
        /// <param name="element">The element whose children to search.</param>
        /// <param name="name">The name of the child.</param>
        /// <param name="controltype">The specified control type.</param>
        /// <returns></returns>
        public static IUITechnologyElement Child(this IUITechnologyElement element, string name, string controltype)
        {
            if(AXUtils.Manager == null)
            {
                return null;
            }
            // The property condition pre-filters the children, and the loop narrows further to a
            // name containing the given text plus an exact control type. It returns the first
            // match, or null if nothing matches.
            var children = Manager.GetChildren(element, new PropertyCondition("Name", name));
            while(children.MoveNext())
            {
                if((children.Current as IUITechnologyElement).Name != null &&
                    (children.Current as IUITechnologyElement).Name.Contains(name) &&
                    (children.Current as IUITechnologyElement).ControlTypeName == controltype)
                {
                    return (children.Current as IUITechnologyElement);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns all children to the current element.
        /// </summary>
        /// <param name="element">The element to search.</param>
        /// <returns></returns>
        public static List<IUITechnologyElement> Children(this IUITechnologyElement element)
        {
            if(AXUtils.Manager == null)
            {
                return new List<IUITechnologyElement>();
            }
            var list = new List<IUITechnologyElement>();
            // A Contains match on an empty name is meant to match every child, so the whole child
            // list is gathered.
            var children = Manager.GetChildren(element, new PropertyCondition("Name", "", PropertyConditionOperator.Contains));
            while(children.MoveNext())
            {
                list.Add(children.Current as IUITechnologyElement);
            }
            return list;
        }

        /// <summary>
        /// Returns the child to the current element based on an empty name and the specified control type.
        /// </summary>
        /// <param name="element">The element whose children to search.</param>
        /// <param name="controltype">The specified control type.</param>
        /// <returns></returns>
        public static IUITechnologyElement Child(this IUITechnologyElement element, string controltype)
        {
            // Matches only children whose name is null, empty or whitespace. A named child of the
            // same type is skipped.
            if(AXUtils.Manager == null)
            {
                return null;
            }
            var children = Manager.GetChildren(element, new PropertyCondition("ControlType", controltype));
            while(children.MoveNext())
            {
                if(String.IsNullOrWhiteSpace((children.Current as IUITechnologyElement).Name) &&
                    (children.Current as IUITechnologyElement).ControlTypeName == controltype)
                {
                    return (children.Current as IUITechnologyElement);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the child to the current element based on an name and the specified control type.
        /// </summary>
        /// <param name="element">The element whose children to search.</param>
        /// <param name="index">The index of the child element.</param>
        /// <returns></returns>
        public static IUITechnologyElement Child(this IUITechnologyElement element, int index)
        {
            if(AXUtils.Manager == null)
            {
                return null;
            }
            // Advances the enumerator index + 1 times. Index 0 gives the first child. If there are
            // fewer children than that, null is returned.
            var children = Manager.GetChildren(element, new PropertyCondition("Name", "", PropertyConditionOperator.Contains));
            bool foundChild = false;
            // The loop body is empty on purpose. The loop condition itself moves the enumerator
            // and records whether a child was there.
            for(int i = 0; i <= index && (foundChild = children.MoveNext()); i++);
            if(foundChild)
            {
                return (children.Current as IUITechnologyElement);
            }
            return null;
        }

        /// <summary>
        /// Loads a specific manager into the system.
        /// </summary>
        /// <param name="name"></param>
        public static void LoadManager(string name)
        {
            AXUtils.Manager = Playback.GetCoreTechnologyManager(name);
        }

        /// <summary>
        /// Gets the desktop element.
        /// </summary>
        public static IUITechnologyElement Desktop
        {
            get
            {
                // Unlike the other helpers, this one does not check for a null manager.
                return AXUtils.Manager.GetElementFromWindowHandle(GetDesktopWindow());
            }
        }

        [DllImport("user32.dll")]
        static extern IntPtr GetDesktopWindow();
    }
}
