/*
 * Wraps another UI test element and presents it as a UITechnologyElement, forwarding nearly every
 * query, action and property to the wrapped element unchanged. Only the technology manager, the
 * technology name and the top-level element come from values given to the constructor rather than
 * from the wrapped element. Properties with setters differ: Value and SwitchingElement write
 * through to the wrapped element, while TopLevelElement only replaces the wrapper's own field.
 */
using System;
using Microsoft.VisualStudio.TestTools.UITest.Extension;
using Microsoft.VisualStudio.TestTools.UITesting;
using System.Windows.Forms;

namespace AXExtension
{
    class UITechnologyElementRedirect : UITechnologyElement
    {
        /// <summary>
        /// The wrapped element behind every forwarded member; the constructor does not check it, so
        /// a null here makes each forwarded call throw NullReferenceException.
        /// </summary>
        private IUITechnologyElement element;
        /// <summary>
        /// Held separately from the wrapped element, so the wrapper can report a top-level element
        /// of its own choosing.
        /// </summary>
        private UITechnologyElement topLevel;
        /// <summary>
        /// Reported as TechnologyManager in place of whatever manager the wrapped element belongs
        /// to.
        /// </summary>
        private UITechnologyManager manager;
        /// <summary>
        /// Reported as TechnologyName, so the wrapper can carry a different technology name than
        /// its wrapped element.
        /// </summary>
        private string managerName;

        /// <summary>
        /// Stores the four references as given, with no validation; any of them may be null and is
        /// then returned or dereferenced as is.
        /// </summary>
        public UITechnologyElementRedirect(IUITechnologyElement element, UITechnologyElement topLevel, UITechnologyManager manager,string managerName)
        {
            this.element = element;
            this.topLevel = topLevel;
            this.manager = manager;
            this.managerName = managerName;
        }

        //the follwoing members are just redirected to the ambigourous element

        public override void CacheProperties()
        {
            element.CacheProperties();
        }

        public override int ChildIndex
        {
            get { return element.ChildIndex; }
        }

        public override string ClassName
        {
            get { return element.ClassName; }
        }

        public override string ControlTypeName
        {
            get { return element.ControlTypeName; }
        }

        public override void EnsureVisibleByScrolling(int pointX, int pointY, ref int outpointX, ref int outpointY)
        {
            element.EnsureVisibleByScrolling(pointX,pointY,ref outpointX,ref outpointY);
        }

        /// <summary>
        /// The parameter shadows the field, so "this." is needed to reach the wrapped element; the
        /// comparison is then made by the wrapped element against the argument, so the result
        /// follows the wrapped element's own equality rule, not the wrapper's.
        /// </summary>
        public override bool Equals(IUITechnologyElement element)
        {
            return this.element.Equals(element);
        }

        public override string FriendlyName
        {
            get { return element.FriendlyName; }
        }

        public override void GetBoundingRectangle(out int left, out int top, out int width, out int height)
        {
            element.GetBoundingRectangle(out left, out top, out width, out height);
        }

        public override void GetClickablePoint(out int pointX, out int pointY)
        {
            element.GetClickablePoint(out pointX, out pointY);
        }

        public override object GetNativeControlType(NativeControlTypeKind nativeControlTypeKind)
        {
            return element.GetNativeControlType(nativeControlTypeKind);
        }

        public override object GetPropertyValue(string propertyName)
        {
            return element.GetPropertyValue(propertyName);
        }

        public override string GetQueryIdForRelatedElement(UITestElementKind relatedElement, object additionalInfo, out int maxDepth)
        {
            return element.GetQueryIdForRelatedElement(relatedElement, additionalInfo, out maxDepth);
        }

        public override AccessibleStates GetRequestedState(AccessibleStates requestedState)
        {
            return element.GetRequestedState(requestedState);
        }

        public override bool GetRightToLeftProperty(RightToLeftKind rightToLeftKind)
        {
            return element.GetRightToLeftProperty(rightToLeftKind);
        }

        public override int GetScrolledPercentage(ScrollDirection scrollDirection, IUITechnologyElement scrollElement)
        {
            return element.GetScrolledPercentage(scrollDirection, scrollElement);
        }

        public override bool InitializeProgrammaticScroll()
        {
            return element.InitializeProgrammaticScroll();
        }

        public override void InvokeProgrammaticAction(ProgrammaticActionOption programmaticActionOption)
        {
            element.InvokeProgrammaticAction(programmaticActionOption);
        }

        public override bool IsLeafNode
        {
            get { return element.IsLeafNode; }
        }

        public override bool IsPassword
        {
            get { return element.IsPassword; }
        }

        public override bool IsTreeSwitchingRequired
        {
            get { return element.IsTreeSwitchingRequired; }
        }

        public override string Name
        {
            get { return element.Name; }
        }

        public override object NativeElement
        {
            get { return element.NativeElement; }
        }

        public override IQueryElement QueryId
        {
            get { return element.QueryId; }
        }

        public override void ScrollProgrammatically(ScrollDirection scrollDirection, ScrollAmount scrollAmount)
        {
            element.ScrollProgrammatically(scrollDirection, scrollAmount);
        }

        public override void SetFocus()
        {
            element.SetFocus();
        }

        /// <summary>
        /// Both accessors go to the wrapped element, so setting it here changes the wrapped
        /// element's state as well.
        /// </summary>
        public override IUITechnologyElement SwitchingElement
        {
            get
            {
                return element.SwitchingElement;
            }
            set
            {
                element.SwitchingElement = value;
            }
        }

        /// <summary>
        /// Comes from the constructor, not from the wrapped element.
        /// </summary>
        public override UITechnologyManager TechnologyManager
        {
            get { return manager; }
        }

        public override string TechnologyName
        {
            get { return managerName; }
        }

        /// <summary>
        /// Unlike SwitchingElement and Value, the setter changes only the wrapper's field; the
        /// wrapped element's own top-level element is left untouched.
        /// </summary>
        public override UITechnologyElement TopLevelElement
        {
            get
            {
                return topLevel;
            }
            set
            {
                topLevel = value;
            }
        }

        /// <summary>
        /// Reads and writes both go through to the wrapped element, so assigning a value here acts
        /// on the underlying control.
        /// </summary>
        public override string Value
        {
            get
            {
                return element.Value;
            }
            set
            {
                element.Value = value;
            }
        }

        /// <summary>
        /// Blocks or returns exactly as the wrapped element's WaitForReady does; the wrapper adds
        /// no waiting of its own.
        /// </summary>
        public override void WaitForReady()
        {
            element.WaitForReady();
        }

        /// <summary>
        /// The handle is the wrapped element's window, even though the technology manager and name
        /// reported above come from the constructor.
        /// </summary>
        public override IntPtr WindowHandle
        {
            get { return element.WindowHandle; }
        }
    }
}
